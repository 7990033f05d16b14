namespace SBO.Enviroment
{
    /// <summary>
    /// A named client release (SboVersion.Major, from the first digits of the raw version number),
    /// oldest first. SBO_2005 and SBO_2007 name the last release of those years.
    /// </summary>
    public enum SboVersionMajor
    {
        Unknown = 0,
        Sbo2004A,
        Sbo2004B,
        Sbo2004C,
        Sbo2005ASp0,
        Sbo2005ASp1,
        Sbo2005B,
        Sbo2007A,
        Sbo2007ASp1,
        Sbo2007B,
        Sbo88,
        Sbo881,
        Sbo882,
        Sbo882Hana,
        Sbo90,
        Sbo90Hana,
        Sbo90Unified,
        Sbo91Unified,
        Sbo92Unified,

        SBO_2005 = Sbo2005B,
        SBO_2007 = Sbo2007B,
    }
}
