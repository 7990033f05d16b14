/*
 * Shows how many attachments a record has by adding a counter to the caption of the attachment tab
 * on a fixed set of B1 forms, but only while the ShowNumberOfAttachments setting is on.
 * SetupEventFilter subscribes to item presses, form loads, data loads and data adds for those form
 * types. The three handlers map each form type to a folder ID and a matrix ID, then call one of
 * three private helpers. When a form loads, its folder caption is saved in _attachment and shown
 * with " (0)". Later events rebuild the caption from that saved text plus the matrix's visible row
 * count. There is a single shared instance, so _attachment is shared by every form and has to be
 * stored by a form load before the counter captions make sense.
 */
using System;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using B1EventTypes = SBO.UI.B1EventTypes;

namespace Toolbox.Functions
{
	/// <summary>
	/// Each form type is tied to the same folder and matrix IDs in all three handlers and in the
	/// item-press filter, so adding a form type means editing all four places in step.
	/// </summary>
	public class AttachmentCount : IFunction, IFunctionItemEvent, IFunctionFormDataEvent, IFunctionMenuEvent
	{
		/// <summary>
		/// Lazy&lt;T&gt; builds the single instance on first access to Instance, and by default
		/// only one thread runs the factory.
		/// </summary>
		private static readonly Lazy<AttachmentCount> Lazy = new Lazy<AttachmentCount>(() => new AttachmentCount());
		/// <summary>
		/// Caption text without the counter suffix. Only SetupAttactmentFolder writes it; the other
		/// two helpers read it. Until it is written it is null, and C# concatenation treats null as
		/// empty, so a recount would then show just " (3)".
		/// </summary>
		private string _attachment;
		public static AttachmentCount Instance {get { return Lazy.Value; }}

		/// <summary>
		/// Private so that Instance is the only way to get an object.
		/// </summary>
		private AttachmentCount()
		{
		}

