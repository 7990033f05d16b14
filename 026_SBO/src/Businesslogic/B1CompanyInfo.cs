/*
 * Loads one company's settings with a single SQL query and exposes them as an object graph, cached
 * in a static field. GetCompanyInfo returns the cached instance and builds it on first use;
 * Refresh rebuilds it at once; ClearCache drops it so the next GetCompanyInfo rebuilds it.
 * GetFromDatabase builds the query text, reads the one record by column alias, groups related
 * values into the nested holder classes, and passes them to the private constructor. Every caller
 * of GetCompanyInfo shares the same instance, so a change made through a public setter is seen by
 * all of them until the cache is rebuilt.
 */
using System;
using System.Text;
using SBO.Enviroment;
using SBO.DataAccess;

namespace SBO.Businesslogic
{
    
    /// <summary>
    /// Immutable snapshot except for DefaultSalesEmployee, DefaultLanguage, DirectRate,
    /// MultiBranchEnabled and MaskCreditCardNumber, which have public setters and so can be changed
    /// on the shared cached instance.
    /// </summary>
    public class B1CompanyInfo
    {
        /// <summary>
        /// Private, so GetFromDatabase is the only place instances are made; the argument order
        /// must match the call at the end of GetFromDatabase, where the last argument is the value
        /// read from the CCMask column.
        /// </summary>
        private B1CompanyInfo(string name, string phone1, string phone2, string fax, string email, string manager, string localCurrency, string systemCurrency, string federalTaxId, string federalTaxId2, string federalTaxId3, string additionalId, string taxOffice, string website, string printHeader, string holidayCode, bool multiLanguageSupport, string logo, int defaultSalesEmployee, int defaultLanguage, bool directRate, CompanyInfoPayInForm payInForm, CompanyInfoAddress address, CompanyInfoPaths paths, CompanyInfoBank bank, CompanyInfoDecimalAndSeparators decimalAndSeparators, CompanyInfoBusinessPartnerSettings companyInfoBusinessPartnerSettings, CompanyInfoGlAccountDetermination companyInfoGlAccountDetermination, CompanyInfoHiddenFunctions hiddenFunctions, bool multiBranchEnabled, bool maskCreditCardNumber)
        {
            Name = name;
            Phone1 = phone1;
            Phone2 = phone2;
            Fax = fax;
            Email = email;
            Manager = manager;
            LocalCurrency = localCurrency;
            SystemCurrency = systemCurrency;
            FederalTaxId = federalTaxId;
            FederalTaxId2 = federalTaxId2;
            FederalTaxId3 = federalTaxId3;
            AdditionalId = additionalId;
            TaxOffice = taxOffice;
            Website = website;
            PrintHeader = printHeader;
            HolidayCode = holidayCode;
            MultiLanguageSupport = multiLanguageSupport;
            Logo = logo;
            DefaultSalesEmployee = defaultSalesEmployee;
            DefaultLanguage = defaultLanguage;
            DirectRate = directRate;
            PayInForm = payInForm;
            Address = address;
            Paths = paths;
            Bank = bank;
            DecimalAndSeparators = decimalAndSeparators;
            BusinessPartnerSettings = companyInfoBusinessPartnerSettings;
            GlAccountDetermination = companyInfoGlAccountDetermination;
            HiddenFunctions = hiddenFunctions;
            MultiBranchEnabled = multiBranchEnabled;
            MaskCreditCardNumber = maskCreditCardNumber;
        }

        public string Name { get; private set; }

        public string Phone1 { get; private set; }

        public string Phone2 { get; private set; }

        public string Fax { get; private set; }

        public string Email { get; private set; }

        public string Manager { get; private set; }

        public string LocalCurrency { get; private set; }

        public string SystemCurrency { get; private set; }

        public string FederalTaxId { get; private set; }

        public string FederalTaxId2 { get; private set; }

        public string FederalTaxId3 { get; private set; }

        public string AdditionalId { get; private set; }

        public string TaxOffice { get; private set; }

        public string Website { get; private set; }

        public string PrintHeader { get; private set; }

        public string HolidayCode { get; private set; }

        public bool MultiLanguageSupport { get; private set; }

        public string Logo { get; private set; }

        public int DefaultSalesEmployee { get; set; }

        public int DefaultLanguage { get; set; }

        public bool DirectRate { get; set; }

        public CompanyInfoPayInForm PayInForm { get; private set; }

        public CompanyInfoAddress Address { get; private set; }

        public CompanyInfoPaths Paths { get; private set; }

