/*
 * Copies a Crystal Report configuration between three stores: the form's header data source
 * together with its "@BOY_41_FUNC_L03" line data source, an XML document, and a user-defined
 * object with its "BOY_41_FUNC_L03" child. GetFormData and SetFormData read and write the form,
 * GetXmlData and SetXmlData read and write XML using the element names in XmlStructure, and
 * AddUdoObject fills a UDO from a Configuration. Flags are written as "Y"/"N" strings, and enums
 * are written as their integer values. Parameter lines keep their list order in every store.
 * Reading XML is not a plain mirror of writing it, because GetXmlData substitutes a default copy
 * count and can remap the data source on HANA.
 */
namespace UniversalFunctions.Functions.CrystalReport.Control
{
   using System;
   using System.Globalization;
   using System.Xml;
   using Elderix.Utilities;
   using SBO.QuariFen;
   using SBO.DI;
   using SBO.UI;
   using SBO.UI.FormItems;
   using UniversalFunctions.Functions.CrystalReport.Model;
   using UniversalFunctions.Model;

   public static class ImportExportController
   {
      /// <summary>
      /// Used by GetXmlData when the copies element is present but empty; a missing element leaves
      /// the empty instance's own value.
      /// </summary>
      private const string DefaultNumberOfCopies = "1";

      /// <summary>
      /// Element names for the XML form of the configuration. GetXmlData matches child names
      /// exactly against these, so renaming one makes previously exported XML silently skip that
      /// field.
      /// </summary>
      private struct XmlStructure
      {
         public const string Uid                       = "CrystalReportRoot";
         public const string ReportFile                = "CrystalReportReportFile";
         public const string OpenReport                = "CrystalReportOpenReport";
         public const string SaveReport                = "CrystalReportSaveReport";
         public const string BlockEvent                = "CrystalReportBlockEvent";
         public const string PrintReport               = "CrystalReportPrintReport";
         public const string SaveReportFile            = "CrystalReportSaveReportFile";
         public const string SaveReportFileType        = "CrystalReportSaveReportFileType";
         public const string NumberOfCopies            = "CrystalReportNumberOfCopies";
         public const string OpenAfterGeneration       = "CrystalReportOpenAfterGeneration";
         public const string ReportSource              = "CrystalReportReportSource";
         public const string PrintReportPrinter        = "CrystalReportPrintReportPrinter";
         public const string CrystalReportLines        = "CrystalReportLines";
         public const string CrystalReportLinesEntry   = "CrystalReportLinesEntry";
         public const string CrystalReportLinesName    = "CrystalReportLinesName";
         public const string CrystalReportLinesValue   = "CrystalReportLinesValue";
         public const string CrystalReportLinesRemark  = "CrystalReportLinesRemark";
         public const string ReportViewType            = "CrystalReportViewerType";
         public const string CrystalVars               = "CrystalVars";
         public const string CrystalVarTitle           = "CrystalVarTitle";
         public const string CustomReportDataSource    = "CustomReportDataSource";
      }

