/*
 * Holds one document category: a code, the folder name used for its files, a description and the
 * root type it belongs to. The setters are private, so the constructor fixes all four values.
 */
using B1DocumentManager.Control;
using B1DocumentManager.LRF;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;

namespace B1DocumentManager.Model
{
    public class Category
    {
        #region Constructors

        public Category(string code, string folderName, string description, RootType type)
        {
            Code = code;
            FolderName = folderName;
            Description = description;
            Type = type;
        }

        #endregion

        #region Properties

        public string Code { get; private set; }

        public string FolderName { get; private set; }

        public string Description { get; private set; }

        public RootType Type { get; private set; }

        #endregion
    }
}