        public CompanyInfoBank Bank { get; private set; }

        public CompanyInfoDecimalAndSeparators DecimalAndSeparators { get; private set; }

        public CompanyInfoBusinessPartnerSettings BusinessPartnerSettings { get; private set; }

        public CompanyInfoGlAccountDetermination GlAccountDetermination { get; private set; }

        public CompanyInfoHiddenFunctions HiddenFunctions { get; private set; }

        public bool MultiBranchEnabled { get; set; }

        public bool MaskCreditCardNumber { get; set; }

        /// <summary>
        /// Holds the only cached instance; null means nothing is loaded yet or ClearCache has run.
        /// </summary>
        static B1CompanyInfo _cachedCompanyInfo;

        /// <summary>
        /// The ?? both tests and fills the cache, so the first call runs the query and later calls
        /// return that same object without touching the database.
        /// </summary>
        public static B1CompanyInfo GetCompanyInfo()
        {
            return _cachedCompanyInfo ?? (_cachedCompanyInfo = GetFromDatabase());
        }

        /// <summary>
        /// Unlike ClearCache, this runs the query immediately and replaces the cached object;
        /// callers still holding the old reference keep the old values.
        /// </summary>
        public static void Refresh()
        {
            _cachedCompanyInfo = GetFromDatabase();
        }
        
