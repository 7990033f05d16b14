/*
 * Transfers a file-import configuration between UDO master data, a form's DB data source and an
 * XML export. The C# code is not stored in the UDO fields: it sits in ExtendedDataStore, and only
 * its GUID goes into U_BOY_FI_GUIDOFCO. AddUdoObject and SetFormData store the code under a new
 * GUID each time. GetFormData and SetXmlData read it back by GUID, while GetXmlData keeps imported
 * code in TemporaryImportExportCodeStorage until it is saved.
 */
using SBO.UI.FormItems;
using SBO.DI;
using UniversalFunctions.Model;
using Shared.Control;
using System.Xml;

namespace UniversalFunctions.Functions.FileImporter.Control {
  class ImportExportController {
    /// <summary>
    /// These element names define the exported XML. Renaming one stops GetXmlData from reading
    /// files exported with the old name.
    /// </summary>
    private struct XmlStructure {
      public const string Uid = "FileImportRoot";
      public const string Code = "FileImportCode";
      public const string WorkFolder = "FileImportWorkFolder";
      public const string SuccessFolder = "FileImportSuccessFolder";
      public const string ErrorFolder = "FileImportErrorFolder";
      public const string LogFolder = "FileImportLogFolder";
      public const string FileFilter = "FileImportFileFilter";
      public const string CodeReferences = "FileImportCodeReferences";
    }

    public static void AddUdoObject(B1UserObjectMasterData udo, Configuration headerConfiguration) {
      var configurationFileImporter = headerConfiguration.FileImporter;

      // A new GUID on every call means each save adds a new store entry. The entry under the
      // previous GUID is not updated here.
      var guid = System.Guid.NewGuid().ToString();
      new ExtendedDataStore().AddOrUpdateData(guid, configurationFileImporter.TemporaryImportExportCodeStorage);
      udo["U_BOY_FI_GUIDOFCO"].ValueAsString = guid;

      udo["U_BOY_FI_WORK"].ValueAsString = configurationFileImporter.WorkFolder;
      udo["U_BOY_FI_SUCCESS"].ValueAsString = configurationFileImporter.SuccessFolder;
      udo["U_BOY_FI_ERROR"].ValueAsString = configurationFileImporter.ErrorFolder;
      udo["U_BOY_FI_LOG"].ValueAsString = configurationFileImporter.LogFolder;
      udo["U_BOY_FI_FFILTER"].ValueAsString = configurationFileImporter.FileFilter;
      udo["U_BOY_FI_CODEREF"].ValueAsString = configurationFileImporter.CodeReferences;
    }

