/*
 * Holds the general settings of a business partner as an immutable value built in one constructor
 * call. The using brings in ActiveInactive from the shared model namespace, the only property
 * whose type is not a built-in one.
 */
using MasterDataManager.SharedMasterData.Model;

namespace MasterDataManager.BusinessPartnerMasterDataManager.Model
{
    public class BusinessPartnerGeneral
    {
        /// <summary>
        /// Stores each argument in the property of the same name without checks. The string
        /// settings accept null, and the codes for sales employee, shipping type, technician,
        /// territory and language are plain ints.
        /// </summary>
        public BusinessPartnerGeneral(string bpChannelCode, bool bpChannelCodeChange, string factoringIndicator, string project, bool projectChange, int salesEmployee, int shippingType, int technician, bool technicianChange, int territory, int language, ActiveInactive activeInactive)
        {
            this.BpChannelCode = bpChannelCode;
            this.BpChannelCodeChange = bpChannelCodeChange;
            this.FactoringIndicator = factoringIndicator;
            this.Project = project;
            this.ProjectChange = projectChange;
            this.SalesEmployee = salesEmployee;
            this.ShippingType = shippingType;
            this.Technician = technician;
            this.TechnicianChange = technicianChange;
            this.Territory = territory;
            this.Language = language;
            this.ActiveInactive = activeInactive;
        }

        /// <summary>
        /// BpChannelCode, Project and Technician each carry a following Change bool;
        /// FactoringIndicator, SalesEmployee, ShippingType, Territory and Language do not.
        /// </summary>
        public string BpChannelCode { get; private set; }
        public bool BpChannelCodeChange { get; private set; }
        public string FactoringIndicator { get; private set; }
        public string Project { get; private set; }
        public bool ProjectChange { get; private set; }
        public int SalesEmployee { get; private set; }
        public int ShippingType { get; private set; }
        public int Technician { get; private set; }
        public bool TechnicianChange { get; private set; }
        public int Territory { get; private set; }
        public int Language { get; private set; }
        public ActiveInactive ActiveInactive { get; private set; }
    }
}