        /// <summary>
        /// Builds one SELECT, reads one record and maps it into a new B1CompanyInfo; it does not
        /// touch the cache itself.
        /// </summary>
        static B1CompanyInfo GetFromDatabase()
        {
            var query = new StringBuilder();

            // Each column is appended as "expression AS Alias, " and the aliases are the exact
            // keys the GetValueAs calls below use, so renaming an alias here means renaming the
            // read as well.
            query.Append("SELECT  ");

            // ISNULL replaces a null column with '' for text or 0 for the payment terms, so those
            // reads see an empty value rather than a database null.
            query.Append("ISNULL(T0.CompnyName,'') AS Name, ");

            // The full address text and country come from T0, while the separate address parts
            // come from T1; the two groups are read into one CompanyInfoAddress.
            query.Append("ISNULL(T0.CompnyAddr,'') AS AddressFull, ");
            query.Append("ISNULL(T1.Street,'') AS AddressStreet, ");
            query.Append("ISNULL(T1.StreetNo,'') AS AddressStreetNo, ");
            query.Append("ISNULL(T1.Block,'') AS AddressBlock, ");
            query.Append("ISNULL(T1.City,'') AS AddressCity, ");
            query.Append("ISNULL(T1.ZipCode,'') AS AddressZipCode, ");
            query.Append("ISNULL(T1.County,'') AS AddressCounty, ");
            query.Append("ISNULL(T1.State,'') AS AddressState, ");
            query.Append("ISNULL(T1.Building,'') AS AddressBuilding, ");
            query.Append("ISNULL(T0.Country,'') AS AddressCountry, ");

            query.Append("ISNULL(T0.Phone1,'') AS Phone1, ");
            query.Append("ISNULL(T0.Phone2,'') AS Phone2, ");
            query.Append("ISNULL(T0.Fax,'') AS Fax, ");
            query.Append("ISNULL(T0.E_Mail,'') AS Email, ");
            query.Append("ISNULL(T0.Manager,'') AS Manager, ");
            query.Append("ISNULL(T0.MainCurncy,'') AS LocalCurrency, ");
            query.Append("ISNULL(T0.SysCurrncy,'') AS SystemCurrency, ");
            query.Append("ISNULL(T0.TaxIdNum,'') AS FederalTaxId, ");
            query.Append("ISNULL(T0.TaxIdNum2,'') AS FederalTaxId2, ");
            query.Append("ISNULL(T0.TaxIdNum3,'') AS FederalTaxId3, ");
            query.Append("ISNULL(T0.FreeZoneNo,'') AS AdditionalId, ");
            query.Append("ISNULL(T0.RevOffice,'') AS TaxOffice, ");
            query.Append("ISNULL(T0.CCMask,'') AS CCMask, ");
            query.Append("ISNULL(T0.CaredType,'') AS PayInFormType, ");
            query.Append("ISNULL(T0.PBSNumber,'') AS PayInFormNumber, ");
            query.Append("ISNULL(T0.PBSGroupNo,'') AS PayInFormGroupNumber, ");
            query.Append("ISNULL(T1.IntrntAdrs,'') AS Website, ");
            query.Append("ISNULL(T0.PrintHeadr,'') AS PrintHeader, ");
            // XML and Excel paths come from T0, the other paths from T2.
            query.Append("ISNULL(T0.XmlPath,'') AS PathXml, ");
            query.Append("ISNULL(T0.ExcelPath,'') AS PathExcel, ");
            query.Append("ISNULL(T2.WordPath,'') AS PathWord, ");
            query.Append("ISNULL(T2.BitmapPath,'') AS PathBitmap, ");
            query.Append("ISNULL(T2.AttachPath,'') AS PathAttach, ");
            query.Append("ISNULL(T2.ExtPath,'') AS PathExtension, ");

            query.Append("ISNULL(T0.BankCountr,'') AS BankCountry, ");
            query.Append("ISNULL(T0.DflBnkCode,'') AS BankCode, ");

            // These two default to 0 rather than '' because they are read with GetValueAsInteger.
            query.Append("ISNULL(T0.DfCustTerm,0) AS DefaultPaymentTermForCustomer, ");
            query.Append("ISNULL(T0.DfVendTerm,0) AS DefaultPaymentTermForVendor, ");
            query.Append("ISNULL(T0.DfSVatItem,'') AS DefaultSalesTaxGroupItems, ");
            query.Append("ISNULL(T0.DfSVatServ,'') AS DefaultSalesTaxGroupService, ");
            query.Append("ISNULL(T0.DfPVatItem,'') AS DefaultPurchaseTaxGroupItems, ");
            query.Append("ISNULL(T0.DfPVatServ,'') AS DefaultPurchaseTaxGroupService, ");
            // Defaults to 'N' when null; the value is later read with GetValueAsBoolean.
            query.Append("ISNULL(T0.MltpBrnchs,'N') AS MultiBranchEnabled, ");

            // Bank name and SWIFT are looked up in ODSC by country and bank code only, while the
            // lines below use DSC1 and also match branch and account. When no row matches, the
            // subquery itself yields NULL; the inner ISNULL only applies when a matching row has a
            // null column.
            query.Append("(SELECT ISNULL(TS0.BankName,'') FROM ODSC TS0 WHERE TS0.CountryCod = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode) AS BankName, ");
            query.Append("(SELECT ISNULL(TS0.SwiftNum,'') FROM ODSC TS0 WHERE TS0.CountryCod = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode) AS BankSwift, ");
            // IBAN and the bank address all use the same four-part match on country, code, branch
            // and account taken from T0, so they describe the same DSC1 row.
            query.Append("(SELECT ISNULL(TS0.IBAN,'') FROM DSC1 TS0 WHERE TS0.Country = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode AND TS0.Branch = T0.DflBranch AND TS0.Account = T0.DflBnkAcct) AS BankIban, ");

            query.Append("(SELECT ISNULL(TS0.Street,'') FROM DSC1 TS0 WHERE TS0.Country = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode AND TS0.Branch = T0.DflBranch AND TS0.Account = T0.DflBnkAcct) AS BankStreet, ");
            query.Append("(SELECT ISNULL(TS0.Block,'') FROM DSC1 TS0 WHERE TS0.Country = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode AND TS0.Branch = T0.DflBranch AND TS0.Account = T0.DflBnkAcct) AS BankBlock, ");
            query.Append("(SELECT ISNULL(TS0.City,'') FROM DSC1 TS0 WHERE TS0.Country = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode AND TS0.Branch = T0.DflBranch AND TS0.Account = T0.DflBnkAcct) AS BankCity, ");
            query.Append("(SELECT ISNULL(TS0.County,'') FROM DSC1 TS0 WHERE TS0.Country = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode AND TS0.Branch = T0.DflBranch AND TS0.Account = T0.DflBnkAcct) AS BankCounty, ");
            query.Append("(SELECT ISNULL(TS0.State,'') FROM DSC1 TS0 WHERE TS0.Country = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode AND TS0.Branch = T0.DflBranch AND TS0.Account = T0.DflBnkAcct) AS BankState, ");
            query.Append("(SELECT ISNULL(TS0.ZipCode,'') FROM DSC1 TS0 WHERE TS0.Country = T0.BankCountr AND TS0.BankCode = T0.DflBnkCode AND TS0.Branch = T0.DflBranch AND TS0.Account = T0.DflBnkAcct) AS BankZipCode, ");

            // Only when SboVersion.Raw is greater than 910000 are the eight hidden-function flags
            // read from OHFC; a value of exactly 910000 takes the else branch. Both branches emit
            // the same eight aliases, so the reads further down work either way.
            if (SboVersion.Raw > 910000)
            {
                // Each flag is a scalar subquery on one AbsEntry value from 1 to 8; the
                // number-to-alias pairing here is the only place that mapping is defined.
                query.Append("(SELECT Hidden FROM OHFC TS0 WHERE AbsEntry = 1) AS BudgetHidden, ");
                query.Append("(SELECT Hidden FROM OHFC TS0 WHERE AbsEntry = 2) AS PaymentWizardHidden, ");
                query.Append("(SELECT Hidden FROM OHFC TS0 WHERE AbsEntry = 3) AS DunningWizardHidden, ");
                query.Append("(SELECT Hidden FROM OHFC TS0 WHERE AbsEntry = 4) AS CostAccountingHidden, ");
                query.Append("(SELECT Hidden FROM OHFC TS0 WHERE AbsEntry = 5) AS SerialAndBatchHidden, ");
                query.Append("(SELECT Hidden FROM OHFC TS0 WHERE AbsEntry = 6) AS ProductionHidden, ");
                query.Append("(SELECT Hidden FROM OHFC TS0 WHERE AbsEntry = 7) AS MrpHidden, ");
                query.Append("(SELECT Hidden FROM OHFC TS0 WHERE AbsEntry = 8) AS UnitOfMeasureHidden, ");
            }
            else
            {
                // Fixed 'N' literals stand in for every flag, so all eight columns still exist in
                // the result.
                query.Append("'N' AS BudgetHidden, ");
                query.Append("'N' AS PaymentWizardHidden, ");
                query.Append("'N' AS DunningWizardHidden, ");
                query.Append("'N' AS CostAccountingHidden, ");
                query.Append("'N' AS SerialAndBatchHidden, ");
                query.Append("'N' AS ProductionHidden, ");
                query.Append("'N' AS MrpHidden, ");
                query.Append("'N' AS UnitOfMeasureHidden, ");
            }

            // The account and branch read here are the same T0 columns that select the DSC1 row in
            // the subqueries above.
            query.Append("ISNULL(T0.DflBnkAcct,'') AS BankAccount, ");
            query.Append("ISNULL(T0.DflBranch,'') AS BankBranch, ");
            query.Append("ISNULL(T0.HldCode,'') AS HolidayCode, ");
            query.Append("ISNULL(T0.MultiLang,'') AS MultiLanguageSupport, ");
            // From here on the columns have no ISNULL wrapper, so a null in the database reaches
            // the GetValueAs calls unchanged.
            query.Append("T0.DfltSlp AS DefaultSalesEmployee, ");

            query.Append("T0.SumDec AS AmountsAccuracy, ");
            query.Append("T0.PriceDec AS PricesAccuracy, ");
            query.Append("T0.RateDec AS RatesAccuracy, ");
            query.Append("T0.QtyDec AS QuantitiesAccuracy, ");
            query.Append("T0.PercentDec AS PercentAccuracy, ");
            query.Append("T0.MeasureDec AS UnitsAccuracy, ");
            query.Append("T0.QueryDec AS DecimalInQueryAccuracy, ");
            query.Append("T0.DecSep AS DecimalSeparator, ");
            query.Append("T0.ThousSep AS ThousandsSeparator, ");
            query.Append("T0.CurOnRight AS CurOnRight, ");

            // The default language is the only value taken from CINF (T3).
            query.Append("T3.Language AS DefaultLanguage, ");
            query.Append("T0.DirectRate, ");
            // The last column has no trailing comma because FROM follows; a new column added after
            // it needs a comma added here.
            query.Append("ISNULL(T2.LogoFile,'') AS Logo ");

            // Every join is ON 1=1, which pairs every row of each table with every row of the
            // others; the result has exactly one row only when each of OADM, ADM1, OADP and CINF
            // holds a single row.
            query.Append("FROM OADM T0 JOIN ADM1 T1 ON 1=1 JOIN OADP T2 ON 1=1 JOIN CINF T3 ON 1=1 ");

            // The record is disposed when the using block ends, after all values have been read
            // and the result object built.
            using (var record = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(query.ToString()))
            {
                var companyName = record.GetValueAsString("Name");

                var phone1 = record.GetValueAsString("Phone1");
                var phone2 = record.GetValueAsString("Phone2");
                var fax = record.GetValueAsString("Fax");
                var email = record.GetValueAsString("Email");
                var manager = record.GetValueAsString("Manager");

                var localCurrency = record.GetValueAsString("LocalCurrency");
                var systemCurrency = record.GetValueAsString("SystemCurrency");

                var federalTaxId = record.GetValueAsString("FederalTaxId");
                var federalTaxId2 = record.GetValueAsString("FederalTaxId2");
                var federalTaxId3 = record.GetValueAsString("FederalTaxId3");
                var additionalId = record.GetValueAsString("AdditionalId");
                var taxOffice = record.GetValueAsString("TaxOffice");
                // CCMask is read as a boolean and ends up in MaskCreditCardNumber through the last
                // constructor argument.
                var cardMask = record.GetValueAsBoolean("CCMask");

                var website = record.GetValueAsString("Website");

                var printHeader = record.GetValueAsString("PrintHeader");
                var holidayCode = record.GetValueAsString("HolidayCode");

                // Only an exact "Y" counts as true, so "", "N" or any other text gives false.
                var multiLanguageSupport = record.GetValueAsString("MultiLanguageSupport") == "Y";
                var defaultSalesEmployee = record.GetValueAsInteger("DefaultSalesEmployee");
                var defaultLanguage = record.GetValueAsInteger("DefaultLanguage");

                var logo = record.GetValueAsString("Logo");

                var payInFormGroupNumber = record.GetValueAsString("PayInFormGroupNumber");
                var payInFormNumber = record.GetValueAsString("PayInFormNumber");
                var payInFormType = record.GetValueAsString("PayInFormType");
                // Each holder object is built right after its own values are read; the argument
                // order matches that holder's constructor.
                var companyInfoPayInForm = new CompanyInfoPayInForm(payInFormGroupNumber, payInFormNumber, payInFormType);

                var addressFull = record.GetValueAsString("AddressFull");
                var addressBlock = record.GetValueAsString("AddressBlock");
                var addressCity = record.GetValueAsString("AddressCity");
                var addressCountry = record.GetValueAsString("AddressCountry");
                var addressCounty = record.GetValueAsString("AddressCounty");
                var addressStreet = record.GetValueAsString("AddressStreet");
                var addressStreetNo = record.GetValueAsString("AddressStreetNo");
                var addressZipCode = record.GetValueAsString("AddressZipCode");
                var addressState = record.GetValueAsString("AddressState");
                var addressBuilding = record.GetValueAsString("AddressBuilding");
                // AddressFull and AddressCountry come from T0 and the rest from T1, as selected in
                // the query.
                var companyInfoAddress = new CompanyInfoAddress(addressFull, addressBlock, addressCity, addressCountry, addressCounty, addressStreet, addressStreetNo, addressZipCode, addressState, addressBuilding);

                var pathAttach = record.GetValueAsString("PathAttach");
                var pathBitmap = record.GetValueAsString("PathBitmap");
                var pathExcel = record.GetValueAsString("PathExcel");
                var pathExtension = record.GetValueAsString("PathExtension");
                var pathWord = record.GetValueAsString("PathWord");
                var pathXml = record.GetValueAsString("PathXml");
                // Argument order follows the CompanyInfoPaths constructor (attachments, bitmap,
                // excel, extension, word, xml), not the order of the columns in the query.
                var companyInfoPaths = new CompanyInfoPaths(pathAttach, pathBitmap, pathExcel, pathExtension, pathWord, pathXml);

                var bankAccount = record.GetValueAsString("BankAccount");
                var bankBranch = record.GetValueAsString("BankBranch");
                var bankCode = record.GetValueAsString("BankCode");
                var bankIban = record.GetValueAsString("BankIban");
                var bankName = record.GetValueAsString("BankName");
                var bankSwift = record.GetValueAsString("BankSwift");

                var bankBlock = record.GetValueAsString("BankBlock");
                var bankCity = record.GetValueAsString("BankCity");
                // The bank address country is the same T0.BankCountr value used as BankCountry,
                // not a column of DSC1.
                var bankCountry = record.GetValueAsString("BankCountry");
                var bankCounty = record.GetValueAsString("BankCounty");
                var bankState = record.GetValueAsString("BankState");
                var bankStreet = record.GetValueAsString("BankStreet");
                var bankZipCode = record.GetValueAsString("BankZipCode");

                var amountsAccuracy = record.GetValueAsInteger("AmountsAccuracy");
                var pricesAccuracy = record.GetValueAsInteger("PricesAccuracy");
                var ratesAccuracy = record.GetValueAsInteger("RatesAccuracy");
                var quantitiesAccuracy = record.GetValueAsInteger("QuantitiesAccuracy");
                var percentAccuracy = record.GetValueAsInteger("PercentAccuracy");
                var unitsAccuracy = record.GetValueAsInteger("UnitsAccuracy");
                var decimalInQueryAccuracy = record.GetValueAsInteger("DecimalInQueryAccuracy");
                var decimalSeparator = record.GetValueAsString("DecimalSeparator");
                var thousandsSeparator = record.GetValueAsString("ThousandsSeparator");
                var curOnRight = record.GetValueAsBoolean("CurOnRight");

                // Packs the seven precision integers, the two separator strings and the
                // currency-position flag in the constructor's order.
                var companyInfoDsa = new CompanyInfoDecimalAndSeparators(amountsAccuracy, pricesAccuracy, ratesAccuracy, quantitiesAccuracy, percentAccuracy, unitsAccuracy, decimalInQueryAccuracy, decimalSeparator, thousandsSeparator, curOnRight);
                
                var defaultPaymentTermForCustomer = record.GetValueAsInteger("DefaultPaymentTermForCustomer");
                var defaultPaymentTermForVendor = record.GetValueAsInteger("DefaultPaymentTermForVendor");
                var defaultSalesTaxGroupItems = record.GetValueAsString("DefaultSalesTaxGroupItems");
                var defaultSalesTaxGroupService = record.GetValueAsString("DefaultSalesTaxGroupService");
                var defaultPurchaseTaxGroupItems = record.GetValueAsString("DefaultPurchaseTaxGroupItems");
                var defaultPurchaseTaxGroupService = record.GetValueAsString("DefaultPurchaseTaxGroupService");
                // The test is the reverse of MultiLanguageSupport: anything other than an exact
                // "N", including "Y" or "", gives true.
                var directRate = record.GetValueAsString("DirectRate") != "N";

                // These read the columns from whichever branch of the version check was used, so
                // they are fixed 'N' values on older versions.
                var isBudgetHidden = record.GetValueAsBoolean("BudgetHidden");
                var isPaymentWizardHidden = record.GetValueAsBoolean("PaymentWizardHidden");
                var isDunningWizardHidden = record.GetValueAsBoolean("DunningWizardHidden");
                var isCostAccountingHidden = record.GetValueAsBoolean("CostAccountingHidden");
                var isSerialNumbersAndBatchesHidden = record.GetValueAsBoolean("SerialAndBatchHidden");
                var isProductionHidden = record.GetValueAsBoolean("ProductionHidden");
                var isMrpHidden = record.GetValueAsBoolean("MrpHidden");
                var isUnitOfMeasureHidden = record.GetValueAsBoolean("UnitOfMeasureHidden");

                var multiBranchEnabled = record.GetValueAsBoolean("MultiBranchEnabled");
                
                GC.Collect();

                // The bank address is built first because CompanyInfoBank takes it as its last
                // argument.
                var companyInfoBankAddress = new CompanyInfoBankAddress(bankBlock, bankCity, bankCountry, bankCounty, bankState, bankStreet, bankZipCode);
                // Argument order is code, name, branch, account, IBAN, SWIFT, address, matching
                // the CompanyInfoBank constructor.
                var companyInfoBank = new CompanyInfoBank(bankCode, bankName, bankBranch, bankAccount, bankIban, bankSwift, companyInfoBankAddress);

                var companyInfoBusinessPartnerSettings = new CompanyInfoBusinessPartnerSettings(defaultPaymentTermForCustomer, defaultPaymentTermForVendor);

                var companyInfoGlAccountDetermination = new CompanyInfoGlAccountDetermination(defaultSalesTaxGroupItems, defaultSalesTaxGroupService, defaultPurchaseTaxGroupItems, defaultPurchaseTaxGroupService);

                var companyInfoHiddenFunctions = new CompanyInfoHiddenFunctions(isBudgetHidden, isPaymentWizardHidden, isDunningWizardHidden, isCostAccountingHidden, isSerialNumbersAndBatchesHidden, isProductionHidden, isMrpHidden, isUnitOfMeasureHidden);

                // The last argument, cardMask, is stored as MaskCreditCardNumber; every other
                // argument lines up by name with the constructor's parameters.
                return new B1CompanyInfo(companyName, phone1, phone2, fax, email, manager, localCurrency, systemCurrency, federalTaxId, federalTaxId2, federalTaxId3, additionalId, taxOffice, website, printHeader, holidayCode, multiLanguageSupport, logo, defaultSalesEmployee, defaultLanguage, directRate, companyInfoPayInForm, companyInfoAddress, companyInfoPaths, companyInfoBank, companyInfoDsa, companyInfoBusinessPartnerSettings, companyInfoGlAccountDetermination, companyInfoHiddenFunctions, multiBranchEnabled, cardMask);
            }
        }

