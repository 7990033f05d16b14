/*
 * Holds the proxy and font settings, and derives scaling factors from the font size relative to
 * DefaultFontSize.
 */
using System;

namespace SBO.Enviroment
{
    public class ClientConfigurationObject
    {
        public string ProxyAddress { get; set; }

        public bool UseProxy { get; set; }

        public int ProxyPort { get; set; }

        public int FontSize { get; set; }

        public double FontSizeFactorFromFontSizeDefault 
        {
            // A ratio to the default size: font size 12 gives 12 / 10 = 1.2, and 8 gives 0.8.
            get { return Convert.ToDouble(FontSize)/ Convert.ToDouble(ClientConfiguration.DefaultFontSize); }
        }


        public double FormScalingFactor
        {
            get
            {
                // Returns 1 when the SBO version does not support form scaling, and otherwise the
                // same ratio as FontSizeFactorFromFontSizeDefault.
                if (!SboVersion.SupportFormScaling())
                {
                    return 1;
                }
                return Convert.ToDouble(FontSize) / Convert.ToDouble(ClientConfiguration.DefaultFontSize);
            }
        }

        /// <summary>
        /// Internal, so only this assembly creates instances; ClientConfiguration then overwrites
        /// these defaults with what it can read.
        /// </summary>
        internal ClientConfigurationObject()
        {
            FontSize = ClientConfiguration.DefaultFontSize;

            UseProxy = false;
            ProxyAddress = "";
            ProxyPort = 0;
        }

        public override string ToString()
        {
            return "FontSize: "+FontSize+" - Use proxy: "+UseProxy + " - Proxy address: "+ProxyAddress+" - Proxy port: "+ProxyPort;
        }
    }
}
