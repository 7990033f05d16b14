/*
 * Wraps one SAP Business One UI application and one DI company connection, both handed in through
 * the constructor and shared by every method. It gives add-ons helpers for status messages, forms
 * and menus, user tables, fields, keys and objects, a per-user session row, and lookups of
 * document numbers, names and defaults. Most data methods build a SQL string, run it on a fresh DI
 * Recordset, read only the first row, and release that COM object in a finally block through
 * ReleaseComObject, often with FlushMemory after it. Most methods catch their own errors and pass
 * them to HandleException, which writes to the status bar or, when BatchRun is set, to
 * BatchErrMsg. Callers then get a fallback value such as "", 0, -1, null or false instead of an
 * exception. The session setup has an order: AddCalralorSessionTable, then
 * AddCalralorSessionFields, then CheckCalralorSessionEntry, and only after that can
 * GetSessionVariable and UpdateSessionVariable find the current user's row.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;

namespace CalsaZo
{
	public sealed class CalsaZo
	{
		#region Structs
		/// <summary>
		/// One value and description pair for a user field's list of valid values, passed to
		/// AddFieldToTable. Mandatory matters only when that method updates a field that already
		/// exists: then only entries marked Mandatory that are not yet in the list are added. For a
		/// new field every entry is added whatever the flag says. The two-argument constructor sets
		/// Mandatory to false.
		/// </summary>
		public struct CALRALOR_ValidValue
		{
			public string Value;
			public string Description;
			public bool Mandatory;
			public CALRALOR_ValidValue(string value, string description)
			{
				this.Value = value;
				this.Description = description;
				this.Mandatory = false;
			}
			public CALRALOR_ValidValue(string value, string description, bool mandatory)
			{
				this.Value = value;
				this.Description = description;
				this.Mandatory = mandatory;
			}
		}
		#endregion

		#region Enums
		public enum CALRALOR_SessionVariable
		{
			U_ItemCode = 0
		}

		#region CALRALOR_PermissionID
		/// <summary>
		/// GetPermissionLevel turns the numeric value into text and passes it as the permission ID
		/// to GetSystemPermission. Renaming a member is harmless, but changing a number changes
		/// which permission is queried.
		/// </summary>
		public enum CALRALOR_PermissionID
		{
			MaterialRevaluation = 531,
			PriceLists = 91,
			PriceListGroup1 = 129,
			PriceListGroup2 = 130,
			PriceListGroup3 = 196,
			PriceListGroup4 = 131,
			ManageUserFields = 261,
			UserDefinedObjReg = 500,
			SalesQuote = 53,
			CustEquipCard = 402,
			ServiceContract = 404
		}
		#endregion

		#region CALRALOR_PermissionType
		/// <summary>
		/// GetPermissionLevel casts the number in the first column of the permission result
		/// straight to this type, so a returned number with no member still comes back as that int.
		/// Zero also serves as the result when the query fails, finds no row or returns text that
		/// does not parse.
		/// </summary>
		public enum CALRALOR_PermissionType
		{
			XX_ErrorEncountered = 0,
			RW_ReadWrite = 1,
			RO_ReadOnly = 2,
			NA_NoAuthorization = 3,
			VA_VariousAuthorizations = 4,
			ND_NotDefined = 6
		}
		#endregion

		//Document types as enum
		public enum DocumentTypes
		{
			/// <summary>
			/// GetB1TableName maps these values to header tables. None and Quote have no table
			/// there, so GetDocNumber returns "" or 0 for them, and InvoicePayment reads the same
			/// table as Invoice.
			/// </summary>
			None = 0,
			Quote = 1,
			SalesOrder = 2,
			Delivery = 3,
			CreditMemo = 4,
			Invoice = 5,
			InvoicePayment = 6,
			PurchaseOrder = 7,
			Returns = 8,
			ProductionOrder = 9,
			PurchaseInvoice = 10,
			StockTransfer = 11,
			IncomingPayment = 12,
			OutgoingPayment = 13,
			PurchaseQuotation = 14,
			TransferOrderRequest = 15,
			PurchaseRequest = 16,
			// Names the 010 plug-in uses for the same documents.
			iPurchaseOrder = PurchaseOrder,
			/// <summary>
			/// Each alias carries the same number as the member it names, so GetB1TableName's
			/// switch matches an alias through the original case label and needs no extra labels.
			/// </summary>
			iProdOrder = ProductionOrder,
			dmPurchaseRequest = PurchaseRequest,
			StockTransferRequest = TransferOrderRequest
		}
		#endregion

		#region Private Variables
		/// <summary>
		/// UI connection used for the status bar, open forms, menus and menu creation objects. It
		/// is set once in the constructor and never replaced.
		/// </summary>
		private SAPbouiCOM.Application _sboApplication;
		/// <summary>
		/// DI connection that every Recordset and metadata object comes from. Its UserName keys the
		/// session row and the user default warehouse lookup.
		/// </summary>
		private SAPbobsCOM.Company _sboCompany;
		/// <summary>
		/// Counter behind GetNewFormUid. It starts at 0 and one counter serves every form type; the
		/// class itself only ever increments it.
		/// </summary>
		private int _formCount;
		/// <summary>
		/// Holds only the latest error recorded in batch mode, because each new one overwrites it.
		/// The constructor starts it as "".
		/// </summary>
		private string _batchErrMsg;
		/// <summary>
		/// When true, HandleException stores its message in BatchErrMsg instead of showing it on
		/// the status bar, which also skips the one-second pause that error messages cause.
		/// </summary>
		private bool _batchRun;
		#endregion

		#region API Declarations
		/// <summary>
		/// Win32 call used only by FlushMemory. Passing -1 for both the minimum and the maximum
		/// asks Windows to trim the process working set.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "SetProcessWorkingSetSize")]
		public static extern bool SetProcessWorkingSetSize(
			IntPtr handle,
			IntPtr min,
			IntPtr max
		);
		#endregion

		#region Properties
		public int FormCount
		{
			get { return this._formCount; }
			set { this._formCount = value; }
		}

		public string BatchErrMsg
		{
			get { return _batchErrMsg; }
			set { _batchErrMsg = value; }
		}

		public bool BatchRun
		{
			get { return _batchRun; }
			set { _batchRun = value; }
		}

		#endregion

		#region Constructors
		
		/// <summary>
		/// Keeps the two connection objects for the life of the instance. The ref modifiers only
		/// affect how the caller passes its variables; the fields hold the same objects. Both
		/// objects must be connected before any other method runs, since every query and message
		/// goes through them.
		/// </summary>
		public CalsaZo(ref SAPbouiCOM.Application sboApplication, ref SAPbobsCOM.Company sboCompany)
		{
			this._batchErrMsg = "";
			try
			{
				this._sboApplication = sboApplication;
				this._sboCompany = sboCompany;
			}
			catch (Exception ex)
			{
			}
		}

		#endregion

		#region Methods
		#region For .NET Filling-Up Memory Performance
		//Forces garbage collection and stops the current thread until finalization happens.
		public void FlushMemory()
		{
			// Collects first and then waits for finalizers, so that objects freed by the
			// collection are finalized before the working set is trimmed below.
			GC.Collect();
			GC.WaitForPendingFinalizers();
			//set the min/max to -1 under windows is the hints to free memory.

			if (System.Environment.OSVersion.Platform == PlatformID.Win32NT)
			{
				// Runs only on NT-family Windows, where kernel32 provides the call. The result is
				// not checked, and no other platform does anything after the collection.
				bool val = SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, (IntPtr)(-1), (IntPtr)(-1));
			}

		}

		#endregion

		#region Error Handling
		

		/// <summary>
		/// Passes an empty code, so the text reads "Exception :Name  Exception Detail :message".
		/// Every method here builds Name as the class name plus the method name, for example
		/// "CalsaZo.GetUserID".
		/// </summary>
		public void HandleException(string functionName, Exception appEx)
		{
			try
			{
				HandleException(functionName, appEx, "");
			}
			catch (Exception e)
			{
				//do nothing we just wanted to make sure this didnt kick an error
			}
		}

		/// <summary>
		/// Example: functionName "CalsaZo.GetUserID", exCode "E1" and a message "Timeout" give
		/// "Exception E1:CalsaZo.GetUserID  Exception Detail :Timeout". In batch mode nothing is
		/// shown and the previous BatchErrMsg is replaced. Otherwise the status bar shows the text
		/// as an error, and UpdateStatus then blocks for one second. Any failure in here, such as a
		/// null appEx, is swallowed, so reporting an error never throws back into the caller's
		/// catch block.
		/// </summary>
		public void HandleException(string functionName, Exception appEx, string exCode)
		{
			try
			{
				if (this.BatchRun == true)
				{
					this.BatchErrMsg = "Exception " + exCode + ":" + functionName + "  Exception Detail :" + appEx.Message;
				}
				else
				{
					this.UpdateStatus("Exception " + exCode + ":" + functionName + "  Exception Detail :" + appEx.Message, SAPbouiCOM.BoStatusBarMessageType.smt_Error);
				}
			}
			catch (Exception e)
			{
				//do nothing we just wanted to make sure this didnt kick an error
			}
		}

		#endregion

		#region Miscellaneous Methods and Functions

		/// <summary>
		/// Has no catch, so a status bar failure reaches the caller. Only messages of type
		/// smt_Error block the calling thread, for one second through Pause; all other types return
		/// at once. This is why every adder below waits two seconds in total on failure but one
		/// second on success.
		/// </summary>
		public void UpdateStatus(string messageText, SAPbouiCOM.BoStatusBarMessageType sapStatus = SAPbouiCOM.BoStatusBarMessageType.smt_None)
		{
			this._sboApplication.StatusBar.SetText(messageText, SAPbouiCOM.BoMessageTime.bmt_Long, sapStatus);
			if (sapStatus == SAPbouiCOM.BoStatusBarMessageType.smt_Error)
				this.Pause(1);
		}

		/// <summary>
		/// Blocks the calling thread for nbrSec seconds: 2 becomes Sleep(2000). A value of 0
		/// returns almost at once.
		/// </summary>
		public void Pause(int nbrSec)
		{
			System.Threading.Thread.Sleep(nbrSec * 1000);
		}

		/// <summary>
		/// Releases a COM wrapper through the caller's variable and sets that variable to null.
		/// Non-COM objects return early and skip the flush. Errors are reported and never thrown.
		/// </summary>
		public void ReleaseComObject(ref object comObj, bool callGC = false)
		{
			try
			{
				if ((comObj != null))
				{
					// Only a COM object can be released; any other object (the host stand-in's) is
					// left to the garbage collector.
					if (!System.Runtime.InteropServices.Marshal.IsComObject(comObj))
						return;
					// FinalReleaseComObject drops every reference count of the wrapper at once,
					// not just one. Afterwards no code may use this object again, even through
					// another variable that holds the same wrapper.
					System.Runtime.InteropServices.Marshal.FinalReleaseComObject(comObj);
					comObj = null;
				}

				// The flush runs whenever the reference ends up null, so it runs both after a
				// release and when null was passed in. AddUdo, AddTableToDB and AddFieldToTable
				// pass their still-null locals with callGC true, which in effect just runs
				// FlushMemory before they create their objects.
				if (comObj == null & callGC == true)
					this.FlushMemory();
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
			}
		}

		/// <summary>
		/// Doubles each single quote so that the value fits inside a '...' SQL literal: "O'Neil"
		/// becomes "O''Neil". Null becomes "", so a null key matches only rows with an empty value
		/// instead of throwing.
		/// </summary>
		private static string SqlEscape(string value)
		{
			return value == null ? "" : value.Replace("'", "''");
		}
		#endregion

		#region User Form Methods and Functions
		/// <summary>
		/// With FormType "MyForm" and FormCount 4, the count becomes 5 and the method returns
		/// "MyForm5". The counter is shared by every form type, so the suffixes of one type are not
		/// consecutive. The catch returns FormType + "0".
		/// </summary>
		public string GetNewFormUid(string FormType)
		{
			try
			{
				this.FormCount = this.FormCount + 1;
				return FormType + this.FormCount.ToString();
			}
			catch (Exception err)
			{
				HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, err);
				return FormType + "0";
			}
		}

		/// <summary>
		/// Counts the open forms whose UniqueID starts with FormType and is strictly longer than
		/// it. The compare is binary, so it is case-sensitive: "ORD" counts "ORD1" and "ORD12" but
		/// not "ORD" itself or "ord1". On an error it returns the count reached so far.
		/// </summary>
		public int CheckFormCount(string FormType)
		{
			int res = 0;
			try
			{
				int i = 0;
				for (i = 0; i <= this._sboApplication.Forms.Count - 1; i++)
				{
					SAPbouiCOM.Form form = this._sboApplication.Forms.Item(i);
					if (form.UniqueID.Length > FormType.Length)
					{
						if (Strings.StrComp(form.UniqueID.Substring(0, FormType.Length), FormType) == 0)
						{
							res = res + 1;
						}

					}
					// Only drops the local reference on each pass; the form's COM wrapper is not
					// released here.
					form = null;
				}
				return res;
			}
			catch (Exception err)
			{
				HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, err);
				return res;
			}
		}

		/// <summary>
		/// Removes the color attribute from every form element at any depth, as "//form" selects,
		/// and returns the whole document as text. The passed document is changed in place. Any
		/// failure returns "" without a status message.
		/// </summary>
		public string LoadFormXML(System.Xml.XmlDocument xmlForm)
		{
			try
			{
				System.Xml.XmlNodeList oXmlNodeList = xmlForm.SelectNodes("//form");
	
				if (oXmlNodeList != null)
				{
					foreach (System.Xml.XmlNode oNode in oXmlNodeList)
					{
						System.Xml.XmlNode colorNode = oNode.Attributes.GetNamedItem("color");
						if (colorNode != null)
							oNode.Attributes.Remove((System.Xml.XmlAttribute)colorNode);
					}
				}

				return xmlForm.InnerXml;
			} catch (Exception ex)
			{
				return "";
			}
		}

		/// <summary>
		/// Reads an XML Form Definition from the resources and strips out its color attribute
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string LoadFormXML(string fileName)
		{
			try
			{
				// GetCallingAssembly returns the assembly that called LoadFormXML, and NoInlining
				// keeps this method in its own frame so that the result is not the caller's
				// caller. If no resource name matches, GetXMLResource returns null, SelectNodes
				// then throws, and "" is returned.
				System.Xml.XmlDocument xmlForm = this.GetXMLResource(fileName, Assembly.GetCallingAssembly());
				System.Xml.XmlNodeList oXmlNodeList = xmlForm.SelectNodes("//form");
				if (oXmlNodeList != null)
				{
					// RemoveNamedItem returns null when the attribute is missing, so this overload
					// needs no presence check.
					foreach (System.Xml.XmlNode oNode in oXmlNodeList)
						oNode.Attributes.RemoveNamedItem("color");
				}
				return xmlForm.InnerXml;
			}catch (Exception ex)
			{
				return "";
			}
		}

		/// <summary>
		/// Serializes the live form through GetAsXML, parses the text again and writes it to
		/// sFileName, replacing any existing file. With XmlResolver set to null, the parse never
		/// fetches outside resources. Errors go through HandleException.
		/// </summary>
		public void SaveFormXml(SAPbouiCOM.Form oForm, string sFileName)
		{
			XmlDocument oXMLDoc = new XmlDocument();
			oXMLDoc.XmlResolver = null;

			try
			{

				string cForm = oForm.GetAsXML();
				oXMLDoc.LoadXml(cForm);
				oXMLDoc.Save(sFileName);
			} catch (Exception ex)
			{
				HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
			}

		}

		/// <summary>
		/// Uses the same four menu IDs as DisableRecordNavigationMenu; calling this with enable set
		/// to false does the same as that method.
		/// </summary>
		public void EnableRecordNavigationMenu(SAPbouiCOM.Form B1Form, bool enable)
		{
			try
			{
				B1Form.EnableMenu("1288", enable);
				B1Form.EnableMenu("1289", enable);
				B1Form.EnableMenu("1290", enable);
				B1Form.EnableMenu("1291", enable);
			}
			catch (Exception ex)
			{
				HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
			}
		}
		#endregion

		#region Session Variable Methods and Functions
		/// <summary>
		/// The column name comes from the enum and the filter is the current DI user name with its
		/// quotes doubled. There are three outcomes: the value as text, null when the user has no
		/// session row yet (CheckCalralorSessionEntry has not run), or "" on an error.
		/// </summary>
		public string GetSessionVariable(CALRALOR_SessionVariable varType)
		{
			SAPbobsCOM.Recordset oRS = null;
			string sSQL = "";
			try
			{
				oRS = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				sSQL = "SELECT " + Enum.GetName(typeof(CALRALOR_SessionVariable), varType) + " FROM [@LBSISESSION] WITH (NOLOCK) WHERE U_USER_CODE = '" + this._sboCompany.UserName.Replace("'", "''") + "'";
				oRS.DoQuery(sSQL);
				// varType.ToString() equals Enum.GetName for any defined member, so the field is
				// read under the same name that the SELECT listed.
				if (oRS.EoF)
					return null;
				else
					return oRS.Fields.Item(varType.ToString()).Value.ToString();
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return "";
			} finally
			{
				// The finally block runs after the return value is computed, so the Recordset is
				// released and memory flushed on every path, early returns included.
				object comObj = oRS;
				this.ReleaseComObject(ref comObj, true);
			}
		}

		/// <summary>
		/// Update Session Variables For Specific User
		/// </summary>
		/// <param name="varType"></param>
		/// <param name="value"></param>
		/// <remarks></remarks>
		public void UpdateSessionVariable(CALRALOR_SessionVariable varType, string value)
		{
			SAPbobsCOM.Recordset oRS = null;
			try
			{
				oRS = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				var _with2 = oRS;
				// With no session row, nothing is updated and no error is raised, so
				// CheckCalralorSessionEntry has to create the row first. A null value throws and
				// is handled as an exception.
				_with2.DoQuery("UPDATE [@LBSISESSION] WITH (ROWLOCK) SET " + Enum.GetName(typeof(CALRALOR_SessionVariable), varType) + " = '" + value.Replace("'", "''") + "' WHERE U_USER_CODE = '" + this._sboCompany.UserName.Replace("'", "''") + "'");
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
			} finally
			{
				object comObj = oRS;
				this.ReleaseComObject(ref comObj, true);
			}
		}
		#endregion

		#region Combobox and UDF Methods and Functions
		/// <summary>
		/// Joins the field definitions in CUFD to their valid values in UFD1 for the trimmed table
		/// and alias, and adds each row to the combo as value and description. Entries already in
		/// the combo are not cleared first, so calling this on a filled combo adds to it. table
		/// must be given as CUFD stores TableID.
		/// </summary>
		public void LoadCombo(SAPbouiCOM.ComboBox comboBox, string table, string field)
		{
			SAPbobsCOM.Recordset oRS = null;
			try
			{
				//build the SQL statement to retrieve the Valid Values
				string sSQL = "SELECT U.fldValue, U.Descr ";
				sSQL = sSQL + "FROM CUFD C (nolock) ";
				sSQL = sSQL + "INNER JOIN UFD1 U (nolock) ON C.TableID = U.TableID AND C.FieldID = U.FieldID ";
				sSQL = sSQL + "WHERE C.TableID = '" + table.Trim().Replace("'", "''") + "' AND AliasID = '" + field.Trim().Replace("'", "''") + "'";

				oRS = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				oRS.DoQuery(sSQL);
				while (!(oRS.EoF))
				{
					comboBox.ValidValues.Add(oRS.Fields.Item("fldValue").Value.ToString(), oRS.Fields.Item("Descr").Value.ToString());
					oRS.MoveNext();
				}
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
			} finally
			{
				object comObj = oRS;
				this.ReleaseComObject(ref comObj, true);
			}
		}
		
		/// <summary>
		/// Reads the Dflt column of the field's CUFD row. It returns "" when there is no such row
		/// or on an error; the return after the finally block is reached only through the catch.
		/// </summary>
		public string GetUdfDefault(string table, string field)
		{
			SAPbobsCOM.Recordset oRS = null;
			try
			{
				oRS = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				string sSQL = "";
				sSQL = "SELECT Dflt FROM CUFD (nolock) WHERE TableID = '" + SqlEscape(table) + "' AND AliasId = '" + SqlEscape(field) + "' ";
				oRS.DoQuery(sSQL);
				if (oRS.EoF)
					return "";
				else
					return oRS.Fields.Item("Dflt").Value.ToString();
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
			} finally
			{
				oRS = null;
			}

			return "";
		}
		#endregion

		#region UDT and UDF Metadata Methods and Functions
		/// <summary>
	  ///	Checks to see if a User Table is already in the SAP database
	  /// </summary>
		/// <param name="tableName"></param>
		/// <returns></returns>
		public bool CheckTableExists(string tableName)
		{
			SAPbobsCOM.UserTables oUdTable = null;
			int i = 0;
			try
			{
				// Linear scan over every user table through DI, comparing TableName exactly and
				// case-sensitively. As AddTableToDB's documentation says, names are given without
				// '@'. It returns true on the first match, and false when nothing matches or on an
				// error.
				oUdTable = this._sboCompany.UserTables;
				for (i = 0; i <= oUdTable.Count - 1; i++)
				{
					if (Strings.StrComp(oUdTable.Item(i).TableName.ToString(), tableName) == 0)
					{
						return true;
					}
				}
				return false;
			}
			catch (Exception err)
			{
				HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, err);
				return false;
			}
		}

		/// <summary>
	  ///	Gets number of UDFs specified on a user table
		/// </summary>
		/// <param name="tableName"></param>
		/// <returns></returns>
		public int GetTableUdfCount(string tableName)
		{
			
			try
			{
				// A missing table or field collection throws somewhere in this chain, which is
				// reported and gives -1.
				return this._sboCompany.UserTables.Item(tableName).UserFields.Fields.Count;
			}
			catch (Exception err)
			{
				HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, err);
				return -1;
			}
		}

		/// <summary>
	  ///	Checks to see if a UDF exists on a user table already
	  /// Also checks if an existing alphanumeric UDF is smaller than a passed-in size
	  ///    
	  /// Returns -1 on error or if the UDF does not exist, the FieldID if the UDF must be enlarged, and 0 otherwise
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="fieldName"></param>
		/// <param name="size"></param>
		/// <returns></returns>
		public int CheckUdfExists(string tableName, string fieldName, int size = 0)
		{
			SAPbobsCOM.Recordset oRs = null;
			string sSQL = "";
			try
			{
				oRs = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				sSQL = "SELECT FieldId, TypeId, EditSize, isnull(EditType,'') 'EditType' FROM CUFD (nolock) WHERE TableID = '" + SqlEscape(tableName) + "' AND AliasID = '" + SqlEscape(fieldName) + "' ";
				oRs.DoQuery(sSQL);
	
				if (oRs.EoF)
				{
					return -1;
				}
	
				// Traced: with no CUFD row the method already returned -1. An alphanumeric field
				// ("A") with no EditType and EditSize 10, asked for size 20, returns its FieldId.
				// The same field asked for 10, or for the default 0, returns 0. The single &
				// evaluates all three tests, so EditSize is parsed for every field type. isnull in
				// the query turns a null EditType into "" so that the compare can match.
				if (Strings.StrComp(oRs.Fields.Item("TypeId").Value.ToString(), "A") == 0 & Strings.StrComp(oRs.Fields.Item("EditType").Value.ToString(), "") == 0 & int.Parse(oRs.Fields.Item("EditSize").Value.ToString()) < size)
				{
					return int.Parse(oRs.Fields.Item("FieldId").Value.ToString());
				}

				return 0;
			}
			catch (Exception ex)
			{
				HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return -1;
			} finally
			{
				object comObj = oRs;
				this.ReleaseComObject(ref comObj, true);
			}
		}

		/// <summary>
		/// Returns true when OUDO has a row with this code. A query error also gives false, so
		/// callers cannot tell a missing object from a failure. The Recordset is released without a
		/// flush.
		/// </summary>
		public bool CheckUdoExists(string UdoCode)
		{
			SAPbobsCOM.Recordset oRS = null;
			try
			{
				oRS = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				string sSQL = "SELECT Code FROM OUDO (nolock) WHERE Code = '" + SqlEscape(UdoCode) + "'";
				oRS.DoQuery(sSQL);
				if (oRS.EoF)
				{
					return false;
				}

				return true;
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return false;
			} finally
			{
				object comObj = oRS;
				this.ReleaseComObject(ref comObj, false);
			}
		}

		/// <summary>
		/// Wraps one child table name in a list for the other overload. An empty name gives an
		/// empty list, so the object gets no child table.
		/// </summary>
		public bool AddUdo(string code, string name, SAPbobsCOM.BoUDOObjType objectType, string tableName, string childTable, bool canCancel, bool canClose, bool canCreateDfltForm, bool canDelete, bool canFind, bool canLog, bool canYearTransfer, string findColumnAlias, string findColumnDesc)
		{
			List<string> childTables = new List<string>();
			if (Strings.StrComp(childTable, "") != 0)
				childTables.Add(childTable);

			return this.AddUdo(code, name, objectType, tableName, childTables, canCancel, canClose, canCreateDfltForm, canDelete, canFind, canLog, canYearTransfer, findColumnAlias, findColumnDesc);
		}

		/// <summary>
		/// Fills a UserObjectsMD from the arguments, always with ManageSeries off, and calls Add.
		/// It returns true on success and false on a DI error or an exception. A null childTables
		/// list throws inside the try and ends in false.
		/// </summary>
		public bool AddUdo(string code, string name, SAPbobsCOM.BoUDOObjType objectType, string tableName, List<string> childTables, bool canCancel, bool canClose, bool canCreateDfltForm, bool canDelete, bool canFind, bool canLog, bool canYearTransfer, string findColumnAlias, string findColumnDesc)
		{
			SAPbobsCOM.UserObjectsMD oUdo = null;
			int lRetCode = 0;
			int i = 0;
			string sMessage = "";
			string lErrCode = "";
			
			try
			{
				// oUdo is still null here, so this call only triggers FlushMemory before the new
				// object is created.
				object comObj = oUdo;
				this.ReleaseComObject(ref comObj, true);
				oUdo = (SAPbobsCOM.UserObjectsMD)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserObjectsMD);
				oUdo.Code = code;
				oUdo.Name = name;
				oUdo.ObjectType = objectType;
				oUdo.TableName = tableName;

				// The first name fills the line that ChildTables already has, and Add() opens a
				// new line before each later one: ["A","B"] sets A, calls Add(), then sets B.
				for (i = 0; i <= childTables.Count - 1; i++)
				{
					if (i > 0)
						oUdo.ChildTables.Add();
					oUdo.ChildTables.TableName = childTables[i].ToString();
				}

				oUdo.ManageSeries = SAPbobsCOM.BoYesNoEnum.tNO;

				if (canCancel)
					oUdo.CanCancel = SAPbobsCOM.BoYesNoEnum.tYES;
				else
					oUdo.CanCancel = SAPbobsCOM.BoYesNoEnum.tNO;

				if (canClose)
					oUdo.CanClose = SAPbobsCOM.BoYesNoEnum.tYES;
				else
					oUdo.CanClose = SAPbobsCOM.BoYesNoEnum.tNO;

				if (canCreateDfltForm)
					oUdo.CanCreateDefaultForm = SAPbobsCOM.BoYesNoEnum.tYES;
				else
					oUdo.CanCreateDefaultForm = SAPbobsCOM.BoYesNoEnum.tNO;

				if (canDelete)
					oUdo.CanDelete = SAPbobsCOM.BoYesNoEnum.tYES;
				else
					oUdo.CanDelete = SAPbobsCOM.BoYesNoEnum.tNO;

				if (canLog)
					oUdo.CanLog = SAPbobsCOM.BoYesNoEnum.tYES;
				else
					oUdo.CanLog = SAPbobsCOM.BoYesNoEnum.tNO;

				if (canYearTransfer)
					oUdo.CanYearTransfer = SAPbobsCOM.BoYesNoEnum.tYES;
				else
					oUdo.CanYearTransfer = SAPbobsCOM.BoYesNoEnum.tNO;

				// The find column alias and description are set only when canFind is true, but the
				// FindColumns.Add() call after this block runs in both cases.
				if (canFind)
				{
					oUdo.CanFind = SAPbobsCOM.BoYesNoEnum.tYES;
					oUdo.FindColumns.ColumnAlias = findColumnAlias;
					oUdo.FindColumns.ColumnDescription = findColumnDesc;
				}
				else
					oUdo.CanFind = SAPbobsCOM.BoYesNoEnum.tNO;

				oUdo.FindColumns.Add();
				lRetCode = oUdo.Add();

				if (lRetCode == 0)
				{
					// Success shows a message and waits one second. Failure waits two seconds: one
					// inside UpdateStatus for the error type and one from the Pause that follows.
					this.UpdateStatus(code + " UDO Added", SAPbouiCOM.BoStatusBarMessageType.smt_Success);
					this.Pause(1);
					return true;
				}
				else
				{
					// GetLastError overwrites lRetCode with DI's error number, so the message
					// shows the error number and DI's text instead of Add's return value.
					this._sboCompany.GetLastError(out lRetCode, out lErrCode);
					this.UpdateStatus("Error Adding " + code + " UDO - " + lRetCode + "-" + lErrCode, SAPbouiCOM.BoStatusBarMessageType.smt_Error);
					this.Pause(1);
				}
				return false;
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return false;
			} finally
			{
				object comObj = oUdo;
				this.ReleaseComObject(ref comObj, false);
			}
		}
		
		
		/// <summary>
	  ///	Checks to see it a UDT exists.  Creates it if it doesn't
		/// </summary>
		/// <param name="tableName">Name of the table without the '@' symbol</param>
		/// <param name="tableDesc">Description of the User Table</param>
		/// <param name="tableType">BoUTBTableType - A CU Table or the system tables</param>
		/// <returns></returns>
		public bool AddTableToDB(string tableName, string tableDesc, SAPbobsCOM.BoUTBTableType tableType)
		{
			SAPbobsCOM.UserTablesMD oUdTable = null;
			int lRetCode = 0;
			string sMessage = "";
			int lErrCode = 0;
			string sErrMsg = "";
			
			try
			{
				// An existing table returns true without any change, so the description and type
				// of that table are not compared with the arguments.
				if (this.CheckTableExists(tableName) == true)
					return true;
				object comObj = oUdTable;
				this.ReleaseComObject(ref comObj, true);
				oUdTable = (SAPbobsCOM.UserTablesMD)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserTables);
				oUdTable.TableName = tableName;
				oUdTable.TableDescription = tableDesc;
				oUdTable.TableType = tableType;
				lRetCode = oUdTable.Add();
				if (lRetCode == 0)
				{	
					this.UpdateStatus(tableName + " Added", SAPbouiCOM.BoStatusBarMessageType.smt_Success);
					this.Pause(1);
					return true;
				}
				else
				{
					// Reads DI's last error number and text for the message. lRetCode keeps Add's
					// return value and is not used again.
					this._sboCompany.GetLastError(out lErrCode, out sErrMsg);
					this.UpdateStatus("Error Adding " + tableName + " - " + lErrCode + "-" + sErrMsg, SAPbouiCOM.BoStatusBarMessageType.smt_Error);
					this.Pause(1);
				}

				return false;
			} catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return false;
			} finally
			{
				object comObj = oUdTable;
				this.ReleaseComObject(ref comObj, false);
			}
		}

		/// <summary>
	  /// Adds a Field to a Table
	  /// Returns True if no errors encountered from DI.  Returns False otherwise
		/// </summary>
		/// <param name="tablename"></param>
		/// <param name="fieldName"></param>
		/// <param name="fieldDesc"></param>
		/// <param name="fieldType"></param>
		/// <param name="fieldSize"></param>
		/// <param name="subType"></param>
		/// <param name="linkedTable"></param>
		/// <returns></returns>
		public bool AddFieldToTable(string tablename, string fieldName, string fieldDesc, SAPbobsCOM.BoFieldTypes fieldType, Int32 fieldSize, SAPbobsCOM.BoFldSubTypes subType = SAPbobsCOM.BoFldSubTypes.st_None)
		{
			// Overload chain: this one passes linkedTable "", and the next one passes null
			// validValues and an empty default to the full version.
			return this.AddFieldToTable(tablename, fieldName, fieldDesc, fieldType, fieldSize, subType, "");
		}
		public bool AddFieldToTable(string tablename, string fieldName, string fieldDesc, SAPbobsCOM.BoFieldTypes fieldType, Int32 fieldSize, SAPbobsCOM.BoFldSubTypes subType, string linkedTable)
		{
			return this.AddFieldToTable(tablename, fieldName, fieldDesc, fieldType, fieldSize, subType, linkedTable, null, "");
		}
		/// <summary>
	  /// Adds a Field to a Table
	  ///    Returns True if no errors encountered from DI.  Returns False otherwise
	  ///    
	  /// If modifying an existing UDF, only fieldSize and validValues are modifiable
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="fieldName"></param>
		/// <param name="fieldDesc"></param>
		/// <param name="fieldType"></param>
		/// <param name="fieldSize"></param>
		/// <param name="subType"></param>
		/// <param name="linkedTable"></param>
		/// <param name="validValues"></param>
		/// <returns></returns>
		public bool AddFieldToTable(string tableName, string fieldName, string fieldDesc, SAPbobsCOM.BoFieldTypes fieldType, Int32 fieldSize, SAPbobsCOM.BoFldSubTypes subType, string linkedTable, List<CALRALOR_ValidValue> validValues, string defaultValue)
		{
			int lRetCode = 0;
			int i = 0;
			int j = 0;
			string sMessage = "";
			string lErrCode = "";
			int c1FldID = 0;
			SAPbobsCOM.UserFieldsMD oUdField = null;
			bool newVal = false;
			
			try
			{
				// Traced through CheckUdfExists: -1 means the field is missing, so it is created.
				// 0 means it exists and is large enough, so the method returns true without
				// changes. A positive FieldId means an alphanumeric field that is smaller than
				// fieldSize, so that field is loaded and updated; an existing size-10 field asked
				// for 30 gets EditSize 30. A query error inside CheckUdfExists also returns -1 and
				// so leads to an Add attempt.
				c1FldID = this.CheckUdfExists(tableName, fieldName, fieldSize);
				if (c1FldID == -1)
				{
					newVal = true;
				}
				else if (c1FldID == 0)
				{
					return true;
				}
				object comObj = oUdField;
				this.ReleaseComObject(ref comObj, true);
				oUdField = (SAPbobsCOM.UserFieldsMD)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserFields);
				if (newVal == false)
					oUdField.GetByKey(tableName, c1FldID);
				// The DI field object takes the table name without '@': "@LBSISESSION" becomes
				// "LBSISESSION", while a system table such as "OCRD" passes unchanged. An empty
				// tableName throws at Substring and ends in false.
				if (Strings.StrComp(tableName.Substring(0, 1), "@") == 0)
				{
					oUdField.TableName = tableName.Substring(1);
				}
				else
				{
					oUdField.TableName = tableName;
				}
				oUdField.Name = fieldName;
				oUdField.Description = fieldDesc;
				oUdField.Type = fieldType;
				oUdField.SubType = subType;
				oUdField.EditSize = fieldSize;
				// An empty linkedTable leaves LinkedTable as it was, whether that is DI's default
				// or the loaded field's value.
				if (Strings.StrComp(linkedTable, "") != 0)
				{
					oUdField.LinkedTable = linkedTable;
				}
				if (validValues != null)
				{
					for (i = 0; i <= validValues.Count - 1; i++)
					{
						bool Add = true;
						CALRALOR_ValidValue validValue = validValues[i];
						if (newVal == false)
						{
							//an existing UDF only gets its mandatory values added
							if (validValue.Mandatory == false)
							{
								Add = false;
							}
							else
							{
								//check for existing Value, do not add if we found one
								for (j = 0; j <= oUdField.ValidValues.Count - 1; j++)
								{
									// Compares against every existing line, exactly and
									// case-sensitively, so "a" and "A" count as different values.
									oUdField.ValidValues.SetCurrentLine(j);
									if (Strings.StrComp(oUdField.ValidValues.Value, validValue.Value) == 0)
									{
										Add = false;
										break;
									}
								}
							}
						}

						if (Add == true)
						{
							if (newVal == false)
							{
								//an existing UDF needs a new line before the value is set
								if (oUdField.ValidValues.Count >= 1)
									oUdField.ValidValues.Add();
							}

							// For a new field the value goes on the current line and Add() then
							// opens a fresh line: ["A","B"] sets A, calls Add(), sets B, calls
							// Add(). For an existing field Add() comes first, and only when at
							// least one line is already there.
							oUdField.ValidValues.Value = validValue.Value;
							oUdField.ValidValues.Description = validValue.Description;
							if (newVal == true)
								oUdField.ValidValues.Add();
						}
					}
				}
				// A default is set only when defaultValue is not empty; otherwise the field keeps
				// whatever default it has.
				if (Strings.StrComp(defaultValue, "") != 0)
					oUdField.DefaultValue = defaultValue;

				if (newVal == true)
					lRetCode = oUdField.Add();
				else
					lRetCode = oUdField.Update();

				// Success waits one second after its message. Failure waits two seconds, one from
				// UpdateStatus's error pause and one from the Pause below.
				if (lRetCode == 0)
				{	
					if (newVal == true)
						this.UpdateStatus(tableName + "-" + fieldName + " Added", SAPbouiCOM.BoStatusBarMessageType.smt_Success);
					else
						this.UpdateStatus(tableName + "-" + fieldName + " Updated", SAPbouiCOM.BoStatusBarMessageType.smt_Success);
					this.Pause(1);
					return true;
				}
				else
				{
					this._sboCompany.GetLastError(out lRetCode, out lErrCode);

					if (newVal == true)
						this.UpdateStatus("Error Adding " + tableName + "-" + fieldName + " - " + lRetCode + "-" + lErrCode, SAPbouiCOM.BoStatusBarMessageType.smt_Error);
					else
						this.UpdateStatus("Error Updating " + tableName + "-" + fieldName + " - " + lRetCode + "-" + lErrCode, SAPbouiCOM.BoStatusBarMessageType.smt_Error);
					this.Pause(1);
				}
				return false;
			} catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return false;
			} finally
			{
				object comObj = oUdField;
				this.ReleaseComObject(ref comObj, false);
			}
		}
		
		/// <summary>
	  ///	Adds a parameter record to the CALRALOR server-level setup table
	  /// Returns True if the record already exists or was added, False otherwise
		/// </summary>
		/// <param name="paramId"></param>
		/// <param name="paramName"></param>
		/// <param name="paramValue"></param>
		/// <returns></returns>
		public bool AddCALRALORParamRecord(string paramId, string paramName, string paramValue)
		{
			SAPbobsCOM.Recordset oRS = null;
			string sSQL = "";
			int iCode = 0;
			try
			{
				oRS = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				
				//if not found, insert updates code for us
				sSQL = "SELECT 1 FROM [@LBSIPARAM] (nolock) WHERE U_Name = '" + SqlEscape(paramId) + "' ";
				// Looks up the record by U_Name equal to paramId. An existing record returns true
				// without its name or value being changed.
				oRS.DoQuery(sSQL);
				if (oRS.EoF)
				{
					//Get max code
					sSQL = "SELECT max(cast(code as numeric)) Code FROM [@LBSIPARAM] (nolock) WHERE isnumeric(code) = 1 ";
					// Takes the largest code that SQL Server's isnumeric accepts, cast to numeric,
					// and inserts with that plus one: a largest code of 41 gives "41" then "42".
					// Codes that are not numeric are ignored, and the new code is not zero-padded,
					// unlike the codes from GetNextUdtCode.
					oRS.DoQuery(sSQL);
					if (oRS.EoF)
					{
						return false;
					}
					iCode = int.Parse(oRS.Fields.Item("Code").Value.ToString());
					iCode = iCode + 1;

					// Inserts straight through SQL instead of a DI user table object. paramId,
					// paramName and paramValue must not be null, since Replace on null throws and
					// the method then returns false.
					sSQL = string.Format("INSERT INTO [@LBSIPARAM] with (rowlock) (Code, U_Name, Name, U_Value) VALUES('{0}','{1}','{2}','{3}')", iCode.ToString(), paramId.Replace("'", "''"), paramName.Replace("'", "''"), paramValue.Replace("'", "''"));
					oRS.DoQuery(sSQL);
				}

				return true;
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return false;
			} finally
			{
				object comObj = oRS;
				this.ReleaseComObject(ref comObj, false);
			}
		}

		/// <summary>
	  ///	Add a Key to a User Table
	  /// Returns true if added.  Returns false if the key already exists or on error
		/// </summary>
		/// <param name="keyName"></param>
		/// <param name="tableName"></param>
		/// <param name="unique"></param>
		/// <param name="columns"></param>
		/// <returns></returns>
		public bool AddUserKey(string keyName, string tableName, bool unique, ref List<string> columns)
		{
			SAPbobsCOM.UserKeysMD oUserKey = null;
			int lRetCode = 0;
			string lErrCode = "";
			int i = 0;
			try
			{
				if (this.CheckUserKeyExists(keyName, tableName) == true)
					return false;
				// Column aliases fill Elements the same way child tables fill a UDO: the first
				// alias goes on the existing line and Add() comes before each later one. The list
				// is only read, although it is passed by ref. On failure the error shows on the
				// status bar, with no extra Pause after it.
				oUserKey = (SAPbobsCOM.UserKeysMD)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserKeys);
				oUserKey.TableName = tableName;
				oUserKey.KeyName = keyName;
				for (i = 0; i <= columns.Count - 1; i++)
				{
					if (i > 0)
						oUserKey.Elements.Add();
					oUserKey.Elements.ColumnAlias = columns[i].ToString();
				}
				if (unique == true)
					oUserKey.Unique = SAPbobsCOM.BoYesNoEnum.tYES;
				else
					oUserKey.Unique = SAPbobsCOM.BoYesNoEnum.tNO;
				lRetCode = oUserKey.Add();
				if (lRetCode != 0)
				{
					this._sboCompany.GetLastError(out lRetCode, out lErrCode);
					this.UpdateStatus("Error Adding Key " + tableName + "/" + keyName + " - " + lRetCode.ToString() + "-" + lErrCode, SAPbouiCOM.BoStatusBarMessageType.smt_Error);
					return false;
				}

				return true;
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return false;
			} finally
			{
				object comObj = oUserKey;
				this.ReleaseComObject(ref comObj, true);
			}
			
		}

		
		private bool CheckUserKeyExists(string keyName, string tableName)
		{
			SAPbobsCOM.Recordset oUdKey = null;
			
			try
			{
				oUdKey = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				string SQL = "SELECT KeyName FROM OUKD (nolock) WHERE KeyName = '" + SqlEscape(keyName) + "' AND (TableName = '@' + '" + SqlEscape(tableName) + "' OR TableName = '" + SqlEscape(tableName) + "') ";
				oUdKey.DoQuery(SQL);
				if (oUdKey.EoF)
					return false;
				return true;
			} catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return false;
			} finally
			{
				object comObj = oUdKey;
				this.ReleaseComObject(ref comObj, true);
			}
		}
		#endregion

		#region Miscellaneous Methods and Functions
		/// <summary>
		/// Asks the DI bridge object for the user's permission, parses the first column of the
		/// first row as an int and casts it to CALRALOR_PermissionType. When the text does not
		/// parse, i stays 0, which is XX_ErrorEncountered. No row also falls through to the final
		/// XX_ErrorEncountered.
		/// </summary>
		public CALRALOR_PermissionType GetPermissionLevel(string userCode, CALRALOR_PermissionID permissionID)
		{
			SAPbobsCOM.Recordset oRS = null;
			SAPbobsCOM.SBObob oSBObob = null;
			int i = 0;
			try
			{
				oSBObob = (SAPbobsCOM.SBObob)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoBridge);
				oRS = oSBObob.GetSystemPermission(userCode, ((int)permissionID).ToString());

				if (!oRS.EoF)
				{
					int.TryParse(oRS.Fields.Item(0).Value.ToString(), out i);
					return (CALRALOR_PermissionType)i;
				}
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return CALRALOR_PermissionType.XX_ErrorEncountered;
			} finally
			{
				// The bridge is released without a flush and the Recordset with one, so memory is
				// flushed once, after both are gone.
				object comObj = oSBObob;
				this.ReleaseComObject(ref comObj, false);
				comObj = oRS;
				this.ReleaseComObject(ref comObj, true);
			}

			return CALRALOR_PermissionType.XX_ErrorEncountered;
		}
		#endregion

		#region CALRALOR-Specific Metadata Methods and Functions
		public bool AddCalralorSessionTable()
		{
			try
			{
				if (this.AddTableToDB("LBSISESSION", "CALRALOR CRYSTAL SESSION VARS", SAPbobsCOM.BoUTBTableType.bott_NoObject) == false)
				{
					return false;
				}

				return true;
			} catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return false;
			}
		}

		/// <summary>
		/// Adds 42 columns in a fixed order and stops at the first failure. Each AddFieldToTable
		/// skips a field that already exists with enough size, so running this again only adds
		/// missing fields. Since every added field waits one second, a fresh table takes at least
		/// 42 seconds. Only alphanumeric fields without an edit type are ever enlarged, so changing
		/// the size of a numeric or date field here does not change an existing column.
		/// </summary>
		public bool AddCalralorSessionFields()
		{
			try
			{
				// Becomes U_USER_CODE, which every session query compares with the DI UserName.
				// Its size of 8 bounds the user codes that can be stored.
				if (this.AddFieldToTable("@LBSISESSION", "USER_CODE", "User Code", SAPbobsCOM.BoFieldTypes.db_Alpha, 8, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}

				// AddCalralorSessionEntry fills U_LOGINDATE with getdate(); nothing in this class
				// writes LOGINTIME.
				if (this.AddFieldToTable("@LBSISESSION", "LOGINDATE", "Login Date", SAPbobsCOM.BoFieldTypes.db_Date, 20, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "LOGINTIME", "Login Time", SAPbobsCOM.BoFieldTypes.db_Date, 20, SAPbobsCOM.BoFldSubTypes.st_Time, "") == false)
				{
					return false;
				}
				
				// Becomes U_ItemCode, the one column that CALRALOR_SessionVariable exposes to
				// GetSessionVariable and UpdateSessionVariable.
				if (this.AddFieldToTable("@LBSISESSION", "ItemCode", "Item", SAPbobsCOM.BoFieldTypes.db_Alpha, 20, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "DocNum", "DocNum", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "DocEntry", "DocEntry", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "OrderNum", "OrderNum", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "CardType", "CardType", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "CardCode", "CardCode", SAPbobsCOM.BoFieldTypes.db_Alpha, 15, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "Address", "Address", SAPbobsCOM.BoFieldTypes.db_Alpha, 50, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "QuoteNum", "QuoteNum", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "DelvNum", "DelvNum", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "InvNum", "InvNum", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "CrNum", "CrNum", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "PONum", "PONum", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "RecvNum", "RecvNum", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "WONum", "WONum", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "WOLn", "WOLn", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "WarNum", "WarNum", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "NCNum", "NCNum", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "Fut1Num", "Fut1Num", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "Fut2Num", "Fut2Num", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "ReqNum", "Matl Req", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "ParReqNum", "ParReqNum", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "insId", "Equip Card Code", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "callId", "Svc Call Cid", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}

				//----3D Smart Form Fields
				if (this.AddFieldToTable("@LBSISESSION", "3DFLoc", "From Loc", SAPbobsCOM.BoFieldTypes.db_Alpha, 15, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "3DFAppl", "From Appl", SAPbobsCOM.BoFieldTypes.db_Alpha, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "3DFArea", "From Area", SAPbobsCOM.BoFieldTypes.db_Alpha, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "3DTLoc", "To Loc", SAPbobsCOM.BoFieldTypes.db_Alpha, 15, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "3DTArea", "To Area", SAPbobsCOM.BoFieldTypes.db_Alpha, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "3DTAppl", "To Appl", SAPbobsCOM.BoFieldTypes.db_Alpha, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "3DCustJob", "Cust Job", SAPbobsCOM.BoFieldTypes.db_Alpha, 40, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "3DReqName", "Requestor", SAPbobsCOM.BoFieldTypes.db_Alpha, 30, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}

				if (this.AddFieldToTable("@LBSISESSION", "ItemNum", "Item Number", SAPbobsCOM.BoFieldTypes.db_Numeric, 9, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "DocNum2", "DocNum #2", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "DocEntry2", "DocEntry #2", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "DocNum3", "DocNum #3", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "DocEntry3", "DocEntry #3", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}

				if (this.AddFieldToTable("@LBSISESSION", "RenDocEntry", "Rental DocEntry", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "RenSysDocEntry", "Rental System DocEntry", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				if (this.AddFieldToTable("@LBSISESSION", "RepDocEntry", "Repair DocEntry", SAPbobsCOM.BoFieldTypes.db_Numeric, 10, SAPbobsCOM.BoFldSubTypes.st_None, "") == false)
				{
					return false;
				}
				
				return true;
			} catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
			}

			return false;
		}

		public bool CheckCalralorSessionEntry()
		{
			SAPbobsCOM.Recordset oRS = null;
			try
			{
				oRS = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				string sSQL = "";
				// Looks only for any row of the current user. When there is none, it inserts one
				// through AddCalralorSessionEntry so that UpdateSessionVariable has a row to
				// change.
				sSQL = "SELECT 1 FROM [@LBSISESSION] SESS (nolock) WHERE SESS.U_USER_CODE = '" + SqlEscape(this._sboCompany.UserName) + "' ";
				oRS.DoQuery(sSQL);
				if (oRS.EoF)
					AddCalralorSessionEntry();
				return true;
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return false;
			} finally
			{
				object comObj = oRS;
				this.ReleaseComObject(ref comObj, true);
			}
		}

		public bool AddCalralorSessionEntry()
		{
			SAPbobsCOM.Recordset oRS = null;
			try
			{
				oRS = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				// Computes the new Code in SQL as the largest Code cast to int, plus one,
				// left-padded to eight characters: a largest code of "00000041" gives 42 and then
				// "00000042", and an empty table gives "00000001". Name gets the same text, and
				// only the user code and the login date are set.
				string sSQL = "declare @Code nvarchar(8) SELECT @Code = isnull(max(CAST(Code as int)),0) + 1 from [@LBSISESSION] with (nolock) SET @Code = RIGHT('00000000' + @Code, 8) INSERT INTO [@LBSISESSION] with (rowlock)  (Code,[Name],U_USER_CODE,U_LOGINDATE) VALUES(@Code,@Code,'" + SqlEscape(this._sboCompany.UserName) + "',getdate()) ";
				oRS.DoQuery(sSQL);
				return true;
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return false;
			} finally
			{
				object comObj = oRS;
				this.ReleaseComObject(ref comObj, true);
			}
		}
		#endregion

		#region Handy Database Methods and Functions
		/// <summary>
	  /// Retrieves last used code in a UDT.  "00000000" if nonexistent
		/// </summary>
		/// <param name="tableName"></param>
		/// <returns></returns>
		public string GetLastUdtCode(string tableName)
		{
			// Returns the highest numeric Code of a table as eight characters. The name is used as
			// a bracketed identifier with each ']' doubled, so it must be the SQL table name
			// itself, with '@' for a user table. Returns "00000000" when there are no numeric
			// codes or on an error.
			SAPbobsCOM.Recordset oRS = null;
			try
			{
				oRS = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				string sSQL = "";
				// max is taken over the text, so it follows numeric order only while all codes
				// have the same width, which the eight-digit padding used here and in
				// AddCalralorSessionEntry keeps true.
				sSQL = "SELECT isnull(max(Code),'00000000') Code FROM [" + (tableName == null ? "" : tableName.Replace("]", "]]")) + "] (nolock) WHERE isnumeric(Code) = 1 ";
				oRS.DoQuery(sSQL);
				if (oRS.EoF)
					return "00000000";
				else
					return oRS.Fields.Item("Code").Value.ToString().PadLeft(8, '0');
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return "00000000";
			} finally
			{
				object comObj = oRS;
				this.ReleaseComObject(ref comObj, true);
			}
		}

		/// <summary>
		/// "00000041" gives 42 and then "00000042". The padding never cuts digits, so "99999999"
		/// gives "100000000". If the last code does not parse, the method reports the error and
		/// returns "00000000".
		/// </summary>
		public string GetNextUdtCode(string tableName)
		{
			try
			{
				string strNextCode = this.GetLastUdtCode(tableName);
				return (int.Parse(strNextCode) + 1).ToString().PadLeft(8, '0');
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return "00000000";
			}
		}

		/// <summary>
	  ///	Returns the default warehouse for the company
		/// </summary>
		/// <returns></returns>
		public string GetCompDfltWhseCode()
		{
			SAPbobsCOM.Recordset oRs = null;

			try
			{
				oRs = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);

				string SQL = "";

				// OADM holds the company settings; only the first row is read, and "" comes back
				// when there is none.
				SQL = "SELECT DfltWhs from OADM (nolock) ";
				oRs.DoQuery(SQL);
				if (oRs.EoF)
				{
					return "";
				}
				return oRs.Fields.Item("DfltWhs").Value.ToString();
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return "";
			}
			finally
			{
				object comObj = oRs;
				this.ReleaseComObject(ref comObj, true);
			}
		}

		/// <summary>
	  ///	Returns the user ID based on a user code
		/// </summary>
		/// <param name="userCode"></param>
		/// <returns></returns>
		public int GetUserID(string userCode)
		{
			SAPbobsCOM.Recordset oRS = null;
			try
			{
				oRS = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				// Returns 0 both for an unknown user code and on an error.
				string sSQL = "SELECT USERID FROM OUSR (nolock) WHERE USER_CODE = '" + SqlEscape(userCode) + "'";
				oRS.DoQuery(sSQL);
				if (oRS.EoF)
				{
					return 0;
				}
				return int.Parse(oRS.Fields.Item("USERID").Value.ToString());
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return 0;
			}
			finally
			{
				object comObj = oRS;
				this.ReleaseComObject(ref comObj, true);
			}
		}

		public string GetBPName(string bpCode)
		{
			SAPbobsCOM.Recordset oRS = null;
			try
			{
				oRS = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				string sSQL = "Select CardName FROM OCRD (NOLOCK) WHERE CardCode = '" + SqlEscape(bpCode) + "'";
				oRS.DoQuery(sSQL);
				if (oRS.EoF)
				{
					return "";
				}
				return oRS.Fields.Item("CardName").Value.ToString();
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return "";
			}
			finally
			{
				object comObj = oRS;
				this.ReleaseComObject(ref comObj, true);
			}
		}

		public string GetItemName(string itemCode)
		{
			SAPbobsCOM.Recordset oRS = null;
			try
			{
				oRS = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				// A null itemCode throws at Replace, which is reported and gives "".
				string sSQL = "Select ItemName from OITM (nolock) where ItemCode = '" + itemCode.Replace("'","''") + "'";
				oRS.DoQuery(sSQL);
				if (!(oRS.EoF))
					return oRS.Fields.Item("ItemName").Value.ToString();
				else
					return "";
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
			} finally
			{
				object comObj = oRS;
				this.ReleaseComObject(ref comObj, true);
			}
			return "";
		}

		public string GetItemGroupName(string itemGrpCode)
		{
			SAPbobsCOM.Recordset oRS = null;
			try
			{
				oRS = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				// The group code is compared as a quoted literal, so it arrives as text like
				// "100".
				string sSQL = "Select ItmsGrpNam from OITB (nolock) where ItmsGrpCod = '" + itemGrpCode.Replace("'", "''") + "'";
				oRS.DoQuery(sSQL);
				if (!(oRS.EoF))
					return oRS.Fields.Item("ItmsGrpNam").Value.ToString();
				else
					return "";
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
			} finally
			{
				object comObj = oRS;
				this.ReleaseComObject(ref comObj, true);
			}
			return "";
		}

		/// <summary>
		/// An empty EntryNum, or a type without a table, returns "" without a query. int.Parse
		/// keeps the SQL to a number: "12" with SalesOrder runs "Select DocNum from ORDR WITH
		/// (NOLOCK) where DocEntry = 12". Text such as "A1" throws, shows an error and returns "".
		/// </summary>
		public string GetDocNumber(string EntryNum, DocumentTypes Type)
		{
			SAPbobsCOM.Recordset oRS = null;
			string sTableName = "";
			try
			{
				if (Strings.StrComp(EntryNum, "") != 0)
				{
					sTableName = "";
					sTableName = this.GetB1TableName(Type);
					if (Strings.StrComp(sTableName, "") != 0)
					{
						oRS = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
						oRS.DoQuery("Select DocNum from " + sTableName + " WITH (NOLOCK) where DocEntry = " + int.Parse(EntryNum).ToString());
						if (oRS.EoF)
						{
							return "";
						}
						return oRS.Fields.Item("DocNum").Value.ToString();
					}
					else
						return "";
				}
				else
					return "";
			} catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return "";
			} finally
			{
				object comObj = oRS;
				this.ReleaseComObject(ref comObj, true);
			}
		}

		/// <summary>
		/// Same lookup for an int entry; it returns 0 for a type without a table, a missing
		/// document or an error.
		/// </summary>
		public int GetDocNumber(int EntryNum, DocumentTypes Type)
		{
			SAPbobsCOM.Recordset oRS = null;
			string sTableName = "";
			try
			{
				sTableName = "";
				sTableName = this.GetB1TableName(Type);
				if (Strings.StrComp(sTableName, "") != 0)
				{
					oRS = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
					oRS.DoQuery("Select DocNum from " + sTableName + " WITH (NOLOCK) where DocEntry = " + EntryNum);
					if (oRS.EoF)
					{
						return 0;
					}
					return int.Parse(oRS.Fields.Item("DocNum").Value.ToString());
				}
				else
					return 0;
			} catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return 0;
			} finally
			{
				object comObj = oRS;
				this.ReleaseComObject(ref comObj, true);
			}
		}

		public string GetForecastCode(int absId)
		{
			SAPbobsCOM.Recordset oRS = null;
			try
			{
				oRS = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				// absId is an int, so it is inserted unquoted and needs no escaping.
				string sSQL = "Select Code from OFCT (nolock) where AbsId = " + absId + "";
				oRS.DoQuery(sSQL);
				if (!(oRS.EoF))
					return oRS.Fields.Item("Code").Value.ToString();
				else
					return "";
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
			} finally
			{
				object comObj = oRS;
				this.ReleaseComObject(ref comObj, true);
			}
			return "";
		}

		public int GetForecastId(string fcstCode)
		{
			SAPbobsCOM.Recordset oRS = null;
			try
			{
				oRS = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				string sSQL = "Select AbsId from OFCT (nolock) where Code = '" + SqlEscape(fcstCode) + "' ";
				oRS.DoQuery(sSQL);
				if (!(oRS.EoF))
					return int.Parse(oRS.Fields.Item("AbsId").Value.ToString());
				else
					return 0;
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
			} finally
			{
				object comObj = oRS;
				this.ReleaseComObject(ref comObj, true);
			}
			return 0;
		}

		/// <summary>
		/// Maps a document type to its header table. Aliases reach these cases through their shared
		/// values; None and Quote fall to the default and give "".
		/// </summary>
		private string GetB1TableName(DocumentTypes DocType)
		{
			try
			{
				switch (DocType)
				{
                    case DocumentTypes.PurchaseRequest:
                        return "OPRQ";
                    case DocumentTypes.PurchaseQuotation:
						return "OPQT";
					case DocumentTypes.SalesOrder:
						return "ORDR";
					case DocumentTypes.Delivery:
						return "ODLN";
					case DocumentTypes.Invoice:
					case DocumentTypes.InvoicePayment:
						return "OINV";
					case DocumentTypes.CreditMemo:
						return "ORIN";
					case DocumentTypes.Returns:
						return "ORDN";
					case DocumentTypes.PurchaseOrder:
						return "OPOR";
					case DocumentTypes.ProductionOrder:
						return "OWOR";
					case DocumentTypes.PurchaseInvoice:
						return "OPCH";
					case DocumentTypes.StockTransfer:
						return "OWTR";
					case DocumentTypes.IncomingPayment:
						return "ORCT";
					case DocumentTypes.OutgoingPayment:
						return "OVPM";
					case DocumentTypes.TransferOrderRequest:
						return "OWTQ";
					default:
						return "";
				}
			} catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return "";
			}

		}
		#endregion

		#region Metadata Methods and Functions
		/// <summary>
	  ///	Loads a set of SQL Stored Procedures that are embedded in Resources
		/// Will DROP a Procedure if it already exists in favor of the resource
		/// </summary>
		/// <param name="resourceAssembly"></param>
		/// <param name="sqlScripts"></param>
		/// <returns></returns>
		public bool LoadSQLScripts(System.Reflection.Assembly resourceAssembly, List<string> sqlScripts)
		{
			// Each script is found as the assembly's simple name, a dot and the script name:
			// "MyAddon" and "GetStock.sql" give "MyAddon.GetStock.sql". A missing resource shows
			// an error and the loop goes on, and the method still returns true. A script that
			// fails throws, skips the remaining scripts and returns false.
			SAPbobsCOM.Recordset oRecordSet = null;
			try
			{
				int i = 0;
				oRecordSet = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				string resourceName = resourceAssembly.GetName().Name.ToString();
				for (i = 0; i <= sqlScripts.Count - 1; i++)
				{
					System.IO.Stream resourceData = resourceAssembly.GetManifestResourceStream(resourceName + "." + sqlScripts[i].ToString());
					if (resourceData == null)
						this.UpdateStatus(sqlScripts[i].ToString() + ": resource not found.  Script not added/updated.", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
					else
					{
						// Drops the last four characters as the extension: "GetStock.sql" gives
						// the procedure name "GetStock". A name shorter than four characters
						// throws here.
						string procName = sqlScripts[i].Substring(0, sqlScripts[i].Length - 4);
				
						//DROP PROCEDURE procName
						string SQL = "IF EXISTS (SELECT * FROM sys.objects WHERE type = 'P' AND name = '" + SqlEscape(procName) + "') DROP PROCEDURE " + procName;
						oRecordSet.DoQuery(SQL);
				
						System.IO.StreamReader readContent = new System.IO.StreamReader(resourceData);
						SQL = readContent.ReadToEnd();
						// The whole file goes to SQL Server as one DoQuery batch, so it cannot use
						// GO separators, which only client tools understand.
						oRecordSet.DoQuery(SQL);
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return false;
			} finally
			{
				object comObj = oRecordSet;
				this.ReleaseComObject(ref comObj, true);
			}
		}

		public bool AddMenuItem(string uniqueId, string menuTitle, string parentUniqueId, int position, SAPbouiCOM.BoMenuType menuType)
		{
			SAPbouiCOM.MenuCreationParams oMenuCreationParams = null;
			SAPbouiCOM.Menus oMenus = null;

			try
			{
				// The parent menu must exist; otherwise Item throws and the method returns false.
				// An existing uniqueId returns true without change, and a negative position leaves
				// the position unset, so the UI's default placement applies.
				oMenus = this._sboApplication.Menus.Item(parentUniqueId).SubMenus;
				if (oMenus.Exists(uniqueId) == false)
				{
					oMenuCreationParams = (SAPbouiCOM.MenuCreationParams)this._sboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_MenuCreationParams);
					oMenuCreationParams.String = menuTitle;
					oMenuCreationParams.UniqueID = uniqueId;
					if (position >= 0)
						oMenuCreationParams.Position = position;
					oMenuCreationParams.Type = menuType;
					oMenus.AddEx(oMenuCreationParams);
				}
				return true;
			} catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return false;
			} finally
			{
				// Both the creation parameters and the parent's SubMenus collection are released
				// without a flush. The parameters may still be null when the menu already existed.
				object comObj = oMenuCreationParams;
				this.ReleaseComObject(ref comObj, false);
				comObj = oMenus;
				this.ReleaseComObject(ref comObj, false);
			}
		}
		#endregion

		/// <summary>
		/// NoInlining keeps GetCallingAssembly pointed at the add-on assembly that called this
		/// method, as in LoadFormXML.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public System.Xml.XmlDocument GetXMLResource(string resourceName)
		{
			return this.GetXMLResource(resourceName, Assembly.GetCallingAssembly());
		}

		/// <summary>
		/// Loads the first manifest resource whose name contains resourceName, ignoring case, into
		/// a new document with external resolution off. Matching is a substring test, so "main.xml"
		/// also matches "MyAddon.SubMain.xml", and the one listed first wins. The search stops at
		/// the first match even when its stream is null, and returns null then, when nothing
		/// matches, or on an error.
		/// </summary>
		private System.Xml.XmlDocument GetXMLResource(string resourceName, System.Reflection.Assembly callerAssembly)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			System.Reflection.Assembly resourceAssembly = null;
			try
			{
				// The resources searched are those of the add-on assembly that called into this
				// library, as passed in by the public entry points.
				resourceAssembly = callerAssembly;
				string[] resources = resourceAssembly.GetManifestResourceNames();
				int i = 0;
				for (i = 0; i < resources.Length; i++)
				{
					string resource = resources[i];
					if (resource.ToLower().IndexOf(resourceName.ToLower()) != -1)
					{
						using (System.IO.Stream xmlData = resourceAssembly.GetManifestResourceStream(resource))
						{
							if (xmlData != null)
							{
								xmlDoc.Load(xmlData);
								return xmlDoc;
							}
						}
						break;
					}
				}
				return null;
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return null;
			}
		}

		public void LaunchHelp(string path, string section)
		{
			try
			{
				// Does nothing, and shows no message, when the file is missing. A section is
				// appended after "::/", so "Help.chm" with "topic.htm" opens
				// "Help.chm::/topic.htm".
				if (File.Exists(path) == true)
					if (string.IsNullOrEmpty(section))
						System.Diagnostics.Process.Start("hh.exe", "\"" + path + "\"");
					else
						System.Diagnostics.Process.Start("hh.exe", "\"" + path + "::/" + section + "\"");
			} catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
			}
		}

		/// <summary>
	  ///	Retrieves some basic info about an existing Loan Plc record
	  /// 
	  /// Returns true on success, false otherwise
		/// </summary>
		/// <param name="insId"></param>
		/// <param name="internalSN"></param>
		/// <param name="cardCode"></param>
		/// <param name="cardName"></param>
		/// <param name="itemCode"></param>
		/// <param name="itemName"></param>
		/// <param name="curBalance"></param>
		/// <param name="whTax"></param>
		/// <param name="amtDisp"></param>
		/// <returns></returns>
		public bool GetCustEquipCardInfo(int insId, ref string internalSN, ref string cardCode, ref string cardName, ref string itemCode, ref string itemName, ref double curBalance, ref bool whTax, ref double amtDisp)
		{
			// Reads one card by insID. PaidAmt sums U_PaidAmt over the [@LBSIPLCYCD] rows whose
			// Code equals the card's insID; the LEFT JOIN makes it 0 when there are none. The ref
			// outputs are assigned only when a row is found; on false they keep the caller's
			// values.
			SAPbobsCOM.Recordset oRs = null;
			string SQL = "";
			try
			{
				oRs = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				
				SQL = "SELECT OINS.internalSN, OINS.customer, OINS.custmrName, OINS.itemCode, OITM.ItemName, isnull(OINS.U_CALRALORAnnBal,0) U_CALRALORAnnBal,";
				SQL = SQL + "       isnull(OINS.U_CALRALORAnnWHTax,0) WHTax, SUM(isnull(D.U_PaidAmt,0)) PaidAmt FROM dbo.OINS with (nolock) ";
				SQL = SQL + "INNER JOIN dbo.OITM with (nolock) ON OITM.ItemCode = OINS.itemCode ";
				SQL = SQL + "LEFT JOIN dbo.[@LBSIPLCYCD] D with (nolock) ON D.Code = OINS.insID ";
				SQL = SQL + "WHERE insID = " + insId + " ";
				SQL = SQL + "GROUP BY OINS.internalSN, OINS.customer, OINS.custmrName, OINS.itemCode, OITM.ItemName, ";
				SQL = SQL + "isnull(OINS.U_CALRALORAnnBal,0), isnull(OINS.U_CALRALORAnnWHTax,0) ";
				
				oRs.DoQuery(SQL);
	
				if (oRs.EoF)
				{
					return false;
				}
	
				//mark the required fields
				internalSN = oRs.Fields.Item("internalSN").Value.ToString();
				cardCode = oRs.Fields.Item("customer").Value.ToString();
				cardName =  oRs.Fields.Item("custmrName").Value.ToString();
				itemCode = oRs.Fields.Item("itemCode").Value.ToString();
				itemName = oRs.Fields.Item("itemName").Value.ToString();
				double.TryParse(oRs.Fields.Item("U_CALRALORAnnBal").Value.ToString(), out curBalance);
				// Only "Y", in any case, sets whTax to true; any other value, including 0 from
				// isnull, gives false.
				if (Strings.StrComp(oRs.Fields.Item("WHTax").Value.ToString().ToUpper(), "Y") == 0)
					whTax = true;
				else
					whTax = false;
				// TryParse writes 0 into its output when the text does not parse, so a bad value
				// ends up as 0 instead of an error.
				double.TryParse(oRs.Fields.Item("PaidAmt").Value.ToString(), out amtDisp);
	
				return true;
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return false;
			} finally
			{
				object comObj = oRs;
				this.ReleaseComObject(ref comObj, true);
			}

		}

		/// <summary>
	  /// Retrieves some basic info about an existing Lending record
	  /// 
	  /// Returns true on success, false otherwise
		/// </summary>
		/// <param name="insId"></param>
		/// <param name="internalSN"></param>
		/// <param name="cardCode"></param>
		/// <param name="cardName"></param>
		/// <param name="itemCode"></param>
		/// <param name="itemName"></param>
		/// <param name="cashVal"></param>
		/// <param name="loanCurBal"></param>
		/// <param name="loanIntRate"></param>
		/// <returns></returns>
		public bool GetCustEquipCardInfo(int insId, ref string internalSN, ref string cardCode, ref string cardName, ref string itemCode, ref string itemName, ref double cashVal, ref double loanCurBal, ref double loanIntRate)
		{
			// This overload differs from the one above only in the type of its eighth ref
			// argument, double here instead of bool, which decides which one a call binds to.
			// CashVal comes from the card named by this card's U_CALRALORLoanPlcInsId. LoanCurBal
			// sums the balance of every card linked to that same card.
			SAPbobsCOM.Recordset oRs = null;
			string SQL = "";
			try
			{
				oRs = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				
				SQL = "SELECT LN.insID, LN.internalSN, LN.customer, LN.custmrName, LN.itemCode, OITM.ItemName, isnull(IP.U_CALRALORCashVal,0) CashVal, SUM(LNS.U_CALRALORLoanCurrBal) LoanCurBal, LN.U_CALRALORLoanIntRate FROM dbo.OINS LN with (nolock) ";
				SQL = SQL + "INNER JOIN dbo.OITM with (nolock) ON OITM.ItemCode = LN.itemCode ";
				SQL = SQL + "LEFT JOIN dbo.OINS IP with (nolock) ON IP.insID = LN.U_CALRALORLoanPlcInsId ";
				SQL = SQL + "LEFT JOIN dbo.OINS LNS with (nolock) ON LNS.U_CALRALORLoanPlcInsId = LN.U_CALRALORLoanPlcInsId ";
				SQL = SQL + "WHERE LN.InsId = " + insId + " ";
				SQL = SQL + "GROUP BY LN.insID, IP.U_CALRALORCashVal, LN.internalSN, LN.customer, LN.custmrName, LN.itemCode, OITM.ItemName, LN.U_CALRALORLoanIntRate  ";
				
				oRs.DoQuery(SQL);
				if (oRs.EoF)
				{
					return false;
				}
	
				//mark the required fields
				internalSN = oRs.Fields.Item("internalSN").Value.ToString();
				cardCode = oRs.Fields.Item("customer").Value.ToString();
				cardName =  oRs.Fields.Item("custmrName").Value.ToString();
				itemCode = oRs.Fields.Item("itemCode").Value.ToString();
				itemName = oRs.Fields.Item("itemName").Value.ToString();
				double.TryParse(oRs.Fields.Item("CashVal").Value.ToString(), out cashVal);
				// When the card has no linked card, the SUM over no rows is empty, TryParse fails
				// and loanCurBal becomes 0.
				double.TryParse(oRs.Fields.Item("LoanCurBal").Value.ToString(), out loanCurBal);
				double.TryParse(oRs.Fields.Item("U_CALRALORLoanIntRate").Value.ToString(), out loanIntRate);

				return true;
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return false;
			} finally
			{
				object comObj = oRs;
				this.ReleaseComObject(ref comObj, true);
			}
		}

		/// <summary>
	  ///	Retrieves some basic info about an existing Loan Insurance record
	  /// 
	  /// Returns true on success, false otherwise
		/// </summary>
		/// <param name="insId"></param>
		/// <param name="internalSN"></param>
		/// <param name="cardCode"></param>
		/// <param name="cardName"></param>
		/// <param name="itemCode"></param>
		/// <param name="itemName"></param>
		/// <param name="totAvail"></param>
		/// <param name="whTax"></param>
		/// <param name="amtDisb"></param>
		/// <param name="faceVal"></param>
		/// <param name="puAmt"></param>
		/// <param name="podAmt"></param>
		/// <param name="dodAmt"></param>
		/// <param name="loanAmt"></param>
		/// <returns></returns>
		public bool GetCustEquipCardInsInfo(int insId, ref string internalSN, ref string cardCode, ref string cardName, ref string itemCode, ref string itemName, ref double totAvail, ref bool whTax, ref double amtDisb, ref double faceVal, ref double puAmt, ref double podAmt, ref double dodAmt, ref double loanAmt)
		{
			SAPbobsCOM.Recordset oRs = null;
			string SQL = "";
			try
			{
				oRs = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				
				SQL = "SELECT OINS.internalSN, OINS.customer, OINS.custmrName, OINS.itemCode, OITM.ItemName, ";
				SQL = SQL + "       ISNULL(OINS.U_CALRALORFaceVal,0) FaceVal, ISNULL(OINS.U_CALRALORPuBal, 0) PUAmt, ";
				SQL = SQL + "       ISNULL(OINS.U_CALRALORPremBal,0) PODAmt, ISNULL(OINS.U_CALRALORDivBal, 0) DODAmt, ";
				SQL = SQL + "       ISNULL(OINS.U_CALRALORLoanCurrBal, 0) LoanAmt, ";
				SQL = SQL + "       SUM(isnull(D.U_PaidAmt,0)) PaidAmt FROM dbo.OINS with (nolock) ";
				SQL = SQL + "INNER JOIN dbo.OITM with (nolock) ON OITM.ItemCode = OINS.itemCode ";
				SQL = SQL + "LEFT JOIN dbo.[@LBSIPLCYCD] D with (nolock) ON D.Code = OINS.insID ";
				SQL = SQL + "WHERE insId = " + insId.ToString() + " ";
				SQL = SQL + "GROUP BY OINS.internalSN, OINS.customer, OINS.custmrName, OINS.itemCode, OITM.ItemName, ";
				SQL = SQL + "       ISNULL(OINS.U_CALRALORFaceVal,0), ISNULL(OINS.U_CALRALORPuBal, 0), ";
				SQL = SQL + "       ISNULL(OINS.U_CALRALORPremBal,0), ISNULL(OINS.U_CALRALORDivBal, 0), ";
				SQL = SQL + "       ISNULL(OINS.U_CALRALORLoanCurrBal, 0) ";
				
				oRs.DoQuery(SQL);
	
				if (oRs.EoF)
				{
					return false;
				}
	
				internalSN = oRs.Fields.Item("internalSN").Value.ToString();
				cardCode = oRs.Fields.Item("customer").Value.ToString();
				cardName =  oRs.Fields.Item("custmrName").Value.ToString();
				itemCode = oRs.Fields.Item("itemCode").Value.ToString();
				itemName = oRs.Fields.Item("itemName").Value.ToString();
				double.TryParse(oRs.Fields.Item("FaceVal").Value.ToString(), out faceVal);
				double.TryParse(oRs.Fields.Item("PUAmt").Value.ToString(), out puAmt);
				double.TryParse(oRs.Fields.Item("PODAmt").Value.ToString(), out podAmt);
				double.TryParse(oRs.Fields.Item("DODAmt").Value.ToString(), out dodAmt);
				double.TryParse(oRs.Fields.Item("LoanAmt").Value.ToString(), out loanAmt);
				double.TryParse(oRs.Fields.Item("PaidAmt").Value.ToString(), out amtDisb);
	
				// Example: face 10000 + paid-up 500 + premium 200 + dividend 300 − loan 2000 −
				// paid 1000 gives 8000. Any part that did not parse counts as 0.
				totAvail = faceVal + puAmt + podAmt + dodAmt - loanAmt - amtDisb;
				
				return true;
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return false;
			} finally
			{
				object comObj = oRs;
				this.ReleaseComObject(ref comObj, true);
			}
		}

		/// <summary>
	  ///	Retrieves a BP's payment history status
	  /// 
	  /// Returns True on success without PayBlk flag
	  /// Returns False on invalid BP Code or Payment Block Flag being set
		/// </summary>
		/// <param name="cardCode"></param>
		/// <returns></returns>
		public bool CheckBpPayHold(string cardCode)
		{
			// True means the partner exists and has no payment block. A missing partner, a "Y"
			// flag in any case, or an error all give false. A null cardCode throws at Replace and
			// ends in false.
			SAPbobsCOM.Recordset oRs = null;
			string SQL = "";
			try
			{
				oRs = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				SQL = "SELECT OCRD.PaymBlock FROM dbo.OCRD with (nolock) WHERE OCRD.CardCode = '" + cardCode.Replace("'", "''") + "' ";
				oRs.DoQuery(SQL);
				if (oRs.EoF)
					return false;
				else if (Strings.StrComp(oRs.Fields.Item("PaymBlock").Value.ToString().ToUpper(), "Y") == 0)
					return false;
				return true;
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return false;
			} finally
			{
				object comObj = oRs;
				this.ReleaseComObject(ref comObj, true);
			}
		}

		/// <summary>
	  ///	Disables Record Navigation:
	  /// 1288: Next (Alt + Down)
	  /// 1289: Previous (Alt + Up)
	  /// 1290: First  (Alt + Left)
	  /// 1291: Last (Alt + Right)
		/// </summary>
		/// <param name="B1Form"></param>
		/// <remarks></remarks>
		public void DisableRecordNavigationMenu(SAPbouiCOM.Form B1Form)
		{
			try
			{
				// Same effect as EnableRecordNavigationMenu(form, false).
				B1Form.EnableMenu("1288", false);
				B1Form.EnableMenu("1289", false);
				B1Form.EnableMenu("1290", false);
				B1Form.EnableMenu("1291", false);
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
			}
		}

		public string GetUserDftWhs()
		{
			SAPbobsCOM.Recordset oRS = null;
			try
			{
				oRS = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				// Reads the warehouse of the defaults group assigned to the current DI user. A
				// user without a group has no joined row and gets "".
				string sSQL = "SELECT T.Warehouse FROM dbo.OUDG T with (NOLOCK) INNER JOIN OUSR T1 with (NOLOCK) ON T1.DfltsGroup = T.Code AND T1.USER_CODE = '" + SqlEscape(this._sboCompany.UserName) + "'";
				oRS.DoQuery(sSQL);
				if (oRS.EoF)
				{
					return "";
				}
				return oRS.Fields.Item("Warehouse").Value.ToString();
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return "";
			}
			finally
			{
				object comObj = oRS;
				this.ReleaseComObject(ref comObj, true);
			}
		}

		/// <summary>
	  ///	Retrieves a BP's default Price List
		/// </summary>
		/// <param name="CardCode"></param>
		/// <returns></returns>
		public int GetBPPriceList(string CardCode)
		{
			SAPbobsCOM.Recordset oRs = null;
			int iRes = 0;

			try
			{ 
				oRs = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				// Returns the partner's ListNum, or 0 when the partner is missing, the value does
				// not parse, or on an error.
				string strSQL = "SELECT ListNum FROM dbo.OCRD with (nolock) WHERE CardCode = '" + CardCode.Replace("'", "''") + "' ";
				oRs.DoQuery(strSQL);
				if (oRs.EoF)
				{
					return 0;
				}
				int.TryParse(oRs.Fields.Item("ListNum").Value.ToString(), out iRes);
				return iRes;
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return 0;
			} finally
			{
				object comObj = oRs;
				this.ReleaseComObject(ref comObj, true);
			}
		}

		public bool CheckMultBranches()
		{
			SAPbobsCOM.Recordset oRS = null;
			try
			{
				oRS = (SAPbobsCOM.Recordset)this._sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
				// isnull turns a missing flag into 'N', and only "Y", in any case, gives true.
				string sSQL = "SELECT isnull(OADM.MltpBrnchs,'N') MltpBrnchs FROM dbo.OADM with (nolock) ";
				oRS.DoQuery(sSQL);
				if (oRS.EoF)
					return false;
				if (Strings.StrComp(oRS.Fields.Item("MltpBrnchs").Value.ToString().ToUpper(), "Y") == 0)
					return true;

				return false;
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return false;
			} finally
			{
				object comObj = oRS;
				this.ReleaseComObject(ref comObj, true);
			}
		}

		public bool AddRightClickMenu(ref SAPbouiCOM.Form form, ref SAPbouiCOM.MenuCreationParams rtMenu, string menuTitle, int position)
		{
			try
			{
				// The menu ID is the form's UniqueID followed by the title: form "F1" with title
				// "Copy" gives "F1Copy". The caller's creation parameters are overwritten and can
				// be reused for the next menu, and the position is always set.
				if (!form.Menu.Exists(form.UniqueID + menuTitle))
				{
					rtMenu.Type = SAPbouiCOM.BoMenuType.mt_STRING;
					rtMenu.UniqueID = form.UniqueID + menuTitle;
					rtMenu.String = menuTitle;
					rtMenu.Position = position;
					form.Menu.AddEx(rtMenu);
				}
				return true;
			} catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return true;
			}

		}

		public bool RemoveRightClickMenu(ref SAPbouiCOM.Form form, string menuTitle)
		{
			try
			{
				// Builds the same ID as AddRightClickMenu, so the title must match exactly; a menu
				// that does not exist is simply skipped.
				if (form.Menu.Exists(form.UniqueID + menuTitle))
					form.Menu.RemoveEx(form.UniqueID + menuTitle);
				return true;
			}
			catch (Exception ex)
			{
				this.HandleException(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
				return false;
			}
		}

		#endregion
	}
}