        /// <summary>
        /// Leaves reloading to the next GetCompanyInfo call; until then nothing queries the
        /// database.
        /// </summary>
        public static void ClearCache()
        {
            _cachedCompanyInfo = null;
        }

        /// <summary>
        /// Company address; State is declared first, but the constructor takes it ninth, after
        /// zipCode.
        /// </summary>
        public class CompanyInfoAddress
        {
            public string State { get; private set; }

            public string AddressFull { get; private set; }

            public string Block { get; private set; }

            public string City { get; private set; }

            public string Country { get; private set; }

            public string County { get; private set; }

            public string Street { get; private set; }

            public string StreetNo { get; private set; }

            public string ZipCode { get; private set; }

            public string Building { get; private set; }

            public CompanyInfoAddress(string addressFull, string block, string city, string country, string county, string street, string streetNo, string zipCode, string state, string building)
            {
                AddressFull = addressFull;
                State = state;
                Block = block;
                City = city;
                Country = country;
                County = county;
                Street = street;
                StreetNo = streetNo;
                ZipCode = zipCode;
                Building = building;
            }
        }

        /// <summary>
        /// Default house bank; Name and Swift come from the ODSC lookup, Iban and Address from the
        /// DSC1 lookup, and Code, Branch and Account straight from T0.
        /// </summary>
        public class CompanyInfoBank
        {
            public string Account { get; private set; }

