/*
 * Calls each runner the schedule service uses directly, with the id of a schedule saved through
 * the schedule window. Each runner reports through one of three callbacks, which are recorded as
 * prefixed lines in _mails, so a test can demand exactly one mail and check its kind and content.
 * The schedule cache is reset before each run so the runner reads the saved schedule from the
 * database. The last test shows that an unknown id also ends in a single error mail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UniversalFunctions.Control;
using UniversalFunctions.Model;
using UniversalFunctions.ServerComponent;
using Xunit;

namespace UniversalFunctions.Tests
{
    /// <summary>
    /// The public calls the schedule runner makes for a schedule saved in the schedule window. The runner is a
    /// process of its own, so it reads the schedules afresh.
    /// </summary>
    [Collection("host")]
    public class ScheduleRunnerTests : HostTest
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so this list holds only the current test's
        /// mails.
        /// </summary>
        private readonly List<string> _mails = new List<string>();

        public ScheduleRunnerTests(StartedHost host) : base(host)
        {
        }

        private void Error(string text) => _mails.Add("error: " + text);

        private void Success(string text) => _mails.Add("success: " + text);

        /// <summary>
        /// Only the text is recorded; the exception itself is dropped.
        /// </summary>
        private void Failed(Exception e, string text) => _mails.Add("exception: " + text);

        [Fact]
        public void The_file_exporter_runner_exports_every_document_of_the_batch_query()
        {
            var folder = StoreBatchExporter("UF_FERUN");
            // The batch query yields the keys 1 and 2. For key 2 the exporter's SQL gives "Doc2",
            // written to doc-2.txt, and the report counts two keys and two documents.
            StoreBatch("B_FERUN", "UF_FERUN", "SELECT 1 UNION ALL SELECT 2");
            var id = SaveSchedule("Export run", "B_FERUN");
            UniversalFunctionScheduleController.ResetCache();

            new UffeController().Execute(id, Error, Success, Failed);

            var mail = Assert.Single(_mails);
            Assert.StartsWith("success: ", mail);
            Assert.Contains("DocKeys found: 2", mail);
            Assert.Contains("Documents generated: 2", mail);
            Assert.Equal("Doc2", File.ReadAllText(Path.Combine(folder, "doc-2.txt")));
        }

        [Fact]
        public void The_file_importer_runner_imports_the_files_of_the_work_folder()
        {
            var folder = StoreFileImporter("UF_FIRUN");
            // The importer takes its files from the work folder, so the batch query is empty.
            StoreBatch("B_FIRUN", "UF_FIRUN", "");
            var id = SaveSchedule("Import run", "B_FIRUN");
            // A schedule saved for an importer batch points to the importer's server component.
            Assert.Equal(View.ScheduleForm.UffiServerPath, new Shared.Control.RecurringScheduleController().Get(id).ComponentRelativePath);
            UniversalFunctionScheduleController.ResetCache();

            new UffiController().Execute(id, Error, Success, Failed);

            var mail = Assert.Single(_mails);
            Assert.StartsWith("success: ", mail);
            Assert.Contains("Documents found: 1", mail);
            Assert.Equal("C20000", File.ReadAllText(Path.Combine(folder, "seen.log")));
        }

        [Fact]
        public void The_dynamic_code_runner_runs_the_code_of_the_scheduled_function()
        {
            var target = Path.Combine(StartedHost.NewFolder(), "ran.txt");
            var uf = NewFunction("UF_DCRUN", UniversalFunctionTypes.DynamicCode);
            // The scheduled code writes "ran " + (2 + 3), that is "ran 5".
            uf.DynamicCode.Code = "System.IO.File.WriteAllText(@\"" + target + "\", \"ran \" + (2 + 3));";
            Store(uf);
            var id = SaveSchedule("Code run", null, "UF_DCRUN");
            UniversalFunctionScheduleController.ResetCache();

            // This runner's failure callback takes the text before the exception, so the arguments
            // are swapped here.
            new DynamicCodeExecuter().Execute(id, Error, Success, (text, e) => Failed(e, text));

            var mail = Assert.Single(_mails);
            Assert.StartsWith("success: ", mail);
            Assert.Equal("ran 5", File.ReadAllText(target));
        }

        [Fact]
        public void A_runner_given_an_unknown_schedule_reports_it_by_error_mail()
        {
            UniversalFunctionScheduleController.ResetCache();

            new UffeController().Execute("no-such-schedule", Error, Success, Failed);

            // An unknown id produces one mail, an error naming the id.
            Assert.Contains("Could not find a schedule with the id: no-such-schedule", Assert.Single(_mails));
        }
    }
}
