/*
 * Declares opening a form on a PreparedSettelmentLine, with saveAction receiving a
 * PreparedSettelmentLine.
 */
using System;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface ISettlementForm
    {
        void OpenForm(PreparedSettelmentLine preparedSettelmentLine, Action<PreparedSettelmentLine> saveAction);
    }
}
