/*
 * Wraps the notes text of an action result, fixed at construction. The class has no access
 * modifier, so it is internal.
 */
namespace B1Print.Model
{
    class PerformActionResult
    {
        public string Notes { get; private set; }

        public PerformActionResult(string notes)
        {
            Notes = notes;
        }
    }
}
