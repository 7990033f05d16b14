namespace SBO.Enviroment
{
    using System;
    using System.Globalization;

    using SBO.DI;
    using SBOLicense;

    /// <summary>
    /// The SBO version.
    /// </summary>
    public static class SboVersion
    {
        /// <summary>
        /// The raw cache.
        /// </summary>
        private static int _rawCache = -1;

        #region Public Properties

        /// <summary>
        /// Gets the major.
        /// </summary>
        public static SboVersionMajor Major
        {
            // Maps the cached release number to a named release by its first three digits, with a
            // fourth digit used only to split the "680" and "800" families. For example, 881305
            // gives "881" and Sbo881, while 680150 gives "6801" and Sbo2005ASp0.
            get
            {
                // NOTE: First three version's characters is major release version.
                var v = Raw;
                // Substring(0, 3) throws if the number has fewer than three digits, so a Raw value
                // below 100 (including zero or a negative result) fails here instead of reaching
                // the Unknown default.
                var vs = v.ToString(CultureInfo.InvariantCulture).Substring(0, 3);

                switch (vs)
                {
                    case "670":
                        return SboVersionMajor.Sbo2004A;
                    case "730":
                        return SboVersionMajor.Sbo2004B;
                    case "770":
                        return SboVersionMajor.Sbo2004C;
                    case "680":
                        {
                            // Inside the 680 family, only the prefixes 6801 and 6802 count as
                            // service pack 0; every other 680x number falls through to
                            // Sbo2005ASp1.
                            var vsSub = v.ToString(CultureInfo.InvariantCulture).Substring(0, 4);
                            if (vsSub == "6801" || vsSub == "6802")
                            {
                                return SboVersionMajor.Sbo2005ASp0;
                            }
                            else
                            {
                                return SboVersionMajor.Sbo2005ASp1;
                            }
                        }

                    case "740":
                        return SboVersionMajor.Sbo2005B;
                    case "800":
                        {
                            var vsSub = v.ToString(CultureInfo.InvariantCulture).Substring(0, 4);
                            // Inside the 800 family, only the prefix 8001 maps to Sbo2007A; any
                            // other 800x number, such as 800181, is treated as Sbo2007ASp1.
                            if (vsSub == "8001")
                            {
                                return SboVersionMajor.Sbo2007A;
                            }
                            else
                            {
                                return SboVersionMajor.Sbo2007ASp1;
                            }
                        }

                    case "860":
                        return SboVersionMajor.Sbo2007B;
                    case "880":
                        return SboVersionMajor.Sbo88;
                    case "881":
                        return SboVersionMajor.Sbo881;
                    case "882":
                        return SboVersionMajor.Sbo882;
                    // The 890 prefix maps to the HANA flavour of 8.82, so it is not simply the
                    // next release after 882.
                    case "890":
                        return SboVersionMajor.Sbo882Hana;
                    case "900":
                        return SboVersionMajor.Sbo90;
                    case "901":
                        return SboVersionMajor.Sbo90Hana;
                    case "902":
                        return SboVersionMajor.Sbo90Unified;
                    case "910":
                        return SboVersionMajor.Sbo91Unified;
                    case "920":
                        return SboVersionMajor.Sbo92Unified;
                    // Any prefix not listed here, including releases newer than 920, yields
                    // Unknown. The numeric feature checks below still work for those releases
                    // because they compare the whole number.
                    default:
                        return SboVersionMajor.Unknown;
                }
            }
        }

        /// <summary>
        /// Gets the raw.
        /// </summary>
        public static int Raw
        {
            // The release number is read from the database once and kept in a static field until
            // ClearCache resets it. -1 is the sentinel for "not loaded", so a query that returns
            // -1 is fetched again on every access.
            get
            {
                if (_rawCache != -1)
                {
                    return _rawCache;
                }

                // A single-value query against the company info table. The cache is shared by all
                // callers and nothing here locks it, so two threads reading it at the same time
                // may both run the query.
                _rawCache = B1Recordset.GetIntegerValueFromSQL("SELECT Version FROM CINF");

                return _rawCache;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The is item disabled really disabled.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsItemDisabledReallyDisabled()
        {
            // Each feature check compares the full six-digit release number against a threshold.
            // Most thresholds are inclusive, so 920140 itself already counts as supported.
            return Raw >= 920140;
        }

        /// <summary>
        /// The is refresh record support.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsRefreshRecordSupport()
        {
            return Raw >= 910150;
        }

        /// <summary>
        /// The is browser access supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsBrowserAccessSupported()
        {
            return Raw >= 920003;
        }

        /// <summary>
        /// The is branches supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsBranchesSupported()
        {
            return Raw >= 910000;
        }

        /// <summary>
        /// The is enhanced license administration supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsEnhancedLicenseAdministrationSupported()
        {
            return Raw >= 920003;
        }

        /// <summary>
        /// The is multiple costing codes supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsMultipleCostingCodesSupported()
        {
            // This check uses a strict greater-than, unlike the other checks against 881305 (cell
            // coloring, purchase quotation, column sums), so release 881305 is excluded here but
            // included there.
            return Raw > 881305;
        }

        /// <summary>
        /// The is ms SQL server 2008 supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsMsSqlServer2008Supported()
        {
            return Raw >= 800181;
        }

        /// <summary>
        /// The is ms SQL server 2014 supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsMsSqlServer2014Supported()
        {
            return Raw >= 910140;
        }

        /// <summary>
        /// The is udo data access supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsUdoDataAccessSupported()
        {
            return Raw >= 800181;
        }

        /// <summary>
        /// The is grid and matrix sort supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsGridAndMatrixSortSupported()
        {
            return Raw >= 800234;
        }

        /// <summary>
        /// The is sap cockpit supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsSapCockpitSupported()
        {
            return Raw >= 880230;
        }

        /// <summary>
        /// The is ui password field supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsUiPasswordFieldSupported()
        {
            return Raw >= 880231;
        }

        /// <summary>
        /// The is cell and row coloring supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsCellAndRowColoringSupported()
        {
            return Raw >= 881305;
        }

        /// <summary>
        /// The is link button open form supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsLinkButtonOpenFormSupported()
        {
            return Raw >= 880237;
        }

        /// <summary>
        /// The is event form visible supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsEventFormVisibleSupported()
        {
            return Raw >= 882070;
        }

        /// <summary>
        /// The is application is hosted environment supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsApplicationIsHostedEnvironmentSupported()
        {
            return Raw >= 882070;
        }

        /// <summary>
        /// The is light weight deployment supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsLightWeightDeploymentSupported()
        {
            return Raw >= 882072;
        }

        /// <summary>
        /// The is udo event supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsUdoEventSupported()
        {
            return Raw >= 882066;
        }

        /// <summary>
        /// The is server invoke event supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsServerInvokeEventSupported()
        {
            return Raw >= 882066;
        }

        /// <summary>
        /// The is formatted search completed event supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsFormattedSearchCompletedEventSupported()
        {
            return Raw >= 882066;
        }

        /// <summary>
        /// The is folder auto pane supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsFolderAutoPaneSupported()
        {
            return Raw >= 882066;
        }

        /// <summary>
        /// The is common setting enable arrow supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsCommonSettingEnableArrowSupported()
        {
            return Raw >= 882066;
        }

        /// <summary>
        /// The is form visible extended supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsFormVisibleExSupported()
        {
            return Raw >= 882066;
        }

        /// <summary>
        /// The is form max width supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsFormMaxWidthSupported()
        {
            return Raw >= 882066;
        }

        /// <summary>
        /// The is form max height supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsFormMaxHeightSupported()
        {
            return Raw >= 882066;
        }
        
        /// <summary>
        /// The is form enable formatted search supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsFormEnableFormattedSearchSupported()
        {
            return Raw >= 882066;
        }

        /// <summary>
        /// The is linked button linked form xml path supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsLinkedButtonLinkedFormXmlPathSupported()
        {
            return Raw >= 882066;
        }

        /// <summary>
        /// The is row headers title object supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsRowHeadersTitleObjectSupported()
        {
            return Raw >= 900059;
        }

        /// <summary>
        /// The is sbo gui api get app id from process id supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsSboGuiApiGetAppIdFromProcessIdSupported()
        {
            return Raw >= 882066;
        }

        /// <summary>
        /// The is sbo app link pid supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsSboAppLinkPidSupported()
        {
            return Raw >= 882066;
        }

        /// <summary>
        /// The is matrix clear row data supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsMatrixClearRowDataSupported()
        {
            return Raw >= 882068;
        }

        /// <summary>
        /// The is application focus restored supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsApplicationFocusRestoredSupported()
        {
            return Raw >= 882070;
        }

        /// <summary>
        /// The is ui company get extension shared folder ex path supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsUiCompanyGetExtensionSharedFolderExPathSupported()
        {
            return Raw >= 882072;
        }

        /// <summary>
        /// The is dunning wizard automatic posting supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsDunningWizardAutomaticPostingSupported()
        {
            // The threshold comes from an enum value converted to an integer, so it stays correct
            // only as long as that enum member's numeric value equals the raw release number.
            return Raw >= Convert.ToInt32(SboVersionRaw.Sbo882Sp00Pl00);
        }

        /// <summary>
        /// The is purchase quotation supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsPurchaseQuotationSupported()
        {
            return Raw >= 881305;
        }

        /// <summary>
        /// The is application activate toolbar supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsApplicationActivateToolbarSupported()
        {
            return Raw >= 881321;
        }

        /// <summary>
        /// The is udf linked to system object supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsUdfLinkedToSystemObjectSupported()
        {
            return Raw >= 920003;
        }

        /// <summary>
        /// The is application remove windows message supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsApplicationRemoveWindowsMessageSupported()
        {
            return Raw >= 881321;
        }

        /// <summary>
        /// The is status bar set system message supported.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsStatusBarSetSystemMessageSupported()
        {
            return Raw >= 881321;
        }

        /// <summary>
        /// The clear cache.
        /// </summary>
        public static void ClearCache()
        {
            // Resets the sentinel so the next read of Raw queries the database again, for example
            // after connecting to a different company.
            _rawCache = -1;
        }

        public static bool IsGridAndMatrixSumColumnSupported()
        {
            return Raw >= 881305;
        }

        public static bool IsMatrixLoadFromDataSourceExSupported()
        {
            return Raw >= 881317;
        }

        public static bool IsUiCompanyGetUserStorageSupported()
        {
            return Raw >= 882073;
        }

        public static bool IsComboboxExpandTypeSupported()
        {
            return Raw >= 881316;
        }

        public static bool IsSupplierOnOpportunitySupported()
        {
            return Raw >= 910150;
        }

        public static bool IsSupplierOnServiceCallSupported()
        {
            return Raw >= 920003;
        }

        public static bool SupportFormScaling()
        {
            // 902220 belongs to the 902 (unified 9.0) family, so by numeric order any 910 or 920
            // release also passes this check.
            return Raw >= 902220;
        }

        public static bool IsEmailDunningLetterSupported()
        {
            return Raw >= 910160;
        }

        public static bool IsModalFormsSupported()
        {
            return Raw >= 920001;
        }

        /// <summary>
        /// The is payment cancel by current system date supported.
        /// </summary>
        public static bool IsPaymentCancelByCurrentSystemDateSupported()
        {
            return Raw >= 902003;
        }

        public static bool IsItemLevelEventFilterSupported()
        {
            return Raw >= 920003;
        }

        public static bool IsSupportUserSupported()
        {
            return Raw >= 920003;
        }

        /// <summary>
        /// The is project management supported.
        /// </summary>
        /// <returns>A value indicating whether the SAP version is project management supported or not.</returns>
        public static bool IsProjectManagementSupported()
        {
            return Raw >= 920130;
        }

        /// <summary>
        /// The is reccurring transactions supported.
        /// </summary>
        /// <returns>A value indicating whether the SAP version is reccurring transactions supported or not.</returns>
        public static bool IsReccurringTransactionsSupported()
        {
            return Raw >= 920140;
        }
        #endregion
    }
}
