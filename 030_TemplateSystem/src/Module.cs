using System;
using System.Collections.Generic;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using System.Linq;

namespace TemplateSystem
{
	/// <summary>
	/// Add-on entry point: registers permissions, event filters, right-click menu entries, user
	/// tables and fields, the value migration and usage statistics.
	/// </summary>
	public class Module : ModuleAdapter
	{
	    /// <summary>
	    /// Incremented by each successful save or load and reported by ReportFeedback; it is static
	    /// and unsynchronised, so it counts for this process only.
	    /// </summary>
	    internal static int FeedbackUsageCount;
        /// <summary>
        /// Form types for which the right-click template entries are not offered; filled in
        /// SetupData, so it stays empty until that has run.
        /// </summary>
        private readonly List<string> _formTypeExceptions = new List<string>();

	    public Module(AddonData addonData) : base(addonData)
		{
			// Overwrite the HelpUrl property if you use CHM files.
			OverwrittenHelpFileName = "B1UP.chm";
		}

		/// <summary>
		/// The child permission IDs are linked to the save and load form types, so renaming either
		/// form type means changing this tree as well.
		/// </summary>
		public override PermissionTree SetupUserPermissionTree()
		{
			return new PermissionTree(null, new PermissionEntry[]
			{
				new PermissionEntry("BOY_B1UP_TEM", LRF.Translation.TemplateSystem, string.Empty, true, new PermissionEntry[]
				{
					new PermissionEntry("BOY_B1UP_TEM_CR", SBO.QuariFen.LRF.SboTranslation.Create, "BOY_TEMP_SAVE", true, new PermissionEntry[0]),
					new PermissionEntry("BOY_B1UP_TEM_GET", LRF.Translation.Get, "BOY_TEMP_LOAD", true, new PermissionEntry[0])
				})
			});
		}

		/// <summary>
		/// Defines all filtered eventhandlers.
		/// </summary>
		/// <returns></returns>
		public override AddonEventFilter SetupEventFilter()
		{
			// Menu clicks and right clicks are not filtered by form, because the template entries
			// can be opened from any window.
			EventFilter.Add(SBO.UI.B1EventTypes.et_MENU_CLICK);
			EventFilter.Add(SBO.UI.B1EventTypes.et_ITEM_PRESSED,
				new B1EventFilterForm(View.SaveForm.FormType), new B1EventFilterForm(View.LoadForm.FormType));
			EventFilter.Add(SBO.UI.B1EventTypes.et_RIGHT_CLICK);
			// Clicks are only needed on the save form; pressed items are needed on both template
			// forms.
			EventFilter.Add(SBO.UI.B1EventTypes.et_CLICK, new B1EventFilterForm(View.SaveForm.FormType));
			return EventFilter;
		}

		public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
		{
			base.EventMenu(pVal, eventForm);

			switch (pVal.MenuUID)
			{
				// Runs only in the before phase so the save form is built once per click rather
				// than again after the client has handled the menu.
				case ("BOY_TEMPLATE_SAVE"):
					{
						if (pVal.BeforeAction)
						{
                            View.SaveForm.CollectAndDisplaySaveForm(eventForm);
						}
						break;
					}

				case ("BOY_TEMPLATE_LOAD"):
					{
						if (pVal.BeforeAction)
						{
                            View.LoadForm.OpenForm(eventForm);
						}
						break;
					}
			}
		}

