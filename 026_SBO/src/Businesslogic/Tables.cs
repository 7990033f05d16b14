/*
 * Holds the client's table names as constants whose value equals their name, so code can write
 * Tables.OCRD wherever a table name is needed in query text or a lookup.
 */
namespace SBO.Businesslogic
{
    /// <summary>
    /// Names of the client's tables that ValidValuesHelper reads its value lists from.
    /// </summary>
    public struct Tables
    {
        /// <summary>
        /// The constants are kept in alphabetical order, and a new table is added as another
        /// constant with the same name and value. OCRY is the country table that CountryFunctions
        /// queries.
        /// </summary>
        public const string OACT = "OACT";
        public const string OARG = "OARG";
        public const string OBGD = "OBGD";
        public const string OBPL = "OBPL";
        public const string OBPP = "OBPP";
        public const string OCLO = "OCLO";
        public const string OCLT = "OCLT";
        public const string OCQG = "OCQG";
        public const string OCRD = "OCRD";
        public const string OCRG = "OCRG";
        public const string OCRN = "OCRN";
        public const string OCRY = "OCRY";
        public const string OCTG = "OCTG";
        public const string OCYC = "OCYC";
        public const string ODUT = "ODUT";
        public const string OEXD = "OEXD";
        public const string OHED = "OHED";
        public const string OHEM = "OHEM";
        public const string OHLD = "OHLD";
        public const string OHPS = "OHPS";
        public const string OHST = "OHST";
        public const string OHTM = "OHTM";
        public const string OHTR = "OHTR";
        public const string OHTY = "OHTY";
        public const string OIDC = "OIDC";
        public const string OITB = "OITB";
        public const string OITG = "OITG";
        public const string OITM = "OITM";
        public const string OLGT = "OLGT";
        public const string OLNG = "OLNG";
        public const string OMRC = "OMRC";
        public const string OOCR = "OOCR";
        public const string OPLN = "OPLN";
        public const string OPRJ = "OPRJ";
        public const string OQCN = "OQCN";
        public const string OSCS = "OSCS";
        public const string OSHP = "OSHP";
        public const string OSLP = "OSLP";
        public const string OSTC = "OSTC";
        public const string OTER = "OTER";
        public const string OUBR = "OUBR";
        public const string OUDP = "OUDP";
        public const string OUSR = "OUSR";
        public const string OVTG = "OVTG";
        public const string OWGT = "OWGT";
        public const string OWHS = "OWHS";
    }
}
