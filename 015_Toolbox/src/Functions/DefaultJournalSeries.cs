/*
 * Preselects a configured journal entry series in the series combo box of forms 390 and 392 while
 * they are in add mode. SetupEventFilter subscribes to menu click, form load and item "1" press on
 * both forms, but only when the feature is on and the series is not "-1". HandleItemEvent and
 * HandleMenuEvent check the same condition again before acting. Form 390 uses combo box "141" and
 * form 392 uses "137". A failed selection shows a status bar error and does not throw.
 */
using System;

using SBO.Businesslogic;
using SBO.QuariFen;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SAPbouiCOM;

using Toolbox.Model;

namespace Toolbox.Functions
{

	public class DefaultJournalSeries : IFunction, IFunctionItemEvent
	{

		#region Singelton
		/// <summary>
		/// Lazy creates the one shared instance the first time Instance is read, and the private
		/// constructor blocks any other instance.
		/// </summary>
		private static readonly Lazy<DefaultJournalSeries> Lazy = new Lazy<DefaultJournalSeries>(() => new DefaultJournalSeries());

		public static DefaultJournalSeries Instance
		{
			get
			{
				return Lazy.Value;
			}
		}
		private DefaultJournalSeries()
		{
		}
		#endregion

		public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
		{
			// A series of "-1" counts as no series chosen, the same condition SetupEventFilter
			// uses.
			if (!config.Financials.UseDefaultJournalEntrySeries || config.Financials.JournalSeries == "-1") return;

			switch (pVal.FormTypeEx)
			{
				case "390":
					// Runs on form load, and again when item "1" is pressed in add mode, but only
					// if the form is still in add mode afterwards.
					if ((pVal.IsFormLoading() || pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE)) && pVal.IsFormModeAdd)
					{
						#region UI
						try
						{
							eventForm.ComboBoxes["141"].SelectByValue(config.Financials.JournalSeries);
						}
						catch
						{
							Notification.StatusbarError(LRF.Translation.ErrorSelectingJournalEntrySeriesChooseAnotherInTheToolbox);
						}
						#endregion
					}
					break;
				case "392":
					if ((pVal.IsFormLoading() || pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE)) && pVal.IsFormModeAdd)
					{
						#region UI
						try
						{
							eventForm.ComboBoxes["137"].SelectByValue(config.Financials.JournalSeries);
						}
						catch
						{
							Notification.StatusbarError(LRF.Translation.ErrorSelectingJournalEntrySeriesChooseAnotherInTheToolbox);
						}
						#endregion
					}
					break;
			}
		}

		public void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm, Config config)
		{
			if (config.Financials.UseDefaultJournalEntrySeries && config.Financials.JournalSeries != "-1")
			{
				// Acts only after menu "1282" has finished, never before it, and only on forms 392
				// and 390.
				if (pVal.MenuUID == "1282" && !pVal.BeforeAction)
				{
					if (eventForm.TypeEx == "392")
					{
						#region UI
						try
						{
							eventForm.ComboBoxes["137"].SelectByValue(config.Financials.JournalSeries);
						}
						catch
						{
							Notification.StatusbarError(LRF.Translation.ErrorSelectingJournalEntrySeriesChooseAnotherInTheToolbox);
						}
						#endregion
					}
					else if (eventForm.TypeEx == "390")
					{
						#region UI
						try
						{
							eventForm.ComboBoxes["141"].SelectByValue(config.Financials.JournalSeries);
						}
						catch
						{
							Notification.StatusbarError(LRF.Translation.ErrorSelectingJournalEntrySeriesChooseAnotherInTheToolbox);
						}
						#endregion
					}
				}
			}
		}

		public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
		{
			if (config.Financials.UseDefaultJournalEntrySeries && config.Financials.JournalSeries != "-1")
			{
				eventFilter.Add(B1EventTypes.et_MENU_CLICK, new B1EventFilterForm("392"), new B1EventFilterForm("390"));
				eventFilter.Add(B1EventTypes.et_FORM_LOAD, new B1EventFilterForm("392"), new B1EventFilterForm("390"));
				eventFilter.Add(B1EventTypes.et_ITEM_PRESSED, new B1EventFilterForm("392", new B1EventFilterItem("1")), new B1EventFilterForm("390", new B1EventFilterItem("1")));
			}
		}

	}
}
