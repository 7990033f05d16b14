/*
 * Connects the validation system to the add-on host by overriding ModuleAdapter hooks. It declares
 * permissions, menus, user-defined tables and fields, and a document UDO for stored
 * configurations. It also builds the event filter from those configurations for the current user.
 * Item, form-data and menu events go to one TriggerController; any failure is logged and reported
 * with the shared LastTriedB1ValidationNumber. A before-action right-click stores the clicked
 * item, column and row in static fields and adds a context submenu that depends on the item or
 * column type. The later after-action menu click opens ValidationConfigForm with the matching
 * preset and then clears those fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SBO.Enviroment;
using SBO.Feedback.Model;
using System.Linq;
using SBO.Logging;
using SBO.QuariFen.LRF;
using ValidationSystem.Control;
using ValidationSystem.LRF;
using ValidationSystem.Model;
using ValidationSystem.View;
using SBO.Feedback;
using SBO.Feedback.Control;
using SBO.UI;
using SAPbouiCOM;
using SBO.UI.Events;
using SAPbobsCOM;
using SBO.DI.Metadata;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using Shared.Control;
using Translation = ValidationSystem.LRF.Translation;
using Metadata = SBO.DI.Metadata;

namespace ValidationSystem
{
    /// <summary>
    /// The event, menu, table, field, UDO and startup overrides call their base implementation
    /// first and then add their own work. SetupEventFilter resets the base filter instead. The
    /// permission, feedback, help and dead-form overrides build and return new objects without
    /// calling base.
    /// </summary>
    public class Module: ModuleAdapter
    {
        /// <summary>
        /// Shared link passed as the fourth argument to every HelpButtonItem built in
        /// SetupHelpButtons.
        /// </summary>
        private const string ELearningLink = "http://www.addon-vendor.example/Link/ELearning/B1ValidationSystem";

        /// <summary>
        /// Creates the one TriggerController that the item, form-data and menu handlers use for the
        /// life of the module. It also sets the help file name the base class exposes as
        /// OverwrittenHelpFileName.
        /// </summary>
        public Module(AddonData addonData)
            : base(addonData)
        {
            _triggerController = new TriggerController(addonData);
            base.OverwrittenHelpFileName = "B1UP.chm";
        }

        /// <summary>
        /// Builds a tree with no root entry and one parent node, BOY_B1UP_VAL, that has two
        /// children: configuration and the add-tab wizard. The third argument is empty for the
        /// parent and BOY_41_Config or BOY_40_ADDTAB for the children. All three entries pass true
        /// as the last argument.
        /// </summary>
        public override PermissionTree SetupUserPermissionTree()
        {
            return new PermissionTree(null,
                new PermissionEntry("BOY_B1UP_VAL", Translation.ValidationSystem, string.Empty, true,
                    new PermissionEntry("BOY_B1UP_VAL_CONFIG", SboTranslation.Configuration, "BOY_41_Config", true),
                    new PermissionEntry("BOY_B1UP_VAL_ADDTAB", Translation.AddTabWizard, "BOY_40_ADDTAB", true)));
        }

        /// <summary>
        /// Lets the base class handle the item event, then runs the configured triggers through the
        /// controller. No exception leaves this method. A SqlErrorException opens the SQL error
        /// form. Any other exception is logged and then either reported silently or shown to the
        /// user in a message box.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            try
            {
                // Any exception thrown while a configuration runs ends up in one of the two catch
                // blocks below, so the host's event loop never sees it.
                _triggerController.HandleItemEvent(pVal, eventForm);
            }
            catch (SqlErrorException sqlError)
            {
                // Reset so that a later failure, raised before a new number is recorded, reports
                // -1 instead of this stale value.
                LastTriedB1ValidationNumber = -1;
                SBO.QuariFen.View.SqlErrorForm.OpenForm(sqlError);
            }
            catch (Exception ex)
            {
                // Copied before the reset on the next line; without the copy the message would
                // always show -1. Example: if the field holds 42 when the exception arrives, the
                // box reads the translated prefix, then " ID=42 : " and the exception message, and
                // the field is -1 again.
                int lastB1ValidationNumber = LastTriedB1ValidationNumber;
                LastTriedB1ValidationNumber = -1;
                // Written for every non-SQL failure, before the suppression check, so suppressed
                // errors still leave a log entry with the full exception text.
                Log.WriteDefaultLogEntry(string.Format("Error in TriggerController: {0}", ex));
                // A suppressed error sends error data under IgnoreSuppressed and returns without
                // any message box. Only errors that are not suppressed interrupt the user.
                if (Addon.ErrorWasSuppressed(ex))
                {
                    Controller.SendErrorData(ex, SendErrorCategory.IgnoreSuppressed);
                    return;
                }
                else
                {
                    Notification.MessageBox(Translation.ErrorDuringUseOfB1ValidationSystem + " ID=" + lastB1ValidationNumber + " : " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Same flow as EventItem, for form-data events. It has a single catch for every exception,
        /// so each failure is logged and shown in a message box. There is no SQL error form and no
        /// suppression check here.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            try
            {
                _triggerController.HandleFormDataEvent(pVal, eventForm);
            }
            catch (Exception ex)
            {
                // Captured before the reset for the same reason as in EventItem; the message
                // separator here is ": " without the leading space.
                int lastB1ValidationNumber = LastTriedB1ValidationNumber;
                LastTriedB1ValidationNumber = -1;
                Log.WriteDefaultLogEntry(string.Format("Error in TriggerController: {0}", ex));
                Notification.MessageBox(Translation.ErrorDuringUseOfB1ValidationSystem + " ID=" + lastB1ValidationNumber + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Runs the configured triggers for the menu event first, then handles this module's own
        /// menu entries. The second part always runs, even when the controller threw, because the
        /// exception is caught before the switch is reached.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            try
            {
                _triggerController.HandleMenuEvent(pVal, eventForm);
            }
            catch (Exception ex)
            {
                int lastB1ValidationNumber = LastTriedB1ValidationNumber;
                LastTriedB1ValidationNumber = -1;
                Log.WriteDefaultLogEntry(string.Format("Error in TriggerController: {0}", ex));
                Notification.MessageBox(Translation.ErrorDuringUseOfB1ValidationSystem + " ID=" + lastB1ValidationNumber + " : " + ex.Message);
            }

            // The twenty UIDs in this first group are the entries EventRightClick can add under
            // the BOY_40_ADD_NEW_VAL header. Each one opens a new configuration preset with one
            // event type and a fixed set of flags.
            switch (pVal.MenuUID)
            {
                case "BOY_40_WTISANVB":
                case "BOY_40_WTISANV":
                case "BOY_40_WTIIP":
                case "BOY_40_WTIIPBS":
                case "BOY_40_WTIIV":
                case "BOY_40_WTWO":
                case "BOY_40_WDILITW":
                case "BOY_40_WAMIIPFTW":
                case "BOY_40_WTILBIP":
                case "BOY_40_WTIPIS":
                case "BOY_40_WTWC":
                case "BOY_40_WTWC2":
                case "BOY_40_WTWAD":
                case "BOY_40_WTWUD":
                case "BOY_40_WTWDD":
                case "BOY_40_OE":
                case "BOY_40_WTIGF":
                case "BOY_40_WTILF":
                case "BOY_40_WTWIR":
                case "BOY_40_WTIIDC":
                    // Acts only on the after-action click. A before-action click falls through and
                    // leaves the captured item and column in place for the after-action pass.
                    if (!pVal.BeforeAction)
                    {
                        // The form type of the form that received the click becomes the preset
                        // form type of the new configuration.
                        string type = eventForm.TypeEx;
                        switch (pVal.MenuUID)
                        {
                            // Combo select, labelled "before SAP" in the right-click menu. It
                            // presets BeforeAction True, form modes Add, OK and Update,
                            // BubbleEvent and ItemChanged Ignore, and the right-clicked item and
                            // column. Example: right-clicking combo box X and choosing this entry
                            // opens the form with event et_COMBO_SELECT and item X.
                            case "BOY_40_WTISANVB":
                                ValidationConfigForm.OpenForm(
                                    onTheFlyEventType: BoEventTypes.et_COMBO_SELECT,
                                    onTheFlyFormTypes: type,
                                    onTheFlyItem: _onTheFlyItem,
                                    onTheFlyColumn: _onTheFlyColumn,
                                    onTheFlyFormMode: ValidationFormMode.AddAndOkAndUpdate,
                                    onTheFlyBeforeActionTrue: Validation3State.True,
                                    onTheFlyBubbleEventTrue: Validation3State.Ignore,
                                    onTheFlyItemChangedTrue: Validation3State.Ignore);
                                break;
                            // Same preset as the case above except BeforeAction False, which
                            // matches the "after SAP" label the menu shows for this UID.
                            case "BOY_40_WTISANV":
                                ValidationConfigForm.OpenForm(
                                    onTheFlyEventType: BoEventTypes.et_COMBO_SELECT,
                                    onTheFlyFormTypes: type,
                                    onTheFlyItem: _onTheFlyItem,
                                    onTheFlyColumn: _onTheFlyColumn,
                                    onTheFlyFormMode: ValidationFormMode.AddAndOkAndUpdate,
                                    onTheFlyBeforeActionTrue: Validation3State.False,
                                    onTheFlyBubbleEventTrue: Validation3State.Ignore,
                                    onTheFlyItemChangedTrue: Validation3State.Ignore);
                                break;
                            // Item pressed after the action, in every form mode. The before-action
                            // variant below narrows the mode to Add and Update.
                            case "BOY_40_WTIIP":
                                ValidationConfigForm.OpenForm(
                                    onTheFlyEventType: BoEventTypes.et_ITEM_PRESSED,
                                    onTheFlyFormTypes: type,
                                    onTheFlyItem: _onTheFlyItem,
                                    onTheFlyColumn: _onTheFlyColumn,
                                    onTheFlyFormMode: ValidationFormMode.All,
                                    onTheFlyBeforeActionTrue: Validation3State.False,
                                    onTheFlyBubbleEventTrue: Validation3State.Ignore,
                                    onTheFlyItemChangedTrue: Validation3State.Ignore);
                                break;
                            // Item pressed with BeforeAction True, restricted to AddAndUpdate
                            // mode, so a configuration made here reacts before the press is
                            // processed and only in those two modes.
                            case "BOY_40_WTIIPBS":
                                ValidationConfigForm.OpenForm(
                                    onTheFlyEventType: BoEventTypes.et_ITEM_PRESSED,
                                    onTheFlyFormTypes: type,
                                    onTheFlyItem: _onTheFlyItem,
                                    onTheFlyColumn: _onTheFlyColumn,
                                    onTheFlyFormMode: ValidationFormMode.AddAndUpdate,
                                    onTheFlyBeforeActionTrue: Validation3State.True,
                                    onTheFlyBubbleEventTrue: Validation3State.Ignore,
                                    onTheFlyItemChangedTrue: Validation3State.Ignore);
                                break;
                            // Validate with BeforeAction True in Add, OK and Update modes, preset
                            // for the clicked item or column.
                            case "BOY_40_WTIIV":
                                ValidationConfigForm.OpenForm(
                                    onTheFlyEventType: BoEventTypes.et_VALIDATE,
                                    onTheFlyFormTypes: type,
                                    onTheFlyItem: _onTheFlyItem,
                                    onTheFlyColumn: _onTheFlyColumn,
                                    onTheFlyFormMode: ValidationFormMode.AddAndOkAndUpdate,
                                    onTheFlyBeforeActionTrue: Validation3State.True,
                                    onTheFlyBubbleEventTrue: Validation3State.Ignore,
                                    onTheFlyItemChangedTrue: Validation3State.Ignore);
                                break;
                            // Window-level cases such as this one omit the item and column
                            // arguments, so only the form type, event and flags are preset.
                            case "BOY_40_WTWO":
                                ValidationConfigForm.OpenForm(
                                    onTheFlyEventType: BoEventTypes.et_FORM_LOAD,
                                    onTheFlyFormTypes: type,
                                    onTheFlyFormMode: ValidationFormMode.All,
                                    onTheFlyBeforeActionTrue: Validation3State.True,
                                    onTheFlyBubbleEventTrue: Validation3State.Ignore,
                                    onTheFlyItemChangedTrue: Validation3State.Ignore);
                                break;
                            // The data load, add, update and delete presets set BeforeAction to
                            // Ignore and BubbleEvent to True, the reverse of the item presets,
                            // which set BeforeAction and leave BubbleEvent on Ignore.
                            case "BOY_40_WDILITW":
                                ValidationConfigForm.OpenForm(
                                    onTheFlyEventType: BoEventTypes.et_FORM_DATA_LOAD,
                                    onTheFlyFormTypes: type,
                                    onTheFlyFormMode: ValidationFormMode.All,
                                    onTheFlyBeforeActionTrue: Validation3State.Ignore,
                                    onTheFlyBubbleEventTrue: Validation3State.True,
                                    onTheFlyItemChangedTrue: Validation3State.Ignore);
                                break;
                            // Menu click raised from this window: BeforeAction True, all form
                            // modes, no item or column.
                            case "BOY_40_WAMIIPFTW":
                                ValidationConfigForm.OpenForm(
                                    onTheFlyEventType: BoEventTypes.et_MENU_CLICK,
                                    onTheFlyFormTypes: type,
                                    onTheFlyFormMode: ValidationFormMode.All,
                                    onTheFlyBeforeActionTrue: Validation3State.True,
                                    onTheFlyBubbleEventTrue: Validation3State.Ignore,
                                    onTheFlyItemChangedTrue: Validation3State.Ignore);
                                break;
                            // Matrix link pressed for the clicked item and column, BeforeAction
                            // True, all form modes.
                            case "BOY_40_WTILBIP":
                                ValidationConfigForm.OpenForm(
                                    onTheFlyEventType: BoEventTypes.et_MATRIX_LINK_PRESSED,
                                    onTheFlyFormTypes: type,
                                    onTheFlyItem: _onTheFlyItem,
                                    onTheFlyColumn: _onTheFlyColumn,
                                    onTheFlyFormMode: ValidationFormMode.All,
                                    onTheFlyBeforeActionTrue: Validation3State.True,
                                    onTheFlyBubbleEventTrue: Validation3State.Ignore,
                                    onTheFlyItemChangedTrue: Validation3State.Ignore);
                                break;
                            // Picker clicked for the clicked item and column, with the same flags
                            // as the link-pressed preset.
                            case "BOY_40_WTIPIS":
                                ValidationConfigForm.OpenForm(
                                    onTheFlyEventType: BoEventTypes.et_PICKER_CLICKED,
                                    onTheFlyFormTypes: type,
                                    onTheFlyItem: _onTheFlyItem,
                                    onTheFlyColumn: _onTheFlyColumn,
                                    onTheFlyFormMode: ValidationFormMode.All,
                                    onTheFlyBeforeActionTrue: Validation3State.True,
                                    onTheFlyBubbleEventTrue: Validation3State.Ignore,
                                    onTheFlyItemChangedTrue: Validation3State.Ignore);
                                break;
                            // Uses the same data-event flags as BOY_40_WDILITW, with
                            // et_FORM_DATA_ADD.
                            case "BOY_40_WTWAD":
                                ValidationConfigForm.OpenForm(
                                    onTheFlyEventType: BoEventTypes.et_FORM_DATA_ADD,
                                    onTheFlyFormTypes: type,
                                    onTheFlyFormMode: ValidationFormMode.All,
                                    onTheFlyBeforeActionTrue: Validation3State.Ignore,
                                    onTheFlyBubbleEventTrue: Validation3State.True,
                                    onTheFlyItemChangedTrue: Validation3State.Ignore);
                                break;
                            // Data update preset with the same flags as data add.
                            case "BOY_40_WTWUD":
                                ValidationConfigForm.OpenForm(
                                    onTheFlyEventType: BoEventTypes.et_FORM_DATA_UPDATE,
                                    onTheFlyFormTypes: type,
                                    onTheFlyFormMode: ValidationFormMode.All,
                                    onTheFlyBeforeActionTrue: Validation3State.Ignore,
                                    onTheFlyBubbleEventTrue: Validation3State.True,
                                    onTheFlyItemChangedTrue: Validation3State.Ignore);
                                break;
                            // Data delete preset with the same flags as data add.
                            case "BOY_40_WTWDD":
                                ValidationConfigForm.OpenForm(
                                    onTheFlyEventType: BoEventTypes.et_FORM_DATA_DELETE,
                                    onTheFlyFormTypes: type,
                                    onTheFlyFormMode: ValidationFormMode.All,
                                    onTheFlyBeforeActionTrue: Validation3State.Ignore,
                                    onTheFlyBubbleEventTrue: Validation3State.True,
                                    onTheFlyItemChangedTrue: Validation3State.Ignore);
                                break;
                            // BOY_40_WTWC2 maps to et_FORM_UNLOAD and BOY_40_WTWC below maps to
                            // et_FORM_CLOSE. Both keep BeforeAction True and omit the item.
                            case "BOY_40_WTWC2":
                                ValidationConfigForm.OpenForm(
                                    onTheFlyEventType: BoEventTypes.et_FORM_UNLOAD,
                                    onTheFlyFormTypes: type,
                                    onTheFlyFormMode: ValidationFormMode.All,
                                    onTheFlyBeforeActionTrue: Validation3State.True,
                                    onTheFlyBubbleEventTrue: Validation3State.Ignore,
                                    onTheFlyItemChangedTrue: Validation3State.Ignore);
                                break;
                            case "BOY_40_WTWC":
                                ValidationConfigForm.OpenForm(
                                    onTheFlyEventType: BoEventTypes.et_FORM_CLOSE,
                                    onTheFlyFormTypes: type,
                                    onTheFlyFormMode: ValidationFormMode.All,
                                    onTheFlyBeforeActionTrue: Validation3State.True,
                                    onTheFlyBubbleEventTrue: Validation3State.Ignore,
                                    onTheFlyItemChangedTrue: Validation3State.Ignore);
                                break;
                            // Got focus and lost focus below both preset BeforeAction False, in
                            // Add, OK and Update modes, with the captured item and column.
                            case "BOY_40_WTIGF":
                                ValidationConfigForm.OpenForm(
                                    onTheFlyEventType: BoEventTypes.et_GOT_FOCUS,
                                    onTheFlyFormTypes: type,
                                    onTheFlyItem: _onTheFlyItem,
                                    onTheFlyColumn: _onTheFlyColumn,
                                    onTheFlyFormMode: ValidationFormMode.AddAndOkAndUpdate,
                                    onTheFlyBeforeActionTrue: Validation3State.False,
                                    onTheFlyBubbleEventTrue: Validation3State.Ignore,
                                    onTheFlyItemChangedTrue: Validation3State.Ignore);
                                break;
                            case "BOY_40_WTILF":
                                ValidationConfigForm.OpenForm(
                                    onTheFlyEventType: BoEventTypes.et_LOST_FOCUS,
                                    onTheFlyFormTypes: type,
                                    onTheFlyItem: _onTheFlyItem,
                                    onTheFlyColumn: _onTheFlyColumn,
                                    onTheFlyFormMode: ValidationFormMode.AddAndOkAndUpdate,
                                    onTheFlyBeforeActionTrue: Validation3State.False,
                                    onTheFlyBubbleEventTrue: Validation3State.Ignore,
                                    onTheFlyItemChangedTrue: Validation3State.Ignore);
                                break;
                            // Form resize for the whole window, BeforeAction True, all form modes.
                            case "BOY_40_WTWIR":
                                ValidationConfigForm.OpenForm(
                                    onTheFlyEventType: BoEventTypes.et_FORM_RESIZE,
                                    onTheFlyFormTypes: type,
                                    onTheFlyFormMode: ValidationFormMode.All,
                                    onTheFlyBeforeActionTrue: Validation3State.True,
                                    onTheFlyBubbleEventTrue: Validation3State.Ignore,
                                    onTheFlyItemChangedTrue: Validation3State.Ignore);
                                break;
                            // Double click on the captured item or column, BeforeAction True, in
                            // Add, OK and Update modes.
                            case "BOY_40_WTIIDC":
                                ValidationConfigForm.OpenForm(
                                    onTheFlyEventType: BoEventTypes.et_DOUBLE_CLICK,
                                    onTheFlyFormTypes: type,
                                    onTheFlyItem: _onTheFlyItem,
                                    onTheFlyColumn: _onTheFlyColumn,
                                    onTheFlyFormMode: ValidationFormMode.AddAndOkAndUpdate,
                                    onTheFlyBeforeActionTrue: Validation3State.True,
                                    onTheFlyBubbleEventTrue: Validation3State.Ignore,
                                    onTheFlyItemChangedTrue: Validation3State.Ignore);
                                break;
                            // "Other event" passes no event type and leaves it to OpenForm's
                            // default. The form type, captured item, column, mode and flags are
                            // still preset.
                            case "BOY_40_OE":
                                ValidationConfigForm.OpenForm(
                                    onTheFlyFormTypes: type,
                                    onTheFlyItem: _onTheFlyItem,
                                    onTheFlyColumn: _onTheFlyColumn,
                                    onTheFlyFormMode: ValidationFormMode.All,
                                    onTheFlyBeforeActionTrue: Validation3State.True,
                                    onTheFlyBubbleEventTrue: Validation3State.Ignore,
                                    onTheFlyItemChangedTrue: Validation3State.Ignore);
                                break;
                        }
                        // After any preset form is opened, the add header is removed and the
                        // captured state is cleared. -999 is the row value that marks "nothing
                        // captured".
                        B1MenuItem.RemoveMenuItem("BOY_40_ADD_NEW_VAL");
                        _onTheFlyItem = null;
                        _onTheFlyColumn = null;
                        _onTheFlyRow = -999;
                    }
                    break;
                // Edit entry, added by EventRightClick only when the form type already has
                // configurations; it is handled after the click.
                case "BOY_40_EDIT_VAL":
                    if (!pVal.BeforeAction)
                    {
                        EditB1Validations(eventForm);
                    }
                    break;
                // The top-level configuration entry from SetupMenuItems opens the form with no
                // preset on the before-action click.
                case "BOY_40_CONFIG":
                    if (pVal.BeforeAction)
                    {
                        ValidationConfigForm.OpenForm();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Removes the edit menu entry and clears the captured right-click state, then loads the
        /// configurations for the form's type. Exactly one match opens that configuration directly
        /// by DocEntry. Any other count, including zero, opens the overview form with the whole
        /// collection for that form.
        /// </summary>
        private static void EditB1Validations(B1Form eventForm)
        {
            B1MenuItem.RemoveMenuItem("BOY_40_EDIT_VAL");
            _onTheFlyItem = null;
            _onTheFlyColumn = null;
            _onTheFlyRow = -999;

            ValidationConfigCollection existingConfigs = ConfigurationController.GetConfigurationsByFormType(eventForm.TypeEx);

            // Example: two configurations on the same form type open the overview form; one
            // configuration skips it and opens its record.
            if (existingConfigs.Count == 1)
            {
                ValidationConfigForm.OpenForm(existingConfigs.First().DocEntry);
            }
            else
            {
                ValidationOverviewForm.OpenForm(eventForm, existingConfigs);
            }
        }

        /// <summary>
        /// Builds or removes the context menu for creating and editing configurations, and only for
        /// users who pass the super-user and non-browser check. On the before-action right-click it
        /// records the clicked item, column and row. It then adds the add header with entries
        /// chosen by the item or column type, plus an edit entry when configurations exist. On the
        /// after-action event both entries are removed.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode())
            {
                // Icons come from the add-on resource folder. Example: for folder C:\Res the add
                // icon path becomes C:\Res\b1validation_add.bmp.
                string addonResourceFolder = AddonData.GetAddonResourceFolder();
                string imageAdd = string.Format("{0}\\b1validation_add.bmp", addonResourceFolder);
                string imageEdit = string.Format("{0}\\b1validation_edit.bmp", addonResourceFolder);
                string type = eventForm.TypeEx;
                // These form types get no menu at all, and neither do types starting with a minus
                // sign, checked just below. Both checks run before any state is captured or any
                // menu is touched.
                switch (type)
                {
                    case "169":
                    case "0":
                    case "BOY_41_SQLCHART":
                    case "beas":
                        return;
                }
                if (type.StartsWith("-"))
                {
                    return;
                }
                // Only the before-action pass adds entries, so the menu is in place when the
                // context menu appears.
                if (pVal.BeforeAction)
                {
                    B1MenuItem parentMenu = RightClickController.GetRightClickMenuItemParent();
                    // Stored in static fields because the menu click that uses them arrives later
                    // as a separate event, handled in EventMenu. The next right-click overwrites
                    // them.
                    _onTheFlyItem = pVal.ItemUid;
                    _onTheFlyColumn = pVal.ColUid;
                    _onTheFlyRow = pVal.Row;
                    // Passed as the format argument of every item-level label. It stays "item"
                    // unless the clicked item is a matrix or grid, in which case it becomes
                    // "column".
                    string itemOrColumn = "item";
                    // The header is created first so that every entry added below hangs under it.
                    B1MenuItem newEditParent = parentMenu.AddMenuHeader("BOY_40_ADD_NEW_VAL", Translation.AddB1ValidationConfiguration, imageAdd);
                    // With an item UID, the entries depend on the item type. Without one, the else
                    // branch offers only the window-level entries.
                    if (!string.IsNullOrEmpty(pVal.ItemUid))
                    {
                        BoFormItemTypes itemType = eventForm.Items[pVal.ItemUid].Type;
                        if (itemType == BoFormItemTypes.it_MATRIX || itemType == BoFormItemTypes.it_GRID)
                        {
                            itemOrColumn = "column";
                        }
                        // Combo boxes, pressable items and edit fields each get their own set. For
                        // matrices and grids the set depends on the column type. Every other item
                        // type gets the window-level list in the default branch.
                        switch (itemType)
                        {
                            // Both combo entries reuse one label with a translated before or after
                            // suffix added, mapping to BOY_40_WTISANVB and BOY_40_WTISANV.
                            case BoFormItemTypes.it_COMBO_BOX:
                                newEditParent.AddMenuItem("BOY_40_WTISANVB"
                                                          , string.Format(Translation.WhenThisItemSelectsANewValue + " (" + Translation.BeforeSap + ")", itemOrColumn));
                                newEditParent.AddMenuItem("BOY_40_WTISANV"
                                                          , string.Format(Translation.WhenThisItemSelectsANewValue + " (" + Translation.AfterSap + ")", itemOrColumn));
                                break;
                            // Folders get the same before and after press pair as the button group
                            // below.
                            case BoFormItemTypes.it_FOLDER:
                                newEditParent.AddMenuItem("BOY_40_WTIIPBS", string.Format(Translation.WhenThisItemIsPressedBeforeSap, itemOrColumn));
                                newEditParent.AddMenuItem("BOY_40_WTIIP", string.Format(Translation.WhenThisItemIsPressedAfterSap, itemOrColumn));
                                break;
                            case BoFormItemTypes.it_BUTTON:
                            case BoFormItemTypes.it_LINKED_BUTTON:
                            case BoFormItemTypes.it_CHECK_BOX:
                            case BoFormItemTypes.it_OPTION_BUTTON:
                                newEditParent.AddMenuItem("BOY_40_WTIIPBS", string.Format(Translation.WhenThisItemIsPressedBeforeSap, itemOrColumn));
                                newEditParent.AddMenuItem("BOY_40_WTIIP", string.Format(Translation.WhenThisItemIsPressedAfterSap, itemOrColumn));
                                break;
                            // A button combo gets the select entry without a suffix, which maps to
                            // the after-action select preset, plus the press pair.
                            case BoFormItemTypes.it_BUTTON_COMBO:
                                newEditParent.AddMenuItem("BOY_40_WTISANV", string.Format(Translation.WhenThisItemSelectsANewValue, itemOrColumn));
                                newEditParent.AddMenuItem("BOY_40_WTIIPBS", string.Format(Translation.WhenThisItemIsPressedBeforeSap, itemOrColumn));
                                newEditParent.AddMenuItem("BOY_40_WTIIP", string.Format(Translation.WhenThisItemIsPressedAfterSap, itemOrColumn));
                                break;
                            // Edit fields get validate, got focus, lost focus, the press pair and
                            // double click, six entries in this order.
                            case BoFormItemTypes.it_EDIT:
                            case BoFormItemTypes.it_EXTEDIT:
                                newEditParent.AddMenuItem("BOY_40_WTIIV", string.Format(Translation.WhenThisItemIsValidated, itemOrColumn));
                                newEditParent.AddMenuItem("BOY_40_WTIGF", string.Format(Translation.WhenThisItemGetsFocus, itemOrColumn));
                                newEditParent.AddMenuItem("BOY_40_WTILF", string.Format(Translation.WhenThisItemLooseFocus, itemOrColumn));
                                newEditParent.AddMenuItem("BOY_40_WTIIPBS", string.Format(Translation.WhenThisItemIsPressedBeforeSap, itemOrColumn));
                                newEditParent.AddMenuItem("BOY_40_WTIIP", string.Format(Translation.WhenThisItemIsPressedAfterSap, itemOrColumn));
                                newEditParent.AddMenuItem("BOY_40_WTIIDC", string.Format(Translation.WhenThisItemIsDoubleClicked, itemOrColumn));
                                break;
                            // The grid column type is read from the grid object. With no column
                            // UID, or a column type not listed, nothing is added here and only the
                            // OtherEvent entry below appears.
                            case BoFormItemTypes.it_GRID:
                                string colUID = pVal.ColUid;
                                if (!string.IsNullOrEmpty(colUID))
                                {
                                    BoGridColumnType columnType = eventForm.Grids[pVal.ItemUid].Columns[colUID].Type;
                                    switch (columnType)
                                    {
                                        // Edit text columns get everything plain edit fields get,
                                        // plus golden arrow and picker entries.
                                        case BoGridColumnType.gct_EditText:
                                            newEditParent.AddMenuItem("BOY_40_WTIIV", string.Format(Translation.WhenThisItemIsValidated, itemOrColumn));
                                            newEditParent.AddMenuItem("BOY_40_WTILBIP", string.Format(Translation.WhenThisItemsGoldenArrowIsPressed, itemOrColumn));
                                            newEditParent.AddMenuItem("BOY_40_WTIPIS", string.Format(Translation.WhenThisItemsPickerIsPressed, itemOrColumn));
                                            newEditParent.AddMenuItem("BOY_40_WTIGF", string.Format(Translation.WhenThisItemGetsFocus, itemOrColumn));
                                            newEditParent.AddMenuItem("BOY_40_WTILF", string.Format(Translation.WhenThisItemLooseFocus, itemOrColumn));
                                            newEditParent.AddMenuItem("BOY_40_WTIIPBS", string.Format(Translation.WhenThisItemIsPressedBeforeSap, itemOrColumn));
                                            newEditParent.AddMenuItem("BOY_40_WTIIP", string.Format(Translation.WhenThisItemIsPressedAfterSap, itemOrColumn));
                                            newEditParent.AddMenuItem("BOY_40_WTIIDC", string.Format(Translation.WhenThisItemIsDoubleClicked, itemOrColumn));
                                            break;
                                        case BoGridColumnType.gct_ComboBox:
                                            newEditParent.AddMenuItem("BOY_40_WTISANVB", string.Format(Translation.WhenThisItemSelectsANewValue + " (" + Translation.BeforeSap + ")", itemOrColumn));
                                            newEditParent.AddMenuItem("BOY_40_WTISANV", string.Format(Translation.WhenThisItemSelectsANewValue + " (" + Translation.AfterSap + ")", itemOrColumn));
                                            break;
                                        // Picture columns get the press pair and validate.
                                        case BoGridColumnType.gct_Picture:
                                            newEditParent.AddMenuItem("BOY_40_WTIIPBS", string.Format(Translation.WhenThisItemIsPressedBeforeSap, itemOrColumn));
                                            newEditParent.AddMenuItem("BOY_40_WTIIP", string.Format(Translation.WhenThisItemIsPressedAfterSap, itemOrColumn));
                                            newEditParent.AddMenuItem("BOY_40_WTIIV", string.Format(Translation.WhenThisItemIsValidated, itemOrColumn));
                                            break;
                                        case BoGridColumnType.gct_CheckBox:
                                            newEditParent.AddMenuItem("BOY_40_WTIIPBS", string.Format(Translation.WhenThisItemIsPressedBeforeSap, itemOrColumn));
                                            newEditParent.AddMenuItem("BOY_40_WTIIP", string.Format(Translation.WhenThisItemIsPressedAfterSap, itemOrColumn));
                                            break;
                                    }
                                }
                                break;
                            // Same idea for a matrix, but the column type is read as a form item
                            // type from the matrix column. An unlisted column type again leaves
                            // only OtherEvent.
                            case BoFormItemTypes.it_MATRIX:
                                string columnUid = pVal.ColUid;
                                if (!string.IsNullOrEmpty(columnUid))
                                {
                                    switch (eventForm.Matrixes[pVal.ItemUid].Columns[columnUid].Type)
                                    {
                                        case BoFormItemTypes.it_EDIT:
                                            newEditParent.AddMenuItem("BOY_40_WTIIV", string.Format(Translation.WhenThisItemIsValidated, itemOrColumn));
                                            newEditParent.AddMenuItem("BOY_40_WTIGF", string.Format(Translation.WhenThisItemGetsFocus, itemOrColumn));
                                            newEditParent.AddMenuItem("BOY_40_WTILF", string.Format(Translation.WhenThisItemLooseFocus, itemOrColumn));
                                            newEditParent.AddMenuItem("BOY_40_WTIIPBS", string.Format(Translation.WhenThisItemIsPressedBeforeSap, itemOrColumn));
                                            newEditParent.AddMenuItem("BOY_40_WTIIP", string.Format(Translation.WhenThisItemIsPressedAfterSap, itemOrColumn));
                                            newEditParent.AddMenuItem("BOY_40_WTIIDC", string.Format(Translation.WhenThisItemIsDoubleClicked, itemOrColumn));
                                            break;
                                        // Linked button columns get validate, golden arrow and
                                        // picker, without the press pair.
                                        case BoFormItemTypes.it_LINKED_BUTTON:
                                            newEditParent.AddMenuItem("BOY_40_WTIIV", string.Format(Translation.WhenThisItemIsValidated, itemOrColumn));
                                            newEditParent.AddMenuItem("BOY_40_WTILBIP", string.Format(Translation.WhenThisItemsGoldenArrowIsPressed, itemOrColumn));
                                            newEditParent.AddMenuItem("BOY_40_WTIPIS", string.Format(Translation.WhenThisItemsPickerIsPressed, itemOrColumn));
                                            break;
                                        case BoFormItemTypes.it_COMBO_BOX:
                                            newEditParent.AddMenuItem("BOY_40_WTISANVB", string.Format(Translation.WhenThisItemSelectsANewValue + " (" + Translation.BeforeSap + ")", itemOrColumn));
                                            newEditParent.AddMenuItem("BOY_40_WTISANV", string.Format(Translation.WhenThisItemSelectsANewValue + " (" + Translation.AfterSap + ")", itemOrColumn));
                                            break;
                                        case BoFormItemTypes.it_CHECK_BOX:
                                            newEditParent.AddMenuItem("BOY_40_WTIIPBS", string.Format(Translation.WhenThisItemIsPressedBeforeSap, itemOrColumn));
                                            newEditParent.AddMenuItem("BOY_40_WTIIP", string.Format(Translation.WhenThisItemIsPressedAfterSap, itemOrColumn));
                                            break;
                                        case BoFormItemTypes.it_PICTURE:
                                            newEditParent.AddMenuItem("BOY_40_WTIIPBS", string.Format(Translation.WhenThisItemIsPressedBeforeSap, itemOrColumn));
                                            newEditParent.AddMenuItem("BOY_40_WTIIP", string.Format(Translation.WhenThisItemIsPressedAfterSap, itemOrColumn));
                                            newEditParent.AddMenuItem("BOY_40_WTIIV", string.Format(Translation.WhenThisItemIsValidated, itemOrColumn));
                                            break;
                                    }
                                }
                                break;
                            // Item types not listed above are treated like a click outside any
                            // item and get the window-level list.
                            default:
                                newEditParent.AddMenuItem("BOY_40_WTWO", Translation.WhenThisWindowOpens);
                                newEditParent.AddMenuItem("BOY_40_WAMIIPFTW", Translation.WhenAMenuitemIsPressedFromThisWindow);
                                // The four data entries appear only while menu item 1288 is
                                // enabled; the other window-level entries appear regardless.
                                if (B1MenuItem.GetMenuItem("1288").Enabled)
                                {
                                    newEditParent.AddMenuItem("BOY_40_WDILITW", Translation.WhenDataIsLoadedIntoThisWindow);
                                    newEditParent.AddMenuItem("BOY_40_WTWAD", Translation.WhenDataIsAddedFromThisWindow);
                                    newEditParent.AddMenuItem("BOY_40_WTWUD", Translation.WhenDataIsUpdateFromThisWindow);
                                    newEditParent.AddMenuItem("BOY_40_WTWDD", Translation.WhenDataIsDeletedFromThisWindow);
                                }
                                newEditParent.AddMenuItem("BOY_40_WTWC", Translation.WhenThisWindowIsAboutToClose);
                                newEditParent.AddMenuItem("BOY_40_WTWC2", Translation.WhenThisWindowHasBeenClosed);
                                newEditParent.AddMenuItem("BOY_40_WTWIR", Translation.WhenThisWindowIsResized);
                                break;
                        }
                        // Added for every item-level case, after the entries for that type.
                        newEditParent.AddMenuItem("BOY_40_OE", Translation.OtherEvent);
                    }
                    else
                    {
                        // Same window-level list as the default branch, followed by OtherEvent.
                        newEditParent.AddMenuItem("BOY_40_WTWO", Translation.WhenThisWindowOpens);
                        newEditParent.AddMenuItem("BOY_40_WAMIIPFTW", Translation.WhenAMenuitemIsPressedFromThisWindow);
                        if (B1MenuItem.GetMenuItem("1288").Enabled)
                        {
                            newEditParent.AddMenuItem("BOY_40_WDILITW", Translation.WhenDataIsLoadedIntoThisWindow);
                            newEditParent.AddMenuItem("BOY_40_WTWAD", Translation.WhenDataIsAddedFromThisWindow);
                            newEditParent.AddMenuItem("BOY_40_WTWUD", Translation.WhenDataIsUpdateFromThisWindow);
                            newEditParent.AddMenuItem("BOY_40_WTWDD", Translation.WhenDataIsDeletedFromThisWindow);
                        }
                        newEditParent.AddMenuItem("BOY_40_WTWC", Translation.WhenThisWindowIsAboutToClose);
                        newEditParent.AddMenuItem("BOY_40_WTWC2", Translation.WhenThisWindowHasBeenClosed);
                        newEditParent.AddMenuItem("BOY_40_WTWIR", Translation.WhenThisWindowIsResized);
                        newEditParent.AddMenuItem("BOY_40_OE", Translation.OtherEvent);
                    }
                    // Edit goes on the parent menu next to the header, not under it, and only when
                    // at least one configuration exists for this form type. EditB1Validations then
                    // chooses between the single record and the overview.
                    var existingValidations = ConfigurationController.GetConfigurationsByFormType(type);
                    if (existingValidations.Count != 0)
                    {
                        parentMenu.AddMenuItem("BOY_40_EDIT_VAL", Translation.EditB1ValidationConfigurations, imageEdit);
                    }
                }
                else
                {
                    // The after-action right-click removes both entries, so nothing stays in the
                    // context menu after it.
                    B1MenuItem.RemoveMenuItem("BOY_40_ADD_NEW_VAL");
                    B1MenuItem.RemoveMenuItem("BOY_40_EDIT_VAL");
                }
            }
        }

        /// <summary>
        /// Adds the configuration entry under the add-on menu header unless the session uses
        /// browser access. EventMenu opens the form when that entry is clicked.
        /// </summary>
        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            if (!Addon.IsBrowserAccess())
            {
                AddonData.AddonMenuItemHeader.AddMenuItem("BOY_40_CONFIG",
                                                          Translation.B1ValidationConfiguration);
            }
        }

        /// <summary>
        /// Declares a document header table for configurations and a document-lines child table.
        /// SetupUDO links them under these same names. Each call receives the same ref flag.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            Metadata.UserDefinedTables.Add("BOY_40_CONFIG", "Validation System",
                                           BoUTBTableType.bott_Document, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_40_CONFIGLINES", "Validation System Lines",
                                           BoUTBTableType.bott_DocumentLines, ref metadataChanges);
        }

        /// <summary>
        /// Header fields hold the trigger (event, form type, item, column, row, mode, flags, key
        /// and menu), the condition (type, simple settings and SQL) and fields such as name, sort,
        /// category, users and comments. The lines table gets a result and a universal function per
        /// line.
        /// </summary>
        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            // Calls that pass a size, a default and a flag pass true for the flag, except
            // BOY_PREEVTLOOP, which passes false. Calls without a default, such as BOY_CHP and
            // BOY_ROW, set none.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_AKT", "Active",
                                                       1, "Y", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_BEA", "Before Action",
                                                  1, "1", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_ACS", "Action Sucess",
                                                  1, "0", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_INE", "Inner Event",
                                                  1, "0", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_ITC", "Item Changed",
                                                  1, "0", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_BBE", "BubbleEvent",
                                                  1, "0", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_CHP", "Char Pressed",
                                                  ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_COL", "Column Uid",
                                                       100, ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_40_CONFIG", "BOY_COMM", "Comments",
                                               ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_CATE", "Category",
                                                       50, ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_40_CONFIG", "BOY_ASQL", "Advanced: SQL",
                                               ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_SCOM", "Simple: Comparer",
                                                  11, "1", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_NUP", "Non: Universal Function",
                                                       50, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_SITM", "Simple: ItemUid",
                                                       10, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_SCOL", "Simple: ColumnUid",
                                                       20, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_SUF", "Simple: Universal Function",
                                                       50, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_SVAL", "Simple: Value",
                                                       254, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_STYP", "Simple: Valuetype",
                                                  11, "0", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_TYPE", "Condition Type",
                                                  11, "2", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_EVT", "Eventtype",
                                                  11, "1", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_MODE", "Form Mode",
                                                  11, "0", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_FORM", "Form Type",
                                                       100, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_ITM", "ItemUid",
                                                       100, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_MODI", "Char Pressed Modifier",
                                                  11, "0", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_NAME", "Name",
                                                       100, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_ROW", "Row Index",
                                                  ref metadataChanges);
            // BOY_SORT defaults to 100, the same starting value the Sort help text uses when it
            // explains that the lowest sort value runs first.
            Metadata.UserDefinedFields.AddNumeric("BOY_40_CONFIG", "BOY_SORT", "Sort",
                                                  11, "100", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_40_CONFIG", "BOY_USR", "Users",
                                               ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_USRS", "Usersettings",
                                                       1, "0", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_MENU", "Menu UID",
                                                       254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIG", "BOY_PREEVTLOOP", "PreventEventLoop",
                                                       1, "Y", false, ref metadataChanges);
            // The two line fields go on BOY_40_CONFIGLINES, not on the header table.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIGLINES", "BOY_RES", "Condition Result",
                                                       100, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_40_CONFIGLINES", "BOY_UF", "Universal Function",
                                                       50, ref metadataChanges);
        }

        /// <summary>
        /// Registers a document UDO over BOY_40_CONFIG with BOY_40_CONFIGLINES as its only child,
        /// searchable by DocEntry and U_BOY_NAME. The ABOY_ names are passed next to the header and
        /// line tables, and the five booleans are passed in this fixed order.
        /// </summary>
        public override void SetupUDO(ref bool metadataChanges)
        {
            base.SetupUDO(ref metadataChanges);
            var findFields = new UserDefinedObjectsSearchFields();
            findFields.Add("DocEntry", "Number");
            findFields.Add("U_BOY_NAME", "Name");

            var lines = new UserDefinedObjectsLines();
            lines.Add("BOY_40_CONFIGLINES", "ABOY_40_CONFIGLINES");

            Metadata.UserDefinedObjects.AddDocumentUdo("BOY_40_CONFIG", "B1 Validation Config",
                                                       "BOY_40_CONFIG", false, false, true, false, false,
                                                       findFields, "ABOY_40_CONFIG",
                                                       lines, ref metadataChanges);
        }

        /// <summary>
        /// Starts from an empty filter and adds the events this module always needs. It then adds
        /// one entry per event type that the current user's configurations use. The result reflects
        /// the configurations read during this call; later changes affect it only when it is built
        /// again.
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
        {
            base.EventFilter.Reset();
            // MenuClick and RightClick are added without a form list. MatrixLinkPressed and
            // ItemPressed are limited to the listed forms, and on form 9999 ItemPressed is limited
            // to item BOY_40_1.
            base.EventFilter.Add(B1EventTypes.MenuClick);
            base.EventFilter.Add(B1EventTypes.RightClick);
            base.EventFilter.Add(B1EventTypes.MatrixLinkPressed, new B1EventFilterForm("BOY_40_VAL_OVR"));
            base.EventFilter.Add(B1EventTypes.ItemPressed,
                                 new B1EventFilterForm("9999", new[] {
                                                                         new B1EventFilterItem("BOY_40_1")
                                                                     }),
                                 new B1EventFilterForm("BOY_40_IE"),
                                 new B1EventFilterForm("BOY_40_VAL_OVR")
                );
            // FormLoad is registered for form 9999 here; configuration forms may be added to it
            // again further down.
            base.EventFilter.Add(B1EventTypes.FormLoad, new B1EventFilterForm("9999"));

            // The current username is passed to every lookup below together with the full
            // configuration collection read once here.
            string username = SBO.Enviroment.UserInformation.CurrentUser.Username;
            ValidationConfigCollection validationConfigs = ConfigurationController.GetConfigurations();

            // Item-level events use GetUsedEventFilter, while form-level events (load, unload,
            // form key down, data events, close and resize) use GetUsedEventFilterWithoutItems.
            // Each event type is added only when its list has at least one form.
            List<B1EventFilterForm> filterClick = validationConfigs.GetUsedEventFilter(username, B1EventTypes.Click);
            if (filterClick.Count > 0)
            {
                base.EventFilter.Add(B1EventTypes.Click, filterClick.ToArray());
            }

            List<B1EventFilterForm> filterDoubleClick = validationConfigs.GetUsedEventFilter(username, B1EventTypes.DoubleClick);
            if (filterDoubleClick.Count > 0)
            {
                base.EventFilter.Add(B1EventTypes.DoubleClick, filterDoubleClick.ToArray());
            }

            List<B1EventFilterForm> filterComboSelect = validationConfigs.GetUsedEventFilter(username, B1EventTypes.ComboSelect);
            if (filterComboSelect.Count > 0)
            {
                base.EventFilter.Add(B1EventTypes.ComboSelect, filterComboSelect.ToArray());
            }

            // FormLoad is added a second time with the forms from configurations, on top of the
            // fixed 9999 entry above.
            List<B1EventFilterForm> filterFormLoad = validationConfigs.GetUsedEventFilterWithoutItems(username, B1EventTypes.FormLoad);
            if (filterFormLoad.Count > 0)
            {
                base.EventFilter.Add(B1EventTypes.FormLoad, filterFormLoad.ToArray());
            }

            List<B1EventFilterForm> filterFormUnload = validationConfigs.GetUsedEventFilterWithoutItems(username, B1EventTypes.FormUnload);
            if (filterFormUnload.Count > 0)
            {
                base.EventFilter.Add(B1EventTypes.FormUnload, filterFormUnload.ToArray());
            }

            // ItemPressed and MatrixLinkPressed likewise get a second Add, with configuration
            // forms, after their fixed entries.
            List<B1EventFilterForm> filterItemPressed = validationConfigs.GetUsedEventFilter(username, B1EventTypes.ItemPressed);
            if (filterItemPressed.Count > 0)
            {
                base.EventFilter.Add(B1EventTypes.ItemPressed, filterItemPressed.ToArray());
            }

            List<B1EventFilterForm> filterKeyDown = validationConfigs.GetUsedEventFilter(username, B1EventTypes.KeyDown);
            if (filterKeyDown.Count > 0)
            {
                base.EventFilter.Add(B1EventTypes.KeyDown, filterKeyDown.ToArray());
            }

            // Form key down uses the variant without items; the item-level KeyDown above uses
            // GetUsedEventFilter.
            List<B1EventFilterForm> filterFormKeyDown = validationConfigs.GetUsedEventFilterWithoutItems(username, B1EventTypes.FormKeyDown);
            if (filterFormKeyDown.Count > 0)
            {
                base.EventFilter.Add(B1EventTypes.FormKeyDown, filterFormKeyDown.ToArray());
            }

            List<B1EventFilterForm> filterValidate = validationConfigs.GetUsedEventFilter(username, B1EventTypes.Validate);
            if (filterValidate.Count > 0)
            {
                base.EventFilter.Add(B1EventTypes.Validate, filterValidate.ToArray());
            }

            List<B1EventFilterForm> filterGotFocus = validationConfigs.GetUsedEventFilter(username, B1EventTypes.GotFocus);
            if (filterGotFocus.Count > 0)
            {
                base.EventFilter.Add(B1EventTypes.GotFocus, filterGotFocus.ToArray());
            }

            List<B1EventFilterForm> filterLostFocus = validationConfigs.GetUsedEventFilter(username, B1EventTypes.LostFocus);
            if (filterLostFocus.Count > 0)
            {
                base.EventFilter.Add(B1EventTypes.LostFocus, filterLostFocus.ToArray());
            }

            List<B1EventFilterForm> filterFormDataLoad = validationConfigs.GetUsedEventFilterWithoutItems(username, B1EventTypes.FormDataLoad);
            if (filterFormDataLoad.Count > 0)
            {
                base.EventFilter.Add(B1EventTypes.FormDataLoad, filterFormDataLoad.ToArray());
            }

            List<B1EventFilterForm> filterFormDataAdd = validationConfigs.GetUsedEventFilterWithoutItems(username, B1EventTypes.FormDataAdd);
            if (filterFormDataAdd.Count > 0)
            {
                base.EventFilter.Add(B1EventTypes.FormDataAdd, filterFormDataAdd.ToArray());
            }

            List<B1EventFilterForm> filterFormDataDelete = validationConfigs.GetUsedEventFilterWithoutItems(username, B1EventTypes.FormDataDelete);
            if (filterFormDataDelete.Count > 0)
            {
                base.EventFilter.Add(B1EventTypes.FormDataDelete, filterFormDataDelete.ToArray());
            }

            List<B1EventFilterForm> filterFormDataUpdate = validationConfigs.GetUsedEventFilterWithoutItems(username, B1EventTypes.FormDataUpdate);
            if (filterFormDataUpdate.Count > 0)
            {
                base.EventFilter.Add(B1EventTypes.FormDataUpdate, filterFormDataUpdate.ToArray());
            }

            List<B1EventFilterForm> filterFormClose = validationConfigs.GetUsedEventFilterWithoutItems(username, B1EventTypes.FormClose);
            if (filterFormClose.Count > 0)
            {
                base.EventFilter.Add(B1EventTypes.FormClose, filterFormClose.ToArray());
            }

            List<B1EventFilterForm> filterMatrixLinkPressed = validationConfigs.GetUsedEventFilter(username, B1EventTypes.MatrixLinkPressed);
            if (filterMatrixLinkPressed.Count > 0)
            {
                base.EventFilter.Add(B1EventTypes.MatrixLinkPressed, filterMatrixLinkPressed.ToArray());
            }

            List<B1EventFilterForm> filterPickerClicked = validationConfigs.GetUsedEventFilter(username, B1EventTypes.PickerClicked);
            if (filterPickerClicked.Count > 0)
            {
                base.EventFilter.Add(B1EventTypes.PickerClicked, filterPickerClicked.ToArray());
            }

            // ChooseFromList is added only from configurations and has no fixed entry.
            List<B1EventFilterForm> filterChooseFromList = validationConfigs.GetUsedEventFilter(username, B1EventTypes.ChooseFromList);
            if (filterChooseFromList.Count > 0)
            {
                base.EventFilter.Add(B1EventTypes.ChooseFromList, filterChooseFromList.ToArray());
            }

            List<B1EventFilterForm> filterFormResize = validationConfigs.GetUsedEventFilterWithoutItems(username, B1EventTypes.FormResize);
            if (filterFormResize.Count > 0)
            {
                base.EventFilter.Add(B1EventTypes.FormResize, filterFormResize.ToArray());
            }

            // Returns the same filter object the base class holds, filled in by the calls above.
            return base.EventFilter;
        }

        /// <summary>
        /// Fires the startup trigger once, against the first form of type 169, using a new
        /// TriggerController instead of the field. A missing form and any exception are only
        /// logged, so the rest of startup continues.
        /// </summary>
        public override void PostStartup()
        {
            base.PostStartup();

            TriggerController triggerController = new TriggerController(AddonData);
            try
            {
                B1Form[] mainForms = B1Form.GetFormsOfType("169");
                if (mainForms.Length > 0)
                {
                    triggerController.HandleStartupEvent(mainForms[0]);
                }
                else
                {
                    Log.WriteDefaultLogEntry("Could not trigger the B1 Validation - Startup event since Main Menu was not found");
                }
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry("Could not trigger the B1 Validation - Startup event: " + ex);
            }
        }

        /// <summary>
        /// Collects usage statistics about the stored configurations under module key BOY_40. Every
        /// entry uses Operation.Add.
        /// </summary>
        public override FeedbackModule ReportFeedback()
        {
            FeedbackModule module = new FeedbackModule("BOY_40", "B1 Validation System");

            ValidationConfigCollection configs = ConfigurationController.GetConfigurations();

            int numberOfConfigs = configs.Count;
            // Splits each configuration's trigger form type and counts the configuration when
            // IsSystemForm is true for at least one part. Example: of three configurations, one
            // whose split types include such a form gives 1.
            int numberOfAddonFormConfigs = configs.Select(x => ConfigurationController.GetSplitFormTypes(x.Trigger.FormType)).Count(splitFormTypes => splitFormTypes.Count(SystemFormController.IsSystemForm) > 0);

            module.AddEntry(new ModuleEntry("Number of configurations", numberOfConfigs, Operation.Add));
            module.AddEntry(new ModuleEntry("Number of configurations on add-on windows", numberOfAddonFormConfigs, Operation.Add));

            // Adds one entry per event in the valid-values list. Each key is parsed as an integer
            // and cast to BoEventTypes. Key 999 gets the label WhenB1UPFinishedLoading; every
            // other key uses the enum name.
            foreach (var evt in EventController.GetEventsAsValidValues())
            {
                var eventType = (BoEventTypes)Convert.ToInt32(evt.Key);
                int intEventType = Convert.ToInt32(eventType);
                string eventDescription;
                switch (intEventType)
                {
                    case 999:
                        eventDescription = "WhenB1UPFinishedLoading";
                        break;
                    default:
                        eventDescription = ((BoEventTypes)intEventType).ToString();
                        break;
                }
                // Counts the configurations whose trigger event equals this event type; an event
                // no configuration uses reports 0.
                module.AddEntry(new ModuleEntry("Number of event: " + eventDescription, configs.Count(x => x.Trigger.EventType == eventType), Operation.Add));
            }

            // The three condition-type counts need not add up to the total if other condition
            // types exist, since each counts only its own type.
            module.AddEntry(new ModuleEntry("Number of No Conditions", configs.Count(x => x.ConditionType == ValidationConditionType.NoCondition), Operation.Add));
            module.AddEntry(new ModuleEntry("Number of Simple Conditions", configs.Count(x => x.ConditionType == ValidationConditionType.Simple), Operation.Add));
            module.AddEntry(new ModuleEntry("Number of SQL Conditions", configs.Count(x => x.ConditionType == ValidationConditionType.Advanced), Operation.Add));

            // A deferred query, evaluated again by Count, Average and Max below.
            var sqlConditions = configs.Where(x => x.ConditionType == ValidationConditionType.Advanced);

            // Guarded because Average and Max throw on an empty sequence. Example: SQL lengths 120
            // and 80 give an average of 100 and a maximum of 120.
            if (sqlConditions.Count() > 0)
            {
                module.AddEntry(new ModuleEntry("Average length of SQL (chars)", sqlConditions.Average(x => x.SqlCondition.Sql.Length), Operation.Add));
                module.AddEntry(new ModuleEntry("Max length of SQL (chars)", sqlConditions.Max(x => x.SqlCondition.Sql.Length), Operation.Add));
            }

            return module;
        }

        /// <summary>
        /// Registers one help entry for form BOY_40_CONFIG with eight texts keyed by BOY_ IDs:
        /// sort, form mode, event, before action, action success, bubble event, item changed and
        /// inner event. Each text is built line by line and shares ELearningLink, with an empty
        /// last argument.
        /// </summary>
        public override System.Collections.Generic.List<HelpButtonEntry> SetupHelpButtons()
        {
            HelpButtonEntry helpButtonEntry = new HelpButtonEntry("BOY_40_CONFIG");

            StringBuilder DescriptionBOY49 = new StringBuilder();
            DescriptionBOY49.AppendLine("The sort-field is used to determine which validation configurations should be used first in case two or more configurations have the same trigger. The configuration with the lowest sort-value will be the configuration that will be executed first.");
            DescriptionBOY49.AppendLine();
            DescriptionBOY49.AppendLine("Example: If you have two triggers that both use FormLoad on the same form. If it is important which of the two run first then set the first sort value to 100 and the seconds to 101. That way the 100 is executed first and then the 101");

            // Keyed BOY_49 with the title Sort; the order of Add calls here is the order of the
            // help items.
            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_49", "Sort", DescriptionBOY49.ToString(), ELearningLink, string.Empty));

            StringBuilder DescriptionBOY30 = new StringBuilder();
            DescriptionBOY30.AppendLine("The form-mode allows you to only get the trigger to react if the window is in a specific mode. As an example you might only want to react to a button being clicked in add-mode.");
            DescriptionBOY30.AppendLine();
            DescriptionBOY30.AppendLine("Common Modes:");
            DescriptionBOY30.AppendLine("Add, OK, Find, Update + Combinations of them");
            DescriptionBOY30.AppendLine();
            DescriptionBOY30.AppendLine("Special Modes:");
            DescriptionBOY30.AppendLine("All = Event trigger no matter what mode the form is in");
            DescriptionBOY30.AppendLine();
            DescriptionBOY30.AppendLine("History Mode = This is the mode a form is in while showing the window from an instance of the changelog");
            DescriptionBOY30.AppendLine();
            DescriptionBOY30.AppendLine("ReadOnly Mode = If the logged in user only have read only right to the form");

            // Keyed BOY_30; the text lists the modes a configuration's form mode can be set to.
            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_30", "FormMode", DescriptionBOY30.ToString(), ELearningLink, string.Empty));

            StringBuilder DescriptionBOY29 = new StringBuilder();
            DescriptionBOY29.AppendLine("The event is the primary selection of the state in the trigger. Here you inform the trigger of what kind of event happened.");
            DescriptionBOY29.AppendLine();
            DescriptionBOY29.AppendLine("Tips and common mistakes");
            DescriptionBOY29.AppendLine($"");
            DescriptionBOY29.AppendLine($"- Click event and ItemPressed are different events. 99% of the time you should use Item Pressed as it have the best performance ");
            DescriptionBOY29.AppendLine($"");
            DescriptionBOY29.AppendLine($"- A Validate event should also use InnerEvent = False. Else you can end up in endless event-loops.");
            DescriptionBOY29.AppendLine($"");
            DescriptionBOY29.AppendLine($"- Key Down event are expensive so avoid as much as possible");
            DescriptionBOY29.AppendLine($"");
            DescriptionBOY29.AppendLine("----------");
            DescriptionBOY29.AppendLine();
            DescriptionBOY29.AppendLine("Most used events:");
            DescriptionBOY29.AppendLine();
            DescriptionBOY29.AppendLine("Item Pressed:");
            DescriptionBOY29.AppendLine("An item was pressed (pressed = clicked and released button, tab, golden arrow, checkbox etc.) ");
            DescriptionBOY29.AppendLine();
            DescriptionBOY29.AppendLine("Validate:");
            DescriptionBOY29.AppendLine("A field is about to loose focus [Often used when you want to trigger something based on what was entered in a field]");
            DescriptionBOY29.AppendLine();
            DescriptionBOY29.AppendLine("Form Load:");
            DescriptionBOY29.AppendLine("A window was opened (Please note that in some cases Form Load cannot access the window opened (since it is still opening)) ");
            DescriptionBOY29.AppendLine();
            DescriptionBOY29.AppendLine("... For more please see the full help + the Understanding Triggers guide");

            // Keyed BOY_29; the interpolated empty lines only add blank lines to the text.
            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_29", "Event", DescriptionBOY29.ToString(), ELearningLink, string.Empty));

            StringBuilder DescriptionBOY25 = new StringBuilder();
            DescriptionBOY25.AppendLine("Determine if the event should be triggered before or after SAP do it's logic for item/menu. If you are building funtionality that should prevent SAP from adding data (validations) or add default data/correct data before addition to the database you should use Before Action = True");
            DescriptionBOY25.AppendLine();
            DescriptionBOY25.AppendLine("NB: Some events like 'GotFocus', 'Lost Focus' and 'Form Closed' does not have a Before Action = True");
            DescriptionBOY25.AppendLine();
            DescriptionBOY25.AppendLine("NB: The blocking of SAP events happens by creating the Universal Function > Message and use the Block Event checkbox or use UF > Macro's Block() command. If you use these but not used Bubble Event = True the block will not happen");

            // Keyed BOY_25; the text ties blocking to BubbleEvent True, matching the data presets
            // in EventMenu that set BubbleEvent True.
            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_25", "Before Action", DescriptionBOY25.ToString(), ELearningLink, string.Empty));

            StringBuilder DescriptionBOY26 = new StringBuilder();
            DescriptionBOY26.AppendLine("Action Success is more or less the opporsite of Before Action and happens after SAP have done its logic (Example after add of data)");

            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_26", "Action Success", DescriptionBOY26.ToString(), ELearningLink, string.Empty));

            StringBuilder DescriptionBOY84 = new StringBuilder();
            DescriptionBOY84.AppendLine("Determine if the event should be triggered when bubble event is either true, false or always.");
            DescriptionBOY84.AppendLine();
            DescriptionBOY84.AppendLine("This is used in combination with having multiple triggers to the same event and you need to block any of them.");
            DescriptionBOY84.AppendLine("");
            DescriptionBOY84.AppendLine("Example: If you catch clicking a button and need to do two validation you can set the up to always trigger (Ignore) and the Second to only trigger if previous did not block the event (BubbleEvent = True)");

            // Keyed BOY_84; the text describes the three-state bubble setting whose Ignore value
            // the item presets in EventMenu use.
            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_84", "Bubble event", DescriptionBOY84.ToString(), ELearningLink, string.Empty));

            StringBuilder DescriptionBOY27 = new StringBuilder();
            DescriptionBOY27.AppendLine("This determines if you only want to react to the event it the item of the event was changed.");
            DescriptionBOY27.AppendLine();
            DescriptionBOY27.AppendLine("Example: if you have a validate event on an item, you enter a value and go out of the item you get the validate event. If you then after the event, re-enter the previous item and without of changing anything, go out of the item again. In such a scenario you would get the event if ItemChange was Ignore of False while not getting the Event if ItemChange = True (As the event only happen if the value actually changed)");
            DescriptionBOY27.AppendLine();
            DescriptionBOY27.AppendLine("NB: Please note that field with Choose From lists will never for technically reasons react to Item Changed");

            // Keyed BOY_27; the item presets in EventMenu all leave ItemChanged on Ignore.
            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_27", "Item Changed", DescriptionBOY27.ToString(), ELearningLink, string.Empty));

            StringBuilder DescriptionBOY28 = new StringBuilder();
            DescriptionBOY28.AppendLine("User-events can in some rare cases cause other events to happen. These are called inner events. Sometimes this can lead to an endless loop of events. It is in general best to set this to False for Validate Events and Set it to ignore for all other events");

            // Keyed BOY_28, the last of the eight items.
            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_28", "Inner Event", DescriptionBOY28.ToString(), ELearningLink, string.Empty));

            return new System.Collections.Generic.List<HelpButtonEntry>
            {
                helpButtonEntry
            };
        }

        /// <summary>
        /// Lets the debug tooling reopen a dead configuration form. In OK or Update mode it reopens
        /// the record using the integer in edit text BOY_14, through the same overload
        /// EditB1Validations calls with a DocEntry. In any other mode it opens the form with no
        /// preset.
        /// </summary>
        public override System.Collections.Generic.List<DeadFormAction> SetupDebugDeadFormActions()
        {
            return new System.Collections.Generic.List<DeadFormAction>
            {
                new DeadFormAction("BOY_40_CONFIG", deadForm =>
                {
                    if (deadForm.Mode == BoFormMode.fm_OK_MODE || deadForm.Mode == BoFormMode.fm_UPDATE_MODE)
                    {
                        ValidationConfigForm.OpenForm(deadForm.EditTexts["BOY_14"].ValueAsInteger);
                    }
                    else
                    {
                        ValidationConfigForm.OpenForm();
                    }

                })
            };
        }

        /// <summary>
        /// Public static, so code outside this class can record the configuration being run. The
        /// three event handlers here read it for their error message and set it back to -1.
        /// </summary>
        public static int LastTriedB1ValidationNumber = -1;
        public static int LastLoopB1ValidationNumberItemEvent = -1;
        public static int LastLoopB1ValidationNumberMenuEvent = -1;
        public static int LastLoopB1ValidationNumberFormDataEvent = -1;

        /// <summary>
        /// Created once in the constructor and shared by EventItem, EventFormData and EventMenu;
        /// PostStartup uses its own instance.
        /// </summary>
        private readonly TriggerController _triggerController;

        /// <summary>
        /// Right-click capture shared by EventRightClick, EventMenu and EditB1Validations. It is
        /// static, so every handler sees the last right-click, and it is null after clearing.
        /// </summary>
        private static string _onTheFlyItem;
        private static string _onTheFlyColumn;
        /// <summary>
        /// Set from pVal.Row on each before-action right-click and set to -999 when cleared. Before
        /// the first right-click it holds 0, the runtime default for int.
        /// </summary>
        private static int _onTheFlyRow;
    }
}