      /// <summary>
      /// Gets the Crystal Report form data.
      /// </summary>
      /// <param name="eventForm">The event form.</param>
      /// <param name="dbds">The DBDS.</param>
      /// <returns>Configuration for Crystal Reports.</returns>
      public static ConfigurationCrystalReport GetFormData(B1Form eventForm, B1DBDatasource dbds)
      {
         // The empty instance supplies the Parameters list that the line loop below appends to.
         ConfigurationCrystalReport crystalReport = ConfigurationCrystalReport.CreateEmptyInstance();
         // Only the exact string "Y" counts as true; empty, "N" or any other text gives false.
         crystalReport.ActionOpenReport           = dbds.GetValueAsString("U_BOY_CRACTOR") == "Y";
         crystalReport.ActionPrintReport          = dbds.GetValueAsString("U_BOY_CRACTPR") == "Y";
         crystalReport.Printer                    = dbds.GetValueAsString("U_BOY_CRPRINTER");
         crystalReport.File                       = dbds.GetValueAsString("U_BOY_CRFILE");
         crystalReport.ActionSaveReport           = dbds.GetValueAsString("U_BOY_CRACTSR") == "Y";
         crystalReport.BlockEvent                 = dbds.GetValueAsString("U_BOY_CRBLOCK") == "Y";
         crystalReport.SaveFilePath               = dbds.GetValueAsString("U_BOY_CRSAVEFILE");
         // The stored integer is cast to the enum with no range check, so an undefined number is
         // kept as that enum value.
         crystalReport.SaveFormat                 = (CrystalReportSaveFormat) dbds.GetValueAsInteger("U_BOY_CRSAVEFILEFOR");
         crystalReport.DataSource                 = (CrystalReportDatabaseSource) dbds.GetValueAsInteger("U_BOY_CRDS");
         crystalReport.NumberOfCopies             = dbds.GetValueAsString("U_BOY_CRNUMCPEX");
         // Unlike the other flags, this one is read through the boolean accessor rather than
         // compared with "Y".
         crystalReport.OpenAfterGeneration        = dbds.GetValueAsBoolean("U_BOY_OCRAG");
         crystalReport.ReportViewerType           = (ReportViewerType) dbds.GetValueAsInteger("U_BOY_VIEWER");
         crystalReport.CrystalVars                = dbds.GetValueAsString("U_BOY_CRYSVAR");
         crystalReport.CrystalVarTitle            = dbds.GetValueAsString("U_BOY_CRYVARTI");
         crystalReport.CustomReportDataSource     = dbds.GetValueAsString("U_BOY_CUSTDS");

         // Child data source holding one row per report parameter.
         B1DBDatasource dbdElderix = eventForm.DBDatasources["@BOY_41_FUNC_L03"];

         // Every row becomes a parameter, including rows whose fields are empty, in the same order
         // as the data source.
         for (int i = 0; i < dbdElderix.Size; i++)
         {
            string parameter = dbdElderix.GetValueAsString("U_BOY_PAR", i);
            string value = dbdElderix.GetValueAsString("U_BOY_VAL", i);
            string remark = dbdElderix.GetValueAsString("U_BOY_REMARKS", i);
            crystalReport.Parameters.Add(new ConfigurationCrystalReportParameter(parameter, value, remark));
         }

         return crystalReport;
      }

      /// <summary>
      /// Writes the configuration into the form's header data source and line data source, then
      /// refreshes the matrix named by matrixCrystalReportUid so it shows the new lines.
      /// </summary>
      public static void SetFormData(B1Form eventForm, B1DBDatasource dbds, string matrixCrystalReportUid, ConfigurationCrystalReport crystalReport)
      {
         dbds.SetValue("U_BOY_CRACTOR",         crystalReport.ActionOpenReport);
         dbds.SetValue("U_BOY_CRACTPR",         crystalReport.ActionPrintReport);
         dbds.SetValue("U_BOY_CRPRINTER",       crystalReport.Printer);
         dbds.SetValue("U_BOY_CRFILE",          crystalReport.File);
         dbds.SetValue("U_BOY_CRACTSR",         crystalReport.ActionSaveReport);
         dbds.SetValue("U_BOY_CRSAVEFILE",      crystalReport.SaveFilePath);
         dbds.SetValue("U_BOY_CRBLOCK",         crystalReport.BlockEvent);
         dbds.SetValue("U_BOY_CRSAVEFILEFOR",   Convert.ToInt32(crystalReport.SaveFormat));
         dbds.SetValue("U_BOY_CRNUMCPEX",       crystalReport.NumberOfCopies);
         dbds.SetValue("U_BOY_OCRAG",           crystalReport.OpenAfterGeneration);
         dbds.SetValue("U_BOY_VIEWER",          Convert.ToInt32(crystalReport.ReportViewerType));
         dbds.SetValue("U_BOY_CRDS",            Convert.ToInt32(crystalReport.DataSource));
         dbds.SetValue("U_BOY_CRYSVAR",         crystalReport.CrystalVars);
         dbds.SetValue("U_BOY_CRYVARTI",        crystalReport.CrystalVarTitle);
         dbds.SetValue("U_BOY_CUSTDS",          crystalReport.CustomReportDataSource);

         B1DBDatasource dbdElderix = eventForm.DBDatasources["@BOY_41_FUNC_L03"];

         // Clearing first ensures rows from a previous configuration do not remain after the new
         // list is written.
         dbdElderix.Clear();

         for (int i = 0; i < crystalReport.Parameters.Count; i++)
         {
            // Rows are inserted at index i in ascending order, so row i always holds
            // Parameters[i].
            dbdElderix.InsertRecord(i);
            ConfigurationCrystalReportParameter crystalReportParameter = crystalReport.Parameters[i];
            dbdElderix.SetValue("U_BOY_PAR", i, crystalReportParameter.Parameter);
            dbdElderix.SetValue("U_BOY_VAL", i, crystalReportParameter.Value);
            dbdElderix.SetValue("U_BOY_REMARKS", i, crystalReportParameter.Remark);
         }

         B1Matrix matrixLines = eventForm.Matrixes[matrixCrystalReportUid];
         // The matrix displays the lines only after this reload, so it must come after the data
         // source is filled.
         matrixLines.LoadFromDataSource();
         // Row header numbers are renumbered to match the new row count.
         matrixLines.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.RowsChanged);
      }

