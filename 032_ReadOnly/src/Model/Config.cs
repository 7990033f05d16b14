/*
 * Maps one row of the @BOY_A2_READONLY user table to an object through the B1Table and B1Field
 * attributes. Each row holds a rule that makes one item on one form type read only in the chosen
 * form modes, for the listed users, with an optional category.
 */
using SBO;
using Shared.Model;

namespace ReadOnly.Model {
    [B1Table("@BOY_A2_READONLY")]
    public class Config : IB1Object {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("U_BOY_ITEMUID")]
        public string ItemUid { get; private set; }

        [B1Field("U_BOY_FORMTYPE")]
        public string FormType { get; private set; }

        [B1Field("U_BOY_ADD")]
        public bool AddMode { get; internal set; }

        [B1Field("U_BOY_OK")]
        public bool OkMode { get; internal set; }

        [B1Field("U_BOY_FIND")]
        public bool FindMode { get; internal set; }

        [B1Field("U_BOY_USR")]
        public string Users { get; internal set; }

        /// <summary>
        /// Stored in a one-character field that defaults to 0. OpenForm casts it to int, and the
        /// grid offers 0 as include users and 1 as exclude users.
        /// </summary>
        [B1Field("U_BOY_USRS")]
        public UserSetting UserSetting { get; internal set; }

        [B1Field("U_BOY_CATE")]
        public string Category { get; internal set; }

        public Config() {
        }

        /// <summary>
        /// Leaves Code unset and stores every other value as passed, with no checks for null or
        /// empty input.
        /// </summary>
        public Config(string itemUid, string formType, bool addMode, bool okMode, bool findMode, string users, UserSetting userSetting, string category) {
            ItemUid = itemUid;
            FormType = formType;
            AddMode = addMode;
            OkMode = okMode;
            FindMode = findMode;
            Users = users;
            UserSetting = userSetting;
            Category = category;
        }
    }
}
