using System.Collections.Generic;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace SBO.QuariFen.View
{
    /// <summary>
    /// Developer tool (View menu, Form Spy): lists the items and the user data sources of a form
    /// with their current values. "Compare" sets the user data sources beside those of the form
    /// spied before, in FormSpyUserdatasourceComparerForm.
    /// </summary>
    [B1Form(FormType, B1EventTypes.ItemPressed)]
    public class FormSpyForm : ModuleFormAdapterEx
    {
        /// <summary>
        /// The spy form's own type; the item event handler checks it so that only this form's
        /// Compare button reacts.
        /// </summary>
        public const string FormType = "SBO_SBO_FORMSPY";

        private const string CompareButtonUid = "BOY_5";
        private const string DataTableUid = "BOY_DT1";

        /// <summary>
        /// The user data sources of the form spied last, and its description.
        /// </summary>
        private static string _lastDescription;
        private static Dictionary<string, KeyValuePair<string, string>> _lastUserDatasources;

        private readonly string _description;
        private readonly Dictionary<string, KeyValuePair<string, string>> _userDatasources;
        private readonly string _previousDescription;
        private readonly Dictionary<string, KeyValuePair<string, string>> _previousUserDatasources;

        public FormSpyForm(B1Form spiedForm)
            : base("Form Spy", BoFormBorderStyle.fbs_Sizable, 800, 600)
        {
            // Title and type side by side, e.g. "Orders" and "X1" give "Orders (X1)"; this text
            // heads the comparison columns later.
            _description = spiedForm.Title + " (" + spiedForm.TypeEx + ")";
            _userDatasources = new Dictionary<string, KeyValuePair<string, string>>();

            DesignForm();
            using (Freeze())
            {
                Title = "Form Spy: " + _description;
                Fill(spiedForm);
            }

            // Keep the snapshot of the form spied before, then store this one as the latest.
            // Swapping these steps would compare this form with itself.
            _previousDescription = _lastDescription;
            _previousUserDatasources = _lastUserDatasources;
            _lastDescription = _description;
            _lastUserDatasources = _userDatasources;
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);
            // Events are routed by form type, so the type check plus the button id limits this to
            // the Compare button of a spy form.
            if (pVal.FormTypeEx == FormType && pVal.IsItemPressed(CompareButtonUid))
            {
                // Null only while no other form has been spied since the statics were empty, i.e.
                // for the first spy form.
                if (_previousUserDatasources == null)
                {
                    Notification.StatusbarWarning("Spy another form first, then compare.");
                    return;
                }
                // Columns keep a fixed order: first the form spied before, then this one.
                new FormSpyUserdatasourceComparerForm(_previousDescription, _description, Compare(_previousUserDatasources, _userDatasources));
            }
        }

        private void Fill(B1Form spiedForm)
        {
            var rows = new List<string[]>();
            Form innerForm = spiedForm.InnerForm;
            for (int i = 0; i < innerForm.Items.Count; i++)
            {
                SAPbouiCOM.Item item = innerForm.Items.Item(i);
                // Items get an empty value column and are not stored for comparison; only user
                // data sources are.
                rows.Add(new[] { "Item", item.UniqueID, item.Type.ToString(), string.Empty });
            }
            for (int i = 0; i < spiedForm.UserDatasources.Count; i++)
            {
                B1UserDatasource uds = spiedForm.UserDatasources[i];
                string type = uds.DataType.ToString();
                string value = uds.ValueAsString;
                // The indexer overwrites on a repeated id instead of throwing; the grid still gets
                // both rows.
                _userDatasources[uds.Uid] = new KeyValuePair<string, string>(type, value);
                rows.Add(new[] { "User data source", uds.Uid, type, value });
            }

            B1DataTable table = DataTables[DataTableUid];
            // Clear, then add exactly one row per entry, so SetValue by row index never runs past
            // the table.
            table.Rows.Clear();
            table.Rows.Add(rows.Count);
            for (int i = 0; i < rows.Count; i++)
            {
                // Each row array holds four values in the order of Columns.
                for (int column = 0; column < Columns.Length; column++)
                {
                    table.SetValue(Columns[column], i, rows[i][column]);
                }
            }
            Grids["BOY_G1"].AutoResizeColumns();
        }

        internal static List<UserDatasoureCompareObject> Compare(Dictionary<string, KeyValuePair<string, string>> form1, Dictionary<string, KeyValuePair<string, string>> form2)
        {
            var result = new List<UserDatasoureCompareObject>();
            // Result order: all ids of form1, then those found only in form2. E.g. {A,B} and {B,C}
            // give A (Form2Value null), B, C (Form1Value null).
            var uids = new List<string>(form1.Keys);
            uids.AddRange(new List<string>(form2.Keys).FindAll(x => !form1.ContainsKey(x)));
            foreach (string uid in uids)
            {
                KeyValuePair<string, string> value1, value2;
                bool in1 = form1.TryGetValue(uid, out value1);
                bool in2 = form2.TryGetValue(uid, out value2);
                result.Add(new UserDatasoureCompareObject
                {
                    Uid = uid,
                    Type = in1 ? value1.Key : value2.Key,
                    Form1Value = in1 ? value1.Value : null,
                    Form2Value = in2 ? value2.Value : null
                });
            }
            return result;
        }

        private static readonly string[] Columns = { "BOY_DT1A", "BOY_DT1B", "BOY_DT1C", "BOY_DT1D" };

        private void DesignForm()
        {
            // When the design comes from saved XML, none of this runs; the data table, grid and
            // button come from that XML.
            if (LoadedFromXml()) return;

            var table = DataTables.Add(DataTableUid);
            table.Columns.Add(Columns[0], BoFieldsType.ft_AlphaNumeric, 254);
            table.Columns.Add(Columns[1], BoFieldsType.ft_AlphaNumeric, 254);
            table.Columns.Add(Columns[2], BoFieldsType.ft_AlphaNumeric, 254);
            // Values can exceed the 254 characters of the other columns, so the value column is
            // text.
            table.Columns.Add(Columns[3], BoFieldsType.ft_Text);

            var grid = Grids.Add("BOY_G1", table, 780, 530, BoMatrixSelect.ms_Auto);
            // The grid only displays; nothing typed into it is read back.
            grid.Enabled = false;
            Buttons.Add(CompareButtonUid, "Compare").PlaceBelow(grid);

            SaveToXML();
        }

        /// <summary>
        /// One user data source in two forms: its id, type and the value in each form (null when
        /// the form has no such data source).
        /// </summary>
        public class UserDatasoureCompareObject
        {
            public string Uid { get; set; }

            public string Type { get; set; }

            public string Form1Value { get; set; }

            public string Form2Value { get; set; }
        }
    }
}
