/*
 * Converts T-SQL into HANA SQL with TsqlToHanaConverter, optionally fixing casing, and can write
 * the result back into an item of another open form. OpenForm stores the source SQL and the target
 * parent form, item, column and row in user datasources, and converts at once when SQL is given.
 * Convert first swaps each dynamic-syntax item and datasource pattern for a unique dummy literal
 * so the converter sees plain SQL, then puts the original patterns back into its output. SendBack
 * reads the same datasources to decide where the HANA text goes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.LRF;

namespace Shared.View {
    [B1Form(FormType, new[] {B1EventTypes.et_APP_IN})]
    public class HanaHelpConverterForm : ModuleFormAdapterEx {
        public const string FormType = "BOY_B1UP_HANACONVERT";

        // The base takes the translated title, a sizable border and a 740x500 size; DesignForm
        // then adds the items unless the form was loaded from XML.
        public HanaHelpConverterForm()
            : base(Translation.MsSqlHanaSqlConverterTool, BoFormBorderStyle.fbs_Sizable, 740, 500) {
            DesignForm();
        }

        #region Nested type: Button

        private struct Button {
            public const string Convert = "BOY_B1";
            public const string SendBack = "BOY_B2";
        }

        #endregion

        #region Nested type: Checkbox

        private struct Checkbox {
            public const string FixCasing = "BOY_CK1";
        }

        #endregion

        #region Nested type: EditText

        private struct EditText {
            public const string MsSql = "BOY_E1";
            public const string HanaSql = "BOY_E2";
        }

        #endregion

        #region Nested type: StaticText

        private struct StaticText {
            public const string MsSql = "BOY_S1";
            public const string HanaSql = "BOY_S2";
            public const string Disclaimer = "BOY_S3";
        }

        #endregion

        #region Nested type: Userdatasource

        // State shared by OpenForm, Convert and SendBack: the two SQL texts, where to send the
        // result (parent form, item, column and row) and the fix-casing checkbox value.
        private struct Userdatasource {
            public const string MsSql = "BOY_U1";
            public const string HanaSql = "BOY_U2";
            public const string ParentFormUid = "BOY_U3";
            public const string ParentItemUid = "BOY_U4";
            public const string ParentColUid = "BOY_U5";
            public const string ParentRow = "BOY_U6";
            public const string FixCasing = "BOY_U7";
        }

        #endregion

        // After the base handling, only the Convert and SendBack buttons are acted on here.
        public override void EventItem(B1ItemEvent pVal) {
            base.EventItem(pVal);

            if (pVal.IsItemPressed(Button.Convert)) {
                Convert();
            } else if (pVal.IsItemPressed(Button.SendBack)) {
                SendBack();
            }
        }

        // Without HANA text only a warning is shown; without a parent form UID the form just
        // closes. If the parent is still open, a matrix gets the value in the stored column and
        // row. A grid gets it in its data table, at the row that GetDataTableRowIndex maps the
        // grid row to. Any other item gets it as its item value. If the parent is not open,
        // nothing is written.
        private void SendBack() {
            string hana = UserdatasourceHanaSql.ValueAsString;

            if (string.IsNullOrEmpty(hana)) {
                Notification.StatusbarWarning(Translation.NothingToSelectBack);
                return;
            }

            if(string.IsNullOrEmpty(UserdatasourceParentFormUid.ValueAsString)) {
                Close();
                return;
            }

            B1Form parentForm;

            if (B1Form.IsFormOpen(UserdatasourceParentFormUid.ValueAsString,true,out parentForm)) 
            {
                    string itemUid = UserdatasourceParentItemUid.ValueAsString;
                    string colUid = UserdatasourceParentColUid.ValueAsString;
                    int row = UserdatasourceParentRow.ValueAsInteger;
                    B1Item item = parentForm.Items[itemUid];

                    switch (item.Type) {
                        case BoFormItemTypes.it_MATRIX:
                            new B1Matrix(item.InnerItem,parentForm).Columns[colUid].SetValue(row,hana);
                            break;

                        case BoFormItemTypes.it_GRID:
                            var grid = new B1Grid(item.InnerItem, parentForm);
                            var dtRowIndex = grid.GetDataTableRowIndex(row);
                            grid.DataTable.SetValue(colUid, dtRowIndex, hana);
                            break;

                        default:
                            item.ItemValue = hana;
                            break;
                    }
            }
        }

        // With the defaults the form stands alone: an empty parent form UID makes the send-back
        // button read Ok, and SendBack then just closes. The fix-casing checkbox is made visible
        // only on a HANA connection whose database information reports that it can connect.
        public static void OpenForm(string mssql= "",string parentFormUid = "",string parentItemUid = "",string parentColUid = "",int parentRow = -1 ) {
            var frm = new HanaHelpConverterForm();
            using (frm.Freeze()) {
                frm.AddEnviromentInformationToTitle();
                frm.UserDatasources[Userdatasource.MsSql].ValueAsString = mssql;
                frm.UserDatasources[Userdatasource.ParentColUid].ValueAsString = parentColUid;
                frm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentFormUid;
                frm.UserDatasources[Userdatasource.ParentItemUid].ValueAsString = parentItemUid;
                frm.UserDatasources[Userdatasource.ParentRow].ValueAsInteger = parentRow;

                if (Addon.IsHanaConnection)
                    if (DatabaseInformationController.CanConnect(DatabaseInformationController.GetDatabaseInformation()).CanConnect) {
                        frm.CheckBoxes[Checkbox.FixCasing].Visible = true;

                    }

                frm.Buttons[Button.SendBack].Caption = string.IsNullOrEmpty(parentFormUid) ? SboTranslation.Ok : Translation.SendBack;

                if (!string.IsNullOrEmpty(mssql)) {
                    frm.Convert();
                }
            }
        }

        // Each pattern gets a dummy of its replace type. Integers count up from 100000 and dates
        // start at 3000-01-01 as quoted yyyyMMdd, each skipping values already in the text. Any
        // other type gets a quoted new GUID. The map records the original pattern under each
        // dummy.
        private void Convert() {
            Notification.StatusbarWarning(Translation.ConvertingPleaseWait);
            const int dummyIntegerMultiplier = 100000;
            int dummyInteger = dummyIntegerMultiplier;
            DateTime dummyDate = new DateTime(3000, 1, 1);

            string mssql = UserdatasourceMsSql.ValueAsString;

            if (string.IsNullOrWhiteSpace(mssql)) {
                Notification.StatusbarWarning(SboTranslation.NoSqlProvided);
                return;
            }

            List<ItemMatch> itemPatternMatches = B1DynamicSyntax.GetItemPatternMatches(mssql);

            List<DatasourceMatch> datasourceMatches = B1DynamicSyntax.GetDatasourceMatches(mssql);

            Dictionary<string,string> dummyMatches = new Dictionary<string, string>();

            foreach (ItemMatch itemPatternMatch in itemPatternMatches) {
                string dummyValue;
                switch (itemPatternMatch.ReplaceType) {
                    case ReplaceType.DateTime:
                        dummyValue = GetUniqueDateTimeDummyValue(ref mssql, ref dummyDate);
                        break;

                    case ReplaceType.Integer:
                    case ReplaceType.NullOrInteger:
                        dummyValue = GetUniqueIntegerDummyValue(ref mssql, ref dummyInteger);
                            break;

                    default:
                        dummyValue = String.Format("'{0}'", Guid.NewGuid().ToString());
                        break;
                }
                mssql = mssql.Replace(itemPatternMatch.OriginalPattern, dummyValue);
                dummyMatches.Add(dummyValue, itemPatternMatch.OriginalPattern);
            }

            foreach (DatasourceMatch datasourceMatch in datasourceMatches) {
                string dummyValue;
                switch (datasourceMatch.ReplaceType) {
                    case ReplaceType.DateTime:
                        dummyValue = GetUniqueDateTimeDummyValue(ref mssql, ref dummyDate);
                        break;

                    case ReplaceType.Integer:
                    case ReplaceType.NullOrInteger:
                        dummyValue = GetUniqueIntegerDummyValue(ref mssql, ref dummyInteger);
                        break;

                    default:
                        dummyValue = String.Format("'{0}'", Guid.NewGuid().ToString());
                        break;
                }
                mssql = mssql.Replace(datasourceMatch.OriginalPattern, dummyValue);
                dummyMatches.Add(dummyValue, datasourceMatch.OriginalPattern);
            }

            // A pattern written inside quotes now has its dummy inside an extra pair of quotes.
            // Those quotes are stripped and moved onto the stored original. For example, 'P' with
            // dummy 100000 reads '100000', is reduced to 100000 for the converter, and 'P' is
            // stored, so the output gets 'P' back. Keys are copied with ToList because the loop
            // changes dictionary values while enumerating.
            foreach (string key in dummyMatches.Keys.ToList())
            {
                string keyConf = String.Format("'{0}'", key);
                if (mssql.Contains(keyConf))
                {
                    mssql = mssql.Replace(keyConf, key);
                    dummyMatches[key] = String.Format("'{0}'", dummyMatches[key]);
                }
            }

            bool fixCasing = UserdatasourceFixCasing.ValueAsBoolean;

            try {
                string hana = TsqlToHanaConverter.ConvertTsqlToHana(mssql, fixCasing);

                // Each dummy in the converted text is replaced by its recorded original, quoted or
                // not.
                foreach (KeyValuePair<string, string> kv in dummyMatches) {
                    hana = hana.Replace(kv.Key, kv.Value);
                }

                UserdatasourceHanaSql.ValueAsString = hana;
                Notification.StatusbarSuccess(SboTranslation.ConversionComplete);
            } catch (Exception ex) {
	            UserdatasourceHanaSql.ValueAsString = String.Empty;
				Notification.MessageBox("Could not convert the MSSQL (Please note that some SQL can't be auto-converted). Error from conversion was: " + ex.Message);
                Notification.StatusbarClear();
            }
        }

        // Returns the first integer, from the current counter upward, whose text does not occur in
        // the SQL, and leaves the counter on it. The caller then writes that value into the SQL,
        // so the next call moves past it. For example, if 100000 already appears, 100001 is
        // returned.
        private string GetUniqueIntegerDummyValue(ref string mssql, ref int dummyInteger) {
            while (mssql.Contains(dummyInteger.ToString(CultureInfo.InvariantCulture))) {
                dummyInteger = dummyInteger + 1;
            }

            return dummyInteger.ToString(CultureInfo.InvariantCulture);
        }

        // Does the same for dates, one day at a time, and returns the result quoted: '30000101',
        // or '30000102' if 30000101 already appears in the SQL.
        private string GetUniqueDateTimeDummyValue(ref string mssql,ref DateTime dummyDate) {
            while (mssql.Contains(dummyDate.ToString("yyyyMMdd"))) {
                dummyDate = dummyDate.AddDays(1);
            }

            return String.Format("'{0}'", dummyDate.ToString("yyyyMMdd"));
        }

        // Returns at once when LoadedFromXml is true. Otherwise it adds the datasources: two long
        // texts for the SQL, 100-character parent UIDs, a long-number row and a one-character
        // fix-casing flag. It then stacks disclaimer, source area, Convert button, label and
        // result area top to bottom. Finally it makes Convert the default button and calls
        // SaveToXML.
        private void DesignForm() {
            if (LoadedFromXml())
                return;

            UserDatasources.Add(Userdatasource.HanaSql, BoDataType.dt_LONG_TEXT);
            UserDatasources.Add(Userdatasource.MsSql, BoDataType.dt_LONG_TEXT);
            UserDatasources.Add(Userdatasource.ParentColUid, BoDataType.dt_SHORT_TEXT, 100);
            UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 100);
            UserDatasources.Add(Userdatasource.ParentItemUid, BoDataType.dt_SHORT_TEXT, 100);
            UserDatasources.Add(Userdatasource.ParentRow, BoDataType.dt_LONG_NUMBER);
            UserDatasources.Add(Userdatasource.FixCasing,BoDataType.dt_SHORT_TEXT,1);

            B1StaticText mssqlLabel = StaticTexts.Add(StaticText.MsSql, Translation.MsSql);

            B1StaticText hanaLabel = StaticTexts.Add(StaticText.HanaSql, Translation.HanaSql);

            B1StaticText disclaimer = StaticTexts.Add(StaticText.Disclaimer,Translation.HanaConverterDisclaimer,700);
            disclaimer.ForeColorEx = Color.Maroon;

            B1EditText hana = EditTexts.AddTextArea(EditText.HanaSql, Translation.HanaSql, Userdatasource.HanaSql, 700,175, true);
            B1EditText mssql = EditTexts.AddTextArea(EditText.MsSql, Translation.MsSql, Userdatasource.MsSql, 700, 175, true);

            B1CheckBox fix = CheckBoxes.Add(Checkbox.FixCasing, SboTranslation.AttemptToFixTheSqlCasing, Userdatasource.FixCasing,200);
            B1Button convert = Buttons.Add(Button.Convert, Translation.Convert,700);
            Buttons.AddOk(Button.SendBack, Translation.SendBack);
            Buttons.AddCancel();

            disclaimer.Move(5,5);
            mssqlLabel.PlaceBelow(disclaimer, 5);
            mssql.PlaceBelow(mssqlLabel);
            convert.PlaceBelow(mssql, 3);
            hanaLabel.PlaceBelow(convert, 3);
            hana.PlaceBelow(hanaLabel);

            SetTabOrder(hana, mssql);
            fix.PlaceRightTo("2");
            fix.Move(0,3);

            DefButton = Button.Convert;
            AddSupportForHebrewLanguage();
            SaveToXML();
        }

        // Clears the topic id after the base call, so the topic set by the base is not used.
        public override void ShowHelp(HelpEventArgs e) {
            base.ShowHelp(e);

            e.TopicId = string.Empty;
        }

        // Accessors for the user datasources by UID, used by OpenForm, Convert and SendBack.
        private B1UserDatasource UserdatasourceMsSql {
            get { return UserDatasources[Userdatasource.MsSql]; }
        }

        private B1UserDatasource UserdatasourceFixCasing
        {
            get { return UserDatasources[Userdatasource.FixCasing]; }
        }

        private B1UserDatasource UserdatasourceHanaSql {
            get { return UserDatasources[Userdatasource.HanaSql]; }
        }

        private B1UserDatasource UserdatasourceParentFormUid {
            get { return UserDatasources[Userdatasource.ParentFormUid];}
        }

        private B1UserDatasource UserdatasourceParentItemUid {
            get { return UserDatasources[Userdatasource.ParentItemUid]; }
        }

        private B1UserDatasource UserdatasourceParentColUid {
            get { return UserDatasources[Userdatasource.ParentColUid]; }
        }

        private B1UserDatasource UserdatasourceParentRow {
            get { return UserDatasources[Userdatasource.ParentRow]; }
        }
    }
}
