/*
 * Describes when a rule fires: the form type, item, column, row and menu it is bound to, the form
 * mode, the UI event type, and three-state filters on the event's flags. It also records the
 * pressed key with its modifiers and a loop-prevention switch. All values come through the
 * constructor, and CreateEmptyInstance supplies the defaults for a new rule.
 */
namespace ValidationSystem.Model
{
    using SAPbouiCOM;

    public class ValidationConfigTrigger
    {
        #region Constructors and Destructors

        public ValidationConfigTrigger(
            string formType,
            string itemUid,
            string columnUid,
            int rowIndex,
            string menuUid,
            ValidationFormMode formMode,
            BoEventTypes eventType,
            Validation3State beforeAction,
            Validation3State actionSuccess,
            Validation3State itemChanged,
            Validation3State innerEvent,
            Validation3State bubbleEvent,
            int charPressed,
            BoModifiersEnum charPressedModifiers,
            bool preventEventLooping)
        {
            this.FormType = formType;
            this.EventType = eventType;
            this.BeforeAction = beforeAction;
            this.ActionSuccess = actionSuccess;
            this.ItemChanged = itemChanged;
            this.InnerEvent = innerEvent;
            this.ItemUid = itemUid;
            this.ColumnUid = columnUid;
            this.BubbleEvent = bubbleEvent;
            this.RowIndex = rowIndex;
            this.FormMode = formMode;
            this.CharPressed = charPressed;
            this.CharPressedModifiers = charPressedModifiers;
            this.PreventEventLooping = preventEventLooping;
            this.MenuUid = menuUid;
        }

        #endregion

        #region Properties

        /// <summary>
        /// May list several form types separated by ';' with optional spaces, because the
        /// collection's lookups split and trim it. A value of exactly "-1" is matched by every form
        /// type in GetConfigsByFromType.
        /// </summary>
        public string FormType { get; set; }

        public BoEventTypes EventType { get; set; }

        public Validation3State BeforeAction { get; set; }                

        public Validation3State ActionSuccess { get; set; }

        public Validation3State BubbleEvent { get; set; }

        public Validation3State ItemChanged { get; set; }

        public Validation3State InnerEvent { get; set; }

        /// <summary>
        /// Split on ';' and trimmed in the same way when event filters with items are built.
        /// </summary>
        public string ItemUid { get; set; }

        public string ColumnUid { get; set; }

        public int RowIndex { get; set; }

        public ValidationFormMode FormMode { get; set; }

        public int CharPressed { get; set; }

        public BoModifiersEnum CharPressedModifiers { get; set; }

        public bool PreventEventLooping { get; set; }

        public string MenuUid { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// A new trigger reacts to item-pressed events in any form mode, with BeforeAction True and
        /// the other four flags set to Ignore. Form type, item, column and menu are empty, the row
        /// is 0, there is no key or modifier, and loop prevention is off. An empty FormType matches
        /// no form type in the collection's lookups.
        /// </summary>
        public static ValidationConfigTrigger CreateEmptyInstance()
        {
            string formType = string.Empty;
            string itemUid = string.Empty;
            string columnUid = string.Empty;
            const int emptyRowIndex = 0;
            string menuUid = string.Empty;           
                                                
            return new ValidationConfigTrigger(
                formType,
                itemUid,
                columnUid,
                emptyRowIndex,
                menuUid,
                ValidationFormMode.All,
                BoEventTypes.et_ITEM_PRESSED,
                Validation3State.True,
                Validation3State.Ignore,
                Validation3State.Ignore,
                Validation3State.Ignore,
                Validation3State.Ignore,
                0,
                BoModifiersEnum.mt_None,
                false);
        }

        #endregion
    }
}
