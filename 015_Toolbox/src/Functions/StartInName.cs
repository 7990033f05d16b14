/*
 * Moves keyboard focus to a chosen field when certain forms open, after a record is added with "1"
 * in add mode, and after menus "1281", "1282" or "1287". Four separate config switches (Documents,
 * BusinessPartner, Items, Banking) decide which form groups take part. SetupEventFilter registers
 * load and "1"-press events for the enabled groups, and the two handlers map each form type to its
 * target item. Document forms use "54", except "320", which uses "11", and "60110", which uses
 * "79"; banking forms "170" and "426" use "32"; forms "134" and "150" use "7". Every path ends in
 * InitiateStartInName, which only calls Focus on that item.
 */
using System;
using SBO.QuariFen;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SAPbouiCOM;
using Toolbox.Model;

namespace Toolbox.Functions
{
    public class StartInName : IFunction, IFunctionItemEvent, IFunctionMenuEvent
    {
        public static StartInName Instance { get { return Lazy.Value; } }

        private StartInName() { }

        /// <summary>
        /// A single okEventFilterItem for item "1" is shared by every form filter built below.
        /// </summary>
        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            var okEventFilterItem = new B1EventFilterItem("1");

            if (config.Documents.UseStartInName)
            { 
                // "60110" is registered here for load but is not in the press list below; its
                // handler branch reacts only to load.
                eventFilter.Add(B1EventTypes.et_FORM_LOAD, new[]
                    {
                        new B1EventFilterForm("320"),
                        new B1EventFilterForm("60110"),
                        new B1EventFilterForm("149"),
                        new B1EventFilterForm("60091"),
                        new B1EventFilterForm("65300"),
                        new B1EventFilterForm("65308"),
                        new B1EventFilterForm("140"),
                        new B1EventFilterForm("139"),
                        new B1EventFilterForm("180"),
                        new B1EventFilterForm("179"),
                        new B1EventFilterForm("133"),
                        new B1EventFilterForm("60090"),
                        new B1EventFilterForm("60092"),
                        new B1EventFilterForm("65309"),
                        new B1EventFilterForm("65301"),
                        new B1EventFilterForm("141"),
                        new B1EventFilterForm("540000988"),
                        new B1EventFilterForm("142"),
                        new B1EventFilterForm("181"),
                        new B1EventFilterForm("182"),
                        new B1EventFilterForm("143")
                    });

                eventFilter.Add(B1EventTypes.et_ITEM_PRESSED, new[]
                    {
                        new B1EventFilterForm("320", new[] {okEventFilterItem}),
                        new B1EventFilterForm("149", new[] {okEventFilterItem}),
                        new B1EventFilterForm("60091", new[] {okEventFilterItem}),
                        new B1EventFilterForm("65300", new[] {okEventFilterItem}),
                        new B1EventFilterForm("65308", new[] {okEventFilterItem}),
                        new B1EventFilterForm("140", new[] {okEventFilterItem}),
                        new B1EventFilterForm("139", new[] {okEventFilterItem}),
                        new B1EventFilterForm("180", new[] {okEventFilterItem}),
                        new B1EventFilterForm("179", new[] {okEventFilterItem}),
                        new B1EventFilterForm("133", new[] {okEventFilterItem}),
                        new B1EventFilterForm("60090", new[] {okEventFilterItem}),
                        new B1EventFilterForm("60092", new[] {okEventFilterItem}),
                        new B1EventFilterForm("65309", new[] {okEventFilterItem}),
                        new B1EventFilterForm("65301", new[] {okEventFilterItem}),
                        new B1EventFilterForm("141", new[] {okEventFilterItem}),
                        new B1EventFilterForm("540000988", new[] {okEventFilterItem}),
                        new B1EventFilterForm("142", new[] {okEventFilterItem}),
                        new B1EventFilterForm("181", new[] {okEventFilterItem}),
                        new B1EventFilterForm("182", new[] {okEventFilterItem}),
                        new B1EventFilterForm("143", new[] {okEventFilterItem})
                    });
            }

            if (config.BusinessPartner.UseStartInName)
            {
                eventFilter.Add(B1EventTypes.et_FORM_LOAD, new[]
                    {
                        new B1EventFilterForm("134")
                    });


                eventFilter.Add(B1EventTypes.et_ITEM_PRESSED, new[]
                    {
                        new B1EventFilterForm("134", new[]
                        {
                            okEventFilterItem
                        })
                    });
            }

            if (config.Items.UseStartInDescription)
            {
                eventFilter.Add(B1EventTypes.et_FORM_LOAD, new[]
                    {
                        new B1EventFilterForm("150")
                    });


                eventFilter.Add(B1EventTypes.et_ITEM_PRESSED, new[]
                    {
                        new B1EventFilterForm("150", new[]
                            {
                                okEventFilterItem
                            })
                    });
            }

