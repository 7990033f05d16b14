using SBO;

namespace FunctionButtons.Model
{
    /// <summary>
    /// Persisted as a child row of a Configuration; its rows are read and written through the
    /// Buttons sub-table of the parent, linked by Code.
    /// </summary>
    [B1Table("@BOY_BUTTONSL")]
    public class ConfigurationButton:IB1Object
    {
        /// <summary>
        /// Parameterless constructor for the data layer, which fills properties from stored rows;
        /// properties stay null until then.
        /// </summary>
        public ConfigurationButton()
        {
        }

        /// <summary>
        /// Builds a button line in memory; Code is not set here and stays null until the row is
        /// read back from storage.
        /// </summary>
        public ConfigurationButton(string uid, string caption, bool activeInOkMode, bool activeInAddMode, bool activeInFindMode, string function, string item, string column, string identifier, string arguments, string universalFunction, string multiButton, string category)
        {
            ButtonUid = uid;
            Caption = caption;
            ActiveInOkMode = activeInOkMode;
            ActiveInAddMode = activeInAddMode;
            ActiveInFindMode = activeInFindMode;
            Function = function;
            FormattedSearchTarget = item;
            FormattedSearchTargetColumn = column;
            FormattedSearchTargetIdentifier = identifier;
            Arguments = arguments;
            UniversalFunction = universalFunction;
            MultiButton = multiButton;
            Category = category;
        }

        /// <summary>
        /// Gets the code.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        [B1Field("Code")]
        public string Code { get; private set; }

        /// <summary>
        /// Gets or sets the button UID.
        /// </summary>
        /// <value>
        /// The button UID.
        /// </value>
        [B1Field("U_KUID")]
        public string ButtonUid { get; internal set; }

        /// <summary>
        /// Gets or sets the caption.
        /// </summary>
        /// <value>
        /// The caption.
        /// </value>
        [B1Field("U_BOY_K")]
        public string Caption { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [active in ok mode].
        /// </summary>
        /// <value>
        /// <c>true</c> if [active in ok mode]; otherwise, <c>false</c>.
        /// </value>
        [B1Field("U_BOY_KO")]
        public bool ActiveInOkMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [active in add mode].
        /// </summary>
        /// <value>
        /// <c>true</c> if [active in add mode]; otherwise, <c>false</c>.
        /// </value>
        [B1Field("U_BOY_KT")]
        public bool ActiveInAddMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [active in find mode].
        /// </summary>
        /// <value>
        /// <c>true</c> if [active in find mode]; otherwise, <c>false</c>.
        /// </value>
        [B1Field("U_BOY_KS")]
        public bool ActiveInFindMode { get; set; }

        /// <summary>
        /// Gets or sets the function.
        /// </summary>
        /// <value>
        /// The function.
        /// </value>
        [B1Field("U_BOY_KF")]
        public string Function { get; set; }

        /// <summary>
        /// Gets or sets the item.
        /// </summary>
        /// <value>
        /// The item.
        /// </value>
        [B1Field("U_BOY_KG")]
        public string FormattedSearchTarget { get; set; }

        /// <summary>
        /// Gets or sets the column.
        /// </summary>
        /// <value>
        /// The column.
        /// </value>
        [B1Field("U_BOY_KC")]
        public string FormattedSearchTargetColumn { get; set; }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [B1Field("U_BOY_KI")]
        public string FormattedSearchTargetIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the arguments.
        /// </summary>
        /// <value>
        /// The arguments.
        /// </value>
        [B1Field("U_BOY_KM")]
        public string Arguments { get; set; }

        /// <summary>
        /// Gets or sets the UF code.
        /// </summary>
        /// <value>
        /// The UF code.
        /// </value>
        [B1Field("U_BOY_KU")]
        public string UniversalFunction { get; set; }

        /// <summary>
        /// Gets or sets the multi button code
        /// </summary>
        [B1Field("U_BOY_MB")]
        public string MultiButton { get; set; }

        /// <summary>
        /// Category of the button line, stored separately from the category on the parent
        /// configuration.
        /// </summary>
        [B1Field("U_BOY_CATEGORY")]
        public string Category { get; set; }

        /// <summary>
        /// Returns a line with every text field empty and all three mode flags true, so a new
        /// button is active in OK, Add and Find mode until changed.
        /// </summary>
        public static ConfigurationButton CreateEmptyButton()
        {
            const string buttonUid = "";
            const string caption = "";
            const bool activeInOkMode = true;
            const bool activeInAddMode = true;
            const bool activeInFindMode = true;
            const string function = "";
            const string item = "";
            const string column = "";
            const string identifier = "";
            const string arguments = "";
            const string universalFunction = "";
            const string multiButton = "";
            const string category = "";
            // An empty ButtonUid would fail ValidateConfiguration if the line is saved unchanged,
            // and an empty Caption keeps the line out of the event filter.
            return new ConfigurationButton(buttonUid, caption, activeInOkMode, activeInAddMode, activeInFindMode, function, item, column, identifier, arguments, universalFunction, multiButton, category);
        }

    }
}
