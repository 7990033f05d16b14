/*
 * Builds and drives a three-tab help and troubleshooting window inside the SAP Business One
 * client. DesignForm first asks for a saved XML layout for FormType and only builds the controls
 * in code when none comes back, then saves the result; OpenForm shows that form and clicks the
 * folder tab for the requested pane. EventMenu opens the window from its menu entry, and EventItem
 * sends each button press to one of the three controller fields, a notification prompt or another
 * form. The item IDs in the nested structs are the only link between the design code and the event
 * code, so both sides must use the same constants.
 */
using System.Drawing;
using System.Text;
using Config.Controller;
using Config.LRF;
using SBO;
using SBO.QuariFen;
using SAPbouiCOM;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.UI;
using SBO.UI.Events;

namespace Config.View
{
    /// <summary>
    /// Module form adapter for this window: the base class passes in menu, item and help events,
    /// and the static members create and open the form itself.
    /// </summary>
    public class HelpAndTroubleshootingForm : ModuleFormAdapter
    {
        /// <summary>
        /// The three controllers are created once per adapter instance in the constructor and
        /// reused for every button press the adapter handles.
        /// </summary>
        private readonly UrlLaunchController _urlLaunchController;
        private readonly ResetXmlController _resetXmlController;
        private readonly HelpController _helpController;

        /// <summary>
        /// Passed to GetFromXml and given to new forms, and checked in EventItem so that item
        /// events from other form types are ignored after the base handler has run.
        /// </summary>
        public const string FormType = "BOY_B1UP_HANDT";

        /// <summary>
        /// Compared with the menu UID in EventMenu; any other menu event is left to the base
        /// handler.
        /// </summary>
        private const string MenuUid = "BOY_B1UP_HELP_AND_TROUB";

        public HelpAndTroubleshootingForm(AddonData addonData) : base(addonData)
        {
            _urlLaunchController = new UrlLaunchController();
            _resetXmlController = new ResetXmlController();
            _helpController = new HelpController();
            
            // Records on the base adapter which form type this adapter is defined for.
            DefinedFormType = FormType;
        }

        #region Event Handling

