/*
 * Deletes the user-defined fields, objects and tables that the user marked for deletion, calling
 * the SBO.DI metadata removal helpers for each marked row. Each method walks its view-model list
 * and skips rows whose Delete flag is false. For each other row it appends one
 * RemoveMetadataResult to the caller's list, with an empty message on success or the exception
 * text on failure. The same list instance is returned, so the three calls can feed one combined
 * report. The progress bar advances only for rows that finish without an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraEditors;
using MetaDataMassRemover.Model;

namespace MetaDataMassRemover.Control
{
    public class RemoveController
    {
        public List<RemoveMetadataResult> RemoveUserdefinedFields(List<UdfViewModel> udfDataSource, List<RemoveMetadataResult> results, ProgressBarControl progressBarControl1)
        {
            // Loads the user-defined keys once before the loop; each marked field then filters
            // this list in memory.
            List<UdkDefinition> udks = new MetaDataController().GetUserDefinedKeys();
            bool fail = false;

            foreach (var model in udfDataSource)
            {
                try
                {
                    if (model.Delete)
                    {
                        // Keys must match both the table and the column alias; a field with no
                        // matching keys gives an empty list and goes straight to field removal.
                        List<UdkDefinition> udkDefinitions = udks.Where(x => x.TableName == model.TableId && x.ColAlias == model.AliasId).ToList();
                        foreach (var udk in udkDefinitions)
                        {
                            // The field's keys are removed before the field itself; an exception
                            // here skips the field removal and records a single error result for
                            // the row.
                            SBO.DI.Metadata.UserDefinedKeys.Remove(udk.TableName, udk.KeyId, ref fail);
                            GC.Collect();
                        }
                        SBO.DI.Metadata.UserDefinedFields.Remove(model.TableId, model.AliasId, ref fail);
                        results.Add(new RemoveMetadataResult(model.AliasId, model.Description, "Userdefined fields", string.Empty, model.FieldId, model.TableId));
                        progressBarControl1.PerformStep();
                        progressBarControl1.Update();
                        GC.Collect();
                    }
                }
                catch (Exception ex)
                {
                    // Failed rows carry the exception text but do not step the progress bar, so
                    // the bar can stop short of full.
                    results.Add(new RemoveMetadataResult(model.AliasId, model.Description, "Userdefined fields", ex.Message, model.FieldId, model.TableId));
                }
            }

            return results;
        }

        public List<RemoveMetadataResult> RemoveUserdefinedObjects(List<UdoViewModel> udoDataSource, List<RemoveMetadataResult> results, ProgressBarControl progressBarControl1)
        {
            bool fail = false;

            foreach (var model in udoDataSource)
            {
                try
                {
                    if (model.Delete)
                    {
                        SBO.DI.Metadata.UserDefinedObjects.Remove(model.Code, ref fail);

                        // Objects have no field id, so 0 is passed, and the object's table name
                        // fills the table slot.
                        results.Add(new RemoveMetadataResult(model.Code, model.Name, "Userdefined objects", string.Empty, 0, model.TableName));

                        progressBarControl1.PerformStep();
                        progressBarControl1.Update();
                        GC.Collect();
                    }
                }
                catch (Exception ex)
                {
                    results.Add(new RemoveMetadataResult(model.Code, model.Name, "Userdefined objects", ex.Message, 0, model.TableName));
                }
            }

            return results;
        }

        public List<RemoveMetadataResult> RemoveUserdefinedTables(List<UdtViewModel> udtDataSource, List<RemoveMetadataResult> results, ProgressBarControl progressBarControl1)
        {
            bool fail = false;

            foreach (var model in udtDataSource)
            {
                try
                {
                    if (model.Delete)
                    {
                        SBO.DI.Metadata.UserDefinedTables.Remove(model.TableName, ref fail);

                        // The table name serves both as the entry's identifier and as its table.
                        results.Add(new RemoveMetadataResult(model.TableName, model.Description, "Userdefined tables", string.Empty, 0, model.TableName));

                        progressBarControl1.PerformStep();
                        progressBarControl1.Update();
                        GC.Collect();
                    }
                }
                catch (Exception ex)
                {
                    results.Add(new RemoveMetadataResult(model.TableName, model.Description, "Userdefined tables", ex.Message, 0, model.TableName));
                }
            }

            return results;
        }

    }
}
