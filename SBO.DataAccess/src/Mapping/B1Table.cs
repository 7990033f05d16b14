namespace SBO
{
    /// <summary>
    /// Binds a class to a table, for example [B1Table("@BOY_CONFIG")] for a user table.
    /// </summary>
    public class B1Table : B1ClassIdentifier
    {
        public B1Table(string uid)
            : base(B1ClassIdentifierType.Table, uid)
        {
        }
    }
}