		/// <summary>
		/// When the setting is off, nothing is registered. The handlers still check the flag
		/// themselves.
		/// </summary>
		public void SetupEventFilter(AddonEventFilter eventFilter, Model.Config config)
		{
			if (!config.Usability.ShowNumberOfAttachments)
				return;

			// Item ID pairs reused by many form types. The same pairs are tested in
			// HandleItemEvent, so both places have to change together.
			B1EventFilterItem[] initialAttachmentItemTypes = {
				new B1EventFilterItem("1320002139"),
				new B1EventFilterItem("1320002141"),
				};

			B1EventFilterItem[] attachmentItemTypes = {
				new B1EventFilterItem("1320000082"),
				new B1EventFilterItem("1320000084"),
				};

			B1EventFilterItem[] attachmentItemTypes1 = {
				new B1EventFilterItem("1320000092"),
				new B1EventFilterItem("1320000094"),
				};

			// Each entry pairs a form type with the two items whose press triggers a recount. If
			// an ID here differs from the one HandleItemEvent tests, that press is either filtered
			// out or ignored.
			eventFilter.Add(
				B1EventTypes.ET_ITEM_PRESSED,
				new[] {
						new B1EventFilterForm("149", initialAttachmentItemTypes),
						new B1EventFilterForm("60091", initialAttachmentItemTypes),
						new B1EventFilterForm("65300", initialAttachmentItemTypes),
						new B1EventFilterForm("65308", initialAttachmentItemTypes),
						new B1EventFilterForm("140", initialAttachmentItemTypes),
						new B1EventFilterForm("139", initialAttachmentItemTypes),
						new B1EventFilterForm("180", initialAttachmentItemTypes),
						new B1EventFilterForm("179", initialAttachmentItemTypes),
						new B1EventFilterForm("133", initialAttachmentItemTypes),
						new B1EventFilterForm("60090", initialAttachmentItemTypes),
						new B1EventFilterForm("60092", initialAttachmentItemTypes),
						new B1EventFilterForm("1470000200", initialAttachmentItemTypes),
						new B1EventFilterForm("65309", initialAttachmentItemTypes),
						new B1EventFilterForm("65301", initialAttachmentItemTypes),
						new B1EventFilterForm("141", initialAttachmentItemTypes),
						new B1EventFilterForm("540000988", initialAttachmentItemTypes),
						new B1EventFilterForm("142", initialAttachmentItemTypes),
						new B1EventFilterForm("181", initialAttachmentItemTypes),
						new B1EventFilterForm("182", initialAttachmentItemTypes),
						new B1EventFilterForm("143", initialAttachmentItemTypes),
						new B1EventFilterForm("320", new[] { new B1EventFilterItem("173"), new B1EventFilterItem("175")}),
						new B1EventFilterForm("60110", new[] { new B1EventFilterItem("234000002"), new B1EventFilterItem("234000004")}),
						new B1EventFilterForm("60150", new[] { new B1EventFilterItem("83"), new B1EventFilterItem("81")}),
						new B1EventFilterForm("60126", new[] { new B1EventFilterItem("88"), new B1EventFilterItem("86")}),
						new B1EventFilterForm("60120", new[] { new B1EventFilterItem("35"), new B1EventFilterItem("37")}),
						new B1EventFilterForm("150", new[] { new B1EventFilterItem("1320002071"), new B1EventFilterItem("1320002073"), }),
						new B1EventFilterForm("721", attachmentItemTypes),
						new B1EventFilterForm("720", attachmentItemTypes),
						new B1EventFilterForm("1250000940", attachmentItemTypes1),
						new B1EventFilterForm("940", attachmentItemTypes1),
						new B1EventFilterForm("90000", new[] { new B1EventFilterItem("1470000134"), new B1EventFilterItem("1470000136"), }),
						new B1EventFilterForm("65214", attachmentItemTypes),
						new B1EventFilterForm("65213", attachmentItemTypes),
						new B1EventFilterForm("60100", new[] { new B1EventFilterItem("139"), new B1EventFilterItem("141")}),
						new B1EventFilterForm("134", new[] { new B1EventFilterItem("1320002083"), new B1EventFilterItem("1320002085"), }),
						new B1EventFilterForm("651", new[] { new B1EventFilterItem("55"), new B1EventFilterItem("57"), }),
						new B1EventFilterForm("1320000022", new[] { new B1EventFilterItem("1320000038"), new B1EventFilterItem("1320000040"), }),
						new B1EventFilterForm("65302", initialAttachmentItemTypes),
						new B1EventFilterForm("65303", initialAttachmentItemTypes),
						new B1EventFilterForm("65304", initialAttachmentItemTypes),
						new B1EventFilterForm("65305", initialAttachmentItemTypes),
						new B1EventFilterForm("65306", initialAttachmentItemTypes),
						new B1EventFilterForm("65307", initialAttachmentItemTypes),
					});

			// Same form types as the item-press filter, in a different order. A successful data
			// load leads to a recount in HandleFormDataEvent.
			eventFilter.Add(
				BoEventTypes.et_FORM_DATA_LOAD,
				new[] {
						"149", "60091", "65300", "65308", "140", "139", "180", "179", "133", "60090", "60092", "65309",
						"65301", "141", "1470000200", "540000988", "142", "181", "182", "143", "320", "60110", "60150",
						"60126", "60120", "150", "721", "720", "1250000940", "940", "90000", "65214", "65213", "60100",
						"134", "651", "1320000022", "65302", "65303", "65304", "65305", "65306", "65307"
				});

			// Same form types again. A successful add leads to ResetAttachmentFolder.
			eventFilter.Add(
				BoEventTypes.et_FORM_DATA_ADD,
				new[] {
						"149", "60091", "65300", "65308", "140", "139", "180", "179", "133", "60090", "1470000200", "60092", "65309",
						"65301", "141", "540000988", "142", "181", "182", "143", "320", "60110", "60150",
						"60126", "60120", "150", "721", "720", "1250000940", "940", "90000", "65214", "65213", "60100",
						"134", "651", "1320000022", "65302", "65303", "65304", "65305", "65306", "65307"
				});

			// Form load arrives through HandleItemEvent, where IsFormLoading triggers
			// SetupAttactmentFolder to capture the plain caption.
			eventFilter.Add(
				BoEventTypes.et_FORM_LOAD,
				new[] {
						"149", "60091", "65300", "65308", "140", "139", "180", "179", "133", "60090", "1470000200", "60092", "65309",
						"65301", "141", "540000988", "142", "181", "182", "143", "320", "60110", "60150",
						"60126", "60120", "150", "721", "720", "1250000940", "940", "90000", "65214", "65213", "60100",
						"134", "651", "1320000022", "65302", "65303", "65304", "65305", "65306", "65307"
				});
		}