            public string Branch { get; private set; }

            public string Code { get; private set; }

            public string Iban { get; private set; }

            public string Name { get; private set; }

            public string Swift { get; private set; }

            public CompanyInfoBankAddress Address { get; private set; }

            public CompanyInfoBank(string code, string name, string branch, string account, string iban, string swift, CompanyInfoBankAddress address)
            {
                Account = account;
                Branch = branch;
                Code = code;
                Iban = iban;
                Name = name;
                Swift = swift;
                Address = address;
            }
        }

        /// <summary>
        /// Bank address parts, all from the matched DSC1 row except Country, which is the bank
        /// country from T0.
        /// </summary>
        public class CompanyInfoBankAddress
        {
            public string Block { get; private set; }

            public string City { get; private set; }

            public string Country { get; private set; }

            public string County { get; private set; }

            public string State { get; private set; }

            public string Street { get; private set; }

            public string ZipCode { get; private set; }

            public CompanyInfoBankAddress(string block, string city, string country, string county, string state, string street, string zipCode)
            {
                Block = block;
                City = city;
                Country = country;
                County = county;
                State = state;
                Street = street;
                ZipCode = zipCode;
            }
        }

        /// <summary>
        /// Folder paths as stored; GetFromDatabase does not check or normalize them.
        /// </summary>
        public class CompanyInfoPaths
        {
            public string Attachments { get; private set; }

