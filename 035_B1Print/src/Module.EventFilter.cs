/*
 * Builds the add-on's event filter by pairing each B1 event type with the form types, and for some
 * forms the item IDs, whose events the module wants to receive. SetupEventFilter starts by
 * resetting the shared EventFilter, then adds one fixed list per event type. It then appends
 * entries read at call time from ReportConfigurationController: form types of custom report
 * configurations under RightClick, and form types used by the configuration collection under
 * FormDataAdd. It returns that same EventFilter object. Because part of the result comes from
 * stored configurations, adding one only affects filtering once this method runs again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.QuariFen;
using SBO.UI;
using B1Print.Control;
using B1Print.Model;

namespace B1Print
{
    public partial class Module : ModuleAdapter
    {
        /// <summary>
        /// Overrides the ModuleAdapter hook and returns the EventFilter it fills. Form types are
        /// plain strings that must match the form types compared against at run time exactly, so a
        /// typo here leaves that form out of the entry silently. When a handler for a new form or a
        /// new event type is added, a matching form entry usually has to be added to the list for
        /// that event type below.
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
        {
            // Runs before any Add. Every entry built below therefore starts from the state Reset
            // leaves, not from entries left by an earlier call to this method.
            EventFilter.Reset();

            // MenuClick is the only event type here added without a form list. Every other Add
            // below passes an array of form entries.
            EventFilter.Add(B1EventTypes.MenuClick);

            // Resize is requested for the three forms listed. BOY_85_CVCFORM also appears under
            // FormActivate and FormClose, and the two log forms appear under most of the control
            // events further down.
            EventFilter.Add(B1EventTypes.FormResize, new B1EventFilterForm[]
			                                             {
			                                                 new B1EventFilterForm("BOY_85_CVCFORM"),
			                                                 new B1EventFilterForm("BOY_85_DEL_LOG"),
			                                                 new B1EventFilterForm("BOY_85_ERR_LOG")
			                                             });

            // BOY_85_CVCFORM is the only form registered for activation. This entry uses an
            // implicitly typed array; the element type is still B1EventFilterForm because every
            // element is one.
            EventFilter.Add(B1EventTypes.FormActivate, new[]
			                                               {
			                                                   new B1EventFilterForm("BOY_85_CVCFORM")
			                                               });

            // The largest list. Most entries give only a form type. A few also pass
            // B1EventFilterItem values that pair the form with specific item IDs: "191" with three
            // items in one entry, "60014" with seven, "60422" with "1", and "1470000152" with
            // "_wiz_finish_". Form "9999" is listed twice, once per item, instead of once with
            // both items as "191" is. Keep that in mind before merging or deduplicating entries,
            // since whether the two forms behave the same depends on how EventFilter.Add stores
            // them.
            EventFilter.Add(B1EventTypes.ItemPressed, new B1EventFilterForm[]
			                                              {
			                                                  new B1EventFilterForm("BOY_85_REPORT_ACTION"),
			                                                  new B1EventFilterForm("BOY_85_REP_CONFIG"),
			                                                  new B1EventFilterForm("BOY_85_REP_SEL"),
			                                                  new B1EventFilterForm("BOY_85_SEL_PRINTER"),
			                                                  new B1EventFilterForm("BOY_85_SEL_ORD_ADM"),
			                                                  new B1EventFilterForm("191", new B1EventFilterItem("1"), new B1EventFilterItem("BOY_85_1"), new B1EventFilterItem("BOY_85_2")),
			                                                  new B1EventFilterForm("BOY_85_ACCTBAL"),
			                                                  new B1EventFilterForm("BOY_95_ABPRE"),
			                                                  new B1EventFilterForm("SBO_85_PROP"),
			                                                  new B1EventFilterForm("BOY_85_SWIZARD"),
			                                                  new B1EventFilterForm("BOY_85_SELECTAC"),
			                                                  new B1EventFilterForm("9999", new B1EventFilterItem("BOY_85_1")),
			                                                  new B1EventFilterForm("9999", new B1EventFilterItem("BOY_85_2")),
			                                                  new B1EventFilterForm("BOY_85_STMPMANAGER"),
			                                                  new B1EventFilterForm("BOY_85_EXCHANGECONFIG"),
			                                                  new B1EventFilterForm("BOY_85_ADDAFORM"),
			                                                  new B1EventFilterForm("60422", new B1EventFilterItem("1")),
			                                                  new B1EventFilterForm("BOY_85_IE"),
			                                                  new B1EventFilterForm("BOY_85_DEL_LOG"),
			                                                  new B1EventFilterForm("BOY_85_ERR_LOG"),
			                                                  new B1EventFilterForm("60014", new B1EventFilterItem("BOY_3"), new B1EventFilterItem("76"), new B1EventFilterItem("75"), new B1EventFilterItem("12"), new B1EventFilterItem("1320000158"), new B1EventFilterItem("80"), new B1EventFilterItem("13")),
			                                                  new B1EventFilterForm("BOY_85_PLD"),
			                                                  new B1EventFilterForm("BOY_85_CDPC"),
			                                                  new B1EventFilterForm("BOY_85_CDPRINT"),
			                                                  new B1EventFilterForm("BOY_85_SFPRINT"),
			                                                  new B1EventFilterForm("BOY_85_CDPPF"),
			                                                  new B1EventFilterForm("BOY_85_CCDPPF"),
			                                                  new B1EventFilterForm("BOY_85_CONFIG"),
			                                                  new B1EventFilterForm("BOY_SMTPTEST"),
			                                                  new B1EventFilterForm("BOY_EXCTEST"),
			                                                  new B1EventFilterForm("BOY_85_MIEF"),
			                                                  new B1EventFilterForm("1470000152", new B1EventFilterItem("_wiz_finish_")),
			                                                  new B1EventFilterForm("BOY_85_REP_DEF_IE"),
			                                                  new B1EventFilterForm("BOY_85_REP_CONFIG_IE"),
			                                                  new B1EventFilterForm("BOY_41_IRFCD")
			                                              });

            // Only "60014" and "1470000152" are registered for unload. Both are also in the
            // FormLoad list and have item-specific entries under ItemPressed, so together these
            // entries cover their load, button presses and unload.
            EventFilter.Add(B1EventTypes.FormUnload, new B1EventFilterForm[]
			                                             {
			                                                 new B1EventFilterForm("60014"),
			                                                 new B1EventFilterForm("1470000152")
			                                             });

            // Close is requested for eleven forms, including "1470000152" and "191". The custom
            // BOY_ forms listed here also appear under ItemPressed, except BOY_85_CVCFORM, which
            // has no ItemPressed entry.
            EventFilter.Add(B1EventTypes.FormClose, new B1EventFilterForm[]
			                                            {
			                                                new B1EventFilterForm("1470000152"),
			                                                new B1EventFilterForm("BOY_85_SEL_ORD_ADM"),
			                                                new B1EventFilterForm("BOY_85_ACCTBAL"),
			                                                new B1EventFilterForm("BOY_95_ABPRE"),
			                                                new B1EventFilterForm("191"),
			                                                new B1EventFilterForm("BOY_85_STMPMANAGER"),
			                                                new B1EventFilterForm("BOY_85_EXCHANGECONFIG"),
			                                                new B1EventFilterForm("BOY_85_ADDAFORM"),
			                                                new B1EventFilterForm("BOY_85_CDPC"),
			                                                new B1EventFilterForm("BOY_85_CDPPF"),
			                                                new B1EventFilterForm("BOY_85_CVCFORM")
			                                            });

            // ComboSelect covers report, selection, log and print forms. A form with a combo box
            // whose handler listens for this event must appear here as well as in any other list
            // it uses.
            EventFilter.Add(B1EventTypes.ComboSelect, new B1EventFilterForm[]
			                                              {
			                                                  new B1EventFilterForm("BOY_85_REPORT_ACTION"),
			                                                  new B1EventFilterForm("BOY_85_REP_CONFIG"),
			                                                  new B1EventFilterForm("BOY_85_REP_SEL"),
			                                                  new B1EventFilterForm("BOY_85_SEL_ORD_ADM"),
			                                                  new B1EventFilterForm("BOY_85_DEL_LOG"),
			                                                  new B1EventFilterForm("BOY_85_ERR_LOG"),
			                                                  new B1EventFilterForm("BOY_85_CDPC"),
			                                                  new B1EventFilterForm("BOY_85_CDPRINT"),
			                                                  new B1EventFilterForm("BOY_85_SFPRINT")
			                                              });

            // FormDataLoad covers the four forms listed. BOY_85_REP_CONFIG and
            // BOY_85_REPORT_ACTION are the only two that also appear in every one of the
            // FormDataAdd, FormDataDelete and FormDataUpdate lists below.
            EventFilter.Add(B1EventTypes.FormDataLoad, new B1EventFilterForm[]
			                                               {
			                                                   new B1EventFilterForm("BOY_85_REPORT_ACTION"),
			                                                   new B1EventFilterForm("BOY_85_REP_CONFIG"),
			                                                   new B1EventFilterForm("BOY_85_SFPRINT"),
			                                                   new B1EventFilterForm("BOY_85_CDPC")
			                                               });

            // FormLoad lists "9999" twice, matching the two "9999" entries under ItemPressed, but
            // here neither entry carries items. "191", "60014" and "1470000152" are also here, so
            // their load events arrive alongside their item-specific ItemPressed entries.
            EventFilter.Add(B1EventTypes.FormLoad, new B1EventFilterForm[]
			                                           {
			                                               new B1EventFilterForm("191"),
			                                               new B1EventFilterForm("9999"),
			                                               new B1EventFilterForm("9999"),
			                                               new B1EventFilterForm("BOY_85_SFPRINT"),
			                                               new B1EventFilterForm("60014"),
			                                               new B1EventFilterForm("1470000152")
			                                           });

            // The static half of the FormDataAdd registration. "60020" appears only here. Further
            // form types for this same event type are added near the end of the method from the
            // configuration collection, so the FormDataAdd entry is built in two Add calls.
            EventFilter.Add(B1EventTypes.FormDataAdd, new B1EventFilterForm[]
			                                              {
			                                                  new B1EventFilterForm("BOY_85_REP_CONFIG"),
			                                                  new B1EventFilterForm("BOY_85_REPORT_ACTION"),
			                                                  new B1EventFilterForm("BOY_85_SFPRINT"),
			                                                  new B1EventFilterForm("BOY_85_CDPC"),
			                                                  new B1EventFilterForm("60020")
			                                              }
            );

            // Delete is requested only for the two forms whose records are added, updated and
            // loaded in the lists around it.
            EventFilter.Add(B1EventTypes.FormDataDelete, new B1EventFilterForm[]
			                                                 {
			                                                     new B1EventFilterForm("BOY_85_REP_CONFIG"),
			                                                     new B1EventFilterForm("BOY_85_REPORT_ACTION")
			                                                 }
            );

            // Update includes BOY_85_REP_DEF, which appears in no other list in this method. This
            // is distinct from BOY_85_REP_DEF_IE, which is listed under ItemPressed.
            EventFilter.Add(B1EventTypes.FormDataUpdate, new B1EventFilterForm[]
			                                                 {
			                                                     new B1EventFilterForm("BOY_85_REP_CONFIG"),
			                                                     new B1EventFilterForm("BOY_85_REPORT_ACTION"),
			                                                     new B1EventFilterForm("BOY_85_REP_DEF"),
			                                                     new B1EventFilterForm("BOY_85_SFPRINT"),
			                                                     new B1EventFilterForm("BOY_85_CDPC")
			                                                 }
            );

            // ChooseFromList covers six forms, among them BOY_85_ACCTBAL. That form otherwise
            // appears only under ItemPressed and FormClose.
            EventFilter.Add(B1EventTypes.ChooseFromList, new B1EventFilterForm[]
			                                                 {
			                                                     new B1EventFilterForm("BOY_85_REP_CONFIG"),
			                                                     new B1EventFilterForm("BOY_85_REP_SEL"),
			                                                     new B1EventFilterForm("BOY_85_ACCTBAL"),
			                                                     new B1EventFilterForm("BOY_85_DEL_LOG"),
			                                                     new B1EventFilterForm("BOY_85_ERR_LOG"),
			                                                     new B1EventFilterForm("BOY_85_SFPRINT")
			                                                 }
            );

            // Validate is requested for the report action, log and print forms listed, so field
            // checks on other forms are not covered by this entry.
            EventFilter.Add(B1EventTypes.Validate, new B1EventFilterForm[]
			                                       {
			                                           new B1EventFilterForm("BOY_85_REPORT_ACTION"),
			                                           new B1EventFilterForm("BOY_85_DEL_LOG"),
			                                           new B1EventFilterForm("BOY_85_ERR_LOG"),
			                                           new B1EventFilterForm("BOY_85_SFPRINT")
			                                       }
            );

            // GotFocus covers only the two forms listed.
            EventFilter.Add(B1EventTypes.GotFocus, new B1EventFilterForm[]
			                                       {
			                                           new B1EventFilterForm("BOY_85_REP_SEL"),
			                                           new B1EventFilterForm("BOY_85_REPORT_ACTION")
			                                       }
            );

            // KeyDown is requested only for BOY_85_REPORT_ACTION and BOY_85_CDPPF. Key handling
            // added to any other form needs an entry here too.
            EventFilter.Add(B1EventTypes.KeyDown, new B1EventFilterForm[]
			                                          {
			                                              new B1EventFilterForm("BOY_85_REPORT_ACTION"),
			                                              new B1EventFilterForm("BOY_85_CDPPF")
			                                          }
            );

            // MatrixLinkPressed covers seven forms, including BOY_41_IRFCD. That form otherwise
            // appears only under ItemPressed.
            EventFilter.Add(B1EventTypes.MatrixLinkPressed, new B1EventFilterForm[]
			                                                    {
			                                                        new B1EventFilterForm("BOY_85_REP_CONFIG"),
			                                                        new B1EventFilterForm("BOY_85_REPORT_ACTION"),
			                                                        new B1EventFilterForm("BOY_85_REP_SEL"),
			                                                        new B1EventFilterForm("BOY_85_DEL_LOG"),
			                                                        new B1EventFilterForm("BOY_85_ERR_LOG"),
			                                                        new B1EventFilterForm("BOY_85_CDPPF"),
			                                                        new B1EventFilterForm("BOY_41_IRFCD")
			                                                    }
            );

            // Click is separate from ItemPressed, and many of these forms appear in both lists. A
            // handler that reacts to clicks on one of these forms depends on that form being
            // listed under the Click event type specifically.
            EventFilter.Add(B1EventTypes.Click, new B1EventFilterForm[]
			                                        {
			                                            new B1EventFilterForm("BOY_85_REPORT_ACTION"),
			                                            new B1EventFilterForm("BOY_85_REP_CONFIG"),
			                                            new B1EventFilterForm("BOY_85_SEL_PRINTER"),
			                                            new B1EventFilterForm("BOY_85_SEL_ORD_ADM"),
			                                            new B1EventFilterForm("SBO_85_PROP"),
			                                            new B1EventFilterForm("BOY_85_CDPPF"),
			                                            new B1EventFilterForm("BOY_85_SELECTAC"),
			                                            new B1EventFilterForm("BOY_85_STMPMANAGER"),
			                                            new B1EventFilterForm("BOY_85_EXCHANGECONFIG"),
			                                            new B1EventFilterForm("BOY_85_ADDAFORM"),
			                                            new B1EventFilterForm("BOY_85_CDPC")
			                                        }
            );

            // Each of the three forms registered for DoubleClick is also in the Click list above.
            EventFilter.Add(B1EventTypes.DoubleClick, new B1EventFilterForm[]
			                                          {
			                                              new B1EventFilterForm("BOY_85_SEL_PRINTER"),
			                                              new B1EventFilterForm("BOY_85_SELECTAC"),
			                                              new B1EventFilterForm("BOY_85_ADDAFORM")
			                                          }
            );

            // The static half of the RightClick registration. It is mostly numeric form types,
            // plus BOY_85_REPORT_ACTION, BOY_85_CDPRINT and BOY_85_SFPRINT. A second Add for
            // RightClick follows with form types taken from custom report configurations, so which
            // forms get right-click events also depends on stored data when this method runs.
            EventFilter.Add(B1EventTypes.RightClick, new B1EventFilterForm[]
			                                         {
			                                             new B1EventFilterForm("134"),
			                                             new B1EventFilterForm("179"),
			                                             new B1EventFilterForm("140"),
			                                             new B1EventFilterForm("65300"),
			                                             new B1EventFilterForm("65308"),
			                                             new B1EventFilterForm("133"),
			                                             new B1EventFilterForm("60090"),
			                                             new B1EventFilterForm("139"),
			                                             new B1EventFilterForm("149"),
			                                             new B1EventFilterForm("60091"),
			                                             new B1EventFilterForm("180"),
			                                             new B1EventFilterForm("181"),
			                                             new B1EventFilterForm("65301"),
			                                             new B1EventFilterForm("65309"),
			                                             new B1EventFilterForm("143"),
			                                             new B1EventFilterForm("182"),
			                                             new B1EventFilterForm("141"),
			                                             new B1EventFilterForm("992"),
			                                             new B1EventFilterForm("540000988"),
			                                             new B1EventFilterForm("142"),
			                                             new B1EventFilterForm("60092"),
			                                             new B1EventFilterForm("191"),
			                                             new B1EventFilterForm("184"),
			                                             new B1EventFilterForm("320"),
			                                             new B1EventFilterForm("60150"),
			                                             new B1EventFilterForm("60110"),
			                                             new B1EventFilterForm("60126"),
			                                             new B1EventFilterForm("60120"),
			                                             new B1EventFilterForm("651"),
			                                             new B1EventFilterForm("170"),
			                                             new B1EventFilterForm("426"),
			                                             new B1EventFilterForm("BOY_85_REPORT_ACTION"),
			                                             new B1EventFilterForm("60014"),
			                                             new B1EventFilterForm("BOY_85_CDPRINT"),
			                                             new B1EventFilterForm("BOY_85_SFPRINT"),
			                                             new B1EventFilterForm("85"),
			                                             new B1EventFilterForm("940"),
			                                             new B1EventFilterForm("1250000940"),
			                                             new B1EventFilterForm("720"),
			                                             new B1EventFilterForm("721"),
			                                             new B1EventFilterForm("672"),
			                                             new B1EventFilterForm("65211")
			                                         }
            );

            // The list is read once per call to this method. Each configuration contributes its
            // Type.FormType as one form entry in a second RightClick Add. An empty list yields an
            // empty array, and that Add contributes no forms. Select needs a non-null list, so a
            // null return would throw here and the filter would not be returned.
            List<ReportConfiguration> customReportConfigurations = ReportConfigurationController.GetCustomReportConfigurations();

            // Adding the form types of the custom report configurations
            EventFilter.Add(B1EventTypes.RightClick, customReportConfigurations
                                                             .Select(x => new B1EventFilterForm(x.Type.FormType))
                                                             .ToArray());

            // Each value yielded by GetFormTypesUsedInCollection on the current configurations
            // becomes a form entry with no item IDs. The array is materialised with ToArray before
            // being handed to Add, so the query runs exactly once.
            B1EventFilterForm[] formsForResult = ReportConfigurationController
                .GetConfigurations()
                .GetFormTypesUsedInCollection()
                .Select(x => new B1EventFilterForm(x))
                .ToArray();

            // A second Add for FormDataAdd, merging these data-driven form types with the static
            // FormDataAdd list above. How repeated Add calls for one event type combine is decided
            // inside EventFilter.
            EventFilter.Add(B1EventTypes.FormDataAdd, formsForResult);

            // Returns the shared EventFilter rather than a copy. It is returned only after both
            // data-driven Add calls, so the result includes their entries.
            return EventFilter;
        }
    }
}
