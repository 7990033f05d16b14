/*
 * Shows a small remark icon next to item "3" on sales and purchase document forms when the
 * document's "Header" or "Footer" field is not empty. The icon is created hidden in the before
 * phase of form load. CheckRemarksField decides whether to show it: after a successful data load,
 * after menu events 5907, 1284, 1287 and 1286, and, for every open document form, when form
 * "60072" unloads. Menus 1281 and 1282, and button "1" in add mode, hide it. Clicking the icon
 * activates menu "5943" if that menu is enabled. All of this depends on
 * config.Documents.UseOpenCloseRemarks, and the forms are chosen by
 * FormType.IsSalesOrPurchaseDocument.
 */
using System;
using System.Linq;
using SBO.QuariFen;
using SBO.ID;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.UI.FormItems.Xml;
using Toolbox.Model;

namespace Toolbox.Functions
{
    public class RemarksIcon : IFunction, IFunctionItemEvent, IFunctionFormDataEvent, IFunctionMenuEvent
    {
        /// <summary>
        /// This is the unique ID of the added picture item. The event filter, DesignForm and
        /// SetPicture all use it.
        /// </summary>
        private struct PictureBox
        {
            public const string Remark = "BOY_REMARK";
        }

        /// <summary>
        /// The single instance is created on first access, and the constructor is private.
        /// </summary>
        private static readonly Lazy<RemarksIcon> Lazy = new Lazy<RemarksIcon>(() => new RemarksIcon());

        public static RemarksIcon Instance
        {
            get { return Lazy.Value; }
        }

        private RemarksIcon()
        {
        }

        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            if (config.Documents.UseOpenCloseRemarks)
            {
                if (pVal.FormTypeEx == "60072")
                {
                    // Closing form "60072" rechecks every open form that passes EnabledFormType,
                    // not one particular form.
                    if (pVal.IsFormClosed())
                    {
                        UpdateParent();
                    }
                }
                else if (EnabledFormType(pVal.FormTypeEx))
                {
                    // The icon is added in the before phase of form load, so the picture item
                    // exists before any data load.
                    if (pVal.IsFormLoading(EventState.ES_BEFORE_ACTION))
                    {
                        OpenForm(eventForm);
                    }
                    else if (pVal.IsItemPressed("1", SAPbouiCOM.BoFormMode.fm_ADD_MODE, EventState.ES_OUT))
                    {
                        SetPicture(RemarksTypeIcon.Blank, eventForm);
                    }
                    else if (pVal.IsItemPressed(PictureBox.Remark, EventState.ES_OUT))
                    {
                        HandleRemarksIconClick();
                    }
                }
            }
        }

        private void HandleRemarksIconClick()
        {
            // If menu "5943" is disabled, clicking the icon does nothing.
            if (B1MenuItem.GetMenuItem("5943").Enabled)
            {
                B1MenuItem.ActivateMenuItem("5943");
            }
        }

        private void OpenForm(B1Form eventForm)
        {
            DesignForm(eventForm);
        }

        private void DesignForm(B1Form eventForm)
        {
            try
            {
                var generator = new XmlGuiGenerator();

                // The picture starts empty and hidden, spans panes 1 to 4, and is placed 5 units
                // to the right of item "3". SetPicture fills in the bitmap later.
                var picture = new XmlPicture(PictureBox.Remark)
                {
                    Picture = string.Empty,
                    Width = 14,
                    Height = 14,
                    FromPane = 1,
                    ToPane = 4,
                    Visible = false
                };

                picture.PlaceRightTo(eventForm, "3", 5);

                generator.AddItem(picture);

                generator.Apply(eventForm.UniqueID);

                // Visibility is set to false again through the form after Apply. Any error in
                // building the icon is swallowed, so the form opens without it; the later
                // SetPicture calls swallow errors in the same way.
                eventForm.PictureBoxes[PictureBox.Remark].Visible = false;
            }
            catch
            {
            }
        }

        private void UpdateParent()
        {
            foreach (var form in B1Form.GetOpenForms().Where(form => EnabledFormType(form.TypeEx)))
            {
                CheckRemarksField(form);
            }
        }

        public void HandleFormDataEvent(B1FormDataEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            // Only a successful data load on an enabled document form triggers the remark check.
            if (config.Documents.UseOpenCloseRemarks && EnabledFormType(pVal.FormTypeEx) && pVal.ActionSuccess && pVal.IsDataLoad())
            {
                CheckRemarksField(eventForm);
            }
        }

