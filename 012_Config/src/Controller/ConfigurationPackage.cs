using System.Collections.Generic;
using B1Search.Model;
using Config.Model;
using FunctionButtons.Model;
using ItemPlacementTool.Model;
using MandatoryFields.Model;
using MasterDataManager.MetaDataManager.Model;
using UdfField = MasterDataManager.MetaDataManager.Model.UdfField;
using UniversalFunctions.Model;
using ValidationSystem.Model;
using FunctionButtonConfiguration = FunctionButtons.Model.Configuration;
using UniversalFunctionConfiguration = UniversalFunctions.Model.Configuration;

namespace Config.Controller
{
    public class ConfigurationPackage
    {
        /// <summary>
        /// List of udf tables
        /// </summary>
        public List<UdfTable> MetadataTables { get; private set; }

        /// <summary>
        /// List of udf fields
        /// </summary>
        public List<UdfField> MetadataFields { get; private set; }

        /// <summary>
        /// List of udf objects
        /// </summary>
        public List<Udo> MetadataUdos { get; private set; }

        /// <summary>
        /// List of udf keys
        /// </summary>
        public List<UdfKeys> MetadataKeys { get; private set; }

        /// <summary>
        /// List of universal functions
        /// </summary>
        public List<UniversalFunctionConfiguration> UniversalFunctions { get; private set; }

        /// <summary>
        /// List of item placement tool configurations
        /// </summary>
        public List<IptConfiguration> ItemPlacementTools { get; private set; }

        /// <summary>
        /// List of mandatory fields configurations
        /// </summary>
        public List<MandatoryFieldConfiguration> MandatoryFields { get; private set; }

        /// <summary>
        /// List of B1Search customizations
        /// </summary>
        public List<SearchCustomization> B1SearchCustomizations { get; private set; }

        /// <summary>
        /// List of function buttons
        /// </summary>
        public List<FunctionButtonConfiguration> FunctionButtons { get; private set; }

        /// <summary>
        /// List of validations
        /// </summary>
        public List<ValidationConfig> B1Validations { get; private set; }

        /// <summary>
        /// Information about the contents in the package
        /// </summary>
        public ConfigurationPackageInformation ConfigurationPackageInformation { get; private set; }

        /// <summary>
        /// No list is checked for null; the controller always passes lists, empty when a subfolder
        /// is absent, so Count can be read without checks.
        /// </summary>
        public ConfigurationPackage(List<UdfTable> metadataTables,
                                    List<UdfField> metadataFields,
                                    List<Udo> metadataUdos,
                                    List<UdfKeys> metadataKeys,
                                    List<UniversalFunctionConfiguration> universalFunctions,
                                    List<IptConfiguration> itemPlacementTools,
                                    List<MandatoryFieldConfiguration> mandatoryFields,
                                    List<SearchCustomization> b1SearchCustomization,
                                    List<FunctionButtonConfiguration> functionButtons,
                                    List<ValidationConfig> b1Validations,
                                    ConfigurationPackageInformation configurationPackageInformation)
        {
            MetadataTables = metadataTables;
            MetadataFields = metadataFields;
            MetadataUdos = metadataUdos;
            MetadataKeys = metadataKeys;
            UniversalFunctions = universalFunctions;
            ItemPlacementTools = itemPlacementTools;
            MandatoryFields = mandatoryFields;
            FunctionButtons = functionButtons;
            B1Validations = b1Validations;
            ConfigurationPackageInformation = configurationPackageInformation;
            B1SearchCustomizations = b1SearchCustomization;
        }

        /// <summary>
        /// Checks to see if the loaded package contains metadata
        /// </summary>
        /// <returns></returns>
        public bool ContainsMetadata()
        {
            // True if any of the four metadata lists has entries; this decides whether the user is
            // asked to restart the add-on after import.
            return MetadataFields.Count > 0 || MetadataTables.Count > 0 || MetadataKeys.Count > 0 || MetadataUdos.Count > 0;
        }
    }
}
