/*
 * Records one code in a Business One user table, writing it to both the Code and Name columns;
 * Name can be set only within this assembly.
 */
using SBO;

namespace Shared.Model
{
    [B1Table("@BOY_E7_DEFDEL")]
    public class DatabaseDefaultDashboardDeleted : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; internal set; }

        public DatabaseDefaultDashboardDeleted(string code)
        {
            Code = code;
            Name = code;
        }

        public DatabaseDefaultDashboardDeleted()
        {
        }
    }
}
