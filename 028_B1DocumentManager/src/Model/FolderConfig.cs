/*
 * Carries the root folder and the active flag for business partners and for items, all fixed at
 * construction. ConfigurationValidationResult adds nothing to ValidationResultBase, so it reports
 * success and errors the same way.
 */
namespace B1DocumentManager.Model
{
    public class FolderConfig
    {
        #region Constructors

        public FolderConfig(string bpRootFolder, string itemsRootFolder, bool bpActive, bool itemsActive)
        {
            ItemsActive = itemsActive;
            BpActive = bpActive;
            ItemsRootFolder = itemsRootFolder;
            BpRootFolder = bpRootFolder;
        }

        #endregion

        public string BpRootFolder { get; private set; }
        public string ItemsRootFolder { get; private set; }
        public bool BpActive { get; private set; }
        public bool ItemsActive { get; private set; }
    }

    public class ConfigurationValidationResult : ValidationResultBase
    {
        #region Properties

        #endregion Properties
    }
}
