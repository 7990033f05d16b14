using System;
using System.Windows.Forms;
using SAPbouiCOM;
using SAPbobsCOM;

namespace SBO.Businesslogic
{
    /// <summary>
    /// A class that holds a single business one address.
    /// </summary>
    public class B1Address
    {
        /// <summary>
        /// Gets or sets the county.
        /// </summary>
        /// <value>The county.</value>
        public string County { get; private set; }

        /// <summary>
        /// Gets or sets the zip code.
        /// </summary>
        /// <value>The zip code.</value>
        public string ZipCode { get; private set; }

        /// <summary>
        /// Gets or sets the block.
        /// </summary>
        /// <value>The block.</value>
        public string Block { get; private set; }

        /// <summary>
        /// Gets or sets the state code.
        /// </summary>
        /// <value>The state.</value>
        public string StateCode { get; private set; }

        /// <summary>
        /// Gets or sets the street.
        /// </summary>
        /// <value>The street.</value>
        public string Street { get; private set; }

        /// <summary>
        /// Gets or sets the street nr.
        /// </summary>
        /// <value>The street nr.</value>
        public string StreetNo { get; private set; }

        /// <summary>
        /// Gets or sets the country code.
        /// </summary>
        /// <value>The country code.</value>
        public string CountryCode { get; private set; }

        /// <summary>
        /// Gets or sets the city name.
        /// </summary>
        /// <value>The city.</value>
        public string City { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SBO.Businesslogic.B1Address"/> class.
        /// </summary>
        /// <param name="street">The street.</param>
        /// <param name="city">The city.</param>
        /// <param name="zipCode">The zip code.</param>
        /// <param name="county">The county.</param>
        /// <param name="stateCode">The state code.</param>
        /// <param name="countryCode">The country code.</param>
        /// <param name="block">The block.</param>
        /// <remarks>Obsolete, because it does not take a street number.</remarks>
        [Obsolete("Use other constructor")]
        public B1Address(string street, string city, string zipCode, string county, string stateCode, string countryCode, string block)
        {
            this.Street = street;
            this.City = city;
            this.ZipCode = zipCode;
            this.County = county;
            this.StateCode = stateCode;
            this.CountryCode = countryCode;
            this.Block = block;
        }
        /// <summary>
        /// Values are stored as given; neither constructor trims, validates or translates the state
        /// or country codes.
        /// </summary>
        public B1Address(string street, string streetNo, string city, string zipCode, string county, string stateCode, string countryCode, string block)
        {
            this.Street = street;
            this.StreetNo = streetNo;
            this.City = city;
            this.ZipCode = zipCode;
            this.County = county;
            this.StateCode = stateCode;
            this.CountryCode = countryCode;
            this.Block = block;
        }
    }
}
