/*
 * Declares the add-on's event handler contracts and the enumerations that name its settings, with
 * no state or logic of its own. Each handler interface receives the event along with the form it
 * concerns and the shared AddonData, so one class can implement any mix of them.
 */
using System.Runtime.CompilerServices;
using System.Xml;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using ItemPlacementTool.Model;

namespace ItemPlacementTool.Function.Interface
{
    /// <summary>
    /// The single member receives the AddonEventFilter to configure. None of the four handler
    /// interfaces below inherits from this one or from each other.
    /// </summary>
    public interface IFunction
    {
        void SetupEventFilter(AddonEventFilter eventFilter);
    }

    public interface IFunctionEventItem
    {
        void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData);
    }

    public interface IFunctionEventMenu
    {
        void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm, AddonData addonData);
    }

    public interface IFunctionFormDataEvent
    {
        void HandleFormDataEvent(B1FormDataEvent pVal, B1Form eventForm, AddonData addonData);
    }

    public interface IFunctionRightClick
    {
        void HandleRightClick(B1RightClickEvent pVal, B1Form eventForm, AddonData addonData);
    }
}

namespace ItemPlacementTool.Model
{
    /// <summary>
    /// Values run from 0 to 4 in declaration order, so a zeroed field reads as
    /// NoChooseFromListSelected.
    /// </summary>
    public enum ChooseFromListSetting
    {
        NoChooseFromListSelected = 0,
        NormalChooseFromList,
        ChoseFromListIgnoredBecauseOfFieldType,
        ChooseFromListAsUdoIsNotValid,
        ChooseFromListWithUserdateSourceBecauseOfNumericField
    }

    public enum CommonCondition
    {
        None = 0,
        BpOnlyCustomers,
        BpOnlySuppliers,
        BpOnlyLeads,
        BpOnlyCustomersAndLeads,
        BpOnlyCustomersAndSuppliers,
        OpenDocuments,
        Accounts,
        AccountHeaders,
        ItemsSales,
        ItemsPurchase,
        ItemsInventory,
        ProjectsActive
    }

    public enum ConditionType
    {
        NoCondition = 0,
        CommonCondition,
        CustomCondition,
        XmlCondition
    }

    /// <summary>
    /// Numbering starts at 1, so a default-initialised value of 0 names no member.
    /// OneColumnStardard and TwoColumnsStardard are aliases equal to Pixel (1) and
    /// RelativePlacement (2).
    /// </summary>
    public enum DefaultPlacementType
    {
        Pixel = 1,
        RelativePlacement,
        OneColumnStardard = Pixel,
        TwoColumnsStardard = RelativePlacement
    }

    public enum OnTheFlyPlacementType
    {
        Above = 0,
        Below
    }

    /// <summary>
    /// None is 3, the last value rather than 0, so a default-initialised OnTheFlyType reads as
    /// AddUdfField.
    /// </summary>
    public enum OnTheFlyType
    {
        AddUdfField = 0,
        HideField,
        MoveField,
        None
    }

    public enum PlacementType
    {
        PixelPlacement = 0,
        PlaceRightTo,
        PlaceLeftTo,
        PlaceBelow,
        PlaceAbove,
        // The names the controllers use for absolute placement: the configuration form checks that
        // any type other than 0 names an item to place by, the calculation only handles the four
        // relative types, is run only when a line is not None and skips lines that are Ignore, and
        // a line that is not Auto takes the label geometry the calculation saved.
        None = PixelPlacement,
        /// <summary>
        /// Ignore, Auto and None share the value 0 with PixelPlacement, so a test against any one
        /// of them matches all four, and parsing any of those names yields 0.
        /// </summary>
        Ignore = PixelPlacement,
        Auto = PixelPlacement,
        PlaceRight = PlaceRightTo,
        PlaceLeft = PlaceLeftTo
    }

    public enum RenderMode
    {
        Xml=1,
        Code=2
    }

    public enum SecondaryItemUidType
    {
        UserDataSource = 0,
        Label,
        Proxy,
        ChooseFromList,
        LinkedButton
    }

    public enum UdfOrCustomLineType
    {
        EditText = 0,
        Combobox,
        Checkbox,
        PictureBox,
        TextArea,
        Unknown,
        StaticText,
        Button,
        LinkedButton,
        Tab,
        Rectangle,
        /// <summary>
        /// Udf and NoTypeOrNormalTextField both equal EditText (0), so a stored 0 cannot tell the
        /// three apart. Unknown sits at 5, between TextArea and StaticText.
        /// </summary>
        Udf = EditText,
        NoTypeOrNormalTextField = EditText
    }

    /// <summary>
    /// Numbering starts at 1, so 0 names neither ChooseFromList nor LinkedButton.
    /// </summary>
    public enum ValidValuesDestination
    {
        ChooseFromList = 1,
        LinkedButton
    }
}
