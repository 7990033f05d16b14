/*
 * Names the configuration user-defined object that UdoController reads and writes.
 */
namespace ValidationSystem
{
    public struct Udo
    {
        public const string Configuration = "BOY_40_CONFIG";
    }
}