            public string Bitmap { get; private set; }

            public string Excel { get; private set; }

            public string Extension { get; private set; }

            public string Word { get; private set; }

            public string Xml { get; private set; }

            public CompanyInfoPaths(string attachments, string bitmap, string excel, string extension, string word, string xml)
            {
                Attachments = attachments;
                Bitmap = bitmap;
                Excel = excel;
                Extension = extension;
                Word = word;
                Xml = xml;
            }
        }

        /// <summary>
        /// Three related text values read from the PayInForm columns; the constructor order is
        /// group number, number, type.
        /// </summary>
        public class CompanyInfoPayInForm
        {
            public string GroupNumber { get; private set; }

            public string Number { get; private set; }

            public string Type { get; private set; }

            public CompanyInfoPayInForm(string groupNumber, string number, string type)
            {
                GroupNumber = groupNumber;
                Number = number;
                Type = type;
            }
        }

        /// <summary>
        /// Decimal precisions as integers, separators as strings, and the currency-position flag
        /// read from CurOnRight.
        /// </summary>
        public class CompanyInfoDecimalAndSeparators
        {
            public int AmountsAccuracy { get; private set; }

            public int PricesAccuracy { get; private set; }

            public int RatesAccuracy { get; private set; }

            public int QuantitiesAccuracy { get; private set; }

