/*
 * Line kinds numbered from 1, so default 0 matches no member.
 */
namespace alsaNia.Shared.Model.Ramtool
{
    public enum RamtoolFoundingAccountLineType
    {
        Fee = 1,
        TransferBatch = 2,
        Payment = 3
    }
}
