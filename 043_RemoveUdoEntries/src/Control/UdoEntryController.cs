/*
 * Lists and deletes the entries of one user-defined object. The two Get methods check the object's
 * type, then read its table through DataLayer, with the name bracketed and prefixed with @, and
 * map each row to a master data or document entry. The two RemoveEntries overloads open the object
 * through the DI wrapper by its Uid, then load and remove each given entry by key. Any exception
 * during removal is shown in a message box instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RemoveUdoEntries.Model;
using SAPbobsCOM;
using SBO.DataAccess;
using SBO.DI;

namespace RemoveUdoEntries.Control {
    public class UdoEntryController {
        /// <summary>
        /// Get all Master Data entries
        /// </summary>
        /// <param name="udoDefintion">UDO Defintion</param>
        /// <returns></returns>
        /// <exception cref="Exception">Incorrect UDO Type</exception>
        public List<UdoMasterDataEntry> GetMasterDataEntries(UdoDefintion udoDefintion) {
            // Only master data objects have the Code and Name columns read below, so any other
            // type is refused before the query runs.
            if (udoDefintion.Type != BoUDOObjType.boud_MasterData) {
                throw new Exception("Incorrect UDO Type. Expected Masterdata");
            }

            var udoEntriesReturn = new List<UdoMasterDataEntry>();
            using (
                IDataLayerReader udoDatalayer =
                    DataLayer.GetRecords(string.Format("SELECT Code, Name, CreateDate FROM [@{0}]",
                        EscapeTableName(udoDefintion.TableName)))) {
                foreach (IDataLayerReaderRow udoDataRow in udoDatalayer.Rows) {
                    var code = udoDataRow.GetValueAsString("Code");
                    var name = udoDataRow.GetValueAsString("Name");
                    var createDate = udoDataRow.GetValueAsDateTime("CreateDate");
                    udoEntriesReturn.Add(new UdoMasterDataEntry(code, name, createDate));
                }
            }
            return udoEntriesReturn;
        }

        /// <summary>
        /// Get all Document Data entries
        /// </summary>
        /// <param name="udoDefintion">UDO Defintion</param>
        /// <returns></returns>
        /// <exception cref="Exception">Incorrect UDO Type</exception>
        public List<UdoDocumentDataEntry> GetDocumentDataEntries(UdoDefintion udoDefintion) {
            // Document objects are read by DocEntry and DocNum, so any other type is refused here.
            if (udoDefintion.Type != BoUDOObjType.boud_Document) {
                throw new Exception("Incorrect UDO Type. Expected DocumentData");
            }

            var udoEntriesReturn = new List<UdoDocumentDataEntry>();
            using (
                IDataLayerReader udoDatalayer =
                    DataLayer.GetRecords(string.Format("SELECT DocEntry, DocNum, CreateDate FROM [@{0}]",
                        EscapeTableName(udoDefintion.TableName)))) {
                foreach (IDataLayerReaderRow udoDataRow in udoDatalayer.Rows) {
                    var docEntry = udoDataRow.GetValueAsInteger("DocEntry");
                    var docNum = udoDataRow.GetValueAsInteger("DocNum");
                    var createDate = udoDataRow.GetValueAsDateTime("CreateDate");

                    udoEntriesReturn.Add(new UdoDocumentDataEntry(docEntry, docNum, createDate));
                }
            }
            return udoEntriesReturn;
        }

        /// <summary>
        /// Removes Master data entries
        /// </summary>
        /// <param name="udoDefintion">UDO Defintion</param>
        /// <param name="udoMasterDataEntries">UDO Entries</param>
        public void RemoveEntries(UdoDefintion udoDefintion, List<UdoMasterDataEntry> udoMasterDataEntries) {
            try {
                // One object instance is reused: each GetByKey loads an entry by its Code, and
                // Remove deletes that loaded entry. An exception stops the loop and is shown to
                // the user, and entries removed before it stay removed.
                var udoObject = new B1UserObjectMasterData(udoDefintion.Uid);
                foreach (var udoMasterDataEntry in udoMasterDataEntries) {
                    udoObject.GetByKey(udoMasterDataEntry.Code);
                    udoObject.Remove();
                }
            } catch (Exception ex) {
                MessageBox.Show("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Removes Deocument Data entries
        /// </summary>
        /// <param name="udoDefintion">UDO Defintion</param>
        /// <param name="udoDocumentDataEntries">UDO Entries</param>
        public void RemoveEntries(UdoDefintion udoDefintion, List<UdoDocumentDataEntry> udoDocumentDataEntries) {
            try {
                // This is the same load-then-remove loop as the master data overload, keyed by the
                // integer DocEntry instead of Code.
                var udoObject = new B1UserObjectDocument(udoDefintion.Uid);
                foreach (var udoDocumentDataEntry in udoDocumentDataEntries) {
                    udoObject.GetByKey(udoDocumentDataEntry.DocEntry);
                    udoObject.Remove();
                }
            } catch (Exception ex) {
                MessageBox.Show("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Each closing bracket is doubled so the name cannot end the bracketed identifier early;
        /// for example, a]b becomes a]]b. A null name becomes an empty string.
        /// </summary>
        private static string EscapeTableName(string tableName) {
            return (tableName ?? string.Empty).Replace("]", "]]");
        }
    }
}
