/*
 * Shows a dialog when a plugin fails, with the plugin's name, its provider's contact details and
 * the full exception text. The user can open the plugin configuration, email the provider or visit
 * the provider's site from it. OpenForm gets a layout from DesignForm and fills the captions and
 * three user data sources from the plugin record that matches the identifier. EventItem later
 * reads the email and web-site values back from those data sources when a button is pressed. The
 * data sources are the only state shared between opening the form and handling its clicks.
 */
using System;
using System.Linq;
using Config.Controller.Plugin;
using Config.LRF;
using Config.Model;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace Config.View
{
    public class PluginErrorForm : ModuleFormAdapter
    {
        /// <summary>
        /// DesignForm uses this value to load and save the cached layout, and EventItem uses it to
        /// pick out this form's events.
        /// </summary>
        public const string FormType = "BOY_B1UP_PERROR";

        public PluginErrorForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Events from other form types go only to the base handler.
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Configuration))
                {
                    PluginForm.OpenForm();
                }
                else if (pVal.IsItemPressed(Button.Email))
                {
                    // Reads the bare address stored by OpenForm rather than the caption, which
                    // carries a translated "Email: " prefix.
                    string email = eventForm.UserDatasources[UserdataSource.PluginEmail].ValueAsString;
                    ExternalLauncher.Run(string.Format("mailto:{0}", email));
                }
                else if (pVal.IsItemPressed(Button.Website))
                {
                    ExternalLauncher.Run(eventForm.UserDatasources[UserdataSource.PluginWebSite].ValueAsString);
                }
            }
        }

        public static void OpenForm(string pluginIdentifier, Exception exception)
        {
            B1Form f = DesignForm();
            // The freeze is released when the using block ends, after every caption and value has
            // been set.
            using (f.Freeze())
            {
                f.AddEnviromentInformationToTitle();
                // FirstOrDefault gives null when no plugin has this identifier.
                DatabasePlugin plugin = VelreVikDatabaseController.GetAllPlugins().FirstOrDefault(x => x.Identifier == pluginIdentifier);

                // When no plugin matches, the form keeps its design-time captions and the
                // exception text is never written to it.
                if (null != plugin)
                {
                    f.Title = Translation.ErrorWorkingWithPlugin + plugin.Name;
                    f.StaticTexts[StaticText.SorryWeEncounted].Caption = Translation.SorryWeEncounteredAnIssueRunningPlugin + plugin.Name;
                    f.StaticTexts[StaticText.PluginProvider].Caption = Translation.PluginProvider + plugin.PartnerName;
                    f.StaticTexts[StaticText.Email].Caption = SboTranslation.Email + ": " + plugin.PartnerEmail;
                    f.StaticTexts[StaticText.Web].Caption = SboTranslation.WebSite + ": " + plugin.MoreInformation;
                    // Exception.ToString includes the exception type, its message and its stack
                    // trace, so the read-only text area shows all of them.
                    f.UserDatasources[UserdataSource.Stracktrace].ValueAsString = exception.ToString();
                    f.UserDatasources[UserdataSource.PluginEmail].ValueAsString = plugin.PartnerEmail;
                    f.UserDatasources[UserdataSource.PluginWebSite].ValueAsString = plugin.MoreInformation;
                }
            }
        }

        private static B1Form DesignForm()
        {
            // A layout saved earlier is reused, so the design steps below run only when no saved
            // layout is found, and SaveToXML then stores the result.
            B1Form f = B1Form.GetFromXml(FormType);
            if (null == f)
            {
                f = new B1Form(Translation.ErrorWorkingWithPlugin, FormType);

                // The memo is sized at 64000 so long stack traces fit; the email and web values
                // are short texts of up to 254 characters.
                f.UserDatasources.Add(UserdataSource.Stracktrace, SAPbouiCOM.BoDataType.dt_MEMO, 64000);
                f.UserDatasources.Add(UserdataSource.PluginEmail, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                f.UserDatasources.Add(UserdataSource.PluginWebSite, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);

                B1StaticText sorryWeEncounted = f.StaticTexts.Add(StaticText.SorryWeEncounted, Translation.SorryWeEncounteredAnIssueRunningPlugin, 500);
                B1StaticText pluginProvider = f.StaticTexts.Add(StaticText.PluginProvider, Translation.PluginProvider, 500);
                B1StaticText email = f.StaticTexts.Add(StaticText.Email, SboTranslation.Email, 500);
                B1StaticText web = f.StaticTexts.Add(StaticText.Web, SboTranslation.WebSite, 500);
                B1StaticText pleaseContact = f.StaticTexts.Add(StaticText.PleaseContact, Translation.PleaseContacYouSAPPartnerRegardingTheIssue, 500);
                B1StaticText pleaseContact1 = f.StaticTexts.Add(StaticText.PleaseContact1, Translation.IfThePluginContinueToHaveProblemsYouCanDisableItInTheConfiguration, 500);
                B1StaticText trace = f.StaticTexts.Add(StaticText.Trace, Translation.Trace, 500);
                // The text area is bound to the Stracktrace data source, so the value set in
                // OpenForm shows here, and disabling it keeps it read-only.
                B1EditText stacktrace = f.EditTexts.AddTextArea(EditText.Stracktrace, Translation.StackTrace, UserdataSource.Stracktrace, 575, 180, true);
                stacktrace.Enabled = false;
                // The configuration button is anchored at the bottom right, and the email and
                // website buttons are chained leftward from it.
                B1Button configuration = f.Buttons.AddBottomRight(Button.Configuration, SboTranslation.Configuration, 130);
                B1Button emailButton = f.Buttons.Add(Button.Email, SboTranslation.Email);
                B1Button websiteButton = f.Buttons.Add(Button.Website, SboTranslation.WebSite);
                f.Buttons.AddOk();

                // The texts form a vertical chain starting at (5, 5), with each item placed below
                // the one before it.
                sorryWeEncounted.Move(5, 5);
                pluginProvider.PlaceBelow(sorryWeEncounted);
                email.PlaceBelow(pluginProvider);
                web.PlaceBelow(email);
                trace.PlaceBelow(web);
                stacktrace.PlaceBelow(trace);
                pleaseContact.PlaceBelow(stacktrace);
                pleaseContact1.PlaceBelow(pleaseContact);
                emailButton.PlaceLeftTo(configuration);
                websiteButton.PlaceLeftTo(emailButton);
                f.AddSupportForHebrewLanguage();
                f.SaveToXML();
            }

            return f;
        }

        public override void ShowHelp(B1Form eventForm, SBO.QuariFen.Model.HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "PluginsTabPage";
        }

        /// <summary>
        /// These item ids are shared by DesignForm, OpenForm and EventItem, and ids within one form
        /// must stay distinct.
        /// </summary>
        private struct Button
        {
            public const string Configuration = "BOY_10";
            public const string Email = "BOY_11";
            public const string Website = "BOY_12";
        }

        private struct EditText
        {
            public const string Stracktrace = "BOY_05";
        }

        private struct StaticText
        {
            public const string SorryWeEncounted = "BOY_01";
            public const string PluginProvider = "BOY_02";
            public const string Email = "BOY_03";
            public const string Web = "BOY_04";
            public const string PleaseContact = "BOY_07";
            public const string PleaseContact1 = "BOY_08";
            public const string Trace = "BOY_09";
        }

        private struct UserdataSource
        {
            public const string Stracktrace = "BOY_06";
            public const string PluginEmail = "BOY_13";
            public const string PluginWebSite = "BOY_14";
        }
    }
}
