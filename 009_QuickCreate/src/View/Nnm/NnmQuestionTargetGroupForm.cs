/*
 * Collects company search criteria for an import and starts a search with them. The menu handler
 * first checks that provider "3" is active, runs the BP uid cleanup when needed, and then opens
 * the form. DesignForm lays out ranges for employees, founding year, turnover and net result, the
 * region check boxes, the trade group, the zip codes and a hit count. OpenForm fills the trade
 * groups and sets 50 hits. In EventItem, a Search press is blocked before it acts unless some
 * criterion is set. After it acts, GetValue turns the fields into a QuestionTargetGroup and hands
 * it to NnmSearchResultForm together with the hit count. Zip codes are filled only through
 * NnmChooseZipcodeForm, and the region check boxes are turned into county codes by a caption
 * lookup.
 */
using SBO.QuariFen;
using QuickCreate.Control;
using QuickCreate.Control.NNM;
using SAPbouiCOM;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using System;
using System.Collections.Generic;
using System.Linq;
using QuickCreate.dk.nnerhverv.service;
using QuickCreate.LRF;

namespace QuickCreate.View.Nnm {
    public class NnmQuestionTargetGroupForm : SBO.QuariFen.ModuleFormAdapter {
        public const string FormType = "BOY_23_QTG";