      /// <summary>
      /// Gets the XML data.
      /// </summary>
      /// <param name="dd">The dd.</param>
      /// <returns></returns>
      public static ConfigurationCrystalReport GetXmlData(XmlDocument dd)
      {
         // If the XML has no root element, this empty instance is returned unchanged.
         ConfigurationCrystalReport crystalReport = ConfigurationCrystalReport.CreateEmptyInstance();

         // Searches the whole document by tag name; only the first match is read.
         XmlNodeList crystalReportRoot = dd.GetElementsByTagName(XmlStructure.Uid);

         if (crystalReportRoot.Count > 0)
         {
            // Walks the root's direct children. Names with no matching case are ignored, and a
            // missing element leaves the default from the empty instance, so element order does
            // not matter.
            for (int i = 0; i < crystalReportRoot[0].ChildNodes.Count; i++)
            {
               string entry = crystalReportRoot[0].ChildNodes[i].InnerText;
               string name = crystalReportRoot[0].ChildNodes[i].Name;

               switch (name)
               {
                  case XmlStructure.OpenReport:
                     crystalReport.ActionOpenReport = entry == "Y";
                     break;
                  
                  case XmlStructure.BlockEvent:
                     crystalReport.BlockEvent = entry == "Y";
                     break;
                  
                  case XmlStructure.PrintReport:
                     crystalReport.ActionPrintReport = entry == "Y";
                     break;
                  
                  case XmlStructure.PrintReportPrinter:
                     crystalReport.Printer = entry;
                     break;
                  
                  case XmlStructure.ReportFile:
                     crystalReport.File = entry;
                     break;
                  
                  case XmlStructure.SaveReport:
                     crystalReport.ActionSaveReport = entry == "Y";
                     break;
                  
                  case XmlStructure.SaveReportFile:
                     crystalReport.SaveFilePath = entry;
                     break;
                  
                  case XmlStructure.SaveReportFileType:
                     // Convert.ToInt32 throws a FormatException on empty or non-numeric text, so
                     // this element must hold digits.
                     crystalReport.SaveFormat = (CrystalReportSaveFormat) Convert.ToInt32(entry);
                     break;
                  
                  case XmlStructure.NumberOfCopies:
                     // An empty element becomes "1"; any other text is kept without checking that
                     // it is a number.
                     crystalReport.NumberOfCopies = entry == string.Empty 
                        ? DefaultNumberOfCopies 
                        : entry;
                     break;
                  
                  case XmlStructure.ReportSource:
                     // Like the save format, this element must hold an integer or Convert.ToInt32
                     // throws.
                     CrystalReportDatabaseSource selectedCrystalReportDatabaseSource = (CrystalReportDatabaseSource) Convert.ToInt32(entry);

                     // On a HANA connection, an XML value of ThisDatabaseCompatibleConnection is
                     // replaced by ThisDatabase; every other value, and every value on a non-HANA
                     // connection, is kept.
                     if (selectedCrystalReportDatabaseSource == CrystalReportDatabaseSource.ThisDatabaseCompatibleConnection &&
                         Addon.IsHanaConnection)
                     {
                        selectedCrystalReportDatabaseSource = CrystalReportDatabaseSource.ThisDatabase;
                     }

                     crystalReport.DataSource = selectedCrystalReportDatabaseSource;
                     break;
                  
                  case XmlStructure.OpenAfterGeneration:
                     crystalReport.OpenAfterGeneration = entry == "Y";
                     break;
                  
                  case XmlStructure.ReportViewType:
                     crystalReport.ReportViewerType = (ReportViewerType) Convert.ToInt32(entry);
                     break;

                  case XmlStructure.CrystalVars:
                     crystalReport.CrystalVars = entry;
                     break;

                  case XmlStructure.CustomReportDataSource:
                     crystalReport.CustomReportDataSource = entry;
                     break;

                  case XmlStructure.CrystalVarTitle:
                     crystalReport.CrystalVarTitle = entry;
                     break;

                  case XmlStructure.CrystalReportLines:
                     // The entries are gathered from the whole document by tag name, not only from
                     // under this node, so every CrystalReportLinesEntry in the document is added.
                     // If the lines element occurred twice, all entries would be added twice.
                     XmlNodeList crystalReportLineEntries = dd.GetElementsByTagName(XmlStructure.CrystalReportLinesEntry);

                     for (int r = 0; r < crystalReportLineEntries.Count; r++)
                     {
                        // Each entry starts empty, so a missing name, value or remark child leaves
                        // that field at the empty instance's default.
                        ConfigurationCrystalReportParameter parameter = ConfigurationCrystalReportParameter.CreateEmptyInstance();

                        XmlNode crystalReportLineEntriesCollection = crystalReportLineEntries[r];

                        for (int s = 0; s < crystalReportLineEntriesCollection.ChildNodes.Count; s++)
                        {
                           // The outer name variable is reused here; this does not affect the
                           // outer loop, which reads the name afresh for each child.
                           name = crystalReportLineEntriesCollection.ChildNodes[s].Name;

                           switch (name)
                           {
                              case XmlStructure.CrystalReportLinesName:
                                 parameter.Parameter = crystalReportLineEntriesCollection.ChildNodes[s].InnerText;
                                 break;
                              
                              case XmlStructure.CrystalReportLinesValue:
                                 parameter.Value = crystalReportLineEntriesCollection.ChildNodes[s].InnerText;
                                 break;
                              
                              case XmlStructure.CrystalReportLinesRemark:
                                 // The remark is passed through ShortenString with a limit of 254,
                                 // the same limit SetXmlData and AddUdoObject use.
                                 parameter.Remark = StringHelper.ShortenString(crystalReportLineEntriesCollection.ChildNodes[s].InnerText, 254);
                                 break;
                           }
                        }

                        crystalReport.Parameters.Add(parameter);
                     }
                     
                     break;
               }
            }
         }

         return crystalReport;
      }