		/// <summary>
		/// Each case runs at most one helper. A press of either listed item wins, and the form-load
		/// check runs only when neither was pressed.
		/// </summary>
		public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Model.Config config)
		{
			if (!config.Usability.ShowNumberOfAttachments)
				return;

			// The switch is on the form type string. Cases that fall through share the same folder
			// and matrix IDs.
			switch (pVal.FormTypeEx)
			{
				case "149":
				case "60091":
				case "65300":
				case "65308":
				case "140":
				case "139":
				case "180":
				case "179":
				case "133":
				case "60090":
				case "1470000200":
				case "60092":
				case "65309":
				case "65301":
				case "141":
				case "540000988":
				case "142":
				case "181":
				case "182":
				case "143":
				case "65302":
				case "65303":
				case "65304":
				case "65305":
				case "65306":
				case "65307":
					// Either of the two items triggers a recount. The break inside the if skips
					// the form-load check.
					if (pVal.IsItemPressed("1320002139") ||
						pVal.IsItemPressed("1320002141"))
					{
						// First argument is the folder whose caption changes; second is the matrix
						// whose visible rows are counted.
						SetAttachmentCount(eventForm, "1320002137", "1320002138");
						break;
					}

					// The caption must be captured while it has no suffix yet. If this ran after a
					// recount, the saved text would already contain " (n)" and the next recount
					// would show two counters.
					if (pVal.IsFormLoading())
						SetupAttactmentFolder(eventForm, "1320002137");
					break;
				case "134":
					if (pVal.IsItemPressed("1320002083") ||
						pVal.IsItemPressed("1320002085"))
					{
						SetAttachmentCount(eventForm, "1320002081", "1320002082");
						break;
					}

					if (pVal.IsFormLoading())
						SetupAttactmentFolder(eventForm, "1320002081");
					break;
				case "651":
					if (pVal.IsItemPressed("55") ||
						pVal.IsItemPressed("57"))
					{
						SetAttachmentCount(eventForm, "51", "90");
						break;
					}

					if (pVal.IsFormLoading())
						SetupAttactmentFolder(eventForm, "51");
					break;
				case "1320000022":
					if (pVal.IsItemPressed("1320000038") ||
						pVal.IsItemPressed("1320000040"))
					{
						SetAttachmentCount(eventForm, "1320000029", "1320000037");
						break;
					}

					if (pVal.IsFormLoading())
						SetupAttactmentFolder(eventForm, "1320000029");
					break;
				case "320":
					if (pVal.IsItemPressed("173") ||
						pVal.IsItemPressed("175"))
					{
						SetAttachmentCount(eventForm, "7", "172");
						break;
					}

					if (pVal.IsFormLoading())
						SetupAttactmentFolder(eventForm, "7");
					break;
				case "150":
					if (pVal.IsItemPressed("1320002071") ||
						pVal.IsItemPressed("1320002073"))
					{
						SetAttachmentCount(eventForm, "1320002069", "1320002070");
						break;
					}

					if (pVal.IsFormLoading())
						SetupAttactmentFolder(eventForm, "1320002069");
					break;
				// These four form types share one folder and matrix pair.
				case "721":
				case "720":
				case "65214":
				case "65213":
					if (pVal.IsItemPressed("1320000082") ||
						pVal.IsItemPressed("1320000084"))
					{
						SetAttachmentCount(eventForm, "1320000080", "1320000081");
						break;
					}

					if (pVal.IsFormLoading())
						SetupAttactmentFolder(eventForm, "1320000080");
					break;
				// These two form types share one folder and matrix pair.
				case "1250000940":
				case "940":
					if (pVal.IsItemPressed("1320000092") ||
						pVal.IsItemPressed("1320000094"))
					{
						SetAttachmentCount(eventForm, "1320000082", "1320000096");
						break;
					}

					if (pVal.IsFormLoading())
						SetupAttactmentFolder(eventForm, "1320000082");
					break;
				// One form type with its own item, folder and matrix IDs, following the same
				// press-then-load pattern.
				case "90000":
					if (pVal.IsItemPressed("1470000134") ||
						pVal.IsItemPressed("1470000136"))
					{
						SetAttachmentCount(eventForm, "1470000031", "1470000133");
						break;
					}

					if (pVal.IsFormLoading())
						SetupAttactmentFolder(eventForm, "1470000031");
					break;
				case "60110":
					if (pVal.IsItemPressed("234000002") ||
						pVal.IsItemPressed("234000004"))
					{
						SetAttachmentCount(eventForm, "234000005", "234000001");
						break;
					}

					if (pVal.IsFormLoading())
						SetupAttactmentFolder(eventForm, "234000005");
					break;
				case "60150":
					if (pVal.IsItemPressed("83") ||
						pVal.IsItemPressed("81"))
					{
						SetAttachmentCount(eventForm, "39", "98");
						break;
					}

					if (pVal.IsFormLoading())
						SetupAttactmentFolder(eventForm, "39");
					break;
				case "60126":
					if (pVal.IsItemPressed("88") ||
						pVal.IsItemPressed("86"))
					{
						SetAttachmentCount(eventForm, "47", "85");
						break;
					}

					if (pVal.IsFormLoading())
						SetupAttactmentFolder(eventForm, "47");
					break;
				case "60120":
					if (pVal.IsItemPressed("35") ||
						pVal.IsItemPressed("37"))
					{
						SetAttachmentCount(eventForm, "34", "38");
						break;
					}

					if (pVal.IsFormLoading())
						SetupAttactmentFolder(eventForm, "34");
					break;
				// The last form type. Its pressed items, folder and matrix all use small IDs,
				// distinct from each other.
				case "60100":
					if (pVal.IsItemPressed("139") ||
						pVal.IsItemPressed("141"))
					{
						SetAttachmentCount(eventForm, "143", "142");
						break;
					}

					if (pVal.IsFormLoading())
						SetupAttactmentFolder(eventForm, "143");
					break;
			}
		}

