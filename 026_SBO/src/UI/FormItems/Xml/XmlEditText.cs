/*
 * Produces the XML for an edit text form item from settable fields: tab order, password flag, an
 * optional choose-from-list link and an optional table/alias binding. GetAsXml builds a specific
 * element from these fields. It then takes the markup from the base GetBaseXml, rewrites its
 * suppress-zeros attribute from SuppressZeros, and puts the specific element in place of the
 * $SPECIFIC$ placeholder. The properties can be set in any order, since only their values at the
 * time GetAsXml is called matter.
 */
using System.Runtime.CompilerServices;
using System.Text;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    /// <summary>
    /// Serves as object representation of edit text form item on xml
    /// </summary>
    public class XmlEditText : XmlItem
    {
        private bool _suppressZeros;
        private string _chooseFromListUid;
        private string _chooseFromListAlias;
        /// <summary>
        /// If never set, this stays 0, and TabOrder="0" is still written because that attribute has
        /// no condition.
        /// </summary>
        private int _tabOrder;
        private string _databindAlias;
        private string _dataBindTable;
        private bool _isPassword;

        #region Properties

        /// <summary>
        /// Suppress zeros
        /// </summary>
        public bool SuppressZeros
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _suppressZeros; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _suppressZeros = value; }
        }
        /// <summary>
        /// Choose from list object unique id
        /// </summary>
        public string ChooseFromListUid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _chooseFromListUid; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _chooseFromListUid = value; }
        }
        /// <summary>
        /// Choose from list object field name
        /// </summary>
        public string ChooseFromListAlias
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _chooseFromListAlias; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _chooseFromListAlias = value; }
        }
        /// <summary>
        /// Edit text tab order
        /// </summary>
        public int TabOrder
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _tabOrder; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _tabOrder = value; }
        }
        /// <summary>
        /// Edit text databind alias
        /// </summary>
        public string DatabindAlias
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _databindAlias; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _databindAlias = value; }
        }

        /// <summary>
        /// Edit text databind database table name
        /// </summary>
        public string DataBindTable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _dataBindTable; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _dataBindTable = value; }
        }

        /// <summary>
        /// Use edit text as password
        /// </summary>
        public bool IsPassword
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isPassword; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isPassword = value; }
        }

        #endregion

        #region XmlItem Members

        /// <summary>
        /// Initializes an instance of class
        /// </summary>
        /// <param name="uniqueId"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlEditText(string uniqueId)
            : base(BoFormItemTypes.it_EDIT, uniqueId)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetAsXml()
        {
            //Support for specific item properties
            var sb = new StringBuilder();
            sb.Append("<specific ");
            sb.AppendFormat("TabOrder=\"{0}\" ", TabOrder);
            sb.AppendFormat("IsPassword=\"{0}\" ", IsPassword ? "1":"0");
            // Both choose-from-list attributes depend on the UID alone. An alias set without a UID
            // is not written, and a UID without an alias gives ChooseFromListAlias="".
            if (!string.IsNullOrEmpty(ChooseFromListUid))
            {
                sb.AppendFormat("ChooseFromListUID=\"{0}\" ", ChooseFromListUid);
                sb.AppendFormat("ChooseFromListAlias=\"{0}\" ", ChooseFromListAlias);
            }
            sb.Append(">");
            // Example: TabOrder 3, IsPassword true, no choose-from-list, table "T1" and alias
            // "Code" give <specific TabOrder="3" IsPassword="1" ><databind databound="1"
            // table="T1" alias="Code"/></specific>.
            if (!string.IsNullOrEmpty(DatabindAlias))
            {
                sb.AppendFormat("<databind databound=\"1\" table=\"{0}\" alias=\"{1}\"/>", DataBindTable, DatabindAlias);
            }
            sb.Append("</specific>");

            // Suppress zeros is applied by text substitution: only the exact text supp_zeros="0"
            // in the base markup is rewritten, to "1" when SuppressZeros is true. If that exact
            // text is absent, the setting has no effect. The $SPECIFIC$ replacement then runs on
            // the already rewritten string.
            return base.GetBaseXml().Replace("supp_zeros=\"0\"", "supp_zeros=\"" + (SuppressZeros ? 1 : 0) + "\"").Replace("$SPECIFIC$", sb.ToString());
        }

        #endregion
    }
}
