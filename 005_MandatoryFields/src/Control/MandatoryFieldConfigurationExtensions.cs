/*
 * Extension methods that pick from the loaded configuration list the entries that are active and
 * apply to a given user, either the one for a form type or the event filters for all of them.
 */
using System.Collections.Generic;
using System.Linq;
using MandatoryFields.Model;
using SBO.QuariFen;
using Shared.Control;

namespace MandatoryFields.Control
{
    public static class MandatoryFieldConfigurationExtensions
    {
        /// <summary>
        /// Returns the first match in list order, or null when none matches; if several active
        /// configurations share a form type for the user, later ones are never used.
        /// </summary>
        public static MandatoryFieldConfiguration GetConfigByFromType(this List<MandatoryFieldConfiguration> list, string formType, string user)
        {
            return
                list.FirstOrDefault(
                    configuration => configuration.Active && configuration.FormType == formType &&
                                     UserController.IsRelevantForUser(
                                         user, configuration.Users, configuration.UserSetting));
        }

        /// <summary>
        /// Returns a list of form event filters for all configuration that are currently used in the event filter
        /// </summary>
        public static List<B1EventFilterForm> GetUsedEventFilter(this List<MandatoryFieldConfiguration> list, string user)
        {
            var b1EventFilterForms = new List<B1EventFilterForm>();

            foreach (var configuration in list.Where(configuration => configuration.Active && UserController.IsRelevantForUser(user, configuration.Users, configuration.UserSetting)))
            {
                if (!string.IsNullOrWhiteSpace(configuration.FormType))
                {
                    // Each filter limits events to the configuration's add/update button;
                    // configurations with a blank form type are skipped, and two configurations
                    // for one form type give two entries.
                    b1EventFilterForms.Add(new B1EventFilterForm(configuration.FormType, new B1EventFilterItem(configuration.AddUpdateItemUid)));
                }
            }

            return b1EventFilterForms;
        }
    }
}