      /// <summary>
      /// Writes one root element containing every field and a lines block with one entry per
      /// parameter. The caller owns the writer and must position it where an element is allowed.
      /// The method closes every element it opens, so calls can be followed directly by sibling
      /// elements.
      /// </summary>
      public static void SetXmlData(XmlTextWriter tw, ConfigurationCrystalReport crystalReport)
      {
         tw.WriteStartElement(XmlStructure.Uid);
         // Flags are written as "Y"/"N", the only forms GetXmlData treats as meaningful ("Y" is
         // true, anything else false).
         tw.WriteElementString(XmlStructure.OpenReport, crystalReport.ActionOpenReport ? "Y" : "N");
         tw.WriteElementString(XmlStructure.PrintReport, crystalReport.ActionPrintReport ? "Y" : "N");
         tw.WriteElementString(XmlStructure.PrintReportPrinter, crystalReport.Printer);
         tw.WriteElementString(XmlStructure.ReportFile, crystalReport.File);
         tw.WriteElementString(XmlStructure.SaveReport, crystalReport.ActionSaveReport ? "Y" : "N");
         tw.WriteElementString(XmlStructure.SaveReportFile, crystalReport.SaveFilePath);
         // Enums are written as invariant-culture integers so that Convert.ToInt32 in GetXmlData
         // parses them back.
         tw.WriteElementString(XmlStructure.SaveReportFileType, Convert.ToInt32(crystalReport.SaveFormat).ToString(CultureInfo.InvariantCulture));
         tw.WriteElementString(XmlStructure.BlockEvent, crystalReport.BlockEvent ? "Y" : "N");
         // NumberOfCopies is written as the text it holds; an empty value is read back as "1".
         tw.WriteElementString(XmlStructure.NumberOfCopies, crystalReport.NumberOfCopies.ToString(CultureInfo.InvariantCulture));
         tw.WriteElementString(XmlStructure.OpenAfterGeneration, crystalReport.OpenAfterGeneration ? "Y" : "N");
         // The integer is written as-is; any HANA remapping happens only when the XML is read
         // back.
         tw.WriteElementString(XmlStructure.ReportSource, Convert.ToInt32(crystalReport.DataSource).ToString(CultureInfo.InvariantCulture));
         tw.WriteElementString(XmlStructure.ReportViewType, Convert.ToInt32(crystalReport.ReportViewerType).ToString(CultureInfo.InvariantCulture));
         tw.WriteElementString(XmlStructure.CrystalVars, crystalReport.CrystalVars);
         tw.WriteElementString(XmlStructure.CrystalVarTitle, crystalReport.CrystalVarTitle);
         tw.WriteElementString(XmlStructure.CustomReportDataSource, crystalReport.CustomReportDataSource);
         // Container for the parameter entries, closed after the loop.
         tw.WriteStartElement(XmlStructure.CrystalReportLines);

         // Entries are written in list order, which GetXmlData keeps when it adds them back.
         foreach (ConfigurationCrystalReportParameter parameter in crystalReport.Parameters)
         {
            tw.WriteStartElement(XmlStructure.CrystalReportLinesEntry);
            tw.WriteElementString(XmlStructure.CrystalReportLinesName, parameter.Parameter);
            tw.WriteElementString(XmlStructure.CrystalReportLinesValue, parameter.Value);
            // The remark is shortened to 254 characters before writing, so the exported XML never
            // holds a longer remark than the form would accept back.
            tw.WriteElementString(XmlStructure.CrystalReportLinesRemark, StringHelper.ShortenString(parameter.Remark, 254));
            tw.WriteEndElement(); // CrystalReportLinesEntry
         }

         tw.WriteEndElement(); // CrystalReportLines
         tw.WriteEndElement(); // CrystalReportRoot
      }

