namespace SBO.Enviroment
{
    /// <summary>
    /// Raw client version numbers (release digits, then service pack and patch level) that feature
    /// checks compare SboVersion.Raw with.
    /// </summary>
    public enum SboVersionRaw
    {
        Sbo882Sp00Pl00 = 882000,
    }
}
