/*
 * Maps one header row of the user table @BOY_I7_RCMCHEAD to properties, with each B1Field naming
 * its column, and declares its lines as the @BOY_I7_RCMCLINE sub table linked by DocEntry.
 */
using System.Collections.Generic;
using SBO;
using Shared.Model;

namespace RightClickMenuCreator.Model
{
    [B1Table("@BOY_I7_RCMCHEAD")]
    [B1Udo("BOY_I7_RCMCHEAD")]
    public class Configuration : IB1Object
    {
        [B1Field("DocEntry")]
        public int DocEntry { get; set; }

        [B1Field("U_BOY_ACTIVE")]
        public bool Active { get; set; }

        [B1Field("U_BOY_CAT")]
        public string Category { get; set; }

        [B1Field("U_BOY_DESC")]
        public string Description { get; set; }
        
        [B1Field("U_BOY_FORMTYPE")]
        public string FormType { get; set; }

        [B1Field("U_BOY_IEUSERS")]
        public UserSetting IncludeExcludeUsers { get; set; }

        [B1Field("U_BOY_USERS")]
        public string Users { get; set; }

        /// <summary>
        /// The private setter means code outside this class cannot replace the list, only change
        /// its contents.
        /// </summary>
        [B1SubTable("@BOY_I7_RCMCLINE", "DocEntry")]
        public List<ConfigurationLine> Menues { get; private set; }

        /// <summary>
        /// Leaves every property at its default value, so Menues is null.
        /// </summary>
        public Configuration()
        {
            
        }

        /// <summary>
        /// Every argument is copied directly into the matching property.
        /// </summary>
        public Configuration(int docentry, bool active, string category, string description, string formType, UserSetting includeExcludeUsers, string users, List<ConfigurationLine> menues)
        {
            DocEntry = docentry;
            Active = active;
            Category = category;
            Description = description;
            FormType = formType;
            IncludeExcludeUsers = includeExcludeUsers;
            Users = users;
            Menues = menues;
        }
    }
}
