/*
 * Loads one PreviousActivity record by its ClgCode key through the data layer's object generator
 * for that type.
 */
using SBO.DataAccess;

using Toolbox.Model;

namespace Toolbox.Control
{
    public class ActivityController
    {
        public PreviousActivity GetPreviousActivity(int code)
        {
            var generator = DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<PreviousActivity>();
            return generator.GetRecordByKey("ClgCode", code);
        }
    }
}
