// Written for the build: the part's configuration model was missing. Its members are the ones the
// part and 012_Config use; the fields are those SetupFields creates on the UDO tables.
using System.Collections.Generic;
using SBO;
using Shared.Model;

namespace MandatoryFields.Model
{
    /// <summary>
    /// Header record of a mandatory-field rule (UDO BOY_MANDATORY); its lines are the fields that
    /// must be filled.
    /// </summary>
    [B1Udo("BOY_MANDATORY")]
    [B1Table("@BOY_MANDATORY")]
    public class MandatoryFieldConfiguration : IB1Object
    {
        /// <summary>
        /// Parameterless constructor for the data layer.
        /// </summary>
        public MandatoryFieldConfiguration()
        {
            MandatoryFields = new List<MandatoryFieldConfigurationField>();
        }

        public MandatoryFieldConfiguration(string code, string formType, string description, string addUpdateItemUid,
            bool checkInAddMode, bool checkInUpdateMode, bool checkInOkMode, string users, UserSetting userSetting,
            int backColor, int foreColor, bool active, string category, string customMessagePrefix,
            ShowMessageAsEnum showMessageAs, List<MandatoryFieldConfigurationField> mandatoryFields)
        {
            Code = code;
            FormType = formType;
            Description = description;
            AddUpdateItemUid = addUpdateItemUid;
            CheckInAddMode = checkInAddMode;
            CheckInUpdateMode = checkInUpdateMode;
            CheckInOkMode = checkInOkMode;
            Users = users;
            UserSetting = userSetting;
            BackColor = backColor;
            ForeColor = foreColor;
            Active = active;
            Category = category;
            CustomMessagePrefix = customMessagePrefix;
            ShowMessageAs = showMessageAs;
            MandatoryFields = mandatoryFields;
        }

        [B1Field("Code")]
        public string Code { get; private set; }

        [B1Field("U_BOY_FTEX")]
        public string FormType { get; set; }

        [B1Field("U_BOY_DESC")]
        public string Description { get; set; }

        [B1Field("U_BOY_AUID")]
        public string AddUpdateItemUid { get; set; }

        [B1Field("U_BOY_ADD")]
        public bool CheckInAddMode { get; set; }

        [B1Field("U_BOY_UPD")]
        public bool CheckInUpdateMode { get; set; }

        [B1Field("U_BOY_OK")]
        public bool CheckInOkMode { get; set; }

        [B1Field("U_BOY_USR")]
        public string Users { get; set; }

        [B1Field("U_BOY_USRS")]
        public UserSetting UserSetting { get; set; }

        /// <summary>
        /// OLE colour; 0 means no colour.
        /// </summary>
        [B1Field("U_BOY_COL")]
        public int BackColor { get; set; }

        [B1Field("U_BOY_FCOL")]
        public int ForeColor { get; set; }

        [B1Field("U_BOY_ISAC")]
        public bool Active { get; set; }

        [B1Field("U_BOY_CATE")]
        public string Category { get; set; }

        [B1Field("U_BOY_CUSM")]
        public string CustomMessagePrefix { get; set; }

        [B1Field("U_BOY_SMB")]
        public ShowMessageAsEnum ShowMessageAs { get; set; }

        [B1SubTable("@BOY_MANDATORY_LINES", "Code")]
        public List<MandatoryFieldConfigurationField> MandatoryFields { get; private set; }

        /// <summary>
        /// A blank, active configuration with the field defaults of SetupFields (add and update
        /// checked, button "1", status bar messages) and no lines.
        /// </summary>
        public static MandatoryFieldConfiguration CreateEmptyConfiguration()
        {
            return new MandatoryFieldConfiguration(string.Empty, string.Empty, string.Empty, "1", true, true, false,
                string.Empty, UserSetting.Include, 0, 0, true, string.Empty, string.Empty, ShowMessageAsEnum.StatusBar,
                new List<MandatoryFieldConfigurationField>());
        }
    }
}
