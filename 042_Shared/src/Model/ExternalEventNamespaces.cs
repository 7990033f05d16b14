/*
 * Maps a user-table row holding just a Code and a Name column.
 */
using SBO;

namespace Shared.Model
{
    [B1Table("@BOY_SBO_EXTEVT")]
    public class ExternalEventNamespaces : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }
    }
}