		/// <summary>
		/// Reacts only when the data action succeeded. A load recounts from the matrix, while an
		/// add sets the caption back to the saved text plus " (0)" without counting rows. Other
		/// data events are not handled here.
		/// </summary>
		public void HandleFormDataEvent(B1FormDataEvent pVal, B1Form eventForm, AddonData addonData, Model.Config config)
		{
			if (!config.Usability.ShowNumberOfAttachments)
				return;

			switch (pVal.FormTypeEx)
			{
				case "149":
				case "60091":
				case "65300":
				case "65308":
				case "140":
				case "139":
				case "180":
				case "179":
				case "133":
				case "60090":
				case "1470000200":
				case "60092":
				case "65309":
				case "65301":
				case "141":
				case "540000988":
				case "142":
				case "181":
				case "182":
				case "143":
				case "65302":
				case "65303":
				case "65304":
				case "65305":
				case "65306":
				case "65307":
					// A failed load or add leaves the caption unchanged.
					if (pVal.IsDataLoad() && pVal.ActionSuccess)
						SetAttachmentCount(eventForm, "1320002137", "1320002138");
					else if (pVal.IsDataAdd() && pVal.ActionSuccess)
						ResetAttachmentFolder(eventForm, "1320002137");
					break;
				// Same load/add rule as above, using this form type's folder and matrix IDs.
				case "134":
					if (pVal.IsDataLoad() && pVal.ActionSuccess)
						SetAttachmentCount(eventForm, "1320002081", "1320002082");
					else if (pVal.IsDataAdd() && pVal.ActionSuccess)
						ResetAttachmentFolder(eventForm, "1320002081");
					break;
				case "651":
					if (pVal.IsDataLoad() && pVal.ActionSuccess)
						SetAttachmentCount(eventForm, "51", "90");
					else if (pVal.IsDataAdd() && pVal.ActionSuccess)
						ResetAttachmentFolder(eventForm, "51");
					break;
				case "1320000022":
					if (pVal.IsDataLoad() && pVal.ActionSuccess)
						SetAttachmentCount(eventForm, "1320000029", "1320000037");
					else if (pVal.IsDataAdd() && pVal.ActionSuccess)
						ResetAttachmentFolder(eventForm, "1320000029");
					break;
				case "320":
					if (pVal.IsDataLoad() && pVal.ActionSuccess)
						SetAttachmentCount(eventForm, "7", "172");
					else if (pVal.IsDataAdd() && pVal.ActionSuccess)
						ResetAttachmentFolder(eventForm, "7");
					break;
				case "150":
					if (pVal.IsDataLoad() && pVal.ActionSuccess)
						SetAttachmentCount(eventForm, "1320002069", "1320002070");
					else if (pVal.IsDataAdd() && pVal.ActionSuccess)
						ResetAttachmentFolder(eventForm, "1320002069");
					break;
				// Four form types sharing one folder and matrix pair.
				case "721":
				case "720":
				case "65214":
				case "65213":
					if (pVal.IsDataLoad() && pVal.ActionSuccess)
						SetAttachmentCount(eventForm, "1320000080", "1320000081");
					else if (pVal.IsDataAdd() && pVal.ActionSuccess)
						ResetAttachmentFolder(eventForm, "1320000080");
					break;
				case "1250000940":
				case "940":
					if (pVal.IsDataLoad() && pVal.ActionSuccess)
						SetAttachmentCount(eventForm, "1320000082", "1320000096");
					else if (pVal.IsDataAdd() && pVal.ActionSuccess)
						ResetAttachmentFolder(eventForm, "1320000082");
					break;
				case "90000":
					if (pVal.IsDataLoad() && pVal.ActionSuccess)
						SetAttachmentCount(eventForm, "1470000031", "1470000133");
					else if (pVal.IsDataAdd() && pVal.ActionSuccess)
						ResetAttachmentFolder(eventForm, "1470000031");
					break;
				case "60110":
					if (pVal.IsDataLoad() && pVal.ActionSuccess)
						SetAttachmentCount(eventForm, "234000005", "234000001");
					else if (pVal.IsDataAdd() && pVal.ActionSuccess)
						ResetAttachmentFolder(eventForm, "234000005");
					break;
				case "60150":
					if (pVal.IsDataLoad() && pVal.ActionSuccess)
						SetAttachmentCount(eventForm, "39", "98");
					else if (pVal.IsDataAdd() && pVal.ActionSuccess)
						ResetAttachmentFolder(eventForm, "39");
					break;
				case "60126":
					if (pVal.IsDataLoad() && pVal.ActionSuccess)
						SetAttachmentCount(eventForm, "47", "85");
					else if (pVal.IsDataAdd() && pVal.ActionSuccess)
						ResetAttachmentFolder(eventForm, "47");
					break;
				case "60120":
					if (pVal.IsDataLoad() && pVal.ActionSuccess)
						SetAttachmentCount(eventForm, "34", "38");
					else if (pVal.IsDataAdd() && pVal.ActionSuccess)
						ResetAttachmentFolder(eventForm, "34");
					break;
				case "60100":
					if (pVal.IsDataLoad() && pVal.ActionSuccess)
						SetAttachmentCount(eventForm, "143", "142");
					else if (pVal.IsDataAdd() && pVal.ActionSuccess)
						ResetAttachmentFolder(eventForm, "143");
					break;
			}
		}

