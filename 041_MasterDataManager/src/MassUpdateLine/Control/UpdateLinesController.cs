/*
 * Closes chosen lines on existing business documents through the DI API. Each dictionary entry is
 * one document keyed by DocEntry. The document is loaded with the object type of its first listed
 * line, the listed lines are marked closed by LineNum, and it is saved with one Update call. One
 * result per document is reported, carrying its DocNum.
 */
using System;
using System.Collections.Generic;
using MasterDataManager.LRF;
using MasterDataManager.MassUpdateLine.Model;
using MasterDataManager.SharedMasterData.Model;
using SAPbobsCOM;
using Convert = System.Convert;

namespace MasterDataManager.MassUpdateLine.Control
{
    public class UpdateLinesController
    {
        public ResultEntryCollection CloseLines(Dictionary<int, List<MassUpdateLinesUpdateModel>> linesToUpdate)
        {
            var resultCollection = new ResultEntryCollection();

            foreach (var entry in linesToUpdate)
            {
                // An empty list produces no result entry, since the first line is what supplies
                // DocNum and the object type.
                if (entry.Value.Count == 0)
                {
                    continue;
                }

                var docNum = entry.Value[0].DocNum;
                var doc = SBO.DI.B1BusinessObjects.Documents.GetDocumentByDocEntry((BoObjectTypes)Convert.ToInt32(entry.Value[0].ObjectType), entry.Key);

                // SetCurrentLine takes a position rather than a LineNum, and the two need not
                // match, so each LineNum is mapped to its position first.
                var linePosDictionary = new Dictionary<int, int>();
                for (var i = 0; i < doc.Lines.Count; i++)
                {
                    doc.Lines.SetCurrentLine(i);
                    linePosDictionary.Add(doc.Lines.LineNum, i);
                }


                foreach (var line in entry.Value)
                {
                    // Lines whose LineNum is not on the loaded document are skipped silently.
                    if (!linePosDictionary.ContainsKey(line.LineId))
                    {
                        continue;
                    }

                    var linePosition = linePosDictionary[line.LineId];
                    doc.Lines.SetCurrentLine(linePosition);
                    doc.Lines.LineStatus = BoStatus.bost_Close;
                }

                if (doc.Update() == 0)
                {
                    resultCollection.Add(new ResultEntry(true, Translation.ExecutedSuccessfully, docNum.ToString(), string.Empty, entry.Key));
                }
                else
                {
                    resultCollection.Add(new ResultEntry(false, SBO.DI.GetLastError.ErrorNumberAndDescription, docNum.ToString(), string.Empty, entry.Key));
                }
            }

            return resultCollection;
        }
    }
}
