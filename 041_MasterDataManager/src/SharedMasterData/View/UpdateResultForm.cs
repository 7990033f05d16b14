/*
 * Shows the outcome of a batch update in a grid, with one row per result entry: a success flag,
 * two references, a note and a hidden primary key. OpenForm gets a form from DesignForm, which
 * either loads a saved XML layout or builds and saves one. OpenForm then fills the rows and
 * captions the reference columns according to the object type. The object type is stored in a user
 * data source on the form. This lets the static link handler, which runs later from EventItem,
 * open the record behind a clicked Ref1 link by its primary key.
 */
using System;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using MasterDataManager.SharedMasterData.Model;
using LRFTranslation = MasterDataManager.LRF.Translation;

namespace MasterDataManager.SharedMasterData.View
{
    public class UpdateResultForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_81_UR";
        /// <summary>
        /// Marks rows whose result has no primary key; the link handler leaves those rows to the
        /// default link behaviour.
        /// </summary>
        private const int InvalidDocEntry = -999;

        public UpdateResultForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public static void OpenForm(ResultEntryCollection results, string objectType)
        {
            var form = DesignForm();
            try
            {
                // Freeze is paired with UnFreeze in the finally block, so the form is unfrozen
                // even when the Ref2 switch below throws for an unsupported object type.
                form.Freeze();
                form.AddEnviromentInformationToTitle();
                // Stored on the form itself, because HandleOverrideOfCodeLinkButton later reads it
                // from the event's form and not from this call.
                form.UserDatasources[UserDataSource.ObjectType].ValueAsString = objectType;
                var dtResult = form.DataTables[Datatable.Result.Uid];
                // All rows are added in one call and then filled by index from results[i]; an
                // empty collection leaves an empty grid.
                dtResult.Rows.Add(results.Count);
                for (var i = 0; i < results.Count; i++)
                {
                    dtResult.SetValue(Datatable.Result.Columns.Success, i, results[i].Success ? "Y" : "N");
                    dtResult.SetValue(Datatable.Result.Columns.Ref1, i, results[i].Ref1);
                    dtResult.SetValue(Datatable.Result.Columns.Ref2, i, results[i].Ref2);
                    dtResult.SetValue(Datatable.Result.Columns.Note, i, results[i].Note);
                    // A null key is stored as -999 because the integer column has no null value.
                    dtResult.SetValue(Datatable.Result.Columns.PrimaryKey, i, results[i].PrimaryKey ?? InvalidDocEntry);
                }

                var grd = form.Grids[Grid.Result];
                var col3a = grd.CheckBoxColumns[Datatable.Result.Columns.Success];
                col3a.TitleObject.Caption = LRFTranslation.Success;
                col3a.Editable = false;
                col3a.TitleObject.Sortable = true;

                var col3b = grd.EditTextColumns[Datatable.Result.Columns.Ref1];
                // An object type not listed here falls back to the Document caption, so this
                // switch never throws.
                switch (objectType.ToUpperInvariant())
                {
                    case "2":
                        col3b.TitleObject.Caption = SboTranslation.BpCode;
                        break;
                    case "4":
                        col3b.TitleObject.Caption = SboTranslation.ItemCode;
                        break;
                    case "171":
                        col3b.TitleObject.Caption = SboTranslation.Employee;
                        break;
                    case "1":
                        col3b.TitleObject.Caption = SboTranslation.GlAccount;
                        break;
                    case "33":
                    case "191":
                    case "202":
                        col3b.TitleObject.Caption = SboTranslation.Number;
                        break;
                    case "52":
                        col3b.TitleObject.Caption = LRFTranslation.GroupCode;
                        break;
                    default:
                        col3b.TitleObject.Caption = SboTranslation.Document;
                        break;
                }
                // This makes Ref1 a link to the given object type; EventItem intercepts its press
                // and opens the record by primary key.
                col3b.LinkedObjectType = objectType;
                col3b.Editable = false;
                col3b.TitleObject.Sortable = true;

                var col3c = grd.EditTextColumns[Datatable.Result.Columns.Ref2];
                // Unlike the Ref1 switch, this one throws ArgumentException for any object type it
                // does not list, after the rows have already been loaded. For "52" the column is
                // hidden. Several types instead link Ref2 to object type "2", the same type for
                // which Ref1 gets the BP code caption.
                switch (objectType.ToUpperInvariant())
                {
                    case "2":
                        col3c.TitleObject.Caption = SboTranslation.BpName;
                        break;
                    case "4":
                        col3c.TitleObject.Caption = SboTranslation.ItemName;
                        break;
                    case "17":
                    case "13":
                    case "23":
                    case "15":
                    case "16":
                    case "14":
                    case "22":
                    case "18":
                    case "540000006":
                    case "20":
                    case "21":
                    case "19":
                    case "33":
                    case "191":
                    case "202":
                        col3c.TitleObject.Caption = SboTranslation.BpCode;
                        col3c.LinkedObjectType = "2";
                        break;
                    case "171":
                        col3c.TitleObject.Caption = SboTranslation.Name;
                        break;
                    case "1":
                        col3c.TitleObject.Caption = SboTranslation.Name;
                        break;
                    case "24":
                    case "46":
                        col3c.TitleObject.Caption = SboTranslation.BpCode;
                        col3c.LinkedObjectType = "2";
                        break;
                    case "52":
                        col3c.Visible = false;
                        break;
                    default:
                        throw new ArgumentException(string.Format(LRFTranslation.ObjectTypeIsNotSupported, objectType));
                }
                col3c.Editable = false;
                col3c.TitleObject.Sortable = true;

                var col3d = grd.EditTextColumns[Datatable.Result.Columns.Note];
                col3d.TitleObject.Caption = LRFTranslation.ResultNotes;
                col3d.Editable = false;
                col3d.TitleObject.Sortable = true;
                // Hidden from the user, but the link handler reads this column to know which
                // record to open.
                grd.Columns[Datatable.Result.Columns.PrimaryKey].Visible = false;
                grd.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Loads the layout saved under FormType if one exists. Otherwise it builds the form with a
        /// 610×500 window and a 580×400 grid and saves it to XML, so later calls take the first
        /// branch.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(LRFTranslation.UpdateResult, FormType, width: 610, height: 500);

                form.UserDatasources.Add(UserDataSource.ObjectType, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 20);

                var stTitle = form.StaticTexts.Add(Statictext.Title, LRFTranslation.ResultOfUpdate);

                var dtResult = form.DataTables.Add(Datatable.Result.Uid);
                dtResult.Columns.Add(Datatable.Result.Columns.Success, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);
                dtResult.Columns.Add(Datatable.Result.Columns.Ref1, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 50);
                dtResult.Columns.Add(Datatable.Result.Columns.Ref2, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 100);
                dtResult.Columns.Add(Datatable.Result.Columns.Note, SAPbouiCOM.BoFieldsType.ft_Text, 254);
                dtResult.Columns.Add(Datatable.Result.Columns.PrimaryKey, SAPbouiCOM.BoFieldsType.ft_Integer, 254);
                var grd = form.Grids.Add(Grid.Result, dtResult, 580, 400);

                stTitle.Move(5, 5);
                grd.PlaceBelow(stTitle, 10);

                form.Buttons.AddOk("2", SboTranslation.Cancel);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Events from other form types are ignored, and only link presses in the Ref1 column of
        /// the result grid are handled.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx != FormType)
            {
                return;
            }

            if (pVal.IsColumnLinkedButtonPressed(Grid.Result, Datatable.Result.Columns.Ref1))
            {
                HandleOverrideOfCodeLinkButton(pVal, eventForm);
            }
        }

        private static void HandleOverrideOfCodeLinkButton(B1ItemEvent pVal, B1Form eventForm)
        {
            var row = pVal.Row;
            var grd = eventForm.Grids[Grid.Result];
            // The visible row is mapped to its data table row because the sortable columns can
            // reorder the grid so it no longer matches the data table.
            var primaryKey = grd.DataTable.GetValueAsInteger(Datatable.Result.Columns.PrimaryKey, grd.GetDataTableRowIndex(row));
            if (primaryKey != InvalidDocEntry)
            {
                var objType = eventForm.UserDatasources[UserDataSource.ObjectType].ValueAsString;
                Connection.SboApplication.OpenForm(objType, primaryKey);
                // Stopping the event suppresses the default link navigation, since the record has
                // already been opened with the stored key. For rows holding -999, the default
                // behaviour runs instead.
                pVal.BubbleEvent = false;
            }
        }

        private struct Datatable
        {
            public struct Result
            {
                public const string Uid = "BOY_3";
                public struct Columns
                {
                    public const string Success = "BOY_3a";
                    public const string Ref1 = "BOY_3b";
                    public const string Ref2 = "BOY_3c";
                    public const string Note = "BOY_3d";
                    public const string PrimaryKey = "BOY_3e";
                }
            }
        }

        private struct Grid
        {
            public const string Result = "BOY_2";
        }

        private struct Statictext
        {
            public const string Title = "BOY_1";
        }

        private struct UserDataSource
        {
            public const string ObjectType = "BOY_U1";
        }
    }
}
