/*
 * Extension methods that run SAP Business One DI API operations and turn their integer return
 * codes into exceptions. Each wrapper hands either its call or the code it already got to
 * ExecuteSboFunction. That method treats zero as success and otherwise throws a SapB1Exception
 * holding the code and the company's last error description. A null company falls back to the
 * shared Connection.SboCompany. The key-returning Add reads the new object's key right after a
 * successful add, so the two calls must stay in that order.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using SAPbobsCOM;
using SBO.DI;

namespace SBO
{
    public static class SapBusinessObjectExtensions
    {
        [ExcludeFromCodeCoverage]
        private static ICompany DefaultCompany
        {
            get 
            {
                return Connection.SboCompany;
            }
        }

        /// <summary>
        /// The company is resolved before sboFunction runs, so a missing company throws
        /// ApplicationException without starting a delegate that does the work.
        /// </summary>
        public static void ExecuteSboFunction(this ICompany company, Func<int> sboFunction)
        {
            company = company ?? DefaultCompany;

            if (company == null)
            {
                throw new ApplicationException("No company object.");
            }

            int errorCode = sboFunction();

            if (errorCode != 0)
            {
                string errorMessage = company.GetLastErrorDescription();

                // Example: a return of -10 with an empty or blank description throws
                // SapB1Exception(-10, "No error description").
                errorMessage = string.IsNullOrWhiteSpace(errorMessage)
                               ? "No error description" : errorMessage;

                throw new SapB1Exception(errorCode, errorMessage);
            }
        }

        public static void Add<TBusinessObject>(this ICompany company, TBusinessObject businessObject)
        {
            // Add is bound dynamically, so any object with a parameterless Add returning int
            // works. The lambda only hands back the already stored code.
            int result = ((dynamic)businessObject).Add();

            ExecuteSboFunction(company, () => result);
        }

        public static TKey Add<TBusinessObject, TKey>(this ICompany company, TBusinessObject businessObject, Func<string, TKey> keyConvertFunction)
        {
            company.Add(businessObject);

            // GetNewObjectKey gives a string that keyConvertFunction turns into TKey. For
            // documents, AddEx passes Convert.ToInt32, so a key "15" becomes 15.
            string newObjectKey = (company ?? DefaultCompany).GetNewObjectKey();

            return keyConvertFunction(newObjectKey);
        }

        public static void Update<TBusinessObject>(this ICompany company, TBusinessObject businessObject)
        {
            int result = ((dynamic)businessObject).Update();

            ExecuteSboFunction(company, () => result);
        }

        public static void Remove<TBusinessObject>(this ICompany company, TBusinessObject businessObject)
        {
            int result = ((dynamic)businessObject).Remove();

            ExecuteSboFunction(company, () => result);
        }

        /// <summary>
        /// Returns the new document's key as an int. Company may be null, because the extension
        /// call resolves the default company.
        /// </summary>
        public static int AddEx(this IDocuments document, ICompany company = null)
        {
            return company.Add<IDocuments, int>(document, Convert.ToInt32);
        }

        public static void UpdateEx(this IDocuments document, ICompany company = null)
        {
            // The method group document.Update is passed, so the call itself runs inside
            // ExecuteSboFunction after the company check.
            ExecuteSboFunction(company, document.Update);
        }

        public static void RemoveEx(this IDocuments document, ICompany company = null)
        {
            ExecuteSboFunction(company, document.Remove);
        }

        public static void CancelEx(this IDocuments document, ICompany company = null)
        {
            ExecuteSboFunction(company, document.Cancel);
        }

        public static void CloseEx(this IDocuments document, ICompany company = null)
        {
            ExecuteSboFunction(company, document.Close);
        }

        public static void AddEx(this IBusinessPartners businessPartner, ICompany company = null)
        {
            ExecuteSboFunction(company, businessPartner.Add);
        }

        public static void UpdateEx(this IBusinessPartners businessPartner, ICompany company = null)
        {
            ExecuteSboFunction(company, businessPartner.Update);
        }

        public static void RemoveEx(this IBusinessPartners businessPartner, ICompany company = null)
        {
            ExecuteSboFunction(company, businessPartner.Remove);
        }
        public static void AddEx(this IItems items, ICompany company = null)
        {
            ExecuteSboFunction(company, items.Add);
        }

        public static void UpdateEx(this IItems items, ICompany company = null)
        {
            ExecuteSboFunction(company, items.Update);
        }

        public static void RemoveEx(this IItems items, ICompany company = null)
        {
            ExecuteSboFunction(company, items.Remove);
        }
    }
}
