/*
 * Adds "+" and "-" buttons to form type "110" and keeps its layout usable when the form is
 * resized. The buttons shift the boundary between item "3" and item "7". SetupEventFilter requests
 * item presses on the two buttons, plus form load and form resize, for that form type.
 * HandleItemEvent adds the buttons on load and calls IncreaseDecreaseSize when one is pressed. On
 * resize it stores the text of edit "3", relays the form out with ResizeNormal or ResizeHebrew,
 * and writes the text back. The resize methods freeze the form and leave it frozen; the resize
 * branch in HandleItemEvent unfreezes it in its finally block.
 */
using System;
using System.Windows.Forms;
using SBO.QuariFen;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.UI.FormItems.Xml;
using Toolbox.Model;
using Clipboard = System.Windows.Forms.Clipboard;

namespace Toolbox.Functions
{
    public class QueryGeneratorEnhancement : IFunction, IFunctionItemEvent
    {
        /// <summary>
        /// These are the unique IDs of the two added buttons, used both in the event filter and in
        /// HandleItemEvent.
        /// </summary>
        private struct Button
        {
            public const string MakeBigger = "BOY_UP_MB";
            public const string MakeSmaller = "BOY_UP_MS";
        }

        private static readonly Lazy<QueryGeneratorEnhancement> Lazy = new Lazy<QueryGeneratorEnhancement>(() => new QueryGeneratorEnhancement());

        public static QueryGeneratorEnhancement Instance
        {
            get { return Lazy.Value; }
        }

