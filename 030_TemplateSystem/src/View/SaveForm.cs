/*
 * Builds and handles the window for saving a template from an open form. CollectAndDisplaySaveForm
 * gathers the possible entries from the source form through CollectionController, loads them into
 * a data table shown in a grid with every Save box unticked, and stores the source form's type in
 * a hidden static text. The user ticks rows, enters a name and optional comments, and presses
 * Create. SaveTemplate then turns the ticked rows into Line objects and passes them, with the
 * name, comment and form type, to TemplateController.SaveTemplate. Cancel just closes the window.
 */
using System;
using System.Collections.Generic;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;
using TemplateSystem.Model;

namespace TemplateSystem.View
{
	public class SaveForm : ModuleFormAdapter
	{
        public const string FormType = "BOY_TEMP_SAVE";

		public SaveForm(AddonData addonData) : base(addonData)
		{
		    DefinedFormType = FormType;
		}

        #region FormDesign
		/// <summary>
		/// When GetFromXml returns null, the layout is built in code and stored with SaveToXML; the
		/// data table and grid ids created here are the ones that CollectAndDisplaySaveForm,
		/// FormatGrid and SaveTemplate look up.
		/// </summary>
		private static B1Form DesignForm()
		{
			var form = B1Form.GetFromXml(FormType);
			
			if (form == null)
			{
				form = new B1Form(LRF.Translation.CreateTemplate, FormType,
					SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 550, 570);

                //HomeTabUserDatasource
                form.UserDatasources.Add("BOY_10", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 100);
                // The name source is limited to 100 characters, the same size as the header
                // table's BOY_NAME field. The comments source is long text, like the BOY_COMM text
                // field.
                form.UserDatasources.Add("BOY_11", SAPbouiCOM.BoDataType.dt_LONG_TEXT);

				//HomeTabDataTables
				var dataTable = form.DataTables.Add("BOY_12");
				// Column sizes match the template line fields set up in Module: UID 20,
				// description 250 and type 20 characters, a text value and an 11-digit pane
				// number. The single-character column holds the checkbox state.
				dataTable.Columns.Add("U_BOY_CHK", BoFieldsType.ft_AlphaNumeric, 1);
                dataTable.Columns.Add("U_BOY_UID", BoFieldsType.ft_AlphaNumeric, 20);
                dataTable.Columns.Add("U_BOY_DESC", BoFieldsType.ft_AlphaNumeric, 250);
                dataTable.Columns.Add("U_BOY_VALUE", BoFieldsType.ft_Text, 254);
                dataTable.Columns.Add("U_BOY_PANE", BoFieldsType.ft_Integer, 11);
                dataTable.Columns.Add("U_BOY_TYPE", BoFieldsType.ft_AlphaNumeric, 20);

                //HomeTabStaticTexts
                var name = form.StaticTexts.Add("BOY_1", SBO.QuariFen.LRF.SboTranslation.Name, 100);
                var comments = form.StaticTexts.Add("BOY_2", SBO.QuariFen.LRF.SboTranslation.Comments, 100);
                var dataForTemplate = form.StaticTexts.Add("BOY_14", LRF.Translation.DataForTemplate, 100);
                form.StaticTexts.Add("BOY_6", string.Empty).Visible = false;
                form.StaticTexts.Add("BOY_13", string.Empty).Visible = false;
                

                //HomeTabEditTexts
                var nameEt = form.EditTexts.Add("BOY_7", SBO.QuariFen.LRF.SboTranslation.Name, "BOY_10", 400);
                var commentEt = form.EditTexts.AddTextArea("BOY_8", SBO.QuariFen.LRF.SboTranslation.Comments, "BOY_11", 400,50);

                //HomeTabButtons
                form.Buttons.AddOk("BOY_3", SBO.QuariFen.LRF.SboTranslation.Create);
				form.Buttons.AddCancel("BOY_4", SBO.QuariFen.LRF.SboTranslation.Cancel);

				//HomeTabGrids
				var linesGrid =  form.Grids.Add("BOY_9", dataTable, 400, 400, SAPbouiCOM.BoMatrixSelect.ms_Auto);

                //Linkings & Placings
                name.Move(5, 5);
                nameEt.PlaceRightTo(name);
                dataForTemplate.PlaceBelow(name, 10);
                linesGrid.PlaceRightTo(dataForTemplate);
                // The comments label goes 400 below the data label, which is the grid's height, so
                // the comments area sits under the grid.
                comments.PlaceBelow(dataForTemplate, 400);
                commentEt.PlaceRightTo(comments);
                name.LinkTo(nameEt);
                comments.LinkTo(commentEt);
				
                form.AddSupportForHebrewLanguage();
				form.SaveToXML();
			}
			return form;
		}

        private static void FormatGrid(B1Form form)
		{
			var grid = form.Grids["BOY_9"];

		    // Type and pane columns are hidden but still loaded, because SaveTemplate reads both
		    // from the data table for each ticked row.
		    grid.CheckBoxColumns["U_BOY_CHK"].SetInfo(true, 45, SBO.QuariFen.LRF.SboTranslation.Save);
		    grid.EditTextColumns["U_BOY_UID"].SetInfo(false, 60, SBO.QuariFen.LRF.SboTranslation.GuiItemUid);
		    grid.EditTextColumns["U_BOY_DESC"].SetInfo(true, 150, LRF.Translation.GuiItemDescription);
		    grid.EditTextColumns["U_BOY_VALUE"].SetInfo(true, 105, SBO.QuariFen.LRF.SboTranslation.Value);
		    grid.EditTextColumns["U_BOY_TYPE"].Visible = false;
		    grid.EditTextColumns["U_BOY_PANE"].Visible = false;
		}
        #endregion

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // This runs for every item event before the form type check; it is given this form
            // type and the grid id.
            pVal.DisableGridColumnSelect(FormType, "BOY_9", "RowsHeader");