        /// <summary>
        /// Records the form type on the base adapter; EventItem also compares incoming events with
        /// the same FormType.
        /// </summary>
        public NnmQuestionTargetGroupForm(AddonData addonData):base(addonData) {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// The trade-group values and the 50-hit default are set on every open rather than stored
        /// in the design, so a form loaded from saved XML still gets them. The default of 50 lies
        /// inside the 10 to 5000 range that EventItem enforces.
        /// </summary>
        void OpenForm() {
            var form = DesignForm();
            try {
                form.Freeze();
                var cb = form.ComboBoxes[ComboBoxes.TradeGroups];
                cb.SetValidValues(NnmValidValuesController.GetTradeCodeValidValues());
                cb.ExpandType = SAPbouiCOM.BoExpandType.et_DescriptionOnly;
                form.UserDatasources[UserDatasources.HitsPerPage].ValueAsInteger = 50;
            } finally {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Builds the whole layout only when no saved XML exists, then saves it; a change to the
        /// layout has no effect while a saved definition is still being loaded.
        /// </summary>
        B1Form DesignForm() {
            var form = B1Form.GetFromXml(FormType);
            if (form == null) {
                //SBO(QUICK_QUICK_FORM_CAPTION)***************************************************START
                //ENU=Quick Create BP Import
                //SBO(QUICK_QUICK_FORM_CAPTION)***************************************************SLUT
                form = new B1Form(Translation.QuickCreateBPImport, FormType, BoFormBorderStyle.fbs_Sizable, Form.Width, Form.Height);

                // The zip code list is long text (2000), so it can hold many codes; each region
                // flag and the registered-only flag is one character, bound to its check box
                // below.
                form.UserDatasources.Add(UserDatasources.ZipCode, BoDataType.dt_LONG_TEXT, 2000);
                form.UserDatasources.Add(UserDatasources.RegionHovedstaden, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserDatasources.RegionMidtjylland, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserDatasources.RegionNordjylland, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserDatasources.RegionSjaelland, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserDatasources.RegionSyddanmark, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserDatasources.RegOnly, BoDataType.dt_SHORT_TEXT, 1);
                // Employee, turnover and net result bounds are numeric, while the founded bounds
                // are 10-character text; GetValue reads them accordingly.
                form.UserDatasources.Add(UserDatasources.NoOfEmployeesFrom, BoDataType.dt_SHORT_NUMBER);
                form.UserDatasources.Add(UserDatasources.NoOfEmployeesTo, BoDataType.dt_SHORT_NUMBER);
                form.UserDatasources.Add(UserDatasources.FoundedFrom, BoDataType.dt_SHORT_TEXT, 10);
                form.UserDatasources.Add(UserDatasources.FoundedTo, BoDataType.dt_SHORT_TEXT, 10);
                form.UserDatasources.Add(UserDatasources.TurnOverFrom, BoDataType.dt_SHORT_NUMBER);
                form.UserDatasources.Add(UserDatasources.TurnOverTo, BoDataType.dt_SHORT_NUMBER);
                form.UserDatasources.Add(UserDatasources.NetResultFrom, BoDataType.dt_SHORT_NUMBER);
                form.UserDatasources.Add(UserDatasources.NetResultTo, BoDataType.dt_SHORT_NUMBER);
                // Hits per page is a long number; OpenForm seeds it, and validation checks it when
                // the field is left.
                form.UserDatasources.Add(UserDatasources.HitsPerPage, BoDataType.dt_LONG_NUMBER);

                //SBO(NNM_FORM_NUMBER_OF_EMPLOYEES)***************************************************START
                //ENU=No. of Employees
                //SBO(NNM_FORM_NUMBER_OF_EMPLOYEES)***************************************************SLUT
                var s1 = form.StaticTexts.Add(StaticTexts.NoOfEmplyees, "No. of Employees", 100);
                //SBO(NNM_FROM)***************************************************START
                //ENU=From
                //SBO(NNM_FROM)***************************************************SLUT
                var s2 = form.StaticTexts.Add(StaticTexts.From, "From");
                //SBO(NNM_TO)***************************************************START
                //ENU=To
                //SBO(NNM_TO)***************************************************SLUT
                var s3 = form.StaticTexts.Add(StaticTexts.To, "To");
                //SBO(NNM_FORM_FOUNDED)***************************************************START
                //ENU=Founded
                //SBO(NNM_FORM_FOUNDED)***************************************************SLUT
                var s4 = form.StaticTexts.Add(StaticTexts.Founded, "Founded", 100);
                //SBO(NNM_FORM_TURN_OVER)***************************************************START
                //ENU=Turn Over (in 1000)
                //SBO(NNM_FORM_TURN_OVER)***************************************************SLUT
                var s5 = form.StaticTexts.Add(StaticTexts.TurnOver, "Turn Over (in 1000)", 100);
                //SBO(NNM_FORM_NET_RESULT)***************************************************START
                //ENU=Net Result (in 1000)
                //SBO(NNM_FORM_NET_RESULT)***************************************************SLUT
                var s6 = form.StaticTexts.Add(StaticTexts.NetResult, "Net Result (in 1000)", 100);
                //SBO(NNM_FORM_COUNTY_CODES)***************************************************START
                //ENU=County Code
                //SBO(NNM_FORM_COUNTY_CODES)***************************************************SLUT
                var s8 = form.StaticTexts.Add(StaticTexts.CountyCodes, "County Code", 100);
                //SBO(NNM_FORM_ZIP_CODES)***************************************************START
                //ENU=Zip Code
                //SBO(NNM_FORM_ZIP_CODES)***************************************************SLUT
                var s9 = form.StaticTexts.Add(StaticTexts.ZipCodes, "Zip Code", 100);
                //SBO(NNM_FORM_TRADE_GROUP)***************************************************START
                //ENU=Trade Group
                //SBO(NNM_FORM_TRADE_GROUP)***************************************************SLUT
                var s10 = form.StaticTexts.Add(StaticTexts.TradeGroups, "Trade Group", 100);
                //SBO(NNM_FORM_HITS_PER_SEARCH)***************************************************START
                //ENU=Results (min 10)
                //SBO(NNM_FORM_HITS_PER_SEARCH)***************************************************SLUT
                var s11 = form.StaticTexts.Add(StaticTexts.HitsPerPage, "Results (min 10)", 100);

                var e1 = form.EditTexts.Add(EditTexts.NoOfEmployeesFrom, "from", UserDatasources.NoOfEmployeesFrom);
                var e2 = form.EditTexts.Add(EditTexts.NoOfEmployeesTo, "to", UserDatasources.NoOfEmployeesTo);
                var e3 = form.EditTexts.Add(EditTexts.FoundedFrom, "from", UserDatasources.FoundedFrom);
                var e4 = form.EditTexts.Add(EditTexts.FoundedTo, "to", UserDatasources.FoundedTo);
                var e5 = form.EditTexts.Add(EditTexts.TurnOverFrom, "from", UserDatasources.TurnOverFrom);
                var e6 = form.EditTexts.Add(EditTexts.TurnOverTo, "to", UserDatasources.TurnOverTo);
                var e7 = form.EditTexts.Add(EditTexts.NetResultFrom, "from", UserDatasources.NetResultFrom);
                var e8 = form.EditTexts.Add(EditTexts.NetResultTo, "to", UserDatasources.NetResultTo);
                // The zip area is disabled so the user cannot type in it; the chooser form fills
                // it using this item's UniqueID. Its width equals two "to" fields plus 2, so it
                // spans the same width as a from/to pair.
                var e9 = form.EditTexts.AddTextArea(EditTexts.ZipCodes, "No. of Employees", UserDatasources.ZipCode, 150, 75, true);
                e9.Width = e2.Width * 2 + 2;
                e9.Enabled = false;
                var e10 = form.EditTexts.Add(EditTexts.HitsPerPage, "Hits per search", UserDatasources.HitsPerPage);

                //SBO(NNM_FORM_ONLY_REGISTERED_COMPAINES)***************************************************START
                //ENU=Registered Companies only
                //SBO(NNM_FORM_ONLY_REGISTERED_COMPAINES)***************************************************SLUT
                var ck1 = form.CheckBoxes.Add(CheckBoxes.RegOnly, "Registered Companies only", UserDatasources.RegOnly);

                //SBO(NNM_FORM_HOVEDSTADEN)***************************************************START
                //ENU=Hovedstaden
                //SBO(NNM_FORM_HOVEDSTADEN)***************************************************SLUT
                var ck_hovedstaden = form.CheckBoxes.Add(CheckBoxes.RegionHovedstaden, "Hovedstaden", UserDatasources.RegionHovedstaden);
                //SBO(NNM_FORM_MIDTJYLLAND)***************************************************START
                //ENU=Midtjylland
                //SBO(NNM_FORM_MIDTJYLLAND)***************************************************SLUT
                var ck_midt_jyland = form.CheckBoxes.Add(CheckBoxes.RegionMidtjylland, "Midtjylland", UserDatasources.RegionMidtjylland);
                //SBO(NNM_FORM_NORDJYLLAND)***************************************************START
                //ENU=Nordjylland
                //SBO(NNM_FORM_NORDJYLLAND)***************************************************SLUT
                var ck_nord_jylland = form.CheckBoxes.Add(CheckBoxes.RegionNordjylland, "Nordjylland", UserDatasources.RegionNordjylland);
                //SBO(NNM_FORM_SJÆLLAND)***************************************************START
                //ENU=Sjælland
                //SBO(NNM_FORM_SJÆLLAND)***************************************************SLUT
                var ck_sjael_land = form.CheckBoxes.Add(CheckBoxes.RegionSjaelland, "Sjælland", UserDatasources.RegionSjaelland);
                //SBO(NNM_FORM_SYDDNAMARK)***************************************************START
                //ENU=Syddanmark
                //SBO(NNM_FORM_SYDDNAMARK)***************************************************SLUT
                var ck_syd_dk = form.CheckBoxes.Add(CheckBoxes.RegionSyddanmark, "Syddanmark", UserDatasources.RegionSyddanmark);

                // Gets the same two-field width as the zip area, so both line up under the range
                // block.
                var cb = form.ComboBoxes.Add(ComboBoxes.TradeGroups, true, e2.Width * 2 + 2);

                // The frame is 280 wide and four edit heights plus 15 high, enough to enclose the
                // four range rows.
                var r1 = form.Rectangles.Add(Border.Rectangle, 280, (e2.Height * 4) + 15);

                //SBO(NNM_FORM_SEARCH)***************************************************START
                //ENU=Search
                //SBO(NNM_FORM_SEARCH)***************************************************SLUT
                var b1 = form.Buttons.Add(Buttons.SearchButton, "Search");
                //SBO(NNM_FORM_ADD_ZIPCODE)***************************************************START
                //ENU=Add
                //SBO(NNM_FORM_ADD_ZIPCODE)***************************************************SLUT
                var b2 = form.Buttons.Add(Buttons.AddZipButton, "Add");
                form.Buttons.AddCancel();

                // Centres the frame horizontally: a client width of 290 would give (290 - 280) / 2
                // = 5.
                r1.Move((form.ClientWidth - r1.Width) / 2, 15);
                // s1 is moved first because it is the anchor for the range block that PlaceItems
                // lays out next.
                s1.Move(5, 20);
                ck1.Width = 200;

                // Items are passed in label, from, to order for employees, founded, turnover and
                // net result, so each label sits in the row with its two fields.
                form.PlaceItems(3, false, 2, 2, s1, e1, e2,
                    s4, e3, e4,
                    s5, e5, e6,
                    s6, e7, e8
                );

                // Every Place call below positions an item relative to one placed earlier, so
                // changing the order moves items relative to stale positions.
                ck1.PlaceBelow(r1, 5);
                // The From and To headings are placed above the first row's fields only after
                // PlaceItems has fixed those fields.
                s2.PlaceAboveEx(e1, 5);
                s3.PlaceAboveEx(e2, 5);
                s10.PlaceBelow(ck1, 5);
                cb.PlaceRightTo(s10, 2);
                s8.PlaceBelow(s10, 5);
                ck_nord_jylland.PlaceRightTo(s8, 2);
                // The region check boxes flow from Nordjylland, which was placed right of the
                // County Code label just above.
                form.PlaceItems(2, false, 2, 2, ck_nord_jylland, ck_midt_jyland, ck_syd_dk, ck_hovedstaden, ck_sjael_land);
                // The 40-pixel gap below the county label leaves room for the rows of region check
                // boxes.
                s9.PlaceBelow(s8, 40);
                e9.PlaceRightTo(s9, 2);
                // Puts Search to the left of item "2", the standard Cancel id in SAP Business One
                // forms, added just above by AddCancel.
                b1.PlaceLeftTo("2");
                b2.PlaceBelow(e9);

                // Hits per search goes last, 45 below the Add button, to clear the zip area above
                // it.
                s11.PlaceBelow(b2, 45);
                form.PlaceItems(2, true, 2, 2, s11, e10);
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// The base handler runs first; after it, events of other form types are ignored.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm) {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx != FormType) return;

            // Double-clicking the zip area and pressing Add both open the chooser with the zip
            // field id and this form's id; the double-click returns at once.
            if (pVal.IsDoubleClick(EditTexts.ZipCodes)) {
                NnmChooseZipcodeForm.OpenForm(eventForm.EditTexts[EditTexts.ZipCodes].UniqueID, eventForm.UniqueID);
                return;
            }

            // Setting BubbleEvent to false in the before phase cancels the press, so the after
            // branch does not run and no search starts.
            if (pVal.IsItemPressed(Buttons.SearchButton, SBO.UI.Events.EventState.ef_BEFORE)) {
                if (!ValidateQuestionGroup(eventForm)) {
                    SBO.UI.Notification.StatusbarError("You must choose at least one seach option");
                    pVal.BubbleEvent = false;
                    return;
                }
            } else if (pVal.IsItemPressed(Buttons.SearchButton, SBO.UI.Events.EventState.ef_AFTER)) {
                QuestionTargetGroup qtg = GetValue(eventForm);
                // Reads the count from the user datasource, whose value has passed the 10 to 5000
                // check below.
                int results = eventForm.UserDatasources[UserDatasources.HitsPerPage].ValueAsInteger;
                NnmSearchResultForm.OpenForm(qtg, results);
            } else if (pVal.IsItemPressed(Buttons.AddZipButton, SBO.UI.Events.EventState.ef_AFTER)) {
                NnmChooseZipcodeForm.OpenForm(eventForm.EditTexts[EditTexts.ZipCodes].UniqueID, eventForm.UniqueID);
            } else if (pVal.IsValidate(EditTexts.HitsPerPage)) {
                var results = eventForm.EditTexts[EditTexts.HitsPerPage].ValueAsInteger;
                if (results > 5000) {
                    pVal.BubbleEvent = false;
                    //SBO(NNM_NO_OF_RESULTS_MORE_THAN_5000)***************************************************START
                    //ENU=No. of results must be less than 5000
                    //SBO(NNM_NO_OF_RESULTS_MORE_THAN_5000)***************************************************SLUT
                    SBO.UI.Notification.StatusbarError("No. of results must be less than 5000");
                } else if (results < 10) {
                    pVal.BubbleEvent = false;
                    //SBO(NNM_NO_OF_RESULTS_MORE_THAN_10)***************************************************START
                    //ENU=No. of results must be min 10
                    //SBO(NNM_NO_OF_RESULTS_MORE_THAN_10)***************************************************SLUT
                    SBO.UI.Notification.StatusbarError("No. of results must be min 10");
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any criterion is set. The range fields count only when not zero,
        /// so an entered 0 counts as empty. After them come any checked region, a selected trade
        /// group, or non-empty zip codes.
        /// </summary>
        bool ValidateQuestionGroup(B1Form eventForm) {
            if (eventForm.EditTexts[EditTexts.NoOfEmployeesFrom].ValueAsInteger != 0) return true;
            if (eventForm.EditTexts[EditTexts.NoOfEmployeesTo].ValueAsInteger != 0) return true;
            if (eventForm.EditTexts[EditTexts.FoundedFrom].ValueAsInteger != 0) return true;
            if (eventForm.EditTexts[EditTexts.FoundedTo].ValueAsInteger != 0) return true;
            if (eventForm.EditTexts[EditTexts.TurnOverFrom].ValueAsInteger != 0) return true;
            if (eventForm.EditTexts[EditTexts.TurnOverTo].ValueAsInteger != 0) return true;
            if (eventForm.EditTexts[EditTexts.NetResultFrom].ValueAsInteger != 0) return true;
            if (eventForm.EditTexts[EditTexts.NetResultTo].ValueAsInteger != 0) return true;

            var list = new List<int>();
            GetCountyCodes(eventForm.CheckBoxes[CheckBoxes.RegionHovedstaden], list);
            GetCountyCodes(eventForm.CheckBoxes[CheckBoxes.RegionMidtjylland], list);
            GetCountyCodes(eventForm.CheckBoxes[CheckBoxes.RegionNordjylland], list);
            GetCountyCodes(eventForm.CheckBoxes[CheckBoxes.RegionSjaelland], list);
            GetCountyCodes(eventForm.CheckBoxes[CheckBoxes.RegionSyddanmark], list);

            // Builds the same county string that GetValue sends, so the check matches what the
            // search would receive.
            var counyCodes = TrimCounty(list);
            if (!String.IsNullOrEmpty(counyCodes)) return true;
            if (!String.IsNullOrEmpty(eventForm.ComboBoxes[ComboBoxes.TradeGroups].SelectedValue)) return true;
            if (!String.IsNullOrEmpty(eventForm.EditTexts[EditTexts.ZipCodes].ValueAsString ?? "")) return true;
            return false;
        }

        /// <summary>
        /// Acts only after the menu action completes. When provider key "3" is missing, the form
        /// does not open at all.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm) {
            base.EventMenu(pVal, eventForm);

            if (pVal.MenuUID == "BOY_23_B1BPIMP" && !pVal.BeforeAction) {
                var providers = ProviderController.GetActiveProviders();
                if (!providers.ContainsKey("3")) {
                    //SBO(NNM_CONFIG_NOT_ACTIVE)***************************************************START
                    //ENU=Nnm configuration is not active, so can't use the importer
                    //SBO(NNM_CONFIG_NOT_ACTIVE)***************************************************SLUT
                    Notification.StatusbarError("Nnm configuration is not active, so can't use the importer");
                    return;
                }

                // The cleanup runs before the form opens, so it is finished before any search from
                // this form.
                if (BpUidController.IsCleanupNeeded())
                    BpUidController.PerformCleanup();

                OpenForm();
            }
        }

        /// <summary>
        /// Copies each field into the search object. Founded values stay text, and a null becomes
        /// "". The trade group is assigned only when one is selected, so otherwise the object keeps
        /// its default.
        /// </summary>
        QuestionTargetGroup GetValue(B1Form eventForm) {
            var qtg = new QuestionTargetGroup();
            qtg.noOfEmployeesFrom = eventForm.EditTexts[EditTexts.NoOfEmployeesFrom].ValueAsInteger;
            qtg.noOfEmployeesTo = eventForm.EditTexts[EditTexts.NoOfEmployeesTo].ValueAsInteger;
            qtg.foundedFrom = eventForm.EditTexts[EditTexts.FoundedFrom].ValueAsString ?? "";
            qtg.foundedTo = eventForm.EditTexts[EditTexts.FoundedTo].ValueAsString ?? "";
            qtg.turnoverFrom = eventForm.EditTexts[EditTexts.TurnOverFrom].ValueAsInteger;
            qtg.turnoverTo = eventForm.EditTexts[EditTexts.TurnOverTo].ValueAsInteger;
            qtg.netResultFrom = eventForm.EditTexts[EditTexts.NetResultFrom].ValueAsInteger;
            qtg.netResultTo = eventForm.EditTexts[EditTexts.NetResultTo].ValueAsInteger;
            qtg.registredCompaniesOnly = eventForm.CheckBoxes[CheckBoxes.RegOnly].GetDataSourceValueAsBoolean();

            var list = new List<int>();
            GetCountyCodes(eventForm.CheckBoxes[CheckBoxes.RegionHovedstaden], list);
            GetCountyCodes(eventForm.CheckBoxes[CheckBoxes.RegionMidtjylland], list);
            GetCountyCodes(eventForm.CheckBoxes[CheckBoxes.RegionNordjylland], list);
            GetCountyCodes(eventForm.CheckBoxes[CheckBoxes.RegionSjaelland], list);
            GetCountyCodes(eventForm.CheckBoxes[CheckBoxes.RegionSyddanmark], list);

            var counyCodes = TrimCounty(list);

            qtg.countyCodes = counyCodes;
            var tradeGroup = eventForm.ComboBoxes[ComboBoxes.TradeGroups].SelectedValue;
            if (!String.IsNullOrEmpty(tradeGroup))
                qtg.tradeGroup = tradeGroup;
            qtg.zipCodes = eventForm.EditTexts[EditTexts.ZipCodes].ValueAsString ?? "";
            return qtg;
        }

        /// <summary>
        /// Joins the codes with ", " and trims the tail: [1, 3] becomes "1, 3, " and then "1, 3".
        /// An empty list gives "".
        /// </summary>
        private string TrimCounty(List<int> codes) {
            return codes.Aggregate(string.Empty, (x, y) => x + y + ", ").TrimEnd(' ', ',');
        }

        /// <summary>
        /// A checked box adds the value whose key is "Region " plus its caption: "Midtjylland"
        /// looks up "Region Midtjylland". First throws when no key matches, so the captions must
        /// stay in step with the county valid values.
        /// </summary>
        void GetCountyCodes(B1CheckBox checkbox, List<int> codes) {
            if (checkbox.GetDataSourceValueAsBoolean())
                codes.Add(NnmValidValuesController.GetCountyCodeValidValues().First(x => x.Key == "Region " + checkbox.Caption).Value);
        }

        /// <summary>
        /// Points the help request at the "QuickCreate" topic after the base handler has run.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e) {
            base.ShowHelp(eventForm, e);
            e.TopicId = "QuickCreate";
        }

        struct Border {
            public const string Rectangle = "BOY_R1";
        }

        /// <summary>
        /// Search has its own id; both Add and a double-click on the zip area open the same
        /// chooser.
        /// </summary>
        struct Buttons {
            public const string SearchButton = "BOY_B1";
            public const string AddZipButton = "BOY_B2";
        }

        /// <summary>
        /// Each region check box is bound to the user datasource of the same region in DesignForm.
        /// </summary>
        struct CheckBoxes {
            public const string RegOnly = "BOY_CK1";
            public const string RegionNordjylland = "BOY_CK2";
            public const string RegionMidtjylland = "BOY_CK3";
            public const string RegionSyddanmark = "BOY_CK4";
            public const string RegionSjaelland = "BOY_CK5";
            public const string RegionHovedstaden = "BOY_CK6";
        }

        struct ComboBoxes {
            public const string TradeGroups = "BOY_CB2";
        }

        struct EditTexts {
            public const string NoOfEmployeesFrom = "BOY_E1";
            public const string NoOfEmployeesTo = "BOY_E2";
            public const string FoundedFrom = "BOY_E3";
            public const string FoundedTo = "BOY_E4";
            public const string TurnOverFrom = "BOY_E5";
            public const string TurnOverTo = "BOY_E6";
            public const string NetResultFrom = "BOY_E7";
            public const string NetResultTo = "BOY_E8";
            public const string ZipCodes = "BOY_E9";
            public const string HitsPerPage = "BOY_E10";
        }

        /// <summary>
        /// Initial size passed to the form constructor; the frame is centred within the resulting
        /// client width.
        /// </summary>
        struct Form {
            public const int Width = 300;
            public const int Height = 375;
        }

        struct StaticTexts {
            public const string NoOfEmplyees = "BOY_S1";
            public const string From = "BOY_S2";
            public const string To = "BOY_S3";
            public const string Founded = "BOY_S4";
            public const string TurnOver = "BOY_S5";
            public const string NetResult = "BOY_S6";
            public const string CountyCodes = "BOY_S8";
            public const string ZipCodes = "BOY_S9";
            public const string TradeGroups = "BOY_S10";
            public const string HitsPerPage = "BOY_S11";
        }

        /// <summary>
        /// Data sources behind the input fields; EventItem reads hits per page from BOY_UD16, and
        /// the check boxes read their state through these.
        /// </summary>
        struct UserDatasources {
            public const string ZipCode = "BOY_UD1";
            public const string RegionNordjylland = "BOY_UD2";
            public const string RegionMidtjylland = "BOY_UD3";
            public const string RegionSyddanmark = "BOY_UD4";
            public const string RegionSjaelland = "BOY_UD5";
            public const string RegionHovedstaden = "BOY_UD6";
            public const string RegOnly = "BOY_UD7";
            public const string NoOfEmployeesFrom = "BOY_UD8";
            public const string NoOfEmployeesTo = "BOY_UD9";
            public const string FoundedFrom = "BOY_UD10";
            public const string FoundedTo = "BOY_UD11";
            public const string TurnOverFrom = "BOY_UD12";
            public const string TurnOverTo = "BOY_UD13";
            public const string NetResultFrom = "BOY_UD14";
            public const string NetResultTo = "BOY_UD15";
            public const string HitsPerPage = "BOY_UD16";
        }
    }
}