		/// <summary>
		/// Recounts after any of the listed menu commands, using the same form-type-to-IDs mapping
		/// as the other handlers.
		/// </summary>
		public void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm, AddonData addonData, Model.Config config)
		{
			if (!config.Usability.ShowNumberOfAttachments)
				return;

			switch (pVal.MenuUID)
			{
				case "1281":
				case "1282":
				case "1283":
				case "1284":
				case "1286":
				case "1287":
				case "5907":
					// Only the after-action pass counts, so the matrix already shows the record
					// the menu moved to.
					if (!pVal.BeforeAction)
					{
						// The outer switch is on the menu ID, so the form type comes from
						// eventForm. Unknown form types fall through without any change.
						switch (eventForm.TypeEx)
						{
							case "149":
							case "60091":
							case "65300":
							case "65308":
							case "140":
							case "139":
							case "180":
							case "179":
							case "133":
							case "60090":
							case "1470000200":
							case "60092":
							case "65309":
							case "65301":
							case "141":
							case "540000988":
							case "142":
							case "181":
							case "182":
							case "143":
							case "65302":
							case "65303":
							case "65304":
							case "65305":
							case "65306":
							case "65307":
								// Same folder and matrix as in the item and data handlers for this
								// group.
								SetAttachmentCount(eventForm, "1320002137", "1320002138");
								break;
							case "134":
								SetAttachmentCount(eventForm, "1320002081", "1320002082");
								break;
							case "651":
								SetAttachmentCount(eventForm, "51", "90");
								break;
							case "1320000022":
								SetAttachmentCount(eventForm, "1320000029", "1320000037");
								break;
							case "320":
								SetAttachmentCount(eventForm, "7", "172");
								break;
							case "150":
								SetAttachmentCount(eventForm, "1320002069", "1320002070");
								break;
							case "721":
							case "720":
							case "65214":
							case "65213":
								// Four form types share these IDs, as in the other two handlers.
								SetAttachmentCount(eventForm, "1320000080", "1320000081");
								break;
							case "1250000940":
							case "940":
								SetAttachmentCount(eventForm, "1320000082", "1320000096");
								break;
							case "90000":
								SetAttachmentCount(eventForm, "1470000031", "1470000133");
								break;
							case "60110":
								SetAttachmentCount(eventForm, "234000005", "234000001");
								break;
							case "60150":
								SetAttachmentCount(eventForm, "39", "98");
								break;
							case "60126":
								SetAttachmentCount(eventForm, "47", "85");
								break;
							case "60120":
								SetAttachmentCount(eventForm, "34", "38");
								break;
							case "60100":
								// Last mapping. It has to stay in step with the 60100 cases above.
								SetAttachmentCount(eventForm, "143", "142");
								break;
						}
					}
					break;
			}
		}

		/// <summary>
		/// Rebuilds the caption as saved text plus the matrix's visible row count. Example: with
		/// _attachment "Tab" and 3 visible rows, the caption becomes "Tab (3)".
		/// </summary>
		private void SetAttachmentCount(B1Form eventForm, string folder, string matrix)
		{
			try
			{
				B1Folder folderItem = eventForm.Folders[folder];
				// VisualRowCount counts rows shown in the matrix, which is the number displayed.
				int attachmentCount = eventForm.Matrixes[matrix].VisualRowCount;

				// Any count that is not positive gives " (0)", so the caption never shows a
				// negative number.
				if (attachmentCount > 0)
					folderItem.Caption = _attachment + string.Format(" ({0})", attachmentCount);
				else
					folderItem.Caption = _attachment + " (0)";
			}
			catch (Exception ex)
			{
				// Reached when a folder or matrix lookup or a caption write throws. The full
				// exception goes to the log and a short warning goes to the status bar. The
				// caption keeps its previous value, and the event is not rethrown.
				string warnMsg = "Could not calculate attachment count";
				Log.WriteDefaultLogEntry(warnMsg + " " + ex);
				Notification.StatusbarWarning(warnMsg);
			}
		}

		/// <summary>
		/// Stores the current caption as the base text for later recounts on every form, then shows
		/// " (0)" right away.
		/// </summary>
		private void SetupAttactmentFolder(B1Form eventForm, string folder)
		{
			try
			{
				B1Folder folderItem = eventForm.Folders[folder];
				// Overwrites any caption stored by an earlier form load.
				_attachment = folderItem.Caption;
				folderItem.Caption = _attachment + " (0)";
			}
			catch (Exception ex)
			{
				// If the lookup fails, _attachment keeps its earlier value.
				string warnMsg = "Could not calculate attachment count";
				Log.WriteDefaultLogEntry(warnMsg + " " + ex);
				Notification.StatusbarWarning(warnMsg);
			}
		}

		/// <summary>
		/// Used after a successful add. It sets the counter to zero from the saved text and does
		/// not read the matrix.
		/// </summary>
		private void ResetAttachmentFolder(B1Form eventForm, string folder)
		{
			try
			{
				B1Folder folderItem = eventForm.Folders[folder];
				// Relies on _attachment set by an earlier form load. If it is still null, the
				// caption is just " (0)".
				folderItem.Caption = _attachment + " (0)";
			}
			catch (Exception ex)
			{
				// Same logging and status bar warning as the other helpers; the caption is left
				// unchanged.
				string warnMsg = "Could not calculate attachment count";
				Log.WriteDefaultLogEntry(warnMsg + " " + ex);
				Notification.StatusbarWarning(warnMsg);
			}
		}
	}
}