			if (pVal.FormTypeEx == FormType) //HomeForm
			{
                if (pVal.IsItemPressed("BOY_4"))
                {
                    eventForm.Close();
                }
                else if (pVal.IsItemPressed("BOY_3"))
                {
                    SaveTemplate(eventForm);
                }
			}
		}

        /// <summary>
        /// The source form is read before the save window is created, and a long status bar message
        /// is shown while the entries are collected.
        /// </summary>
        public static void CollectAndDisplaySaveForm(B1Form eventForm)
        {
            Notification.StatusbarWarning(LRF.Translation.CollectingDataPleaseWait, BoMessageTime.bmt_Long);

            var possibleTemplateEntries = Control.CollectionController.GetPossibleTemplateEntries(eventForm);

            Notification.StatusbarClear();

            var submitForm = DesignForm();
            // The hidden BOY_13 caption keeps the source form's type, and SaveTemplate stores it
            // as the template's form type.
            submitForm.StaticTexts["BOY_13"].Caption = eventForm.TypeEx;

            // Rows are loaded and the grid is formatted while the window is frozen, so it redraws
            // only once.
            using (submitForm.Freeze())
            {
                var collections = new List<B1DataTableRow>();

                foreach (var pte in possibleTemplateEntries)
                {
                    // Each entry becomes one row whose Save flag starts as false, so nothing is
                    // saved unless the user ticks it.
                    var row = new List<B1DataTableColumn>
                    {
                        new B1DataTableColumn("U_BOY_CHK", false),
                        new B1DataTableColumn("U_BOY_UID", pte.ItemUid),
                        new B1DataTableColumn("U_BOY_DESC", pte.ItemDescription),
                        new B1DataTableColumn("U_BOY_VALUE", pte.ItemValue),
                        new B1DataTableColumn("U_BOY_PANE", pte.Panelevel),
                        new B1DataTableColumn("U_BOY_TYPE", pte.Type)
                    };

                    collections.Add(new B1DataTableRow(row));
                }

                submitForm.DataTables["BOY_12"].LoadData(collections);

                FormatGrid(submitForm);
            }
            
            
        }

        /// <summary>
        /// Validates the input in a fixed order: an empty name gives an error first, then no ticked
        /// rows gives another error. In both cases nothing is saved and the window stays open. The
        /// comment may be empty.
        /// </summary>
        private static void SaveTemplate(B1Form eventForm)
        {
            var name = eventForm.UserDatasources["BOY_10"].ValueAsString;
            var comment = eventForm.UserDatasources["BOY_11"].ValueAsString;
            var formType = eventForm.StaticTexts["BOY_13"].Caption;
            var dataTable = eventForm.DataTables["BOY_12"];

            if (name != string.Empty)
            {
                var lines = new List<Line>();

                for (var i = 0; i < dataTable.Rows.Count; i++)
                {
                    // A ticked checkbox reads as "Y". With five rows of which the first and third
                    // are ticked, two Lines are built in grid order.
                    if (dataTable.GetValueAsString("U_BOY_CHK", i) == "Y")
                    {
                        lines.Add(new Line(dataTable.GetValueAsString("U_BOY_UID", i), dataTable.GetValueAsString("U_BOY_DESC", i),
                            dataTable.GetValueAsString("U_BOY_VALUE", i), dataTable.GetValueAsString("U_BOY_TYPE", i), dataTable.GetValueAsInteger("U_BOY_PANE", i)));
                    }
                }

                if (lines.Count > 0)
                {
                    // The window closes and the usage counter rises only after SaveTemplate
                    // returns.
                    Control.TemplateController.SaveTemplate(name, formType, comment, lines);
                    Notification.StatusbarSuccess(LRF.Translation.TemplateSaved);
                    eventForm.Close();
                    Module.FeedbackUsageCount++;
                }
                else
                {
                    Notification.StatusbarError(LRF.Translation.NoLinesSelectedPleaseSelectAtLeastOneLineBeforeSaving);
                }
            }
            else
            {
                Notification.StatusbarError(LRF.Translation.TheTemplateDoesNotHaveAName);
            }
        }

        public override void ShowHelp(B1Form eventForm, SBO.QuariFen.Model.HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);

            //Ex: Yourhelpurl/TemplateSystem/index.html#TemplateSystemCreateTemplates.htm#_c TemplateSystemCreateTemplates
            e.TopicId = "TemplateSystemCreateTemplates";
        }
        #region Structs
        private struct Button
		{
			public const string Ok = "BOY_3";
			public const string Cancel = "BOY_4";
		}

        private struct DataTable
        {
            public struct DataTableNavn
            {
                public const string Uid = "BOY_12";

                public struct Column
                {
                    public const string Save = "U_BOY_CHK";
                    public const string Uid = "U_BOY_UID";
                    public const string Description = "U_BOY_DESC";
                    public const string Value = "U_BOY_VALUE";
                    public const string Panelevel = "U_BOY_PANE";
                    public const string Type = "U_BOY_TYPE";
                }
            }
        }

		private struct EditText
		{
			public const string Name = "BOY_7";
			public const string Comments = "BOY_8";
		}

        private struct Grid
        {
            public const string Lines = "BOY_9";
        }

		private struct StaticText
		{
            public const string Name = "BOY_1";
            public const string Comments = "BOY_2";
            public const string FormType = "BOY_13";
			public const string Data = "BOY_14";
            public const string Code = "BOY_6";
		}
        
        private struct Userdatasource
		{
			public const string Name = "BOY_10";
            public const string Comments = "BOY_11";
		}
		#endregion
	}
}
