namespace SBO
{
    /// <summary>
    /// Binds a property to a table column, for example [B1Field("U_BOY_NAME")].
    /// </summary>
    public class B1Field : B1PropertyIdentifier
    {
        public B1Field(string uid)
            : base(B1PropertyIdentifierType.Field, uid)
        {
        }
    }
}
