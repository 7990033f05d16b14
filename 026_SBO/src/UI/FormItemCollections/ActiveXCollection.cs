/*
 * Creates ActiveX items on the wrapped form and returns them as B1ActiveX wrappers. Both Add and
 * the indexer go through the base ItemCollection helpers, which create or look up the item by its
 * UID.
 */
using SAPbouiCOM;

namespace SBO.UI.FormItemCollections
{
    public class ActiveXCollection : ItemCollection
    {
        #region Constructors

        public ActiveXCollection(B1Form innerB1Form) : base(innerB1Form)
        {
        }

        #endregion

        #region Methods

        public FormItems.B1ActiveX Add(string itemUid)
        {
            return new FormItems.B1ActiveX(CreateItem(itemUid, BoFormItemTypes.it_ACTIVE_X), InnerB1Form);
        }

        #endregion

        #region Indexer

        public FormItems.B1ActiveX this[string itemUid]
        {
            get
            {
                return new FormItems.B1ActiveX(GetItem(itemUid), InnerB1Form);
            }
        }

        #endregion
    }
}
