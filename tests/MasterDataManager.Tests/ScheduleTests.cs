/*
 * Enters schedules in the schedule window by sending the module the item and form-data events a
 * client would send, then checks what the module stored and what the runner does with it.
 * ClientAdds plays the client's part of saving in add mode: it copies the window's header and line
 * data sources into their tables between the before and after add events. The after event carries
 * the new key. The first test follows the stored configuration id into the schedule table and runs
 * the runner on it; the second checks the refusal when no property is changed.
 */
using System.Collections.Generic;
using System.Linq;
using MasterDataManager.ServerComponent;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace MasterDataManager.Tests
{
    /// <summary>
    /// Schedules (menu BOY_81_DMSCHED): one entered in its window is stored with its timetable, and the schedule
    /// runner's public call runs it on the company.
    /// </summary>
    public class ScheduleTests : HostTest
    {
        public ScheduleTests(StartedHost host) : base(host)
        {
        }

        private bool FormData(B1Form form, BoEventTypes type, bool before, string objectKey = "")
        {
            // Returns BubbleEvent so that a caller can see whether the module refused the before
            // pass.
            var pVal = new B1FormDataEvent(!before, before, type, form.TypeEx, form.UniqueID, objectKey, "BOY_81_DMSCHE", true);
            Host.Module.EventFormData(pVal, form);
            return pVal.BubbleEvent;
        }

        /// <summary>The client's part of OK in add mode: the record of the header and the rows of the lines are stored.</summary>
        private int ClientAdds(B1Form form)
        {
            // Reads the client's data sources for the form, because the values entered in the
            // window live there.
            var sources = App.Forms.Item(form.UniqueID).DataSources.DBDataSources;
            // The next DocEntry is one more than the highest stored, or 1 for an empty table
            // because of IFNULL; the same number is used as DocNum.
            var entry = System.Convert.ToInt32(Scalar("SELECT IFNULL(MAX(DocEntry), 0) + 1 FROM [@BOY_81_DMSH]"));
            Insert(sources.Item("@BOY_81_DMSH"), 0, "@BOY_81_DMSH", new Dictionary<string, object> { { "DocEntry", entry }, { "DocNum", entry } });
            foreach (var table in new[] { "@BOY_81_DMSP", "@BOY_81_DMSU" })
            {
                var lines = sources.Item(table);
                for (var line = 0; line < lines.Size; line++)
                    Insert(lines, line, table, new Dictionary<string, object> { { "DocEntry", entry }, { "LineId", line + 1 } });
            }
            return entry;
        }

        private static void Insert(SAPbouiCOM.DBDataSource source, int record, string table, Dictionary<string, object> keys)
        {
            // Starts from the given keys so they win over any value the data source holds for the
            // same column.
            var values = new Dictionary<string, object>(keys);
            foreach (SAPbouiCOM.Field field in source.Fields)
            {
                var value = source.GetValue(field.Name, record);
                // Empty values are left out of the insert altogether.
                if (!values.ContainsKey(field.Name) && value.Length > 0) values[field.Name] = value;
            }
            var names = values.Keys.ToList();
            // Column names are bracketed and each value goes in as a numbered parameter; for
            // DocEntry and LineId alone this gives INSERT INTO [table] ([DocEntry], [LineId])
            // VALUES (@p0, @p1) with the pairs "@p0", entry and "@p1", line.
            Query("INSERT INTO [" + table + "] (" + string.Join(", ", names.Select(n => "[" + n + "]")) + ") VALUES (" +
                string.Join(", ", names.Select((n, i) => "@p" + i)) + ")", names.SelectMany((n, i) => new object[] { "@p" + i, values[n] }).ToArray());
        }

        [Fact]
        public void A_schedule_entered_in_its_window_is_stored_and_the_runner_updates_the_partners_it_finds()
        {
            var bp = (BusinessPartners)SBO.DI.Connection.SboCompany.GetBusinessObject(BoObjectTypes.oBusinessPartners);
            bp.CardCode = "SCH1";
            bp.CardName = "Scheduled partner";
            Assert.Equal(0, bp.Add());
            Menu("BOY_81_DMSCHED");
            var form = Last("BOY_81_DMSCH");
            Assert.Equal(BoFormMode.fm_ADD_MODE, form.Mode);
            form.DBDatasources["@BOY_81_DMSH"].SetValue("U_BOY_NAME", "Phones");
            form.DBDatasources["@BOY_81_DMSH"].SetValue("U_BOY_WHERE", "WHERE CardCode = 'SCH1'");
            Select(form, "BOY_CB1", "2");
            var properties = form.DataTables["BOY_DT1"];
            // Picks the single property row named Phone1 and puts the new value in its value
            // column before the validate event on the grid.
            var row = Enumerable.Range(0, properties.Rows.Count).Single(i => properties.GetValueAsString("BOY_DT1B", i) == "Phone1");
            properties.SetValue("BOY_DT1C", row, "555-0100");
            Item(form, BoEventTypes.et_VALIDATE, "BOY_G1", true, "BOY_DT1C", row);
            // Without an e-mail for errors the schedule is refused.
            Assert.False(Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true));
            Assert.Contains("Please provide an error email", App.StatusBarTexts);
            form.UserDatasources["BOY_U16"].ValueAsString = "errors@example.com";

            // With the error address set, the same press passes, and the before add event must
            // pass as well before the records are written.
            Assert.True(Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true));
            Assert.True(FormData(form, BoEventTypes.et_FORM_DATA_ADD, true));
            var entry = ClientAdds(form);
            FormData(form, BoEventTypes.et_FORM_DATA_ADD, false, entry.ToString());

            // The header row holds the configuration id, which links it to its schedule table row
            // and is what the runner is given.
            var configurationId = (string)Scalar("SELECT U_BOY_CONID FROM [@BOY_81_DMSH] WHERE DocEntry = " + entry);
            var stored = Query("SELECT U_BOY_NAME, U_BOY_COMPONENT, U_BOY_E_EMAIL FROM [@BOY_SBO_SCHEDULE] WHERE U_BOY_CONF_ID = @c", "@c", configurationId).Rows[0].ItemArray;
            Assert.Equal(new object[] { "Phones", "MDM", "errors@example.com" }, stored);
            Assert.Equal("Phone1", Scalar("SELECT U_BOY_PROPN FROM [@BOY_81_DMSP] WHERE DocEntry = " + entry));

            string success = null, error = null;
            // The runner reports through two callbacks, and each variable keeps the last message
            // it got. A null error therefore means no error was reported.
            new ServerComponentExecutor().Execute(m => success = m, m => error = m, configurationId);

            Assert.Null(error);
            Assert.Contains("SCH1", success);
            Assert.Equal("555-0100", Scalar("SELECT Phone1 FROM OCRD WHERE CardCode = 'SCH1'"));
        }

        [Fact]
        public void A_schedule_with_no_property_changed_is_refused_and_no_timetable_is_stored()
        {
            Menu("BOY_81_DMSCHED");
            var form = Last("BOY_81_DMSCH");
            form.DBDatasources["@BOY_81_DMSH"].SetValue("U_BOY_NAME", "Nothing to change");
            form.DBDatasources["@BOY_81_DMSH"].SetValue("U_BOY_WHERE", "WHERE 1 = 1");
            Select(form, "BOY_CB1", "2");
            form.UserDatasources["BOY_U16"].ValueAsString = "errors@example.com";

            // The refusal comes on the before pass of the OK button, so nothing is written; the
            // count looks for the schedule by its name.
            Assert.False(Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true));
            Assert.Contains("You must change at least update one udf or porperty to add update a schedule", App.StatusBarTexts);
            Assert.Equal(0L, System.Convert.ToInt64(Scalar("SELECT COUNT(*) FROM [@BOY_SBO_SCHEDULE] WHERE U_BOY_NAME = 'Nothing to change'")));
        }
    }
}
