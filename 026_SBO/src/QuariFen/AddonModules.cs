/*
 * Typed list of IModule instances on CollectionBase, whose Add and Remove go straight to
 * InnerList, bypassing the CollectionBase OnInsert and OnRemove hooks.
 */
using System.Collections;

namespace SBO.QuariFen
{
    public class AddonModules : CollectionBase
    {
        public IModule this[int index]
        {
            get { return ((IModule)InnerList[index]); }
        }

        public void Add(IModule module)
        {
            InnerList.Add(module);
        }

        public void Remove(IModule module)
        {
            InnerList.Remove(module);
        }
    }
}
