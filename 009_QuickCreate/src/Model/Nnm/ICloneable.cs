namespace QuickCreate.Model.Nnm
{
    /// <summary>
    /// A type that gives a copy of itself (CloneExtension.DeepClone is limited to these).
    /// </summary>
    public interface ICloneable<out T>
    {
        T Clone();
    }
}