        private QueryGeneratorEnhancement()
        {
        }

        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            if (config.Usability.UseQueryGeneratorEnhancer)
            {
                switch (pVal.FormTypeEx)
                {
                    case "110":
                        if (pVal.IsFormLoading())
                        {
                            // Both 14x14 buttons are added to pane 1. The "-" button goes below
                            // item "16" and "+" goes below "-", so "+" is the lower one.
                            B1Button btnUpSize = eventForm.Buttons.AddToPane(1, Button.MakeBigger, "+", 14, 14);
                            B1Button btnDownSize = eventForm.Buttons.AddToPane(1, Button.MakeSmaller, "-", 14, 14);
                            btnDownSize.PlaceBelow("16");
                            btnUpSize.PlaceBelow(btnDownSize);
                        }
                        else if (pVal.IsItemPressed(Button.MakeBigger) && eventForm.Items["7"].Height > 100)
                        {
                            // This runs only when item "7" is taller than 100, per the condition
                            // above. Each press moves 50 from "7" to "3"; for example, a height of
                            // 120 becomes 70, and any height of 100 or less blocks further
                            // presses.
                            IncreaseDecreaseSize(eventForm, 50);
                        }
                        else if (pVal.IsItemPressed(Button.MakeSmaller))
                        {
                            B1Item btnUpSize = eventForm.Items[Button.MakeBigger];
                            B1Item sql = eventForm.Items["7"];

                            // Shrinking is allowed only while the bottom of "+" is more than 50
                            // above item "7". Example: "+" at top 100 with height 14 ends at 114.
                            // A sql top of 170 passes (114 < 120), so "7" moves up to 120; a sql
                            // top of 160 is blocked.
                            if (btnUpSize.Top + btnUpSize.Height < sql.Top - 50)
                                IncreaseDecreaseSize(eventForm, -50);
                        }
                        else if (pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_RESIZE && pVal.ActionSuccess)
                        {
                            #region Get sqlText again after resize, due to set to empty string on resize

                            // With no items there is nothing to relayout, so the method returns
                            // before any item is read.
                            if (eventForm.Items.Count == 0)
                                return;

                            try
                            {
                                // The text is read before the relayout so it can be written back
                                // afterwards.
                                B1EditText sqlText = eventForm.EditTexts["3"];
                                string sql = sqlText.ValueAsString;

                                // The Hebrew layout uses different offsets and a narrower header;
                                // see ResizeHebrew.
                                if (Addon.CurrentRunningLanguage != SAPbouiCOM.BoLanguages.ln_Hebrew)
                                {
                                    ResizeNormal(eventForm);
                                }
                                else
                                {
                                    ResizeHebrew(eventForm);
                                }

                                // The text is written back only to an enabled, visible field.
                                // There are up to three attempts with 10 ms pauses between them.
                                // If all three fail, the user is asked whether to put the SQL on
                                // the Windows clipboard instead.
                                if (sqlText.Enabled && sqlText.Visible)
                                {
                                    try
                                    {
                                        sqlText.ValueAsString = sql;
                                    }
                                    catch
                                    {
                                        try
                                        {
                                            System.Threading.Thread.Sleep(10);
                                            sqlText.ValueAsString = sql;
                                        }
                                        catch (Exception)
                                        {
                                            System.Threading.Thread.Sleep(10);
                                            try
                                            {
                                                sqlText.ValueAsString = sql;
                                            }
                                            catch {
                                                if (
                                                    MessageBox.Show(
                                                        "Error setting SQL in field back after resize. Send data to the Windows clipboard instead to save the SQL? (Get it afterward by pressing CTRL + V)",
                                                        "Error", MessageBoxButtons.YesNo,
                                                        MessageBoxIcon.Question,
                                                        MessageBoxDefaultButton.Button1) ==
                                                    DialogResult.Yes)
                                                {
                                                    Clipboard.SetText(sql);
                                                }
                                            }
                                        }
                                    }
                                    // Returning from inside try still runs the finally block, so
                                    // the form is unfrozen here too.
                                    return;
                                }
                            }
                            finally
                            {
                                // This unfreezes the form after the Freeze done inside
                                // ResizeNormal or ResizeHebrew.
                                eventForm.UnFreeze();
                            }

                            #endregion
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// All offsets are multiplied by FormScalingFactor and then truncated to int. Example: with
        /// a factor of 1.5 and a form width of 800, the header width is (int)(800 - 67.5) = 732,
        /// and the sql width is 800 - 60 = 740.
        /// </summary>
        private void ResizeNormal(B1Form eventForm)
        {
            double formScalingFactor = ClientConfiguration.CurrentConfiguration.FormScalingFactor;
            // The form stays frozen when this method returns; the caller's finally block unfreezes
            // it.
            eventForm.Freeze();

            B1EditText header = eventForm.EditTexts["3"];
            B1Item sql = eventForm.Items["7"];

            // On pane 1, item "7" moves to sit 10 scaled units below the header. On every pane,
            // its height is stretched to end 20 scaled units above item "1".
            if (eventForm.PaneLevel == 1)
            {
                sql.Top = (int) (header.Top + header.Height + (10*formScalingFactor));
                sql.Height = (int) (eventForm.Items["1"].Top - sql.Top - (20*formScalingFactor));
                header.Width = (int) (eventForm.Width - (45*formScalingFactor));
                sql.Width = (int) (eventForm.Width - (40*formScalingFactor));
            }
            else
            {
                // On other panes the top of item "7" is kept, and only its height and the widths
                // change.
                sql.Height = (int) (eventForm.Items["1"].Top - sql.Top - (20*formScalingFactor));
                header.Width = (int) (eventForm.Width - (45*formScalingFactor));
                sql.Width = (int) (eventForm.Width - (40*formScalingFactor));
            }
        }

        /// <summary>
        /// Only nullSize is scaled here, while the fixed offsets 10, 20, 40 and 45 are not.
        /// Example: with a factor of 1.25, nullSize is 100, so the header width becomes the form
        /// width minus 145.
        /// </summary>
        private void ResizeHebrew(B1Form eventForm)
        {
            double formScalingFactor = ClientConfiguration.CurrentConfiguration.FormScalingFactor;
            eventForm.Freeze();

            B1EditText header = eventForm.EditTexts["3"];
            B1Item sql = eventForm.Items["7"];

            var nullSize = (int) (80*formScalingFactor);

            if (eventForm.PaneLevel == 1)
            {
                sql.Top = header.Top + header.Height + 10;
                sql.Height = eventForm.Items["1"].Top - sql.Top - 20;
                header.Width = eventForm.Width - 45 - nullSize;
                sql.Width = eventForm.Width - 40;
            }
            else
            {
                sql.Height = eventForm.Items["1"].Top - sql.Top - 20;
                header.Width = eventForm.Width - 45 - nullSize;
                sql.Width = eventForm.Width - 40;
            }
        }

        /// <summary>
        /// The header grows by increaseInHeight while item "7" moves down and shrinks by the same
        /// amount, so the bottom edge of "7" stays put. A negative value reverses the move.
        /// Example: +50 turns a sql item with top 200 and height 300 into top 250 and height 250.
        /// </summary>
        private void IncreaseDecreaseSize(B1Form eventForm, int increaseInHeight)
        {
            try
            {
                eventForm.Freeze();

                B1Item header = eventForm.Items["3"];
                B1Item sql = eventForm.Items["7"];

                header.Height = header.Height + increaseInHeight;
                sql.Height = sql.Height - increaseInHeight;
                sql.Top = sql.Top + increaseInHeight;
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Item-pressed events are limited to the two added buttons; load and resize are requested
        /// for the whole form type "110".
        /// </summary>
        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.Usability.UseQueryGeneratorEnhancer)
            {
                eventFilter.Add(B1EventTypes.ET_ITEM_PRESSED, new B1EventFilterForm("110", new B1EventFilterItem(Button.MakeBigger), new B1EventFilterItem(Button.MakeSmaller)));
                eventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_LOAD, "110");
                eventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_RESIZE, "110");
            }
        }
    }
}
