namespace UniversalFunctions.Model
{
    /// <summary>
    /// What a UF schedule runs, stored as a number in U_BOY_UNITYPE. None is what schedules stored
    /// before the field existed read back as.
    /// </summary>
    public enum ScheduleTypes
    {
        None = 0,
        Batch = 1,
        DynamicCode = 2
    }
}
