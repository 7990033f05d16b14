/*
 * Opens a one-field settings form that chooses the default placement type, either pixel or
 * relative placement, from its menu entry and saves the choice through
 * BaseConfigurationController. When the menu action has completed, the form is loaded from saved
 * XML or built and saved. Its combo box is then filled, and it is bound to the SETUP record of the
 * @BOY_IPT_CONFIG table. When item "1" of this form is pressed, before the press is processed, the
 * current record is read from the form and passed to the controller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using ItemPlacementTool.Control;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using ItemPlacementTool.Model;

namespace ItemPlacementTool.View
{
    public class BaseConfigurationControllerForm : ModuleFormAdapter
    {
        #region -- static --
        public const string FormType = "BOY_IPT_BASECONFIG";

        private struct StaticText
        {
            public const string DefaultPlacementType = "BOY_S1";
        }

        private struct ComboBox
        {
            public const string DefaultPlacementType = "BOY_CB1";
        }

        #endregion

        /// <summary>
        /// DefinedFormType ties this adapter to the form type that is also used as the menu UID.
        /// </summary>
        public BaseConfigurationControllerForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            string menuUid = pVal.MenuUID;

            // The form opens only after the menu action has been processed (BeforeAction is
            // false).
            if (menuUid == FormType && !pVal.BeforeAction)
            {
                OpenForm();
            }
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx != FormType) return;

            if (pVal.IsItemPressed("1", EventState.Before))
            {
                BaseConfigurationController.UpdateConfiguration(B1DBDatasource.ObjectGenerator<BaseConfiguration>.GetCurrentRecord(eventForm));
            }
        }

        /// <summary>
        /// The try/finally always unfreezes the form, even if filling the combo box or running the
        /// query throws.
        /// </summary>
        private void OpenForm()
        {
            B1Form baseConfigForm = DesignForm();
            try
            {
                baseConfigForm.Freeze();
                // Combo keys are each enum member's numeric value written as invariant-culture
                // text, and these are the values the bound U_BOY_PLAT column takes.
                var dic = new Dictionary<string, string>
                {
                    { Convert.ToInt32(DefaultPlacementType.Pixel).ToString(CultureInfo.InvariantCulture), ItemPlacementTool.LRF.Translation.Pixel },
                    { Convert.ToInt32(DefaultPlacementType.RelativePlacement).ToString(CultureInfo.InvariantCulture), ItemPlacementTool.LRF.Translation.RelativePlacement }
                };

                baseConfigForm.ComboBoxes[ComboBox.DefaultPlacementType].SetValidValues(dic);
                // Loads the row whose Code is "SETUP", so the form shows and edits that single
                // configuration record.
                baseConfigForm.DBDatasources["@BOY_IPT_CONFIG"].Query(new B1Conditions("Code", "SETUP"));
            }
            finally
            {
                baseConfigForm.UnFreeze();
            }
        }

        /// <summary>
        /// Reuses the form from saved XML when GetFromXml returns one. Otherwise it builds the form
        /// with the config table datasource and a combo box bound to U_BOY_PLAT, and saves it as
        /// XML for the next call.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form baseConfigForm = B1Form.GetFromXml(FormType);
            if (baseConfigForm == null)
            {
                baseConfigForm = new B1Form(ItemPlacementTool.LRF.Translation.ItemPlacmentToolBaseConfiguration, FormType,
                    SAPbouiCOM.BoFormBorderStyle.fbs_FixedNoTitle, 380, 150, true);
                baseConfigForm.DBDatasources.Add("@BOY_IPT_CONFIG");
                B1StaticText staticTextDefaultPlacementType = baseConfigForm.StaticTexts.Add(StaticText.DefaultPlacementType, ItemPlacementTool.LRF.Translation.DefaultPlacementType, 150);
                B1ComboBox comboDefaultPlacementType = baseConfigForm.ComboBoxes.Add(ComboBox.DefaultPlacementType, true, "@BOY_IPT_CONFIG", "U_BOY_PLAT", 150);
                staticTextDefaultPlacementType.Move(5, 5);
                comboDefaultPlacementType.PlaceRightTo(staticTextDefaultPlacementType);
                baseConfigForm.SaveToXML();
            }

            return baseConfigForm;
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "ItemPlacementToolBaseConfiguration";
        }
    }
}