        /// <summary>
        /// Adds the two Edit menu entries before the context menu opens and removes them after it
        /// closes, so they only appear while that menu is shown.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            // Excluded form types get neither the add nor the remove, so no template entries ever
            // appear for them.
            if (!_formTypeExceptions.Contains(eventForm.TypeEx))
            {
                if (pVal.BeforeAction)
                {
                    string resourcePath = AddonData.GetAddonResourceFolder();
                    string iconCreatePath = string.Format("{0}\\create_template.bmp", resourcePath);
                    string iconGetPath = string.Format("{0}\\get_template.bmp", resourcePath);
                    
                    B1MenuItem.TopmenuSections.Edit.AddMenuItem("BOY_TEMPLATE_SAVE", LRF.Translation.CreateTemplate, iconCreatePath);
                    B1MenuItem.TopmenuSections.Edit.AddMenuItem("BOY_TEMPLATE_LOAD", LRF.Translation.GetTemplate, iconGetPath);
                }
                else
                {
                    B1MenuItem.RemoveMenuItem("BOY_TEMPLATE_SAVE");
                    B1MenuItem.RemoveMenuItem("BOY_TEMPLATE_LOAD");
                }
            }
        }

        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            // Both are plain user tables written through B1UserTable (Code and Name); template lines
            // belong to one header through their BOY_FK field, which holds the header's Code.
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_TEMPLATE", "Template System: Header", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_TEMPLATE_LINES", "Template System: Lines", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);

        }
        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_TEMPLATE", "BOY_NAME", "Name", 100, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddText("BOY_TEMPLATE", "BOY_COMM", "Comments", ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_TEMPLATE", "BOY_TYPE", "Form Type", 50, ref metadataChanges);

            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_TEMPLATE_LINES", "BOY_UID", "Item UID", 20, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_TEMPLATE_LINES", "BOY_DESC", "Item Description", 250, ref metadataChanges);
            // Text field used for item values; it replaces the older BOY_VAL field that
            // MigrateValueField copies from.
            SBO.DI.Metadata.UserDefinedFields.AddText("BOY_TEMPLATE_LINES", "BOY_VALEX", "Item Value", ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_TEMPLATE_LINES", "BOY_TYPE", "Item Type", 20, ref metadataChanges);
            // Stores the pane level so LoadForm can write each value on its own pane and then
            // restore the pane the user was on.
            SBO.DI.Metadata.UserDefinedFields.AddNumeric("BOY_TEMPLATE_LINES", "BOY_PANE", "Panelevel", 11, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_TEMPLATE_LINES", "BOY_FK", "Forign Key", 50, ref metadataChanges);
        }

        /// <summary>
        /// The migration runs only when ShouldDoUpgradeLogic reports that version 2016.1.0.0 is
        /// crossed between the previous and running versions.
        /// </summary>
        public override void EventUpgrade(Version previousVersion, Version runningVersion, ref bool metadataChanges)
        {
            if (SBO.QuariFen.Control.AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(2016, 1, 0, 0)))
            {
                MigrateValueField();
            }
        }

	    /// <summary>
	    /// Copies each old BOY_VAL value into BOY_VALEX wherever BOY_VALEX is empty or NULL, so
	    /// rows that already have a new value keep it. Nothing happens if BOY_VAL does not exist.
	    /// </summary>
	    private static void MigrateValueField()
	    {
	        if (SBO.DI.Metadata.UserDefinedFields.ExistField("BOY_TEMPLATE_LINES", "BOY_VAL"))
	        {
	            // For example, a line with U_BOY_VAL = '5' and U_BOY_VALEX NULL ends with
	            // U_BOY_VALEX = '5'.
	            SBO.DataAccess.DataLayer.ExecuteCommand(string.Format("UPDATE [@{0}] SET U_{1} = U_{2} WHERE U_{1} LIKE '' OR U_{1} IS NULL", "BOY_TEMPLATE_LINES", "BOY_VALEX", "BOY_VAL"));
	        }
	    }

        /// <summary>
        /// This function is called when the add-on has connected to the SAP Business One Application
        /// Place initialization logic here
        /// </summary>
        public override void SetupData()
        {
            base.SetupData();

	        //We use this for not showing the templatesystem when the right click occurs. These formtypes are unavailable in add mode.
		    _formTypeExceptions.Add("169");//Validate approval procedures
            // Entries are matched against the form TypeEx as exact strings; duplicates, such as
            // "772" which appears twice, are harmless for Contains.
            _formTypeExceptions.Add("0");//Customer master data
            _formTypeExceptions.Add("866");//Customer Master Data - Activity 
            _formTypeExceptions.Add("820");//Vehicle card
            _formTypeExceptions.Add("952");//Client orders
            _formTypeExceptions.Add("198");//Service call
            _formTypeExceptions.Add("63771");//Fee agreement
		    _formTypeExceptions.Add("20100");//VCC Header
            _formTypeExceptions.Add("239");//Make Approval decision
            _formTypeExceptions.Add("60500");//Campaign Wizard Header
		    _formTypeExceptions.Add("60551");//Metadata - Create and Edit Column
            _formTypeExceptions.Add("60550");//Edit Column
            _formTypeExceptions.Add("60401");//A/P Invoices - Extended
            _formTypeExceptions.Add("990");//Exchange Rates
            _formTypeExceptions.Add("772");//Credit Line Parameters
            _formTypeExceptions.Add("60508");//Print Campaign
            _formTypeExceptions.Add("60268");//Advanced Security Criteria
            _formTypeExceptions.Add("60777");//Advanced Security Criteria
            _formTypeExceptions.Add("772");//Credit Line Parameters
            _formTypeExceptions.Add("2305");//Credit Line Decision
            _formTypeExceptions.Add("2313");//Define Limits
            _formTypeExceptions.Add("60510");//Edit Letter
            _formTypeExceptions.Add("34");//Bill of Materials - Select Items
            _formTypeExceptions.Add("31");//Bill of Materials - Add Raw Material
            _formTypeExceptions.Add("8003");//Chart of Account Wizard
            _formTypeExceptions.Add("38");//Chart of Account Wizard- Unit Account Definition
            _formTypeExceptions.Add("95");//Bank Account
            _formTypeExceptions.Add("999999");//.NET Add-on form Id
            _formTypeExceptions.Add("4666");//Window Tree Location Maintenance
            _formTypeExceptions.Add("285");//Banks Setup
            _formTypeExceptions.Add("60601");//Freight
            _formTypeExceptions.Add("60014");//Freight amounts
            _formTypeExceptions.Add("953");//Contact employee
            _formTypeExceptions.Add("65200");//PLC Settings
            _formTypeExceptions.Add("951");//Contact person
            _formTypeExceptions.Add("60059");//Metadata - Create and Edit Table
            _formTypeExceptions.Add("60058");//Edit Table
            _formTypeExceptions.Add("60213");//Installed Add-on Options
            _formTypeExceptions.Add("BOY_63_01");//A/P Ordering
            _formTypeExceptions.Add("BOY_63_02");//A/P Ordering window
            _formTypeExceptions.Add("BOY_41_SQLCHART");//Chart of accounts.. something
            _formTypeExceptions.Add("beas");//Employee Actions
        }

        public override SBO.Feedback.Control.FeedbackModule ReportFeedback()
        {
            var feedbackModule = new SBO.Feedback.Control.FeedbackModule("BOY_TEMPLATE", "Template System");

            // Statistics are sent only when the template cache has already been loaded; otherwise
            // the module reports no entries.
            if (Control.TemplateController.IsCached)
            {
                var configurations = Control.TemplateController.GetConfigurations();
            
                feedbackModule.AddEntry(new SBO.Feedback.Model.ModuleEntry( "Number of configurations", configurations.Count, SBO.Feedback.Model.Operation.Add));
                feedbackModule.AddEntry(new SBO.Feedback.Model.ModuleEntry("Usage count", FeedbackUsageCount, SBO.Feedback.Model.Operation.Add));

                // Average and Max are computed over all configurations, including those with no
                // lines, but only when at least one configuration has a line.
                if (configurations.Any(x => x.Lines.Count > 0))
                {
                    feedbackModule.AddEntry( new SBO.Feedback.Model.ModuleEntry( "Average lines", configurations.Average(x => x.Lines.Count), SBO.Feedback.Model.Operation.Add));
                    feedbackModule.AddEntry(new SBO.Feedback.Model.ModuleEntry("Max lines", configurations.Max(x => x.Lines.Count), SBO.Feedback.Model.Operation.Add));
                }
            }

            return feedbackModule;
        }
	}
}
