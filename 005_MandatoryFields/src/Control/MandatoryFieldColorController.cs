/*
 * Colors the configured mandatory fields on a form with the configuration's back and fore colors.
 * AddColorToMandatoryFields looks up the active configuration for the form type and current user
 * and calls AddColorToField, which colors a matrix or grid column for lines with a column UID and
 * the whole item otherwise.
 */
using System;
using System.Linq;
using SBO.UI.FormItems;
using SBO.UI;
using MandatoryFields.Model;
using SBO.Enviroment;

namespace MandatoryFields.Control
{
    public static class MandatoryFieldColorController
    {
        internal static void AddColorToMandatoryFields(B1Form eventForm, string formType)
        {
            try
            {
                var configuration = ConfigurationController.GetConfigurations().GetConfigByFromType(formType, UserInformation.CurrentUser.Username);
                if (configuration != null)
                {
                    // A color of 0 counts as unset; nothing is done when both are 0, and each
                    // color is applied only when it is nonzero.
                    if (configuration.BackColor != 0 ||
                        configuration.ForeColor != 0)
                    {
                        AddColorToField(eventForm, configuration);
                    }
                }
            }
            catch (Exception exception)
            {
                // Errors are shown as a status bar warning and not rethrown, so a failing item
                // leaves the remaining fields uncolored but does not stop the caller.
                Notification.StatusbarWarning(exception.Message);
            }
        }

        private static void AddColorToField(B1Form eventForm, MandatoryFieldConfiguration mandatoryFieldConfiguration)
        {
            //just used a simple solution to improve the readability
            //if we have to expand this function with more options this is nessesary anyways
            Func<MandatoryFieldConfigurationField, bool> addColorConditions = line => line.ItemUid != string.Empty;

            // Lines without an item UID are left out.
            foreach (var line in mandatoryFieldConfiguration.MandatoryFields.Where(addColorConditions))
            {
                var item = eventForm.Items[line.ItemUid];

                if (line.ColumnUid != string.Empty)
                {
                    // For a column line on an item that is neither a matrix nor a grid, the switch
                    // falls through and the whole item is colored.
                    switch (item.Type)
                    {
                        case SAPbouiCOM.BoFormItemTypes.it_MATRIX:
                            var matrix = new B1Matrix(item.InnerItem, item.InnerForm);
                            var matrixColumn = matrix.Columns[line.ColumnUid];

                            if (mandatoryFieldConfiguration.BackColor != 0)
                            {
                                matrixColumn.BackColor = mandatoryFieldConfiguration.BackColor;
                            }

                            if (mandatoryFieldConfiguration.ForeColor != 0)
                            {
                                matrixColumn.ForeColor = mandatoryFieldConfiguration.ForeColor;
                            }

                            // Skips the item-level coloring below, so only the column is colored.
                            continue;
                        case SAPbouiCOM.BoFormItemTypes.it_GRID:
                            var grid = new B1Grid(item.InnerItem, item.InnerForm);
                            var gridColumnUid = grid.Columns[line.ColumnUid];

                            if (mandatoryFieldConfiguration.BackColor != 0)
                            {
                                gridColumnUid.BackColor = mandatoryFieldConfiguration.BackColor;
                            }

                            if (mandatoryFieldConfiguration.ForeColor != 0)
                            {
                                gridColumnUid.ForeColor = mandatoryFieldConfiguration.ForeColor;
                            }

                            continue;
                    }
                }

                if (mandatoryFieldConfiguration.BackColor != 0)
                {
                    item.BackColor = mandatoryFieldConfiguration.BackColor;
                }

                if (mandatoryFieldConfiguration.ForeColor != 0)
                {
                    item.ForeColor = mandatoryFieldConfiguration.ForeColor;
                }
            }
        }
    }
}
