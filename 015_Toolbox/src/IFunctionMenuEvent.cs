using SBO.UI;
using SBO.UI.Events;
using SBO.QuariFen;
using Toolbox.Model;

namespace Toolbox {
  /// <summary>
  /// Handles B1MenuEvent 
  /// </summary>
  public interface IFunctionMenuEvent {
    /// <summary>
    /// Handles a menu event from the UI.
    /// </summary>
    /// <param name="pVal">the event's parameters</param>
    /// <param name="eventForm">the form it was called on</param>
    /// <param name="addonData">data available to all addons</param>
    /// <param name="config">the Toolbox's configuration</param>
    void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm, AddonData addonData, Config config);
  }
}
