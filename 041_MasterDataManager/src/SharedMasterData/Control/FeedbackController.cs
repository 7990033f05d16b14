/*
 * Builds a usage report for the master data manager from process-wide counters and from the
 * currently active schedules. Each counter becomes one entry tagged Operation.Addition, while the
 * schedule figures are read fresh on every call and tagged Operation.Total. The counters are
 * static, so every instance shares them, and CollectFeedback only reads them and leaves their
 * values as they were.
 */
namespace MasterDataManager.SharedMasterData.Control
{
	using System.Linq;

	using DataManagerSchedules.Control;

	using SBO.Feedback.Control;
	using SBO.Feedback.Model;

	public class FeedbackController
	{
		/// <summary>
		/// One counter per feature, starting at zero; nothing in this class writes them, so the
		/// reported values are whatever the rest of the program has stored by the time of the call.
		/// </summary>
		internal static int UsageOfBusinessPartnerManager;
		internal static int UsageOfDocumentManager;
		internal static int UsageOfItemManager;
		internal static int UsageOfMetadataImport;
		internal static int UsageOfMetadataExport;
		internal static int UsageOfFormFromFolder;
		internal static int UsageOfFormFromUser;
		internal static int UsageOfFormToFolder;
		internal static int UsageOfFormToUser;
		internal static int UsageOfAuthorizationFromFolder;
		internal static int UsageOfAuthorizationFromUser;
		internal static int UsageOfAuthorizationToFolder;
		internal static int UsageOfAuthorizationToUser;
		internal static int UsageOfPaymentManagerCancellation;
		internal static int UsageOfPaymentManagerUpdate;
		internal static int UsageOfActivityDataManager;
		internal static int UsageOfProductionDataManager;
		internal static int UsageOfServiceCallsDataManager;
		internal static int UsageOfItemgroupDataManager;
		internal static int UsageOfMassUpdateLines;

		/// <summary>
		/// Returns a new module on each call; entry order follows the AddEntry calls, with the
		/// twenty counters first and the five schedule figures last.
		/// </summary>
		public FeedbackModule CollectFeedback()
		{
			// The first argument is a fixed module identifier passed as given, and the second is
			// the display name of the module.
			var feedback = new FeedbackModule("BOY_81",
			                                  "Master data manager");

			feedback.AddEntry(new ModuleEntry("Usage Of Business Partner Manager",
			                                  UsageOfBusinessPartnerManager,
			                                  Operation.Addition));

			feedback.AddEntry(new ModuleEntry("Usage Of Item Manager",
			                                  UsageOfItemManager,
			                                  Operation.Addition));

			feedback.AddEntry(new ModuleEntry("Usage Of Document Manager",
			                                  UsageOfDocumentManager,
			                                  Operation.Addition));

			feedback.AddEntry(new ModuleEntry("Usage Of Metadata Import",
			                                  UsageOfMetadataImport,
			                                  Operation.Addition));
			feedback.AddEntry(new ModuleEntry("Usage Of Metadata Export",
			                                  UsageOfMetadataExport,
			                                  Operation.Addition));
			feedback.AddEntry(new ModuleEntry("Usage Of Formsettings From Folder",
			                                  UsageOfFormFromFolder,
			                                  Operation.Addition));
			feedback.AddEntry(new ModuleEntry("Usage Of Formsettings From User",
			                                  UsageOfFormFromUser,
			                                  Operation.Addition));
			feedback.AddEntry(new ModuleEntry("Usage Of Formsettings To Folder",
			                                  UsageOfFormToFolder,
			                                  Operation.Addition));
			feedback.AddEntry(new ModuleEntry("Usage Of Formsettings To User",
			                                  UsageOfFormToUser,
			                                  Operation.Addition));
			feedback.AddEntry(new ModuleEntry("Usage Of Authorization From Folder",
			                                  UsageOfAuthorizationFromFolder,
			                                  Operation.Addition));
			feedback.AddEntry(new ModuleEntry("Usage Of Authorization From User",
			                                  UsageOfAuthorizationFromUser,
			                                  Operation.Addition));
			feedback.AddEntry(new ModuleEntry("Usage Of Authorization To Folder",
			                                  UsageOfAuthorizationToFolder,
			                                  Operation.Addition));
			feedback.AddEntry(new ModuleEntry("Usage Of Authorization To User",
			                                  UsageOfAuthorizationToUser,
			                                  Operation.Addition));
			// The payment update entry is added ahead of cancellation, the reverse of the field
			// order; the label text, not the position, ties each entry to its counter.
			feedback.AddEntry(new ModuleEntry("Usage Of Payment Manager Payment Update",
			                                  UsageOfPaymentManagerUpdate,
			                                  Operation.Addition));
			feedback.AddEntry(new ModuleEntry("Usage Of Payment Manager Payment Cancellation",
			                                  UsageOfPaymentManagerCancellation,
			                                  Operation.Addition));
			feedback.AddEntry(new ModuleEntry("Usage Of Activity Data Manager",
			                                  UsageOfActivityDataManager,
			                                  Operation.Addition));
			feedback.AddEntry(new ModuleEntry("Usage Of Production Data Manager",
			                                  UsageOfProductionDataManager,
			                                  Operation.Addition));
			feedback.AddEntry(new ModuleEntry("Usage Of Service Calls Data Manager",
			                                  UsageOfServiceCallsDataManager,
			                                  Operation.Addition));
			feedback.AddEntry(new ModuleEntry("Usage Of Itemgroup Data Manager",
			                                  UsageOfItemgroupDataManager,
			                                  Operation.Addition));
			feedback.AddEntry(new ModuleEntry("Usage Of Mass Update Lines",
											  UsageOfMassUpdateLines,
											  Operation.Addition));

			// Only active schedules count; the list is materialized once so the count, sums and
			// averages below all use the same snapshot instead of querying again.
			var schedules = new MasterDataManagerScheduleController().GetAllMasterDataManagerSchedules().Where(x => x.Active).ToList();

			// Counts schedules, not their properties or udfs; inactive ones were filtered out
			// above.
			feedback.AddEntry(new ModuleEntry("Number of schedules",
			                                  schedules.Count,
			                                  Operation.Total));

			// Summed across active schedules, so two schedules with 3 and 5 properties give 8.
			feedback.AddEntry(new ModuleEntry("Number of properties changed",
			                                  schedules.Sum(x => x.Properties.Count),
			                                  Operation.Total));

			feedback.AddEntry(new ModuleEntry("Number of udfs changed",
			                                  schedules.Sum(x => x.Udfs.Count),
			                                  Operation.Total));

			// Average throws on an empty sequence, so zero schedules report 0; for property counts
			// 3 and 5 the average is 4.
			feedback.AddEntry(new ModuleEntry("Average number of properties changed",
			                                  schedules.Count == 0 ? 0 : schedules.Average(x => x.Properties.Count),
			                                  Operation.Total));

			// Same empty guard as above; with udf counts 1, 2 and 6 this reports 3.
			feedback.AddEntry(new ModuleEntry("Average number of udfs changed",
			                                  schedules.Count == 0 ? 0 : schedules.Average(x => x.Udfs.Count),
			                                  Operation.Total));


			// The caller receives the filled module; nothing here sends or stores it.
			return feedback;
		}
	}
}
