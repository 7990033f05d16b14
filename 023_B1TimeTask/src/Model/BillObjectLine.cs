/*
 * Navigation directions and per-line billing choices.
 */
namespace B1TimeTask.Model
{
    public enum MenuDirection
    {
        Stay = 0,
        FirstDataRecord,
        LastDataRecord,
        NextDataRecord,
        PreviousDataRecord,
    }

    public enum BillingObjectLineAction
    {
        Include = 1,
        DoNotInclude = 2,
        RemovePermanently = 3,
        /// <summary>
        /// Aliases share values, so ToString on 1 may give Action or Include.
        /// </summary>
        Action = Include,
        Pass = DoNotInclude,
        Remove = RemovePermanently
    }
}
