using SBO.QuariFen;
using Toolbox.Model;

namespace Toolbox
{
    /// <summary>
    /// Implemented by each add-on function to register the events it needs, given the current
    /// configuration.
    /// </summary>
    public interface IFunction
    {
        /// <summary>
        /// Implement this method to Setup the EventFilter
        /// </summary>
        void SetupEventFilter(AddonEventFilter eventFilter, Config config);
    }
}
