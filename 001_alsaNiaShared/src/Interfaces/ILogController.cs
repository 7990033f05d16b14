/*
 * Declares the action log: saving LogActionLine entries and reading them with filters. It builds
 * prefilled lines for an action type, either alone or from a card code and gateway line. It also
 * archives old transactions and records differences between two Config objects.
 */
using System.Collections.Generic;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface ILogController
    {
        void SaveToLog(LogActionLine logLine);
        LogActionLine GetPreFilledLine(LogActionType actionType);
        LogActionLine GetPreFilledFromGatewayLine(LogActionType actionType, string cardCode, GatewayInteractionLine gatewayInteractionLine);
        List<LogActionLine> GetLogLines(LogFilterOptions logFilterOptions);
        void ArchiveTransactionsOlderThan90Days();
        void LogConfigurationChanges(Config existing, Config newConfig, string fromWhere);
    }
}