        /// <summary>
        /// The base handler always runs first. The branches form a single else-if chain, so one
        /// event triggers at most one action. The tab IDs are built as "BOY_F1_" plus the pane
        /// number, e.g. Panelevel.Help = 2 gives "BOY_F1_2", which is the same ID that OpenForm
        /// builds from Folder.Prefix, "_" and the pane.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed("BOY_F1_" + Panelevel.Troubleshoot))
                {
                    // Setting PaneLevel switches the form to the items that were added to that
                    // pane in DesignForm.
                    eventForm.PaneLevel = Panelevel.Troubleshoot;
                }
                else if (pVal.IsItemPressed("BOY_F1_" + Panelevel.Help))
                {
                    eventForm.PaneLevel = Panelevel.Help;
                }
                else if (pVal.IsItemPressed("BOY_F1_" + Panelevel.Feedback))
                {
                    eventForm.PaneLevel = Panelevel.Feedback;
                }
                else if (pVal.IsItemPressed(Button.Forum))
                {
                    _urlLaunchController.LaunchForum();
                }
                else if (pVal.IsItemPressed(Button.ResetXml))
                {
                    // The reset runs only after the user confirms the prompt. The success message
                    // comes after ResetXml returns, so it does not appear if ResetXml throws.
                    if (Notification.Prompt(Translation.ResetXmlConfirm))
                    {
                        _resetXmlController.ResetXml();
                        Notification.MessageBox(Translation.XmlHasBeenReset);
                    }
                }
                else if (pVal.IsItemPressed(Button.OnlineSupport))
                {
                    _urlLaunchController.LaunchOnlineSupport();
                }
                else if (pVal.IsItemPressed(Button.OnlineSupportContactPartner))
                {
                    // This action may open the partner information form instead of a mail, see
                    // ContactPartnerByEmail.
                    ContactPartnerByEmail();
                }
                else if (pVal.IsItemPressed(Button.Feedback))
                {
                    _urlLaunchController.LaunchSuggestAFeature();
                }
                else if (pVal.IsItemPressed(Button.FeedbackUip))
                {
                    FeedbackForm.OpenForm();
                }
                else if (pVal.IsItemPressed(Button.ProductWebsite))
                {
                    _urlLaunchController.LaunchProductWebsite();
                }
                else if (pVal.IsItemPressed(Button.PrintableManual))
                {
                    _urlLaunchController.LaunchPrintableManual();
                }
                else if (pVal.IsItemPressed(Button.ElectronicManual))
                {
                    // Only HelpNotFoundException is turned into a message box; any other exception
                    // from LaunchHelp leaves this handler.
                    try
                    {
                        _helpController.LaunchHelp();
                    }
                    catch (HelpNotFoundException exception)
                    {
                        Notification.MessageBox(exception.Message);
                    }
                    
                }
                else if (pVal.IsItemPressed(Button.ELearning))
                {
                    _urlLaunchController.LaunchELearning();
                }
                else if (pVal.IsItemPressed(Button.FrequentlyAskedQuestions))
                {
                    _urlLaunchController.LaunchFaq();
                }
                else if (pVal.IsItemPressed(Button.YouTubeChannel))
                {
                    _urlLaunchController.LaunchYouTubeChannel();
                }
            }
        }

        /// <summary>
        /// Opens the user's default mail handler with a mailto URI addressed to the stored partner
        /// email. If no email is stored and the user accepts the prompt, the partner information
        /// form opens and the method returns without a mail. If the user declines, the method
        /// carries on and the mailto URI gets an empty recipient. The body holds version details
        /// for the add-on, the SAP client and the database type, followed by a placeholder line for
        /// the question.
        /// </summary>
        private static void ContactPartnerByEmail()
        {
            var email = PartnerInformationController.GetPartnerInformation().Email;
            if (string.IsNullOrEmpty(email))
            {
                if( Notification.Prompt(SboTranslation.NoPartnerInformationEnteredDoYouWishToProvideIt)){
                    PartnerInformationForm.OpenForm();
                    return;
                }
            }
            var body = new StringBuilder();
            // %0A is the percent-encoded line feed, so each header line shows on its own line in
            // the mail body once the mailto URI is decoded.
            body.Append(@"----------------------------------------------%0A");
            // The add-on version is read from the static Addon.AddonData, not from the addonData
            // passed to the constructor, because this method is static.
            body.AppendFormat(@"- B1UP Version: {0}%0A", Addon.AddonData.AddOnVersion);
            body.AppendFormat(@"- SAP Version: {0} ({1})%0A", SBO.Enviroment.SboVersion.Major, SBO.Enviroment.SboVersion.Raw);
            body.AppendFormat(@"- SQL Version: {0}%0A", Addon.CurrentDatabaseType);
            body.Append(@"----------------------------------------------%0A%0A");
            body.Append("<Insert your qestion here. Provide screenshots and steps to reproduce>");
            // Both subject and body have "&" replaced by "and", because a raw "&" would end the
            // subject or body parameter of the mailto query string and cut off the rest of the
            // text.
            System.Diagnostics.Process.Start(string.Format("mailto:{0}?subject={1}&body={2}",
                                                           email,
                                                           "Question about B1 Usability Package: <Insert Question Here>".Replace("&", "and"),
                                                           body.Replace("&", "and")));
        }

        /// <summary>
        /// Reacts only after the menu action (BeforeAction false) and always opens on the
        /// Troubleshoot pane, whatever pane was shown last.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            var uid = pVal.MenuUID;
            if (uid == MenuUid &&
                !pVal.BeforeAction)
            {
                OpenForm(Panelevel.Troubleshoot);
            }
        }
        #endregion

        /// <summary>
        /// Gets the form from DesignForm and clicks the folder for paneLevel, e.g. the default 1
        /// selects "BOY_F1_1". The click runs inside the using block on form.Freeze(), so the
        /// freeze is disposed after the tab switch even if Click throws. The method is internal and
        /// the pane has a default, so callers elsewhere in the assembly can open the window on any
        /// of the three panes.
        /// </summary>
        internal static void OpenForm(int paneLevel = Panelevel.Troubleshoot)
        {
            var form = DesignForm();
            using (form.Freeze())
            {
                form.Folders[string.Concat(Folder.Prefix, "_", paneLevel)].Click();
            }
        }

        /// <summary>
        /// Returns the form loaded from saved XML when GetFromXml finds one. Otherwise it builds
        /// every control in code and saves the layout with SaveToXML. Changes to the layout code
        /// below therefore only show once no saved XML is found for FormType.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                // Fixed 690 by 500 form with no title bar. The caption is put together from three
                // translated strings.
                form = new B1Form(SboTranslation.Help + " " + Translation.And + " " + Translation.Troubleshooting, FormType, BoFormBorderStyle.fbs_FixedNoTitle, 690, 500);

                // Maps each pane number to its tab caption. AddRangeEx uses the numbers as folder
                // ID suffixes under Folder.Prefix, so these keys must match the Panelevel
                // constants that EventItem and OpenForm use.
                var panelLevels = new System.Collections.Generic.Dictionary<int, string>
                    {
                        {Panelevel.Troubleshoot, Translation.Troubleshooting},
                        {Panelevel.Help, SboTranslation.Help},
                        {Panelevel.Feedback, Translation.Feedback}
                    };
                
                // The folder strip is 660 wide from left 10, leaving room inside the 690-wide form;
                // its frame ends above the bottom-right button.
                form.Folders.AddRangeEx(Folder.Prefix, panelLevels, 660, 430, 10, 5);

                //Troubleshoot
                var resetXmlStatic = form.StaticTexts.AddToPane(Panelevel.Troubleshoot, StaticText.ResetXmlTitle, Translation.ResetXml, 250);
                // Section titles are 250 wide and bold. Body lines are 475 wide so the button
                // placed to their right still fits inside the 660-wide folder frame.
                resetXmlStatic.TextStyle = BoTextStyle.ts_BOLD;
                // Each static text holds one line, so longer paragraphs are split by hand over
                // several items. Each one needs its own ID in StaticText.
                var resetXmlText1 = form.StaticTexts.AddToPane(Panelevel.Troubleshoot, StaticText.ResetXmlText1, "This option that allows you to reset all B1UP window layouts. This can be helpful if you have had a bad", 475);
                var resetXmlText2 = form.StaticTexts.AddToPane(Panelevel.Troubleshoot, StaticText.ResetXmlText2, "upgrade of the add-on, and if one or more windows fail when loading. It might also be needed if you", 475);
                var resetXmlText3 = form.StaticTexts.AddToPane(Panelevel.Troubleshoot, StaticText.ResetXmlText3, "have run the B1UP on a too low resolution and caused incorrect display of a window.", 475);
                var resetXmlText4 = form.StaticTexts.AddToPane(Panelevel.Troubleshoot, StaticText.ResetXmlText4, "Please note that this is a per client option, so each user should do it if needed.", 475);

                
                var onlineSupportStatic = form.StaticTexts.AddToPane(Panelevel.Troubleshoot, StaticText.OnlineSupportTitle, Translation.OnlineSupport, 250);
                onlineSupportStatic.TextStyle = BoTextStyle.ts_BOLD;
                var onlineSupportText2 = form.StaticTexts.AddToPane(Panelevel.Troubleshoot, StaticText.OnlineSupportText1, "If you have an issue the B1UP you can check out our troubleshooting pages on our support portal", 475);
                var onlineSupportText3 = form.StaticTexts.AddToPane(Panelevel.Troubleshoot, StaticText.OnlineSupportText2, "Click the button to go there", 475);
                var onlineSupportText4 = form.StaticTexts.AddToPane(Panelevel.Troubleshoot, StaticText.OnlineSupportText3, "NB: Please note that End users need to contact their SAP partner with questions instead of contacting", 475);
                var onlineSupportText5 = form.StaticTexts.AddToPane(Panelevel.Troubleshoot, StaticText.OnlineSupportText4, "Elderix IT directly.", 475);

                // The two note lines are shown in maroon to set them apart from the plain
                // description above them.
                onlineSupportText4.ForeColorEx = Color.Maroon;
                onlineSupportText5.ForeColorEx = Color.Maroon;

                var askInForum = form.StaticTexts.AddToPane(Panelevel.Troubleshoot, StaticText.AskInForumTitle, Translation.Forum, 250);
                askInForum.TextStyle = BoTextStyle.ts_BOLD;
                var forumText1 = form.StaticTexts.AddToPane(Panelevel.Troubleshoot, StaticText.ForumText1, "Click on the button to the right to visit the forum and share knowledge and experience about", 475);
                var forumText2 = form.StaticTexts.AddToPane(Panelevel.Troubleshoot, StaticText.ForumText2, "our solutions and SAP Business One related topics with us and all our partners.", 475);
                var forumText3 = form.StaticTexts.AddToPane(Panelevel.Troubleshoot, StaticText.ForumText3, "NB: To post a issue you must login.", 475);
                forumText3.ForeColorEx = Color.Maroon;

                //feedback 
                var feedback = form.StaticTexts.AddToPane(Panelevel.Feedback, StaticText.FeedbackTitle, Translation.Feedback, 250);
                feedback.TextStyle = BoTextStyle.ts_BOLD;
                var feedbackText1 = form.StaticTexts.AddToPane(Panelevel.Feedback, StaticText.FeedbackText1, "Your feedback is important to us, as we strive to improve our service, products and overall", 475);
                var feedbackText2 = form.StaticTexts.AddToPane(Panelevel.Feedback, StaticText.FeedbackText2, "customer experience. You can help make the product better in two ways:", 475);
                var feedbackText3 = form.StaticTexts.AddToPane(Panelevel.Feedback, StaticText.FeedbackText3, "  1 - Suggest a feature on our support page.", 475);
                var feedbackText4 = form.StaticTexts.AddToPane(Panelevel.Feedback, StaticText.FeedbackText4, "  2 - Participate in the Usability Improvement Program (UIP)", 475);

                //manual 
                var manualStatic = form.StaticTexts.AddToPane(Panelevel.Help, StaticText.ElectronicManualTitle, Translation.ElectronicManual, 250);
                manualStatic.TextStyle = BoTextStyle.ts_BOLD;
                var manualText1 = form.StaticTexts.AddToPane(Panelevel.Help, StaticText.ElectronicManualText1, "The main manual of B1 Usability Package that explain all the features", 475);
                var manualText2 = form.StaticTexts.AddToPane(Panelevel.Help, StaticText.ElectronicManualText2, "Tip: You can also access the manual from any B1UP window by pressing the F1 button", 475);
                manualText2.ForeColorEx = Color.Maroon;

                var printableManualStatic = form.StaticTexts.AddToPane(Panelevel.Help, StaticText.PrintableManualTitle, Translation.PrintableManual, 250);
                printableManualStatic.TextStyle = BoTextStyle.ts_BOLD;
                var printableManualText1 = form.StaticTexts.AddToPane(Panelevel.Help, StaticText.PrintableManualText1, "The above manual as a printable PDF", 475);
                var printableManualText2 = form.StaticTexts.AddToPane(Panelevel.Help, StaticText.PrintableManualText2, "Tip: Remember to think about the enviroment before you print it :-)", 475);
                // This tip line alone is dark green; the other Help-pane tips use maroon.
                printableManualText2.ForeColorEx = Color.DarkGreen;

                var eLearningStatic = form.StaticTexts.AddToPane(Panelevel.Help, StaticText.ELearningTitle, Translation.ELearning, 250);
                eLearningStatic.TextStyle = BoTextStyle.ts_BOLD;
                var eLearningText1 = form.StaticTexts.AddToPane(Panelevel.Help, StaticText.ELearningText1, "If you do not wish to manual we also offer video E-Learning", 475);
                var eLearningText2 = form.StaticTexts.AddToPane(Panelevel.Help, StaticText.ELearningText2, "Tip: All Modules have a Basic video that is a good first introduction", 475);
                eLearningText2.ForeColorEx = Color.Maroon;

                var youTubeStatic = form.StaticTexts.AddToPane(Panelevel.Help, StaticText.YouTubeTitle, Translation.YouTubeChannel, 250);
                youTubeStatic.TextStyle = BoTextStyle.ts_BOLD;
                var youTubeText1 = form.StaticTexts.AddToPane(Panelevel.Help, StaticText.YouTubeText1, "You can also check out our YouTube channel for all our B1UP video's ", 475);
                var youTubeText2 = form.StaticTexts.AddToPane(Panelevel.Help, StaticText.YouTubeText2, "Tip: In order to keep up with all content you can subscribe to the channel", 475);
                youTubeText2.ForeColorEx = Color.Maroon;

                var faqStatic = form.StaticTexts.AddToPane(Panelevel.Help, StaticText.FaqTitle, Translation.Faq, 250);
                faqStatic.TextStyle = BoTextStyle.ts_BOLD;
                var faqText1 = form.StaticTexts.AddToPane(Panelevel.Help, StaticText.FaqText1, "Do you still have question? Then check out our Frequently Asked Questions", 475);
                var faqText2 = form.StaticTexts.AddToPane(Panelevel.Help, StaticText.FaqText2, "on our service portal", 475);

                // All pane buttons are 150 wide and are added with pane numbers, so they only show
                // with their tab. They are positioned later, next to their sections.
                var resetXmlButton = form.Buttons.AddToPane(Panelevel.Troubleshoot, Button.ResetXml, Translation.ResetXml, 150);
                var onlineSupportButton = form.Buttons.AddToPane(Panelevel.Troubleshoot, Button.OnlineSupport, Translation.OnlineSupport, 150);
                var onlineSupportContactPartnerButton = form.Buttons.AddToPane(Panelevel.Troubleshoot, Button.OnlineSupportContactPartner, SboTranslation.ContactSapPartner, 150);
                var askInForumButton = form.Buttons.AddToPane(Panelevel.Troubleshoot, Button.Forum, Translation.Forum, 150);

                var feedbackButton = form.Buttons.AddToPane(Panelevel.Feedback, Button.Feedback, Translation.SuggestAFeature, 150);
                var feedbackOnUipButton = form.Buttons.AddToPane(Panelevel.Feedback, Button.FeedbackUip, SboTranslation.UsabilityImprovementProgram, 150);
                var manualButton = form.Buttons.AddToPane(Panelevel.Help, Button.ElectronicManual, Translation.ElectronicManual, 150);
                var printableManualButton = form.Buttons.AddToPane(Panelevel.Help, Button.PrintableManual, Translation.PrintableManual, 150);
                var eLearningButton = form.Buttons.AddToPane(Panelevel.Help, Button.ELearning, Translation.ELearning, 150);
                var youTubeButton = form.Buttons.AddToPane(Panelevel.Help, Button.YouTubeChannel, Translation.YouTubeChannel, 150);
                var faqButton = form.Buttons.AddToPane(Panelevel.Help, Button.FrequentlyAskedQuestions, Translation.FrequentlyAskedQuestions, 150);

                // Added with AddBottomRight and no pane argument, unlike every other button, and
                // 200 wide.
                form.Buttons.AddBottomRight(Button.ProductWebsite, Translation.ProductWebsite, 200);

                // Layout anchors each pane's first title at (10, 30) and stacks the body lines
                // with PlaceBelow. Each body line is placed under the previous one, so their order
                // here sets their order on screen.
                resetXmlStatic.Move(10, 30);
                resetXmlText1.PlaceBelow(resetXmlStatic);
                resetXmlText2.PlaceBelow(resetXmlText1);
                resetXmlText3.PlaceBelow(resetXmlText2);
                resetXmlText4.PlaceBelow(resetXmlText3);
                // The button lines up with the first body line of its section. The same pattern
                // repeats for every section.
                resetXmlButton.PlaceRightTo(resetXmlText1);
                
                // The next section title is offset from the previous title, not from the last body
                // line. With 85 on this pane, adding body lines to a section means raising this
                // offset, or the lines will overlap the next title.
                onlineSupportStatic.PlaceBelow(resetXmlStatic, 85);
                onlineSupportText2.PlaceBelow(onlineSupportStatic);
                onlineSupportText3.PlaceBelow(onlineSupportText2);
                onlineSupportText4.PlaceBelow(onlineSupportText3);
                onlineSupportText5.PlaceBelow(onlineSupportText4);
                onlineSupportButton.PlaceRightTo(onlineSupportText2);
                // The second support button is stacked 3 under the first one rather than beside a
                // text line.
                onlineSupportContactPartnerButton.PlaceBelow(onlineSupportButton, 3);
                

                askInForum.PlaceBelow(onlineSupportStatic, 85);
                forumText1.PlaceBelow(askInForum);
                forumText2.PlaceBelow(forumText1);
                forumText3.PlaceBelow(forumText2);

                askInForumButton.PlaceRightTo(forumText1);

                //feedback placement
                feedback.Move(10, 30);
                feedbackText1.PlaceBelow(feedback);
                feedbackText2.PlaceBelow(feedbackText1);
                feedbackText3.PlaceBelow(feedbackText2);
                feedbackText4.PlaceBelow(feedbackText3);
                feedbackButton.PlaceRightTo(feedbackText1);
                // As on the Troubleshoot pane, the second feedback button sits 3 below the first.
                feedbackOnUipButton.PlaceBelow(feedbackButton, 3);

                //Manual placement
                manualStatic.Move(10, 30);
                manualText1.PlaceBelow(manualStatic);
                manualText2.PlaceBelow(manualText1);
                manualButton.PlaceRightTo(manualText1);

                // Help-pane sections have only two body lines each, so their titles use a smaller
                // offset of 55 from the previous title.
                printableManualStatic.PlaceBelow(manualStatic, 55);
                printableManualText1.PlaceBelow(printableManualStatic);
                printableManualText2.PlaceBelow(printableManualText1);
                printableManualButton.PlaceRightTo(printableManualText1);

                eLearningStatic.PlaceBelow(printableManualStatic, 55);
                eLearningText1.PlaceBelow(eLearningStatic);
                eLearningText2.PlaceBelow(eLearningText1);
                eLearningButton.PlaceRightTo(eLearningText1);

                youTubeStatic.PlaceBelow(eLearningStatic, 55);
                youTubeText1.PlaceBelow(youTubeStatic);
                youTubeText2.PlaceBelow(youTubeText1);
                youTubeButton.PlaceRightTo(youTubeText1);

                faqStatic.PlaceBelow(youTubeStatic, 55);
                faqText1.PlaceBelow(faqStatic);
                faqText2.PlaceBelow(faqText1);
                faqButton.PlaceRightTo(faqText1);

                // Runs after every item is added and placed, and before the layout is saved.
                form.AddSupportForHebrewLanguage();

                // Saving here lets later calls to DesignForm take the GetFromXml path and skip the
                // build above.
                form.SaveToXML();
            }
            return form;
        }

        /// <summary>
        /// The topic ID is set after the base call, so it replaces any topic the base handler put
        /// on the event arguments.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "TroubleshootingAndHelp";
        }

        /// <summary>
        /// Button item UIDs used both to add buttons in DesignForm and to match presses in
        /// EventItem. Each value must be unique within the form.
        /// </summary>
        private struct Button
        {
            public const string ResetXml = "BOY_B1";
            public const string OnlineSupport = "BOY_B5";
            public const string OnlineSupportContactPartner = "BOY_B6";
            public const string Forum = "BOY_B7";
            public const string Feedback = "BOY_B9";
            public const string FeedbackUip = "BOY_B10";
            public const string ProductWebsite = "BOY_B11";
            public const string ElectronicManual = "BOY_B12";
            public const string PrintableManual = "BOY_B13";
            public const string ELearning = "BOY_B14";
            public const string YouTubeChannel = "BOY_B15";
            public const string FrequentlyAskedQuestions = "BOY_B16";
        }

        /// <summary>
        /// Folder ID prefix. Folder IDs are this prefix, an underscore and the pane number, as
        /// OpenForm and EventItem build them.
        /// </summary>
        private struct Folder
        {
            public const string Prefix = "BOY_F1";
            
        }

        /// <summary>
        /// Pane numbers used as folder ID suffixes, as keys of the tab dictionary and as values for
        /// PaneLevel. They must stay distinct, because two panes with the same number would share
        /// one folder ID.
        /// </summary>
        internal struct Panelevel
        {
            public const int Troubleshoot = 1;
            public const int Help = 2;
            public const int Feedback = 3;
        }

        /// <summary>
        /// Static text UIDs for every label in DesignForm. Each must be unique within the form,
        /// since AddToPane is called once per ID.
        /// </summary>
        private struct StaticText
        {
            public const string ResetXmlTitle = "BOY_S1";
            public const string ResetXmlText1 = "BOY_S5";
            public const string ResetXmlText2 = "BOY_S6";
            public const string ResetXmlText3 = "BOY_S7";
            public const string ResetXmlText4 = "BOY_S8";
            
            public const string OnlineSupportTitle = "BOY_S3";
            public const string OnlineSupportText1 = "BOY_S13";
            public const string OnlineSupportText2 = "BOY_S14";
            public const string OnlineSupportText3 = "BOY_S15";
            public const string OnlineSupportText4 = "BOY_S16";

            public const string AskInForumTitle = "BOY_S4";
            public const string ForumText1 = "BOY_S17";
            public const string ForumText2 = "BOY_S18";
            public const string ForumText3 = "BOY_S19";

            public const string FeedbackTitle = "BOY_S21";
            public const string FeedbackText1 = "BOY_S22";
            public const string FeedbackText2 = "BOY_S23";
            public const string FeedbackText3 = "BOY_S24";
            public const string FeedbackText4 = "BOY_S25";
            
            public const string ElectronicManualTitle = "BOY_S26";
            public const string ElectronicManualText1 = "BOY_S27";
            public const string ElectronicManualText2 = "BOY_S28";

            public const string PrintableManualTitle = "BOY_S29";
            public const string PrintableManualText1 = "BOY_S30";
            public const string PrintableManualText2 = "BOY_S31";

            public const string ELearningTitle = "BOY_S32";
            public const string ELearningText1 = "BOY_S33";
            public const string ELearningText2 = "BOY_S34";

            public const string YouTubeTitle = "BOY_S35";
            public const string YouTubeText1 = "BOY_S36";
            public const string YouTubeText2 = "BOY_S37";

            public const string FaqTitle = "BOY_S38";
            public const string FaqText1 = "BOY_S39";
            public const string FaqText2 = "BOY_S40";
        }
    }
}
