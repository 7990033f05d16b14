/*
 * Shows a fixed-size dialog listing the code and name of each business partner in a list of
 * comparison results. OpenForm gets the form from DesignForm, which loads it from saved XML by
 * form type or, if none exists, builds the data table, grid and OK button and saves the
 * definition. OpenForm then fills the data table and sets up the grid columns while the form is
 * frozen.
 */
using System;
using System.Collections.Generic;
using QuickCreate.LRF;
using QuickCreate.Model;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace QuickCreate.View
{
	public class UpdateBPDataErrorForm : ModuleFormAdapter
	{
		#region Constructors

		public UpdateBPDataErrorForm(AddonData addonData)
			: base(addonData)
		{
			// Ties this adapter to the same form type string that DesignForm uses to load or
			// create the form.
			DefinedFormType = FormType;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Opens UpdateBPDataError results form with specified results
		/// </summary>
		public static void OpenForm(List<BpDataToCompare> results)
		{
			B1Form form = DesignForm();
			// The finally block unfreezes the form even if filling or column setup throws.
			try
			{
				form.Freeze();
				form.AddEnviromentInformationToTitle();

				B1DataTable dataTable = form.DataTables[Datatable.Result.Uid];

				// All rows are added up front, so index i in the loop addresses the row for
				// results[i]; an empty list leaves the grid empty.
				dataTable.Rows.Add(results.Count);

				for (int i = 0; i < results.Count; i++)
				{
					dataTable.SetValue(Datatable.Result.Columns.Code,i, results[i].BpCode);
					dataTable.SetValue(Datatable.Result.Columns.Name,i, results[i].BpName);
				}

				B1Grid grid = form.Grids[Grid.Result];
				var codeColumn = grid.EditTextColumns[Datatable.Result.Columns.Code];
				codeColumn.TitleObject.Caption = SboTranslation.BpCode;
				codeColumn.LinkedObjectType = "2";
				codeColumn.Editable = false;
				codeColumn.TitleObject.Sortable = true;

				var nameColumn = grid.EditTextColumns[Datatable.Result.Columns.Name];
				nameColumn.TitleObject.Caption = SboTranslation.BpName;
				nameColumn.Editable = false;
				nameColumn.TitleObject.Sortable = true;

				grid.AutoResizeColumns();
			}
			finally
			{
				form.UnFreeze();
			}
		}

		private static B1Form DesignForm()
		{
			B1Form form = B1Form.GetFromXml(FormType);
			// A null result means no saved definition exists yet, so the form is built here.
			if (form == null)
			{
				form = new B1Form(Translation.UpdateBusinessPartnerDataErrors, FormType, BoFormBorderStyle.fbs_Fixed, 590, 500, false);
				B1DataTable dataTable = form.DataTables.Add(Datatable.Result.Uid);
				dataTable.Columns.Add(Datatable.Result.Columns.Code, BoFieldsType.ft_AlphaNumeric, 20);
				dataTable.Columns.Add(Datatable.Result.Columns.Name, BoFieldsType.ft_AlphaNumeric, 100);

				var grid = form.Grids.Add(Grid.Result, dataTable, 580, 430, BoMatrixSelect.ms_None);
				grid.Move(5, 5);

				form.Buttons.AddOk("1", SboTranslation.Ok);

				form.AddSupportForHebrewLanguage();
				// Saving lets later calls load the form through GetFromXml instead of rebuilding
				// it.
				form.SaveToXML();
			}
			return form;
		}

		#endregion

		private struct Datatable
		{
			public struct Result
			{
				public const string Uid = "BOY_3";
				public struct Columns
				{
					public const string Code = "BOY_3A";
					public const string Name = "BOY_3B";
				}
			}
		}

		private struct Grid
		{
			public const string Result = "BOY_2";
		}

		public override void ShowHelp(SBO.UI.B1Form eventForm, SBO.QuariFen.Model.HelpEventArgs e)
		{
			base.ShowHelp(eventForm, e);
			// Set after the base call, so this topic id is the value in place when the method
			// returns.
			e.TopicId = "QuickCreate";
		}

		private const string FormType = "BOY_81_QCODSRF";
	}
}