            public int PercentAccuracy { get; private set; }

            public int UnitsAccuracy { get; private set; }

            public int DecimalsInQueryAccuracy { get; private set; }

            /// <summary>
            /// Spelled DecimalSeperator here, while the query alias and the constructor call use
            /// DecimalSeparator spelled otherwise; code that uses this property must keep this
            /// spelling.
            /// </summary>
            public string DecimalSeperator { get; private set; }

            public string ThousandsSeparator { get; private set; }

            public bool DisplayCurrencyOnTheRight { get; private set; }

            public CompanyInfoDecimalAndSeparators(int amountsAccuracy, int pricesAccuracy, int ratesAccuracy, int quantitiesAccuracy, int percentAccuracy, int unitsAccuracy, int decimalsInQueryAccuracy, string decimalSeperator, string thousandsSeparator, bool displayCurrencyOnTheRight)
            {
                AmountsAccuracy = amountsAccuracy;
                PricesAccuracy = pricesAccuracy;
                RatesAccuracy = ratesAccuracy;
                QuantitiesAccuracy = quantitiesAccuracy;
                PercentAccuracy = percentAccuracy;
                UnitsAccuracy = unitsAccuracy;
                DecimalsInQueryAccuracy = decimalsInQueryAccuracy;
                DecimalSeperator = decimalSeperator;
                ThousandsSeparator = thousandsSeparator;
                DisplayCurrencyOnTheRight = displayCurrencyOnTheRight;
            }
        }

