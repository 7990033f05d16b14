/*
 * Shows the companies from a target-group search in a single-select grid with a check box column,
 * then passes the ticked rows on. OpenForm builds or reloads the layout and runs the search,
 * storing the rows in the static _companyBasics list. It then creates the grid and fills its data
 * table from that list. EventItem keeps one grid row selected and lets the user toggle ticks by
 * header click or space bar. Ticked rows go either to NnmFullLoadForm (Select) or, after a prompt,
 * through three NnmSearchController steps to NnmCampaignForm (Direct Import).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elderix.Utilities;
using QuickCreate.Control.NNM;
using QuickCreate.dk.nnerhverv.service;
using QuickCreate.Model.Nnm;
using QuickCreate.LRF;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Application = SAPbouiCOM.Application;
using QuickCreate.Model.Common;

namespace QuickCreate.View.Nnm {
    public class NnmSearchResultForm : ModuleFormAdapter {
        private const string Title = "Search Results ";
        public const string FormType = "BOY_23_NSRF";

        public NnmSearchResultForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        private struct Buttons {
            public const string SelectButton = "BOY_B1";
            public const string DirectImport = "BOY_B2";
        }

        private struct Grids {
            public const string CompanyUid = "BOY_G1";
        }

        private struct Statictexts {
            public const string LoadMessage = "BOY_S1";
        }

        /// <summary>
        /// Shared by every instance. Each OpenForm replaces it and LoadData reads it, so a new
        /// search replaces the rows of the previous one.
        /// </summary>
        private static List<NnmCompanyBasicObject> _companyBasics = new List<NnmCompanyBasicObject>();

        private static B1Form DesignForm() {
            // The layout is built only when GetFromXml returns null and is then saved with
            // SaveToXML. The grid is not built here: FormatGrid adds it on each open.
            var f = B1Form.GetFromXml(FormType);
            if (f == null) {
                f = new B1Form(Title, FormType, BoFormBorderStyle.fbs_Sizable, width: 600, height: 500);

		        const string dataTableId = "BOY_DT1";

                    // Column A is the one-character tick flag, read back as "Y". B and C hold name
                    // and street. D holds the zip code, and E holds the hidden id that
                    // RetrieveSelectedObjects copies into TdcId.
                    f.DataTables.Add(dataTableId).Invoke(dbDataTable => {
                        dbDataTable.Columns.Add("BOY_DT1_A", BoFieldsType.ft_AlphaNumeric, 1);
                        dbDataTable.Columns.Add("BOY_DT1_B", BoFieldsType.ft_AlphaNumeric, 120);
                        dbDataTable.Columns.Add("BOY_DT1_C", BoFieldsType.ft_AlphaNumeric, 50);
                        dbDataTable.Columns.Add("BOY_DT1_D", BoFieldsType.ft_Integer, 4);
                        dbDataTable.Columns.Add("BOY_DT1_E", BoFieldsType.ft_Integer, 20);
                    });

                f.Buttons.AddCancel();

		        f.StaticTexts.Add(Statictexts.LoadMessage, Translation.SearchingPleaseWait, width: 250)
                    .Move(f.ClientWidth / 2 - 50, f.ClientHeight / 2);


                var selectButton = f.Buttons.Add(Buttons.SelectButton, "Select");
                selectButton.PlaceLeftTo("2");
                var directImportButton = f.Buttons.Add(Buttons.DirectImport, "Direct Import");
                directImportButton.PlaceAboveEx(selectButton);

                f.SaveToXML();
            }
            return f;
        }

        public static void OpenForm(QuestionTargetGroup results, int hitsPerPage) {
            var f = DesignForm();
            var success = true;
            try {

		        Notification.StatusbarWarning("1/1 Retieving data from webservice", (BoMessageTime)50);

                f.Freeze();
                // The search runs with the form frozen. FormatGrid must follow it, because
                // LoadData fills the grid's data table from _companyBasics and AutoResizeColumns
                // needs the grid that FormatGrid adds.
                _companyBasics = NnmSearchController.SearchTargetGroup(results, hitsPerPage);

                // Example: 25 results give the title "Search Results (25)".
                f.Title = @"Search Results (" + _companyBasics.Count + @")";

                FormatGrid(f);
                LoadData(f);
                
                f.Grids[Grids.CompanyUid].AutoResizeColumns();
            }
            catch (Exception ex) {
                // Any failure during the search or loading is shown in a message box and the form
                // is closed. Because success is then false, the finally block skips hiding the
                // message and unfreezing.
                Notification.MessageBox(ex.Message);
                f.Close();
                success = false;
            }
            finally {
                if (success) {
                    f.StaticTexts[Statictexts.LoadMessage].MoveOffScreen();
                    f.UnFreeze();
		            Notification.StatusbarSuccess("Data succesfully retrieved from webservice");
                }
                
            }
        }

        private static void LoadData(B1Form form) {
            B1DataTable.LoadData(form, _companyBasics, true, B1DataTableLoadMethod.Xml);
        }

        private static void FormatGrid(B1Form form) {
            // The check box column gets an empty title. Name, Street and Zip Code are read-only.
            // Column E is hidden but is still read when the ticked rows are collected.
            B1DataTable d = form.DataTables["BOY_DT1"];
            B1Grid grid = form.Grids.Add(Grids.CompanyUid, d, 0, 575, 400, BoMatrixSelect.ms_Single);
            grid.Move(5, 5);

            //Setting up checkboxcolumn
            B1GridColumnCheckBox colCheckBox = grid.CheckBoxColumns["BOY_DT1_A"];
            colCheckBox.TitleObject.Caption = "";
            colCheckBox.TitleObject.Sortable = true;

            //Setting up edit text column
            B1GridColumnEditText colEditText1 = grid.EditTextColumns["BOY_DT1_B"];
            colEditText1.TitleObject.Caption = @"Name";
            colEditText1.TitleObject.Sortable = true;
	        colEditText1.Editable = false;

            B1GridColumnEditText colEditText2 = grid.EditTextColumns["BOY_DT1_C"];
            colEditText2.TitleObject.Caption = @"Street";
            colEditText2.TitleObject.Sortable = true;
            colEditText2.Editable = false;

            B1GridColumnEditText colEditText3 = grid.EditTextColumns["BOY_DT1_D"];
            colEditText3.TitleObject.Caption = @"Zip Code";
            colEditText3.TitleObject.Sortable = true;
            colEditText3.Editable = false;

	        B1GridColumnEditText colEditText4 = grid.EditTextColumns["BOY_DT1_E"];
	        colEditText4.Editable = false;
	        colEditText4.Visible = false;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm) {
            base.EventItem(pVal, eventForm);
            pVal.DisableGridColumnSelect(FormType, Grids.CompanyUid);
            if (pVal.FormTypeEx != FormType) return;

            //When user resizes form
            if (pVal.IsFormResized(eventForm)) {
                eventForm.Grids[Grids.CompanyUid].AutoResizeColumns();
            }
            else if (pVal.IsClick(Grids.CompanyUid) && pVal.Row != -1) {
                var grid = eventForm.Grids[Grids.CompanyUid];
                grid.Rows.SelectedRows.Clear();
                grid.Rows.SelectedRows.Add(pVal.Row);
            }
            //Import and fill in Data into search window (and open new nnmFullLoadForm)
            else if (pVal.IsItemPressed(Buttons.SelectButton, state: EventState.ENT_AFTER)) {
                // Runs after the press has been handled. With no ticked rows it reports an error
                // and sets BubbleEvent to false.
                var companyDatas = RetrieveSelectedObjects(eventForm);

                if (companyDatas != null && companyDatas.Count > 0) {
                    NnmFullLoadForm.OpenForm(companyDatas);
                }
                else {

                    Notification.StatusbarError("Selection is empty");
                    pVal.BubbleEvent = false;
                }
            }
            else if (pVal.IsItemPressed(Grids.CompanyUid, state: EventState.ENT_BEFORE))
            {
                // A press on the check box column header sets every row from the state of row 0:
                // if row 0 is ticked, all rows are cleared, otherwise all are ticked. Example:
                // rows Y, N, N become N, N, N, and rows N, Y become Y, Y.
                if (pVal.ColUID == "BOY_DT1_A" && pVal.Row == -1)
                {
                    var grid = eventForm.Grids[Grids.CompanyUid];
                    var col = grid.CheckBoxColumns[pVal.ColUID];

                    eventForm.Freeze();
                    var dataTable = eventForm.DataTables["BOY_DT1"];
                    
                        if (col.IsChecked(0))
                        {
                            dataTable.Rows.ForEach(x => x.SetValue("BOY_DT1_A", false));
                        }
                        else
                        {
                            dataTable.Rows.ForEach(x => x.SetValue("BOY_DT1_A", true));
                        }
                    
                    eventForm.UnFreeze();
                }
                return;

            }
            //Import and import all selected matches. 
            else if (pVal.IsItemPressed(Buttons.DirectImport, state: EventState.ENT_BEFORE)) {
                
                // Handled before the press. Declining the prompt does nothing, and an empty
                // selection cancels the press through BubbleEvent.
                var companyDatas = RetrieveSelectedObjects(eventForm);

                if (companyDatas != null && companyDatas.Count > 0) {
                    if (Notification.Prompt("Import all selected business partners and their corresponding contacts")) {
                        var basicObjects = companyDatas;

                        Notification.StatusbarWarning("1/3 Filling business partners");
                        // The three controller steps run in order, each taking the previous
                        // result. They fill the basic objects, then add full company data and
                        // contacts, then split the result and group it by TdcId for
                        // NnmCampaignForm.
                        var objectsWithData = NnmSearchController.FillObjects(basicObjects);

                        Notification.StatusbarWarning("2/3 Adding Contacts");
                        var fullyLoadedObjects = NnmSearchController.FillFullCompanyObject(objectsWithData);

                        Notification.StatusbarWarning("3/3 Grouping items");
                        var groupedFullObjects = NnmSearchController.SplitFullCompanyObject(fullyLoadedObjects).GroupBy(x => x.TdcId);

                        Notification.StatusbarSuccess("Business partner data succesfully collected");

                        NnmCampaignForm.OpenForm(groupedFullObjects);
                    }
                }
                else {
                    Notification.StatusbarError("Selection is empty");
                    pVal.BubbleEvent = false;
                }
            }
            else if (pVal.CharPressed == 32 && pVal.Row != -1) {
                var row = eventForm.Grids[Grids.CompanyUid].Rows.SelectedRows.FirstOrDefault();
                if (pVal.ItemUID == Grids.CompanyUid) {
                    row.SetValue("BOY_DT1_A", !row.GetValueAsBoolean("BOY_DT1_A"));
                    pVal.BubbleEvent = false;
                }
            }
        }

        private List<NnmCompanyBasicObject> RetrieveSelectedObjects(B1Form eventForm) {
            var data = eventForm.Grids[Grids.CompanyUid].Rows;
            // Only rows whose column A reads "Y" are kept, so Chosen is true for every returned
            // object. When nothing is ticked, the result is an empty list.
            return data.Where(x => x.GetValueAsString("BOY_DT1_A") == "Y").Select(x => new NnmCompanyBasicObject {
                Chosen =  x.GetValueAsBoolean("BOY_DT1_A"),
                Name = x.GetValueAsString("BOY_DT1_B"),
                Street = x.GetValueAsString("BOY_DT1_C"),
                TdcId = x.GetValueAsInteger("BOY_DT1_E"),
                ZipCode = x.GetValueAsInteger("BOY_DT1_D")
            }).ToList();
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e) {
            base.ShowHelp(eventForm, e);
            // Points the help request at the QuickCreate topic after the base handling.
            e.TopicId = "QuickCreate";
        }
    }
}
