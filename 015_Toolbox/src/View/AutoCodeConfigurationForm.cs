/*
 * Runs a form in an SAP Business One UI add-on where the user edits the list of "ignore" values
 * for automatic codes, for business partners or for items, plus the SQL text shown on each tab.
 * OpenForm gets the layout from DesignForm, binds the matrix to one of two user tables chosen by
 * the config type, and stores that type, the SQL texts and the parent form id in form-level user
 * data sources. EventItem sends button and folder clicks to the other handlers. Add and remove
 * change only the matrix, and removed saved codes wait in a data table. Pressing item "1" in
 * update mode writes everything in one transaction, reloads the lines, saves the SQL and pushes it
 * into the parent form.
 */
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Toolbox.Control;
using Toolbox.Model;
using BoFormBorderStyle = SAPbouiCOM.BoFormBorderStyle;

namespace Toolbox.View
{
	public class AutoCodeConfigurationForm : ModuleFormAdapter
	{


		/// <summary>
		/// Used both as the key for the cached XML layout in DesignForm and to filter events in
		/// EventItem.
		/// </summary>
		public const string FormType = "BOY_ACCF";

		#region Constructor

		public AutoCodeConfigurationForm(AddonData addonData) : base(addonData)
		{
			DefinedFormType = FormType;
		}

		#endregion

		#region Events

		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			base.EventItem(pVal, eventForm);
			// Runs before the form type check, with FormType passed in, on the Hash column of the
			// lines matrix.
			pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Lines.Uid, Matrix.Lines.Columns.Hash);
			if(pVal.FormTypeEx == FormType)
			{
				#region Items

				if(pVal.IsItemPressed(Buttons.AddIgnore))
					AddLine(pVal, eventForm);
				else if(pVal.IsItemPressed(Buttons.RemoveIgnore))
					RemoveLine(pVal, eventForm);

				#endregion

				#region SystemMenu Events

				// Folder ids are FolderPrefix + "_" + n, where n matches the Panelevel values, so
				// clicking folder n shows the text area on pane n. Because this is one else-if
				// chain, at most one branch runs per event. Item "1" (the standard OK/Update
				// button) starts a save only when the form is in update mode.
				if(pVal.IsItemPressed(Folders.FolderPrefix + "_" + 1, EventState.ebeAfter))
					eventForm.PaneLevel = Panelevel.BpLeadSql;
				else if(pVal.IsItemPressed(Folders.FolderPrefix + "_" + 2, EventState.ebeAfter))
					eventForm.PaneLevel = Panelevel.BpCustomerSql;
				else if(pVal.IsItemPressed(Folders.FolderPrefix + "_" + 3, EventState.ebeAfter))
					eventForm.PaneLevel = Panelevel.BpSupplierSql;
				else if(pVal.IsItemPressed(Folders.FolderPrefix + "_" + 4, EventState.ebeAfter))
					eventForm.PaneLevel = Panelevel.ItemSql;
				else if(pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.ebeAfter))
					Update(pVal, eventForm);
				else if(pVal.IsItemPressed(Buttons.Restore, EventState.ebeAfter))
					RestoreSql(eventForm);

