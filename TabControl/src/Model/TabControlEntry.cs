using SBO;

namespace TabControl.Model
{
    /// <summary>
    /// One step of a window's tab order: pressing TAB in ItemUid on a form of FormType moves the
    /// focus to NextItemUid.
    /// </summary>
    [B1Table("@BOY_61_TABCTRL")]
    public class TabControlEntry : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("U_BOY_FORMTYPE")]
        public string FormType { get; set; }

        [B1Field("U_BOY_ITEMUID")]
        public string ItemUid { get; set; }

        [B1Field("U_BOY_NEXTUID")]
        public string NextItemUid { get; set; }
    }
}
