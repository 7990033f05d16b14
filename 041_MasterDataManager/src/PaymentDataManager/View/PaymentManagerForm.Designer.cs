using System.Collections.Generic;
using MasterDataManager.LRF;
using MasterDataManager.PaymentDataManager.Model;
using MasterDataManager.SharedMasterData.Model;
using SAPbouiCOM;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.FormItems;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace MasterDataManager.PaymentDataManager.View
{
    public partial class PaymentManagerForm
    {
        private static void DesignUdf(B1Form f, B1Rectangle folderRectangle)
        {
            B1StaticText tip = f.StaticTexts.AddToPane(Panelevel.Udf, StaticText.TipUdfUseProperty,
                                              Translation.TipUseProperty, 525);
            tip.ForeColorEx = TipColor;
            B1StaticText tipSql = f.StaticTexts.AddToPane(Panelevel.Udf, StaticText.TipUdfUseSql,
                                                    Translation.TipUseSql, 525);
            tipSql.ForeColorEx = TipColor;
            B1DataTable dataTable = DataTableUdf.Create(f);
            B1Grid udfGrid = f.Grids.AddToPane(Panelevel.Udf, Grid.Udf, dataTable, FolderGridWidth, FolderGridHeight);
            folderRectangle.PlaceItems(1, false, udfGrid);
            tip.PlaceBelow(udfGrid);
            tipSql.PlaceBelow(tip);
        }

        private ManagerSettingsUdf GetUdfSettings(B1Form eventForm)
        {
            List<UdfHelper.Udf> udfSettings = new List<UdfHelper.Udf>();
            foreach (B1DataRow row in eventForm.DataTables[DataTable.Udf.Uid].Rows)
            {
                if (!row.GetValueAsBoolean(DataTableUdf.ChangeColumn))
                {
                    continue;
                }
                string table = row.GetValueAsString(DataTableUdf.TableColumn);
                int id = row.GetValueAsInteger(DataTableUdf.IdColumn);
                string alias = row.GetValueAsString(DataTableUdf.AliasColumn);
                string description = row.GetValueAsString(DataTableUdf.DescriptionColumn);
                string type = row.GetValueAsString(DataTableUdf.TypeColumn);
                string editType = row.GetValueAsString(DataTableUdf.EditTypeColumn);
                int size = row.GetValueAsInteger(DataTableUdf.SizeIdColumn);
                string linkedTable = row.GetValueAsString(DataTableUdf.LinkedTableColumn);
                string newValue = row.GetValueAsString(DataTableUdf.ValueColumn);
                UdfHelper.Udf udf = new UdfHelper.Udf(table, id, alias, description, type, editType, size, linkedTable, true, newValue, string.Empty);

                Dictionary<string, string> validValues = UdfHelper.GetValidValuesFromUdf(udf.Table, udf.Alias);
                if (validValues.Count != 0 && !validValues.ContainsKey(udf.Value)
                    && !Notification.Prompt(Translation.SettingTheValueOfUdfToMayGiveIssuesAsItIsNotAValidValueContinueAnyway, udf.Alias, udf.Value))
                {
                    return null;
                }
                udfSettings.Add(udf);
            }
            return new ManagerSettingsUdf(udfSettings);
        }

        private PaymentUpdateSettings.PaymentHeaderSettings GetHeaderSettings(B1Form eventForm)
        {
            return new PaymentUpdateSettings.PaymentHeaderSettings
                {
                    DocumentDate = eventForm.UserDatasources[UserDataSource.DocumentDate].ValueAsDateTime,
                    Reference = eventForm.UserDatasources[UserDataSource.Reference].ValueAsString,
                    Remarks = eventForm.UserDatasources[UserDataSource.Remarks].ValueAsString,
                    UpdateDocumentDate = eventForm.UserDatasources[UserDataSource.ChangeDocumentDate].ValueAsBoolean,
                    UpdateReference = eventForm.UserDatasources[UserDataSource.ChangeReference].ValueAsBoolean,
                    UpdateRemarks = eventForm.UserDatasources[UserDataSource.ChangeRemarks].ValueAsBoolean
                };
        }

        private static void DesignHeader(B1Form f, B1Rectangle folderRectangle)
        {
            f.UserDatasources.Add(UserDataSource.DocumentDate, BoDataType.dt_DATE);
            f.UserDatasources.Add(UserDataSource.Reference, BoDataType.dt_SHORT_TEXT, 8);
            f.UserDatasources.Add(UserDataSource.Remarks, BoDataType.dt_SHORT_TEXT, 254);
            f.UserDatasources.Add(UserDataSource.ChangeDocumentDate, BoDataType.dt_SHORT_TEXT, 1);
            f.UserDatasources.Add(UserDataSource.ChangeReference, BoDataType.dt_SHORT_TEXT, 1);
            f.UserDatasources.Add(UserDataSource.ChangeRemarks, BoDataType.dt_SHORT_TEXT, 1);

            B1StaticText documentDateText = f.StaticTexts.AddToPane(Panelevel.Header, StaticText.DocumentDate, Translation.DocumentDate);
            B1CheckBox documentDateCheck = f.CheckBoxes.AddToPane(Panelevel.Header, CheckBox.DocumentDate, string.Empty, UserDataSource.ChangeDocumentDate, CheckBoxWidth);
            B1EditText documentDateEdit = f.EditTexts.AddToPane(Panelevel.Header, EditText.DocumentDate, Translation.DocumentDate, UserDataSource.DocumentDate);
            B1StaticText referenceText = f.StaticTexts.AddToPane(Panelevel.Header, StaticText.Reference, Translation.Reference);
            B1CheckBox referenceCheck = f.CheckBoxes.AddToPane(Panelevel.Header, CheckBox.Reference, string.Empty, UserDataSource.ChangeReference, CheckBoxWidth);
            B1EditText referenceEdit = f.EditTexts.AddToPane(Panelevel.Header, EditText.Reference, Translation.Reference, UserDataSource.Reference);
            B1StaticText remarksText = f.StaticTexts.AddToPane(Panelevel.Header, StaticText.Remarks, SboTranslation.Remarks);
            B1CheckBox remarksCheck = f.CheckBoxes.AddToPane(Panelevel.Header, CheckBox.Remarks, string.Empty, UserDataSource.ChangeRemarks, CheckBoxWidth);
            B1EditText remarksEdit = f.EditTexts.AddToPane(Panelevel.Header, EditText.Remarks, SboTranslation.Remarks, UserDataSource.Remarks);

            folderRectangle.PlaceItems(3, true, documentDateText, documentDateCheck, documentDateEdit,
                                       referenceText, referenceCheck, referenceEdit,
                                       remarksText, remarksCheck, remarksEdit);
        }

        private static void ResetHeader(B1Form eventForm)
        {
            eventForm.UserDatasources[UserDataSource.DocumentDate].ValueAsString = string.Empty;
            eventForm.UserDatasources[UserDataSource.Reference].ValueAsString = string.Empty;
            eventForm.UserDatasources[UserDataSource.Remarks].ValueAsString = string.Empty;
            eventForm.UserDatasources[UserDataSource.ChangeDocumentDate].ValueAsBoolean = false;
            eventForm.UserDatasources[UserDataSource.ChangeReference].ValueAsBoolean = false;
            eventForm.UserDatasources[UserDataSource.ChangeRemarks].ValueAsBoolean = false;
        }
    }
}
