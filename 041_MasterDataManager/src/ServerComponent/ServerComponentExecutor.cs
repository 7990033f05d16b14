/*
 * Runs one stored master data schedule for a server-side job and reports the outcome only through
 * two callbacks that receive message text. The schedule is looked up by configuration id. If none
 * is found, the error callback gets a message; if the schedule is inactive, nothing runs and
 * neither callback is called. When the schedule uses transactions, all updates share one
 * transaction. It is committed only if no entry failed, and rolled back on any failed entry or
 * exception.
 */
using System;
using System.Text;
using MasterDataManager.DataManagerSchedules.Control;
using MasterDataManager.DataManagerSchedules.Model;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Model;
using SBO.DI;

namespace MasterDataManager.ServerComponent
{
    public class ServerComponentExecutor
    {
        /// <summary>
        /// Takes the two message callbacks and a configuration id, and produces a success or error
        /// message from the update results.
        /// </summary>
        public void Execute(Action<string> createSuccessEmail, Action<string> createErrorEmail, string configurationId)
        {      
            MasterDataManagerScheduleController masterDataManagerScheduleController = new MasterDataManagerScheduleController();

            var masterDataManagerSchedule = masterDataManagerScheduleController.GetMasterDataManagerScheduleByConfigurationId(configurationId);
            if (masterDataManagerSchedule == null)
            {
                createErrorEmail("Could not find a schedule with the id: " + configurationId + " in the company. Did you remove the schedule manually or without the addon running?");
                return;
            }
            if (masterDataManagerSchedule.Active)
            {
                if (masterDataManagerSchedule.UseTransactions)
                {
                    Transactions.Start();
                }
                try
                {
                    var updateMasterDataController = new UpdateMasterDataController();
                    var resultsMassUpdate = updateMasterDataController.UpdateMasterData(masterDataManagerSchedule);
                    // Success means zero failed entries. A single failure rolls back the whole run
                    // when transactions are on.
                    if (resultsMassUpdate.CountError == 0)
                    {
                        if (masterDataManagerSchedule.UseTransactions)
                        {
                            Transactions.EndAndCommit();
                        }

                        var emailMessage = BuildSuccesMail(resultsMassUpdate);
                        createSuccessEmail(emailMessage);
                    }
                    else
                    {
                        if (masterDataManagerSchedule.UseTransactions)
                        {
                            Transactions.EndAndRollback();
                        }

                        string emailMessage = BuildErrorMail(resultsMassUpdate, masterDataManagerSchedule);
                        createErrorEmail(emailMessage);
                    }
                }
                catch (Exception exception)
                {
                    if (masterDataManagerSchedule.UseTransactions)
                    {
                        Transactions.EndAndRollback();
                    }
                    createErrorEmail(exception.Message);
                }
            }
        }

        /// <summary>
        /// Lists each failed entry as "Ref2: Ref1 encountered following error: Note, ". Successful
        /// entries are added under a heading only when transactions are off, because with
        /// transactions on they were rolled back.
        /// </summary>
        private string BuildErrorMail(ResultEntryCollection resultEntries,  MasterDataManagerSchedule schedule)
        {
            var emailMessage = new StringBuilder();
            var updatedList = new StringBuilder();
         
            updatedList.AppendLine(Translation.EntriesSuccesfullyUpdated);

            emailMessage.AppendLine(Translation.ScheduleEncounteredFollowingErrors);

            foreach (var resultEntry in resultEntries)
            {
                if (!resultEntry.Success)
                {
                    var message = string.Format("{0}: {1} encountered following error: {2}, ", resultEntry.Ref2, resultEntry.Ref1, resultEntry.Note);
                    emailMessage.AppendLine(message);
                }
                else
                {
                    var message = string.Format("{0}: {1}, ", resultEntry.Ref2, resultEntry.Ref1);
                    updatedList.AppendLine(message);
                }
            }

            // With transactions on, or with no successes, the list of updated entries is left out.
            if (!schedule.UseTransactions && resultEntries.CountSuccess > 0)
            {
                emailMessage.AppendLine();
                emailMessage.Append(updatedList);
            }

            return  emailMessage.ToString();
        }

        /// <summary>
        /// Writes one "Ref2: Ref1, " line per entry under the success heading. Every entry here
        /// succeeded, because this is only called when CountError is 0.
        /// </summary>
        private string BuildSuccesMail(ResultEntryCollection resultEntries)
        {
            var emailMessage = new StringBuilder();
            emailMessage.AppendLine(Translation.EntriesSuccesfullyUpdated);

            foreach (var resultEntry in resultEntries)
            {
                var message = string.Format("{0}: {1}, ", resultEntry.Ref2, resultEntry.Ref1);
                emailMessage.AppendLine(message);
            }

            return emailMessage.ToString();
        }


    }
}
