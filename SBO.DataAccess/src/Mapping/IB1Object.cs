namespace SBO
{
    /// <summary>
    /// Marks a class whose properties are mapped to a table through B1Field, B1SubTable and
    /// B1SubObject attributes, so the object generators and user table helpers accept it.
    /// </summary>
    public interface IB1Object
    {
    }
}
