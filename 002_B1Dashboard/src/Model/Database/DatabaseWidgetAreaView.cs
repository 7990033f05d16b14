/*
 * Declares a three-level tree of stored rows: a view header, its widgets, and each widget's
 * settings, linked upwards through the Parent columns. Each class binds its properties to columns
 * through B1Field attributes. Each also has an empty constructor beside one that fills every field
 * except Code.
 */
using System;
using SBO;
using Shared.Model;

namespace B1Dashboard.Model.Database
{
    /// <summary>
    /// Tells which typed column of a setting row carries its value. WidgetAdditionalData picks the
    /// member from the AddOrUpdate overload used, for example Int for an int value.
    /// </summary>
    public enum DatabaseWidgetAdditionalDataType
    {
        String = 1,
        Int = 2,
        Bool = 3,
        Decimal = 4,
        DateTime = 5
    }

    /// <summary>A view header row of @GARRINEX_DASHBOARD.</summary>
    [B1Table("@GARRINEX_DASHBOARD")]
    public class DatabaseWidgetAreaView : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("U_BOY_NAME")]
        public string Title { get; set; }

        [B1Field("U_BOY_USERNAME")]
        public string Username { get; set; }

        [B1Field("U_BOY_SORTORDER")]
        public int SortOrder { get; set; }

        [B1Field("U_BOY_REFRESH")]
        public DashboardRefreshRate RefreshRate { get; set; }

        public DatabaseWidgetAreaView() { }

        /// <summary>
        /// Neither constructor sets Code, so a header built here has no key until it is stored.
        /// </summary>
        public DatabaseWidgetAreaView(string title, string username, int sortOrder, DashboardRefreshRate refreshRate)
        {
            Title = title;
            Username = username;
            SortOrder = sortOrder;
            RefreshRate = refreshRate;
        }
    }

    /// <summary>A widget row of @GARRINEX_WIDGET; Parent is the view's Code.</summary>
    [B1Table("@GARRINEX_WIDGET")]
    public class DatabaseWidget : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("U_BOY_PARENT")]
        public string Parent { get; set; }

        [B1Field("U_BOY_IDENTIFIER")]
        public string UniqueIdentifier { get; set; }

        [B1Field("U_BOY_WIDGETTYPE")]
        public WidgetType WidgetType { get; set; }

        [B1Field("U_BOY_WIDGIDENTIFIER")]
        public string WidgetIdentifier { get; set; }

        public DatabaseWidget() { }

        /// <summary>
        /// As with the header, Code is left unset; parent must already be the Code of a stored
        /// header for the link to hold.
        /// </summary>
        public DatabaseWidget(string parent, string uniqueIdentifier, WidgetType widgetType, string widgetIdentifier)
        {
            Parent = parent;
            UniqueIdentifier = uniqueIdentifier;
            WidgetType = widgetType;
            WidgetIdentifier = widgetIdentifier;
        }
    }

    /// <summary>A widget setting row of @GARRINEX_WIDGETDATA; Parent is the widget's Code.</summary>
    [B1Table("@GARRINEX_WIDGETDATA")]
    public class DatabaseWidgetAdditionalData : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("U_BOY_PARENT")]
        public string Parent { get; set; }

        [B1Field("U_BOY_KEY")]
        public string Key { get; set; }

        /// <summary>
        /// DataType says which one of the five typed columns below holds the setting's value.
        /// </summary>
        [B1Field("U_BOY_DATATYPE")]
        public DatabaseWidgetAdditionalDataType DataType { get; set; }

        [B1Field("U_BOY_STRING")]
        public string StringData { get; set; }

        [B1Field("U_BOY_INT")]
        public int IntData { get; set; }

        [B1Field("U_BOY_BOOL")]
        public bool BoolData { get; set; }

        [B1Field("U_BOY_DECIMAL")]
        public decimal DecimalData { get; set; }

        [B1Field("U_BOY_DATETIME")]
        public DateTime DateTimeData { get; set; }
    }
}
