/*
 * View data for the configuration overview and its search filter, plus the submodule registry.
 * SubModule pairs a uid with its IModule and status flags and can check the module's license.
 * SubModuleCollection is a list of submodules with lookup by uid and a way to add special modules.
 */
using System.Collections.Generic;
using SBO.QuariFen;

namespace Config.Model
{
    internal class ConfigOverviewData
    {
        public ConfigOverviewData(string objectKey, string objectType, string resultString, string typeString, bool active)
        {
            ObjectKey = objectKey;
            ObjectType = objectType;
            ResultString = resultString;
            TypeString = typeString;
            Active = active;
        }

        public string ObjectKey { get; private set; }
        public string ObjectType { get; private set; }
        public string ResultString { get; private set; }
        public string TypeString { get; private set; }
        public bool Active { get; private set; }
    }

    internal class ConfigOverviewSearchModel
    {
        public ConfigOverviewSearchModel(string formType, string category, string user)
        {
            FormType = formType;
            Category = category;
            User = user;
        }

        public string FormType { get; private set; }
        public string Category { get; private set; }
        public string User { get; private set; }
    }

    public class SubModule
    {
        public SubModule(string uid, IModule module)
        {
            Uid = uid;
            Module = module;
            // Every new submodule starts as non-special; only AddSpecial marks one as special.
            SpecialModule = false;
        }

        public string Uid { get; private set; }
        public IModule Module { get; private set; }
        public bool Activated { get; set; }
        public bool SpecialModule { get; set; }
        public bool IsPlugin { get; set; }

        public override string ToString()
        {
            return string.Format("{0} - Activated: {1} - Special: {2} - Plugin {3}", Uid, Activated, SpecialModule, IsPlugin);
        }

        public bool HasActivatedLicense()
        {
            // Modules without a license check count as licensed without consulting the license;
            // otherwise the module's product identifier is checked against the add-on license.
            return
                !Module.ModuleLicenseCheck ||
                SBOLicense.LicenseController.IsComponentValid(Module.ModuleProductIdentifier, Addon.License);
        }
    }

    public class SubModuleCollection : List<SubModule>
    {
        public void AddSpecial(SubModule item)
        {
            // Changes the passed item itself before adding it.
            item.SpecialModule = true;
            Add(item);
        }

        public SubModule GetByUid(string uid)
        {
            // Linear scan with exact, case-sensitive comparison; with duplicate uids the first one
            // wins, and null is returned when none matches.
            for (int i = 0; i < Count; i++)
            {
                SubModule subModule = this[i];
                if (subModule.Uid == uid)
                {
                    return subModule;
                }
            }
            return null;
        }
    }
}
