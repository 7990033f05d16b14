/*
 * Turns GovTalk XML response text into CompanyInformation objects: one method lists search hits,
 * the other fills in one company's details. Both strip namespaces first with RemoveNameSpaces, so
 * plain local names such as CoSearchItem match in Descendants queries. The response sits in a
 * settable property and is parsed again on every call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using QuickCreate.Model;

namespace QuickCreate.Model.CompanyHouse
{
    public class GovTalksMessageIntepretor
    {
        public string Response { get; set; }

        public GovTalksMessageIntepretor(string response)
        {
            Response = response;
        }

        /// <summary>
        /// Returns one entry per CoSearchItem, or an empty list when there are none. First throws
        /// InvalidOperationException when an item lacks CompanyNumber, CompanyName or DataSet.
        /// </summary>
        public List<CompanyInformation> GetBasicCompanies()
        {
            var doc = XDocument.Parse(Response.RemoveNameSpaces());

            var companies = (from r
                                in doc.Descendants("CoSearchItem")
                             select new CompanyInformation
                             {
                                 CompanyNumber = r.Descendants("CompanyNumber").First().Value,
                                 Name = r.Descendants("CompanyName").First().Value,
                                 DataSet = r.Descendants("DataSet").First().Value
                             }).ToList();

            return companies;
        }

        /// <summary>
        /// Number and name come from the passed company, and the other fields from the first
        /// CompanyDetails element; a missing element gives an empty string. The address joins the
        /// first AddressLine with its next sibling, the last AddressLine is the zip code and the
        /// one before it is the city. For example, the lines "1 High St", "Town", "London", "AB1
        /// 2CD" give address "1 High St Town", city "London" and zip "AB1 2CD". First throws when
        /// no CompanyDetails exists.
        /// </summary>
        public CompanyInformation PopulateCompany(CompanyInformation company)
        {
            var doc = XDocument.Parse(Response.RemoveNameSpaces());

            var companyInfo = (from n in doc.Descendants("CompanyDetails")
                               let category = n.Descendants("CompanyCategory").FirstOrDefault()
                               let status = n.Descendants("CompanyStatus").FirstOrDefault()
                               let address = n.Descendants("AddressLine").FirstOrDefault()
                               let country = n.Descendants("CountryOfOrigin").FirstOrDefault()
                               let postCode = n.Descendants("AddressLine").LastOrDefault()
                               select new CompanyInformation 
                               { 
                                   CompanyNumber = company.CompanyNumber,
                                   Name = company.Name,
                                   Category = category == null ? "" : category.Value,
                                   Status = status == null ? "" : status.Value,
                                   RegAddres = address == null ? "" : address.Value + " " + ((XElement)address.NextNode).Value,
                                   Country = country == null ? "" : country.Value,
                                   City = postCode == null ? "" : ((XElement)postCode.PreviousNode).Value,
                                   ZipCode = postCode == null ? "" : postCode.Value
                               }).First();

            return companyInfo;
        }        
    }

    public static class XmlStringExtensions
    {
        /// <summary>
        /// Parses the whole string, so malformed XML throws XmlException. It returns serialized
        /// text that the caller parses again.
        /// </summary>
        public static string RemoveNameSpaces(this string xmlDocument)
        {
            return RemoveAllNamespaces(XElement.Parse(xmlDocument)).ToString();
        }

        /// <summary>
        /// Rebuilds the tree with local names only. A leaf element copies its value and attributes,
        /// and any other element recurses into its child elements. Attributes of elements that have
        /// children are not copied.
        /// </summary>
        private static XElement RemoveAllNamespaces(XElement xmlDocument)
        {
            if (!xmlDocument.HasElements)
            {
                XElement xElement = new XElement(xmlDocument.Name.LocalName);
                xElement.Value = xmlDocument.Value;

                foreach (XAttribute attribute in xmlDocument.Attributes())
                    xElement.Add(attribute);

                return xElement;
            }
            return new XElement(xmlDocument.Name.LocalName, xmlDocument.Elements().Select(el => RemoveAllNamespaces(el)));
        }
    }
}