        /// <summary>
        /// Default payment terms as integers, 0 when the database value is null; unlike most
        /// holders, the setters are public, so changes affect the shared cached object.
        /// </summary>
        public class CompanyInfoBusinessPartnerSettings
        {
            public int DefaultPaymentTermForCustomer { get; set; }
            public int DefaultPaymentTermForVendor { get; set; }

            public CompanyInfoBusinessPartnerSettings(int defaultPaymentTermForCustomer, int defaultPaymentTermForVendor)
            {
                DefaultPaymentTermForCustomer = defaultPaymentTermForCustomer;
                DefaultPaymentTermForVendor = defaultPaymentTermForVendor;
            }
        }

        /// <summary>
        /// Default sales and purchase tax groups for items and services, '' when null; the setters
        /// are public, as in CompanyInfoBusinessPartnerSettings.
        /// </summary>
        public class CompanyInfoGlAccountDetermination
        {
            public string DefaultSalesTaxGroupItems { get; set; }

            public string DefaultSalesTaxGroupService { get; set; }

            public string DefaultPurchaseTaxGroupItems { get; set; }

            public string DefaultPurchaseTaxGroupService { get; set; }

            public CompanyInfoGlAccountDetermination(string defaultSalesTaxGroupItems, string defaultSalesTaxGroupService, string defaultPurchaseTaxGroupItems, string defaultPurchaseTaxGroupService)
            {
                DefaultSalesTaxGroupItems = defaultSalesTaxGroupItems;
                DefaultSalesTaxGroupService = defaultSalesTaxGroupService;
                DefaultPurchaseTaxGroupItems = defaultPurchaseTaxGroupItems;
                DefaultPurchaseTaxGroupService = defaultPurchaseTaxGroupService;
            }
        }

        /// <summary>
        /// Eight flags that are always false-or-true as read through GetValueAsBoolean from the
        /// OHFC subqueries, or from the fixed 'N' literals when SboVersion.Raw is 910000 or less.
        /// </summary>
        public class CompanyInfoHiddenFunctions
        {
            public bool IsBudgetHidden { get; private set; }

            public bool IsPaymentWizardHidden { get; private set; }

            public bool IsDunningWizardHidden { get; private set; }

            public bool IsCostAccountingHidden { get; private set; }

            public bool IsSerialNumbersAndBatchesHidden { get; private set; }

            public bool IsProductionHidden { get; private set; }

            public bool IsMrpHidden { get; private set; }

            public bool IsUnitOfMeasureHidden { get; private set; }

            public CompanyInfoHiddenFunctions(bool isBudgetHidden, bool isPaymentWizardHidden, bool isDunningWizardHidden, bool isCostAccountingHidden, bool isSerialNumbersAndBatchesHidden, bool isProductionHidden, bool isMrpHidden, bool isUnitOfMeasureHidden)
            {
                IsBudgetHidden = isBudgetHidden;
                IsPaymentWizardHidden = isPaymentWizardHidden;
                IsDunningWizardHidden = isDunningWizardHidden;
                IsCostAccountingHidden = isCostAccountingHidden;
                IsSerialNumbersAndBatchesHidden = isSerialNumbersAndBatchesHidden;
                IsProductionHidden = isProductionHidden;
                IsMrpHidden = isMrpHidden;
                IsUnitOfMeasureHidden = isUnitOfMeasureHidden;
            }
        }
    }
}
