namespace Elderix.Utilities
{
    public static class XmlHelper
    {
        /// <summary>
        /// Escapes the characters that may not stand as they are in XML text or attribute
        /// values: "a<b&c" becomes "a&lt;b&amp;c".
        /// </summary>
        public static string TransformIllegalXmlChars(string data)
        {
            if (data == null)
            {
                return null;
            }

            return data.Replace("&", "&amp;")
                       .Replace("<", "&lt;")
                       .Replace(">", "&gt;")
                       .Replace("'", "&apos;")
                       .Replace("\"", "&quot;");
        }
    }
}