    public static ConfigurationFileImporter GetFormData(B1DBDatasource dbds) {
      var configuration = ConfigurationFileImporter.CreateEmptyInstance();
      configuration.GuidOfCSharpCode = dbds.GetValueAsString("U_BOY_FI_GUIDOFCO");
      configuration.WorkFolder = dbds.GetValueAsString("U_BOY_FI_WORK");
      configuration.SuccessFolder = dbds.GetValueAsString("U_BOY_FI_SUCCESS");
      configuration.ErrorFolder = dbds.GetValueAsString("U_BOY_FI_ERROR");
      configuration.LogFolder = dbds.GetValueAsString("U_BOY_FI_LOG");
      configuration.FileFilter = dbds.GetValueAsString("U_BOY_FI_FFILTER");
      configuration.CodeReferences = dbds.GetValueAsString("U_BOY_FI_CODEREF");

      var code = new ExtendedDataStore().GetData(configuration.GuidOfCSharpCode);      
      // Blank or missing stored code is replaced by the import template, so the form never shows
      // an empty editor.
      if (!string.IsNullOrWhiteSpace(code)) {
        configuration.TemporaryImportExportCodeStorage = code;
      } else {
        configuration.TemporaryImportExportCodeStorage = CSharpImportTemplateController.GetImportTemplate();
      }      

      return configuration;
    }
    public static void SetFormData(B1DBDatasource dbds, ConfigurationFileImporter configuration) {
      // Like AddUdoObject, each call writes the code under a fresh GUID and points the form field
      // at it.
      var guid = System.Guid.NewGuid().ToString();
      new ExtendedDataStore().AddOrUpdateData(guid, configuration.TemporaryImportExportCodeStorage);
      dbds.SetValue("U_BOY_FI_GUIDOFCO", guid);

      dbds.SetValue("U_BOY_FI_WORK", configuration.WorkFolder);
      dbds.SetValue("U_BOY_FI_SUCCESS", configuration.SuccessFolder);
      dbds.SetValue("U_BOY_FI_ERROR", configuration.ErrorFolder);
      dbds.SetValue("U_BOY_FI_LOG", configuration.LogFolder);
      dbds.SetValue("U_BOY_FI_FFILTER", configuration.FileFilter);
      dbds.SetValue("U_BOY_FI_CODEREF", configuration.CodeReferences);
    }
    public static ConfigurationFileImporter GetXmlData(XmlDocument XmlDocument) {
      var fileImportConfiguration = ConfigurationFileImporter.CreateEmptyInstance();

      // Only the first FileImportRoot element is read; without one an empty configuration is
      // returned. Unknown child elements are ignored, and a repeated one overwrites the earlier
      // value.
      var nodeLst = XmlDocument.GetElementsByTagName(XmlStructure.Uid);

      if (nodeLst.Count > 0) {
        foreach (XmlNode childNode in nodeLst[0].ChildNodes) {
          switch (childNode.Name) {
            case XmlStructure.Code:
              fileImportConfiguration.TemporaryImportExportCodeStorage = childNode.InnerText;
              break;
            case XmlStructure.WorkFolder:
              fileImportConfiguration.WorkFolder = childNode.InnerText;
              break;
            case XmlStructure.SuccessFolder:
              fileImportConfiguration.SuccessFolder = childNode.InnerText;
              break;
            case XmlStructure.ErrorFolder:
              fileImportConfiguration.ErrorFolder = childNode.InnerText;
              break;
            case XmlStructure.LogFolder:
              fileImportConfiguration.LogFolder = childNode.InnerText;
              break;
            case XmlStructure.FileFilter:
              fileImportConfiguration.FileFilter = childNode.InnerText;
              break;
            case XmlStructure.CodeReferences:
              fileImportConfiguration.CodeReferences = childNode.InnerText;
              break;
          }
        }
      }

      return fileImportConfiguration;
    }
    public static void SetXmlData(XmlTextWriter xmlTextWriter, ConfigurationFileImporter fileImporter) {
      xmlTextWriter.WriteStartElement(XmlStructure.Uid);

      // Export reads the code through the stored GUID, not from TemporaryImportExportCodeStorage.
      var code = new ExtendedDataStore().GetData(fileImporter.GuidOfCSharpCode);

      // Only missing code throws; an empty string is exported as an empty element.
      if (code == null) {
        throw new System.Exception("Could not export UFFI code. CodeToWrite = null.");
      }

      xmlTextWriter.WriteElementString(XmlStructure.Code, code);
      xmlTextWriter.WriteElementString(XmlStructure.WorkFolder, fileImporter.WorkFolder);
      xmlTextWriter.WriteElementString(XmlStructure.SuccessFolder, fileImporter.SuccessFolder);
      xmlTextWriter.WriteElementString(XmlStructure.ErrorFolder, fileImporter.ErrorFolder);
      xmlTextWriter.WriteElementString(XmlStructure.LogFolder, fileImporter.LogFolder);
      xmlTextWriter.WriteElementString(XmlStructure.FileFilter, fileImporter.FileFilter);
      xmlTextWriter.WriteElementString(XmlStructure.CodeReferences, fileImporter.CodeReferences);

      xmlTextWriter.WriteEndElement();
    }
  }
}
