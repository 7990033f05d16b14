using System;
using System.ComponentModel;
using Elderix.MailChimpAPI.Controller;

namespace B1MailChimp.Shared
{
    /// <summary>
    /// Fields of the configuration table; the description is the field name without "U_".
    /// </summary>
    public enum SystemParameter
    {
        [Description(Tables.Configuration.Fields.Apikey)] APIKEY,
        [Description(Tables.Configuration.Fields.Secure)] SECURE,
        [Description(Tables.Configuration.Fields.BatchMode)] BATCH,
        [Description(Tables.Configuration.Fields.ConfigurationId)] CONFID
    }

    /// <summary>
    /// The add-on's own user tables; the description is the table name without "@".
    /// </summary>
    public enum SystemTable
    {
        [Description(Tables.Configuration.Uid)] CONFIG
    }

    /// <summary>
    /// The client's tables read by the sync.
    /// </summary>
    public enum SapTable
    {
        [Description("OCRD")] BusinessPartner,
        [Description("OCPR")] ContactPerson
    }

    public enum ContactPersonColumn
    {
        CntctCode,
        Name,
        E_MailL
    }

    public enum BusinessPartnerColumn
    {
        CardCode,
        CardName,
        CardType,
        GroupCode
    }

    /// <summary>
    /// Columns that both the business partner and contact person tables hold.
    /// </summary>
    public enum GeneralColumn
    {
        CardCode,
        CardName,
        frozenFor
    }

    /// <summary>
    /// Contact-person user fields; the description is the field name without "U_".
    /// </summary>
    public enum UserTableColumn
    {
        [Description(Tables.ContactPersons.Fields.Exclude)] Exclude,
        [Description(Tables.ContactPersons.Fields.Bounce)] Bounce,
        [Description(Tables.ContactPersons.Fields.Unsubscribed)] Unsub
    }

    public static class EnumExtensions
    {
        /// <summary>
        /// The member's Description text, or its name when it has none.
        /// </summary>
        public static string Description(this Enum value)
        {
            return value.GetDescription();
        }
    }
}
