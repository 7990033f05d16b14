// Field names (without "U_") of the schedule table @BOY_SBO_SCHEDULE; each controller names the
// field it keeps. Shared.Model.RecurringSchedule maps the same fields.

namespace Elderix.Utilities.Control.RecurringScheduler
{
    /// <summary>
    /// Each class holds one const string, and C# copies const values into every assembly that reads
    /// them, so renaming a field means rebuilding those callers too.
    /// </summary>
    public static class ConfigurationIdController { public const string Configurationid = "BOY_CONF_ID"; }

    public static class ComponentController { public const string Component = "BOY_COMPONENT"; }

    public static class ComponentPathController { public const string ComponentPath = "BOY_COMP_PATH"; }

    public static class DayInMonthController { public const string DayInMonth = "BOY_DAYINMONTH"; }

    public static class EndTypeController { public const string EndType = "BOY_END_TYPE"; }

    /// <summary>
    /// The constant is named IntervalSQLString, though it holds the plain field name BOY_INTERVAL.
    /// </summary>
    public static class IntervalController { public const string IntervalSQLString = "BOY_INTERVAL"; }

    public static class RecurringTypeController { public const string RecurringType = "BOY_REC_TYPE"; }

    /// <summary>
    /// Here the constant is called YN rather than being named after its field.
    /// </summary>
    public static class KillHangController { public const string YN = "BOY_KILL_HANG"; }

    public static class RetryKillController { public const string RetryNumber = "BOY_RETRY_KILL"; }

    public static class StartController { public const string StartData = "BOY_START"; }

    public static class EndController { public const string EndData = "BOY_END"; }

    /// <summary>
    /// The success-email field is reached as SuccessEmailController.TO, unlike
    /// ErrorEmailController.ErrorEmail below.
    /// </summary>
    public static class SuccessEmailController { public const string TO = "BOY_S_EMAIL"; }

    public static class ErrorEmailController { public const string ErrorEmail = "BOY_E_EMAIL"; }

    /// <summary>
    /// The seven weekday controllers, Monday to Sunday, each name one field made of BOY_ plus the
    /// day in capitals.
    /// </summary>
    public static class MondayController { public const string Monday = "BOY_MONDAY"; }

    public static class TuesdayController { public const string Tuesday = "BOY_TUESDAY"; }

    public static class WeDnesdayController { public const string Wednesday = "BOY_WEDNESDAY"; }

    public static class ThursdayController { public const string Thursday = "BOY_THURSDAY"; }

    public static class FridayController { public const string Friday = "BOY_FRIDAY"; }

    public static class SaturdayController { public const string Saturday = "BOY_SATURDAY"; }

    public static class SundayController { public const string Sunday = "BOY_SUNDAY"; }

    public static class LastUpdatedController { public const string LastUpdated = "BOY_LAST_UPDATE"; }
}

namespace Elderix.Utilities.Control.RecurringScheduler.Name
{
    /// <summary>
    /// This class sits in the nested Name namespace, so code needs its own using directive or the
    /// full name to reach it.
    /// </summary>
    public static class NameController { public const string Name = "BOY_NAME"; }
}