        public void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            // Only the after-action phase counts, so the form already shows the state the menu
            // produced before the icon is updated.
            if (config.Documents.UseOpenCloseRemarks && !pVal.BeforeAction && EnabledFormType(eventForm.TypeEx))
            {
                if (pVal.MenuUID == "1282" ||
                    pVal.MenuUID == "1281")
                {
                    SetPicture(RemarksTypeIcon.Blank, eventForm);
                }

                switch (pVal.MenuUID)
                {
                    case "5907":
                    case "1284":
                    case "1287":
                    case "1286":
                        CheckRemarksField(eventForm);
                        break;
                }
            }
        }

        private void CheckRemarksField(B1Form eventForm)
        {
            // The data source is picked by Table.GetFromFormType, then fields "Header" and
            // "Footer" are read from it. Note that the variable names are the reverse of the field
            // names they hold.
            string tableName = Table.GetFromFormType(eventForm.TypeEx);
            B1DBDatasource source = eventForm.DBDatasources[tableName];
            string remarksFooter = source.GetValueAsString("Header");
            string remarksHeader = source.GetValueAsString("Footer");

            // The icon is hidden only when both fields are null or empty; text in either one shows
            // it.
            if (string.IsNullOrEmpty(remarksFooter) && string.IsNullOrEmpty(remarksHeader))
            {
                SetPicture(RemarksTypeIcon.Blank, eventForm);
            }
            else
            {
                SetPicture(RemarksTypeIcon.Remark, eventForm);
            }
        }

        /// <summary>
        /// Blank hides the icon. Remark loads remark.bmp from the addon resource folder, then shows
        /// and enables the icon. Errors are ignored in both cases, for example when DesignForm
        /// failed to create the picture.
        /// </summary>
        private void SetPicture(RemarksTypeIcon remarksTypeIcon, B1Form eventForm)
        {
            switch (remarksTypeIcon)
            {
                case RemarksTypeIcon.Blank:
                    try
                    {
                        eventForm.PictureBoxes[PictureBox.Remark].Visible = false;
                    }
                    catch
                    {
                    }
                    break;
                case RemarksTypeIcon.Remark:
                    try
                    {
                        B1PictureBox pictureBox = eventForm.PictureBoxes[PictureBox.Remark];
                        pictureBox.Picture = Addon.AddonData.GetAddonResourceFolder() + @"\remark.bmp";
                        pictureBox.Visible = true;
                        pictureBox.Enabled = true;
                    }
                    catch
                    {
                    }
                    break;
            }
        }

        private bool EnabledFormType(string formType)
        {
            return FormType.IsSalesOrPurchaseDocument(formType);
        }

        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (!config.Documents.UseOpenCloseRemarks)
                return;

            // One item array serves every form type: item presses are requested only for button
            // "1" and for the remark icon.
            B1EventFilterItem[] items = {new B1EventFilterItem("1"), new B1EventFilterItem(PictureBox.Remark)};

            eventFilter.Add(B1EventTypes.ET_ITEM_PRESSED,
                new B1EventFilterForm("149", items),
                new B1EventFilterForm("60091", items),
                new B1EventFilterForm("65300", items),
                new B1EventFilterForm("65308", items),
                new B1EventFilterForm("140", items),
                new B1EventFilterForm("139", items),
                new B1EventFilterForm("180", items),
                new B1EventFilterForm("179", items),
                new B1EventFilterForm("133", items),
                new B1EventFilterForm("60090", items),
                new B1EventFilterForm("60092", items),
                new B1EventFilterForm("65309", items),
                new B1EventFilterForm("65301", items),
                new B1EventFilterForm("141", items),
                new B1EventFilterForm("540000988", items),
                new B1EventFilterForm("142", items),
                new B1EventFilterForm("181", items),
                new B1EventFilterForm("182", items),
                new B1EventFilterForm("143", items));

            eventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_DATA_LOAD,
                "149",
                "60091",
                "65300",
                "65308",
                "140",
                "139",
                "180",
                "179",
                "133",
                "60090",
                "60092",
                "65309",
                "65301",
                "141",
                "540000988",
                "142",
                "181",
                "182",
                "143");

            eventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_LOAD,
                "149",
                "60091",
                "65300",
                "65308",
                "140",
                "139",
                "180",
                "179",
                "133",
                "60090",
                "60092",
                "65309",
                "65301",
                "141",
                "540000988",
                "142",
                "181",
                "182",
                "143");

            // Unloading form "60072" is the event that drives UpdateParent.
            eventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_UNLOAD, "60072");
        }
    }
}