            if (config.Banking.UseStartInName)
            {
                eventFilter.Add(B1EventTypes.et_FORM_LOAD, new[]
                    {
                        new B1EventFilterForm("170"),
                        new B1EventFilterForm("426")
                    });
             
                eventFilter.Add(B1EventTypes.et_ITEM_PRESSED, new[]
                    {
                        new B1EventFilterForm("170", new[]
                            {
                                okEventFilterItem
                            }),

                        new B1EventFilterForm("426", new[]
                            {
                                okEventFilterItem
                            })
                    });
            }
        }

        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            // Each config block is checked on its own, and the form lists of the four blocks do
            // not overlap, so any form type is handled by at most one block.
            if (config.Documents.UseStartInName)
            {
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
                    case "60092":
                    case "65309":
                    case "65301":
                    case "141":
                    case "540000988":
                    case "142":
                    case "181":
                    case "182":
                    case "143":
                        if (pVal.IsFormLoading(EventState.After) || pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.After))
                        {
                            // Focus is skipped while
                            // OtherAddonInformation.IsSapInterCompanyAddonRunning() returns true.
                            // This check covers only these forms in the item handler; "320",
                            // "60110" and the menu path do not consult it.
                            if(!OtherAddonInformation.IsSapInterCompanyAddonRunning())
                                InitiateStartInName(eventForm, "54");
                        }
                        break;

                    case "320":
                        if (pVal.IsFormLoading(EventState.After) || pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.After))
                            InitiateStartInName(eventForm, "11");
                        break;

                    case "60110":
                        if (pVal.IsFormLoading(EventState.After))
                            InitiateStartInName(eventForm, "79");
                        break;
                }
            }

            if (config.Banking.UseStartInName)
            {
                switch (pVal.FormTypeEx)
                {
                    case "170":
                    case "426":
                        // Both branches target "32": after load, and after "1" is pressed in add
                        // mode.
                        if (pVal.IsFormLoading(EventState.After))
                            InitiateStartInName(eventForm, "32");
                        else if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.After))
                            InitiateStartInName(eventForm, "32");
                        break;
                }
            }

            if (config.Items.UseStartInDescription)
            {
                // In this handler, form "150" gets focus on "7" only after load; other moves come
                // from menu "1281".
                if (pVal.IsFormLoading(EventState.After) && pVal.FormTypeEx == "150")
                {
                    InitiateStartInName(eventForm, "7");
                }
            }

            // Form "134" gets focus on "7" only after load here; the press of "1" registered for
            // it in SetupEventFilter does not move focus.
            if (config.BusinessPartner.UseStartInName)
            {
                if (pVal.IsFormLoading(EventState.After) && pVal.FormTypeEx == "134")
                {
                    InitiateStartInName(eventForm, "7");
                }
            }
        }

        /// <summary>
        /// Handles menus "1282"/"1287" for banking and document forms and "1281" for forms "134"
        /// and "150", always on the after pass, with the same target items as HandleItemEvent. The
        /// form's TypeEx, not the menu, decides which item gets focus.
        /// </summary>
        public void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            switch (pVal.MenuUID)
            {
                case "1282":
                case "1287":

                    if (config.Banking.UseStartInName)
                    {
                        // Banking forms are handled first; for "170" or "426" execution then
                        // continues into the documents block, whose checks do not match them.
                        if (!pVal.BeforeAction && eventForm.TypeEx == "170")
                            InitiateStartInName(eventForm, "32");
                        else if (!pVal.BeforeAction && eventForm.TypeEx == "426")
                            InitiateStartInName(eventForm, "32");
                    }

                    if (config.Documents.UseStartInName)
                    {
                        if (!pVal.BeforeAction && eventForm.TypeEx == "320")
                        {
                            InitiateStartInName(eventForm, "11");
                            // The early returns end the method; nothing after them could match
                            // "320" or "60110" anyway.
                            return;
                        }

                        if (!pVal.BeforeAction && eventForm.TypeEx == "60110")
                        {
                            InitiateStartInName(eventForm, "79");
                            return;
                        }

                        // From here on, only the after pass continues.
                        if (pVal.BeforeAction)
                            return;

                        // Same form list as in HandleItemEvent, but without the intercompany
                        // add-on check.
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
                            case "60092":
                            case "65309":
                            case "65301":
                            case "141":
                            case "540000988":
                            case "142":
                            case "181":
                            case "182":
                            case "143":
                                InitiateStartInName(eventForm, "54");
                                break;
                        }
                    }
                    break;

                case "1281":

                    // Forms "134" and "150" both use item "7"; each block checks its own flag and
                    // form type, so at most one of them fires for a given form.
                    if (config.BusinessPartner.UseStartInName)
                    {
                        if (!pVal.BeforeAction && eventForm.TypeEx == "134")
                        {
                            InitiateStartInName(eventForm, "7");
                        }
                    }

                    if (config.Items.UseStartInDescription)
                    {
                        if (!pVal.BeforeAction && eventForm.TypeEx == "150")
                        {
                            InitiateStartInName(eventForm, "7");
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Only focuses the item nameItemUid on the given form; it neither reads nor changes any
        /// value.
        /// </summary>
        private void InitiateStartInName(B1Form eventForm, string nameItemUid)
        {
            eventForm.Items[nameItemUid].Focus();
        }

        /// <summary>
        /// Same lazy singleton pattern as the other function classes: the instance is created on
        /// first access to Instance and kept in this static field from then on.
        /// </summary>
        private static readonly Lazy<StartInName> Lazy = new Lazy<StartInName>(() => new StartInName());
    }
}