				#endregion
			}
		}

		/// <summary>
		/// Asks first, then overwrites only the SQL for the current pane level with its default;
		/// the SQL on the other tabs is left as it is. SwitchToUpdate puts the form into update
		/// mode, so the next press of item "1" reaches the Update branch in EventItem and the
		/// restored text is saved. A pane level outside 1–4 changes no text but still switches the
		/// mode.
		/// </summary>
		private static void RestoreSql(B1Form eventForm)
		{
			if(Notification.Prompt(LRF.Translation.AreYouSurYouWantToRestoreTheOriginalSQLForTheSelectedTab))
			{
				switch(eventForm.PaneLevel)
				{
					case Panelevel.BpLeadSql:
						eventForm.UserDatasources[UserDataSource.BpLeadSql].ValueAsString = AutoCodeController.DefaultLeadSql();
						break;
					case Panelevel.BpCustomerSql:
						eventForm.UserDatasources[UserDataSource.BpCustomerSql].ValueAsString = AutoCodeController.DefaultCustomerSql();
						break;
					case Panelevel.BpSupplierSql:
						eventForm.UserDatasources[UserDataSource.BpSupplierSql].ValueAsString = AutoCodeController.DefaultSupplierSql();
						break;
					case Panelevel.ItemSql:
						eventForm.UserDatasources[UserDataSource.ItemSql].ValueAsString = AutoCodeController.DefaultItemSql();
						break;
				}
				eventForm.SwitchToUpdate();
			}
		}

		/// <summary>
		/// The stored config type chooses the user table the new line is added to. A type other
		/// than BusinessPartner or Items throws. OpenForm must have set ConfigType first.
		/// </summary>
		private static void AddLine(B1ItemEvent pVal, B1Form eventForm)
		{
			var type = (AutoCodeConfigTypes) eventForm.UserDatasources[UserDataSource.ConfigType].ValueAsInteger;
			B1DBDatasource datasource;
			switch(type)
			{
				case AutoCodeConfigTypes.BusinessPartner:
					datasource = eventForm.DBDatasources["@BOY_TOOLBOX_ACBC"];
					break;
				case AutoCodeConfigTypes.Items:
					datasource = eventForm.DBDatasources["@BOY_TOOLBOX_ACIC"];
					break;
				default:
					throw new System.ArgumentOutOfRangeException();
			}

			eventForm.Matrixes[Matrix.Lines.Uid].Data.Add(pVal, datasource, true, Matrix.Lines.Columns.IgnoreName, false);
		}

		/// <summary>
		/// Saves matrix edits and queued deletions to the database, then the SQL texts, then the
		/// parent form's fields, in that order. Database writes happen inside one DI transaction;
		/// the SQL and parent updates run only after it commits.
		/// </summary>
		private static void Update(B1ItemEvent pVal, B1Form eventForm)
		{
			B1Matrix matrix = eventForm.Matrixes[Matrix.Lines.Uid];
			var type = (AutoCodeConfigTypes) eventForm.UserDatasources[UserDataSource.ConfigType].ValueAsInteger;
			B1DBDatasource datasource;
			switch(type)
			{
				case AutoCodeConfigTypes.BusinessPartner:
					datasource = eventForm.DBDatasources["@BOY_TOOLBOX_ACBC"];
					break;
				case AutoCodeConfigTypes.Items:
					datasource = eventForm.DBDatasources["@BOY_TOOLBOX_ACIC"];
					break;
				default:
					throw new System.ArgumentOutOfRangeException();
			}

			// Copies what the user typed in the matrix into the DB data source, so the loop below
			// reads current values and not the ones last loaded.
			matrix.FlushToDataSource();

			var noneCodeLines = new System.Collections.Generic.List<Ignore>();
			var existingCodeLines = new System.Collections.Generic.List<Ignore>();
			var linesToRemove = new System.Collections.Generic.List<string>();
			B1DataTable deleteList = eventForm.DataTables[DataTable.LinesToRemove.Uid];

			//< Classify lines on the matriux
			for(int i = 0; i < datasource.Size; i++)
			{
				// Both branches read the same U_BOY_IGNORE field; the switch only rejects unknown
				// types.
				var code = datasource.GetValueAsString("Code", i);
				string value;
				switch(type)
				{
					case AutoCodeConfigTypes.BusinessPartner:
						value = datasource.GetValueAsString("U_BOY_IGNORE", i);
						break;
					case AutoCodeConfigTypes.Items:
						value = datasource.GetValueAsString("U_BOY_IGNORE", i);
						break;
					default:
						throw new System.ArgumentOutOfRangeException();
				}
				var ignore = new Ignore(code, value);
				// A row with a Code is already saved and gets updated; a row with no Code but a
				// value is new; a row with neither is dropped. Example: rows ("A1","x"), ("","y"),
				// ("","") give existingCodeLines [A1/x], noneCodeLines [y], and the third row is
				// ignored.
				if (!string.IsNullOrEmpty(code))
				{
					existingCodeLines.Add(ignore);
				}
				else if (!string.IsNullOrEmpty(value))
				{
					noneCodeLines.Add(ignore);
				}
			}

			// Gathers the codes RemoveLine queued for saved rows the user deleted, skipping empty
			// entries.
			for(int i = 0; i < deleteList.Rows.Count; i++)
			{
				var code = deleteList.GetValueAsString(DataTable.LinesToRemove.Columns.Code, i);
				if(!string.IsNullOrEmpty(code))
				{
					linesToRemove.Add(code);
				}
			}
			//>

			SBO.DI.Transactions.Start();
			// Order inside the transaction is remove, update, add. The queue is cleared only after
			// all three controller calls succeed. If one of them throws, the transaction is rolled
			// back, the event is cancelled and the queue keeps its codes for the next try. SetData
			// then reloads the lines so newly added rows show their codes.
			try
			{
				//< Update database
				IgnoreController.RemoveIgnore(linesToRemove, type);
				IgnoreController.UpdateIgnore(existingCodeLines, type);
				IgnoreController.AddIgnores(noneCodeLines, type);
				//>

				deleteList.Rows.Clear();

				SBO.DI.Transactions.EndAndCommit();

				//< Reload form
				SetData(eventForm);
				//>
			}
			catch(System.Exception)
			{
				SBO.DI.Transactions.EndAndRollback();
				pVal.BubbleEvent = false;
				throw;
			}

			//< Update configuration table with new 'Automatic search' SQL
			switch(type)
			{
				case AutoCodeConfigTypes.BusinessPartner:
					string sqlBpCustomer = eventForm.UserDatasources[UserDataSource.BpCustomerSql].ValueAsString;
					string sqlBpLead = eventForm.UserDatasources[UserDataSource.BpLeadSql].ValueAsString;
					string sqlBpSupplier = eventForm.UserDatasources[UserDataSource.BpSupplierSql].ValueAsString;
					ConfigurationController.UpdateBpSql(sqlBpLead, sqlBpCustomer, sqlBpSupplier);
					break;
				case AutoCodeConfigTypes.Items:
					string sqlItem = eventForm.UserDatasources[UserDataSource.ItemSql].ValueAsString;
					ConfigurationController.UpdateItemSql(sqlItem);
					break;
				default:
					throw new System.ArgumentOutOfRangeException();
			}
			//>

			//< Update parent form data sources
			var parentFormUid = eventForm.UserDatasources[UserDataSource.ParentFormUid].ValueAsString;
			// The parent form is refreshed only if it is still open; its config data source then
			// holds the same SQL that was just saved.
			if(B1Form.IsFormOpen(parentFormUid, false))
			{
				B1Form parentForm = B1Form.GetForm(parentFormUid);
				B1DBDatasource formDataSource = parentForm.DBDatasources["@BOY_TOOLBOX_CONFIG"];
				switch(type)
				{
					case AutoCodeConfigTypes.BusinessPartner:
						formDataSource.SetValue("U_BOY_SBPC", eventForm.UserDatasources[UserDataSource.BpCustomerSql].ValueAsString);
						formDataSource.SetValue("U_BOY_SBPL", eventForm.UserDatasources[UserDataSource.BpLeadSql].ValueAsString);
						formDataSource.SetValue("U_BOY_SBPS", eventForm.UserDatasources[UserDataSource.BpSupplierSql].ValueAsString);
						break;

					case AutoCodeConfigTypes.Items:
						 formDataSource.SetValue("U_BOY_SIM", eventForm.UserDatasources[UserDataSource.ItemSql].ValueAsString);
						break;
					default:
						throw new System.ArgumentOutOfRangeException();
				}
			}
			//>
		}

		/// <summary>
		/// Removes the selected matrix line. If that line was already saved, its Code is queued in
		/// the LinesToRemove table so Update can delete it later. Lines that were never saved have
		/// no Code and simply disappear.
		/// </summary>
		private static void RemoveLine(B1ItemEvent pVal, B1Form eventForm)
		{
			B1Matrix matrix = eventForm.Matrixes[Matrix.Lines.Uid];
			var type = (AutoCodeConfigTypes) eventForm.UserDatasources[UserDataSource.ConfigType].ValueAsInteger;
			B1DBDatasource datasource;
			switch(type)
			{
				case AutoCodeConfigTypes.BusinessPartner:
					datasource = eventForm.DBDatasources["@BOY_TOOLBOX_ACBC"];
					break;
				case AutoCodeConfigTypes.Items:
					datasource = eventForm.DBDatasources["@BOY_TOOLBOX_ACIC"];
					break;
				default:
					throw new System.ArgumentOutOfRangeException();
			}

			if(Notification.Prompt(SBO.QuariFen.LRF.SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
			{
				var code = (string) null;
				// Gets the first selected row, or -1 if none is selected. GetLineData loads that
				// row into the data source so its Code can be read before the row is removed. Only
				// the first selected row's code is read.
				var nextRow = matrix.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);
				if(nextRow != -1)
				{
					matrix.GetLineData(nextRow);
					code = datasource.GetValueAsString("Code");
				}

				// The code is queued only if the removal really happened. Rows.Add(1) appends one
				// row, and Rows.Count - 1 is its index.
				if(matrix.Data.RemoveSelected(pVal, datasource, true, SBO.QuariFen.LRF.SboTranslation.NoLineSelected, false) && !string.IsNullOrEmpty(code))
				{
					var deletionArray = eventForm.DataTables[DataTable.LinesToRemove.Uid];
					deletionArray.Rows.Add(1);
					deletionArray.SetValue(DataTable.LinesToRemove.Columns.Code, deletionArray.Rows.Count - 1, code);
				}
			}
		}

		/// <summary>
		/// Reloads the lines matrix from the user table for the stored config type. Freeze in the
		/// try and UnFreeze in the finally keep the form unfrozen even if the query or an unknown
		/// type throws.
		/// </summary>
		private static void SetData(B1Form eventForm)
		{
			try
			{
				eventForm.Freeze();

				var type = (AutoCodeConfigTypes) eventForm.UserDatasources[UserDataSource.ConfigType].ValueAsInteger;
				B1DBDatasource dataSource;
				switch(type)
				{
					case AutoCodeConfigTypes.BusinessPartner:
						dataSource = eventForm.DBDatasources["@BOY_TOOLBOX_ACBC"];
						break;
					case AutoCodeConfigTypes.Items:
						dataSource = eventForm.DBDatasources["@BOY_TOOLBOX_ACIC"];
						break;
					default:
						throw new System.ArgumentOutOfRangeException();
				}
				// Empty conditions, so every row of the table is loaded. The matrix is cleared
				// before loading so old rows do not stay.
				dataSource.Query(new B1Conditions());
				eventForm.Matrixes[Matrix.Lines.Uid].Clear();
				eventForm.Matrixes[Matrix.Lines.Uid].LoadFromDataSource();
			}
			finally
			{
				eventForm.UnFreeze();
			}
		}

		#endregion

		#region Open Form

		/// <summary>
		/// The config type decides the matrix binding, the title and which panes can be seen. For
		/// items the three business partner folders are moved off screen and pane 4 is shown
		/// directly. For business partners, clicking folder 1 opens the lead SQL pane. Any SQL
		/// argument that is null or empty is replaced by its default, for all four texts whatever
		/// the type.
		/// </summary>
		public static void OpenForm(string parentFormUid, AutoCodeConfigTypes autoCodeConfigTypes, string sqlBpCustomer, string sqlBpLead, string sqlBpSupplier, string sqlItem)
		{
			B1Form form = DesignForm();

			try
			{
				form.Freeze();
				form.AddEnviromentInformationToTitle();
				B1Matrix matrix = form.Matrixes[Matrix.Lines.Uid];
				string title;
				B1Column linkedId = matrix.Columns[Matrix.Lines.Columns.Code];
				B1Column ignoreName = matrix.Columns[Matrix.Lines.Columns.IgnoreName];

				switch(autoCodeConfigTypes)
				{
					case AutoCodeConfigTypes.BusinessPartner:
						title = string.Format("{0} - {1}", Toolbox.LRF.Translation.AutomaticNumbersConfiguration, SBO.QuariFen.LRF.SboTranslation.BusinessPartner);
						linkedId.DataBind.SetBound(true, "@BOY_TOOLBOX_ACBC", "Code");
						ignoreName.DataBind.SetBound(true, "@BOY_TOOLBOX_ACBC", "U_BOY_IGNORE");
						ignoreName.TitleObject.Caption = string.Format("{0} - {1}", SBO.QuariFen.LRF.SboTranslation.Ignore, "BOY_TOOLBOX_ACBC");
						form.Folders[Folders.FolderPrefix + "_" + 1].Click();
						break;
					case AutoCodeConfigTypes.Items:
						form.PaneLevel = 4;
						form.Folders[Folders.FolderPrefix + "_" + 2].MoveOffScreen();
						form.Folders[Folders.FolderPrefix + "_" + 1].MoveOffScreen();
						form.Folders[Folders.FolderPrefix + "_" + 3].MoveOffScreen();
						title = string.Format("{0} - {1}", Toolbox.LRF.Translation.AutomaticNumbersConfiguration, SBO.QuariFen.LRF.SboTranslation.Items);
						linkedId.DataBind.SetBound(true, "@BOY_TOOLBOX_ACIC", "Code");
						ignoreName.DataBind.SetBound(true, "@BOY_TOOLBOX_ACIC", "U_BOY_IGNORE");
						ignoreName.TitleObject.Caption = string.Format("{0} - {1}", SBO.QuariFen.LRF.SboTranslation.Ignore, "BOY_TOOLBOX_ACIC");
						break;
					default:
						throw new System.ArgumentOutOfRangeException("autoCodeConfigTypes");
				}

				form.Title = title;
				// ConfigType must be stored before SetData below, and before any later event,
				// because SetData, AddLine, RemoveLine and Update all read it.
				form.UserDatasources[UserDataSource.ConfigType].ValueAsInteger = (int) autoCodeConfigTypes;
				form.UserDatasources[UserDataSource.ParentFormUid].ValueAsString = parentFormUid;
				if(string.IsNullOrEmpty(sqlBpCustomer))
					sqlBpCustomer = AutoCodeController.DefaultCustomerSql();
				if(string.IsNullOrEmpty(sqlBpLead))
					sqlBpLead = AutoCodeController.DefaultLeadSql();
				if(string.IsNullOrEmpty(sqlBpSupplier))
					sqlBpSupplier = AutoCodeController.DefaultSupplierSql();
				if(string.IsNullOrEmpty(sqlItem))
					sqlItem = AutoCodeController.DefaultItemSql();
				form.UserDatasources[UserDataSource.BpCustomerSql].ValueAsString = sqlBpCustomer;
				form.UserDatasources[UserDataSource.BpLeadSql].ValueAsString = sqlBpLead;
				form.UserDatasources[UserDataSource.BpSupplierSql].ValueAsString = sqlBpSupplier;
				form.UserDatasources[UserDataSource.ItemSql].ValueAsString = sqlItem;

				SetData(form);

				form.Update();
			}
			finally
			{
				form.UnFreeze();
			}
		}

		/// <summary>
		/// Reuses the layout saved as XML for FormType when there is one. Otherwise it builds the
		/// form in code and saves it, so the build runs only while no saved layout exists. Both
		/// user tables are added so the same layout can serve either config type.
		/// </summary>
		private static B1Form DesignForm()
		{
			var form = B1Form.GetFromXml(FormType);
			if(form == null)
			{
				form = new B1Form(string.Empty, FormType, BoFormBorderStyle.fbs_Sizable, 552, 440, true);
				form.DBDatasources.Add("@BOY_TOOLBOX_ACBC");
				form.DBDatasources.Add("@BOY_TOOLBOX_ACIC");
				// Holds the parent form id that Update uses to push the saved SQL back, up to 254
				// characters.
				form.UserDatasources.Add(UserDataSource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
				form.UserDatasources.Add(UserDataSource.ConfigType, BoDataType.dt_SHORT_NUMBER, 2);
				form.UserDatasources.Add(UserDataSource.BpCustomerSql, BoDataType.dt_LONG_TEXT);
				form.UserDatasources.Add(UserDataSource.BpLeadSql, BoDataType.dt_LONG_TEXT);
				form.UserDatasources.Add(UserDataSource.BpSupplierSql, BoDataType.dt_LONG_TEXT);
				form.UserDatasources.Add(UserDataSource.ItemSql, BoDataType.dt_LONG_TEXT);
				// Queue of saved line codes waiting for deletion, one alphanumeric column of up to
				// 50 characters.
				form.DataTables.Add(DataTable.LinesToRemove.Uid).Columns.Add(DataTable.LinesToRemove.Columns.Code, BoFieldsType.ft_AlphaNumeric, 50);

				var matrix = form.Matrixes.Add(Matrix.Lines.Uid, 430, 200, BoMatrixSelect.ms_Auto);
				matrix.Columns.AddEditText(Matrix.Lines.Columns.Hash, string.Empty, 20, false, true);
				matrix.Columns.AddEditText(Matrix.Lines.Columns.Code, string.Empty, 20, false, false);
				matrix.Columns.AddEditText(Matrix.Lines.Columns.IgnoreName, string.Empty, 390, true, true);

				// Only the three business partner SQL panes get folders; the item SQL text area on
				// pane 4 has no folder in this list and is reached by OpenForm setting the pane
				// level.
				var folderNames = new System.Collections.Generic.Dictionary<int, string>
				                  {
				                  	{ Panelevel.BpLeadSql, Toolbox.LRF.Translation.LeadSQL },
				                  	{ Panelevel.BpCustomerSql, Toolbox.LRF.Translation.CustomerSQL },
				                  	{ Panelevel.BpSupplierSql, Toolbox.LRF.Translation.SupplierSQL }
				                  };

				form.Folders.AddRangeEx(Folders.FolderPrefix, folderNames, 450, 350, 5, 5);

				// All four text areas are bound to user data sources, and those sources are what
				// Update reads and RestoreSql overwrites.
				B1EditText leadSql = form.EditTexts.AddTextAreaToPane(Panelevel.BpLeadSql, TextArea.BpLeadSql, Toolbox.LRF.Translation.LeadSQL, UserDataSource.BpLeadSql, 430, 130, true);
				B1EditText customerSql = form.EditTexts.AddTextAreaToPane(Panelevel.BpCustomerSql, TextArea.BpCustomerSql, Toolbox.LRF.Translation.CustomerSQL, UserDataSource.BpCustomerSql, 430, 130, true);
				B1EditText supplierSql = form.EditTexts.AddTextAreaToPane(Panelevel.BpSupplierSql, TextArea.BpSupplierSql, Toolbox.LRF.Translation.SupplierSQL, UserDataSource.BpSupplierSql, 430, 130, true);
				B1EditText itemSql = form.EditTexts.AddTextAreaToPane(Panelevel.ItemSql, TextArea.ItemSql, Toolbox.LRF.Translation.ItemSQL, UserDataSource.ItemSql, 430, 130, true);

				B1Button restore = form.Buttons.Add(Buttons.Restore, Toolbox.LRF.Translation.Restore);
				B1Button addBtn = form.Buttons.Add(Buttons.AddIgnore, SBO.QuariFen.LRF.SboTranslation.Add);
				B1Button removeBtn = form.Buttons.Add(Buttons.RemoveIgnore, SBO.QuariFen.LRF.SboTranslation.Remove);

				B1Folder approvalFolder = form.Folders[Folders.FolderPrefix];
				// Puts the restore button to the right of the folder whose id is FolderPrefix,
				// then moves it 8 units to the left.
				restore.PlaceRightTo(approvalFolder);
				restore.Move(-8, 0);
				matrix.Move(16, 168);
				matrix.PlaceRelatedButtons(addBtn, removeBtn);

				leadSql.Move(15, 35);
				customerSql.Move(15, 35);
				supplierSql.Move(15, 35);
				itemSql.Move(15, 35);

				form.AddSupportForHebrewLanguage();

				// Saved once the layout is complete, so later calls to GetFromXml return this
				// form.
				form.SaveToXML();
			}
			return form;
		}
		#endregion

		#region Help

		public override void ShowHelp(B1Form eventForm, SBO.QuariFen.Model.HelpEventArgs e)
		{
			base.ShowHelp(eventForm, e);
			// Uses the business partners help topic for both config types, set after the base
			// handler has run.
			e.TopicId = "ToolboxBusinessPartnersTab";
		}

		#endregion

		#region Internal structures

		/// <summary>
		/// Item ids for the three buttons EventItem reacts to.
		/// </summary>
		private struct Buttons
		{
			public const string Restore = "BOY_17";
			public const string AddIgnore = "BOY_2";
			public const string RemoveIgnore = "BOY_3";
		}

		/// <summary>
		/// Ids of the data table and its column that hold the codes queued by RemoveLine.
		/// </summary>
		private struct DataTable
		{
			public struct LinesToRemove
			{
				public const string Uid = "BOY_10";

				public struct Columns
				{
					public const string Code = "BOY_11";
				}
			}
		}

		private struct Folders
		{
			/// <summary>
			/// Folder ids are this prefix followed by "_" and the pane number.
			/// </summary>
			public const string FolderPrefix = "BOY_7";
		}

		private struct Matrix
		{
			public struct Lines
			{
				public const string Uid = "BOY_1";

				public struct Columns
				{
					public const string Hash = "BOY_1a";
					public const string Code = "b";
					public const string IgnoreName = "BOY_1c";
				}
			}
		}

		/// <summary>
		/// These values are the form pane levels and also the number suffixes of the folder ids.
		/// </summary>
		private struct Panelevel
		{
			public const int BpLeadSql = 1;
			public const int BpCustomerSql = 2;
			public const int BpSupplierSql = 3;
			public const int ItemSql = 4;
		}

		private struct TextArea
		{
			public const string BpLeadSql = "BOY_4";
			public const string BpCustomerSql = "BOY_5";
			public const string BpSupplierSql = "BOY_6";
			public const string ItemSql = "BOY_8";
		}

		/// <summary>
		/// Form-level values that the handlers share. ConfigType holds the AutoCodeConfigTypes
		/// value as an integer, and ParentFormUid holds the id of the form to refresh after a save.
		/// </summary>
		private struct UserDataSource
		{
			public const string ConfigType = "BOY_9";
			public const string BpLeadSql = "BOY_12";
			public const string BpCustomerSql = "BOY_13";
			public const string BpSupplierSql = "BOY_14";
			public const string ItemSql = "BOY_15";
			public const string ParentFormUid = "BOY_16";
		}

		#endregion
	}
}
