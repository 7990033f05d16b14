/*
 * Writes an item's Intrastat extension, one field per method, each guarded by its own no-change
 * marker. Integer settings use -999, the two region-country strings use an empty string, and
 * country of origin uses "X". The supplementary-unit factor has a separate FactorChange flag, so
 * any double, zero included, can be written. Every write goes through the item's
 * IntrastatExtension object rather than the item itself.
 */
using MasterDataManager.ItemMasterDataManager.Model;
using SAPbobsCOM;

namespace MasterDataManager.ItemMasterDataManager.Control
{
    public class ItemOptionSetterIntrastat
    {
        readonly ItemManagerSettingsIntrastat _intrastat;

        public ItemOptionSetterIntrastat(ItemManagerSettingsIntrastat intrastat)
        {
            _intrastat = intrastat;
        }

        internal void SetIntrastatRelevant(Items item)
        {
            if (_intrastat.IntrastatRelevant != -999)
            {
                // The yes/no setting is cast directly, so it must hold the numeric value of
                // BoYesNoEnum.
                item.IntrastatExtension.IntrastatRelevant = (BoYesNoEnum)_intrastat.IntrastatRelevant;
            }
        }

        internal void SetCommodityCode(Items item)
        {
            if (_intrastat.CommodityCode != -999)
            {
                item.IntrastatExtension.CommodityCode = _intrastat.CommodityCode;
            }
        }

        internal void SetSupplementaryUnit(Items item)
        {
            if (_intrastat.SupplementaryUnit != -999)
            {
                item.IntrastatExtension.SupplementaryUnit = _intrastat.SupplementaryUnit;
            }
        }

        /// <summary>
        /// The factor is written only when FactorChange is true, so a factor of 0.0 with the flag
        /// set really writes zero.
        /// </summary>
        internal void SetFactorOfSupplementaryUnit(Items item)
        {
            if (_intrastat.FactorChange)
            {
                item.IntrastatExtension.FactorOfSupplementaryUnit = _intrastat.FactorOfSupplementaryUnit;
            }
        }

        internal void SetUseWeightInCalculation(Items item)
        {
            if (_intrastat.UseWeightInCalculation != -999)
            {
                item.IntrastatExtension.UseWeightInCalculation = (BoYesNoEnum)_intrastat.UseWeightInCalculation;
            }
        }

        internal void SetImportRegionCountry(Items item)
        {
            // Only an exactly empty string means no change here; any other text is written.
            if (_intrastat.ImportRegionCountry != string.Empty)
            {
                item.IntrastatExtension.ImportRegionCountry = _intrastat.ImportRegionCountry;
            }
        }

        internal void SetImportRegionState(Items item)
        {
            if (_intrastat.ImportRegionState != -999)
            {
                item.IntrastatExtension.ImportRegionState = _intrastat.ImportRegionState;
            }
        }

        internal void SetImportNatureOfTransactions(Items item)
        {
            if (_intrastat.ImportNatureOfTransactions != -999)
            {
                // The setting is written to the extension's ImportNatureOfTransaction field.
                item.IntrastatExtension.ImportNatureOfTransaction = _intrastat.ImportNatureOfTransactions;
            }
        }

        internal void SetImportStatisticalProcedure(Items item)
        {
            if (_intrastat.ImportStatisticalProcedure != -999)
            {
                item.IntrastatExtension.ImportStatisticalProcedure = _intrastat.ImportStatisticalProcedure;
            }
        }

        internal void SetExportRegionCountry(Items item)
        {
            if (_intrastat.ExportRegionCountry != string.Empty)
            {
                item.IntrastatExtension.ExportRegionCountry = _intrastat.ExportRegionCountry;
            }
        }

        internal void SetExportRegionState(Items item)
        {
            if (_intrastat.ExportRegionState != -999)
            {
                item.IntrastatExtension.ExportRegionState = _intrastat.ExportRegionState;
            }
        }

        internal void SetExportNatureOfTransactions(Items item)
        {
            if (_intrastat.ExportNatureOfTransactions != -999)
            {
                item.IntrastatExtension.ExportNatureOfTransaction = _intrastat.ExportNatureOfTransactions;
            }
        }

        internal void SetExportStatisticalProcedure(Items item)
        {
            if (_intrastat.ExportStatisticalProcedure != -999)
            {
                item.IntrastatExtension.ExportStatisticalProcedure = _intrastat.ExportStatisticalProcedure;
            }
        }

        internal void SetCountryOfOrigin(Items item)
        {
            // Country of origin uses "X" as its no-change marker, unlike the empty string used for
            // the region countries, so an empty value here is written to the item.
            if (_intrastat.CountryOfOrigin != "X")
            {
                item.IntrastatExtension.CountryOfOrigin = _intrastat.CountryOfOrigin;
            }
        }
    }
}