      /// <summary>
      /// Copies the configuration's Crystal Report header fields into the UDO and adds one child
      /// line per parameter, using the same field names as the form data sources.
      /// </summary>
      public static void AddUdoObject(B1UserObjectMasterData udo, Configuration configuration)
      {
         // Flags are stored as "Y"/"N" strings, matching what GetFormData compares against.
         udo["U_BOY_CRACTOR"].ValueAsString     = configuration.CrystalReport.ActionOpenReport ? "Y" : "N";
         udo["U_BOY_CRACTPR"].ValueAsString     = configuration.CrystalReport.ActionPrintReport ? "Y" : "N";
         udo["U_BOY_CRACTSR"].ValueAsString     = configuration.CrystalReport.ActionSaveReport ? "Y" : "N";
         udo["U_BOY_CRBLOCK"].ValueAsString     = configuration.CrystalReport.BlockEvent ? "Y" : "N";
         // Enums are stored through the integer accessor, matching the integer reads in
         // GetFormData.
         udo["U_BOY_CRDS"].ValueAsInteger       = Convert.ToInt32(configuration.CrystalReport.DataSource);
         udo["U_BOY_CRFILE"].ValueAsString      = configuration.CrystalReport.File;
         udo["U_BOY_CRNUMCPEX"].ValueAsString   = configuration.CrystalReport.NumberOfCopies;
         // This field uses the boolean accessor, as in GetFormData and SetFormData.
         udo["U_BOY_OCRAG"].ValueAsBoolean      = configuration.CrystalReport.OpenAfterGeneration;
         udo["U_BOY_VIEWER"].ValueAsInteger     = Convert.ToInt32(configuration.CrystalReport.ReportViewerType);
         udo["U_BOY_CRPRINTER"].ValueAsString   = configuration.CrystalReport.Printer;
         udo["U_BOY_CRSAVEFILE"].ValueAsString  = configuration.CrystalReport.SaveFilePath;
         udo["U_BOY_CRYSVAR"].ValueAsString     = configuration.CrystalReport.CrystalVars;
         udo["U_BOY_CRYVARTI"].ValueAsString    = configuration.CrystalReport.CrystalVarTitle;
         udo["U_BOY_CRSAVEFILEFOR"].ValueAsInteger = Convert.ToInt32(configuration.CrystalReport.SaveFormat);
         udo["U_BOY_CUSTDS"].ValueAsString      = configuration.CrystalReport.CustomReportDataSource;

         // The child table is addressed without the '@' prefix that the form data source name
         // carries.
         B1UserObjectChild udoChildElderix        = udo.Childs["BOY_41_FUNC_L03"];

         foreach (ConfigurationCrystalReportParameter parameter in configuration.CrystalReport.Parameters)
         {

            // A new line is added for each parameter in list order, so UDO line order matches the
            // configuration's parameter order.
            B1UserObjectLine udoChildLineElderix = udoChildElderix.Lines.Add();
            udoChildLineElderix["U_BOY_PAR"].ValueAsString    = parameter.Parameter;
            udoChildLineElderix["U_BOY_VAL"].ValueAsString    = parameter.Value;
            // The remark is shortened to 254 characters, the same limit used for XML import and
            // export.
            udoChildLineElderix["U_BOY_REMARKS"].ValueAsString    = StringHelper.ShortenString(parameter.Remark, 254);
         }
      }
   }
}
