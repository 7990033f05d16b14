/*
 * Creates and removes entries in the company's user permission tree through the DI API's
 * UserPermissionTree object. AddUserAuthorizations reads an XML document and creates a root entry,
 * then one entry per module under its parent, each through CreateUserAuthorization.
 * CreateUserAuthorization acts only when the logged-in user is a superuser and the ID is not
 * present yet. Each method obtains its own COM object and releases it in finally. Failures go to
 * HandleException instead of reaching the caller, who sees false or nothing.
 */
using System;
using System.Collections.Generic;
using System.Xml;

// This is the code for the CALRALOR_Security class.
//   This class creates custom user permissions
//   based on input XML.

namespace CalsaZo
{
    public class CALRALOR_Security
    {
        private CalsaZo _calsaZo;
        private SAPbobsCOM.Company _sboCompany;
        private SAPbouiCOM.Application _sboApplication;

        public CALRALOR_Security(ref CalsaZo calsaZo, ref SAPbobsCOM.Company sboCompany, ref SAPbouiCOM.Application sboApplication)
        {
            _calsaZo = calsaZo;
            _sboCompany = sboCompany;
            _sboApplication = sboApplication;
        }

        /// <summary>
        /// Controls how CreateUserAuthorization sets IsItem: Item sets it to yes, Form sets it to
        /// no, and None leaves the object's default in place.
        /// </summary>
        public enum ItemLevels
        {
            None = 0,
            Item = 1,
            Form = 2,
            // Names the 010 plug-in uses: a node that only groups others, made like the root entry
            // of AddUserAuthorizations (None), and a window's entry listing its form types, which
            // AddUserAuthorizations makes at Form level when the XML says its items are forms.
            MenuOnly = None,
            MenuWindow = Form
        }

        /// <summary>
        /// Builds one entry with the FullNone option and an optional parent, attaches the form
        /// types in ItemList, and adds it to the tree.
        /// </summary>
        public void CreateUserAuthorization(string permissionID, string permissionName, string parentPermissionID
            , ItemLevels ItemLevel, List<string> ItemList = null)
        {
            Int32 _lRetCode;
            Int32 _lAddErrCode;
            string _sAddErrMsg;

            SAPbobsCOM.UserPermissionTree _oUserPermissionTree = default(SAPbobsCOM.UserPermissionTree);

            _lAddErrCode = 0;
            _sAddErrMsg = "";

            try
            {
                // IsSuperUser returns false on any failure, so a failed lookup also skips
                // creation.
                if (!IsSuperUser(_sboCompany.UserName)) // If not Super User, return and continue
                    return;

                if (IsUserAuthorizationExists(permissionID)) // If authorization already exists, return and continue
                    return;

                _oUserPermissionTree = (SAPbobsCOM.UserPermissionTree)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserPermissionTree);

                if (_oUserPermissionTree.GetByKey(permissionID)) // In case it exists and IsUserAuthorizationExists didn't catch it.
                    _oUserPermissionTree.Remove();

                _oUserPermissionTree.PermissionID = permissionID;
                _oUserPermissionTree.Name = permissionName;
                _oUserPermissionTree.Options = SAPbobsCOM.BoUPTOptions.bou_FullNone;
                // A null or empty parent leaves ParentID unset, which is how the root entry is
                // made.
                if (!string.IsNullOrEmpty(parentPermissionID)) _oUserPermissionTree.ParentID = parentPermissionID;

                switch (ItemLevel)
                {
                    case ItemLevels.Item:
                        _oUserPermissionTree.IsItem = SAPbobsCOM.BoYesNoEnum.tYES;
                        break;
                    case ItemLevels.Form:
                        _oUserPermissionTree.IsItem = SAPbobsCOM.BoYesNoEnum.tNO;
                        break;
                }

                if (null != ItemList && ItemList.Count > 0)
                {
                    // The first form type is written to the current line, and Add opens a new line
                    // only before each later type. For three types that means two Add calls.
                    Int32 i = 1;
                    foreach (string _item in ItemList)
                    {
                        if ((i != 1)) _oUserPermissionTree.UserPermissionForms.Add();

                        _oUserPermissionTree.UserPermissionForms.FormType = _item;
                        i += 1;
                    }
                }

                // On a nonzero return, the DI API's last error is fetched and thrown as
                // "code:message", which the catch below hands to HandleException.
                _lRetCode = _oUserPermissionTree.Add();
                if ((_lRetCode != 0))
                {
                    _sboCompany.GetLastError(out _lAddErrCode, out _sAddErrMsg);
                    throw (new ApplicationException(_lAddErrCode + ":" + _sAddErrMsg));
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // This runs on every exit path, including the two early returns, where the tree
                // object was never obtained.
                object _oRelease = _oUserPermissionTree;
                _calsaZo.ReleaseComObject(ref _oRelease, true);
            }
        }

        public void RemoveUserAuthorization(string PermissionID)
        {
            SAPbobsCOM.UserPermissionTree _oUserPermissionTree = null;
            try
            {
                _oUserPermissionTree = (SAPbobsCOM.UserPermissionTree)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserPermissionTree);
                // A missing ID is not treated as an error; nothing is removed.
                if (_oUserPermissionTree.GetByKey(PermissionID))
                    _oUserPermissionTree.Remove();
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                object _oRelease = _oUserPermissionTree;
                _calsaZo.ReleaseComObject(ref _oRelease, true);
            }
        }

        /// <summary>
        /// Any exception counts as "does not exist", which lets CreateUserAuthorization go on to
        /// its own GetByKey check.
        /// </summary>
        public bool IsUserAuthorizationExists(string PermissionID)
        {
            Boolean _bResult;
            SAPbobsCOM.UserPermissionTree _oUserPermissionTree = null;

            try
            {
                _oUserPermissionTree = (SAPbobsCOM.UserPermissionTree)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserPermissionTree);
                _bResult = _oUserPermissionTree.GetByKey(PermissionID);
                return _bResult;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                return false;
            }
            finally
            {
                object _oRelease = _oUserPermissionTree;
                _calsaZo.ReleaseComObject(ref _oRelease, true);
            }

        }

        /// <summary>
        /// Expects the document element to contain Security/Root, with Name and Id on Root. Root
        /// holds a Modules/Module list whose entries carry Name, Id and ParentId, plus an optional
        /// Items element with an IsForm flag and Item children holding Id. The root entry is
        /// created first so that modules can name its Id as their parent, and modules follow in
        /// document order.
        /// </summary>
        public void AddUserAuthorizations(ref XmlDocument securityXml)
        {
            string _userId;
            string _userName;

            XmlNodeList _ItemList;
            XmlNode _ItemsNode;
            List<string> _MenuItemList = new List<string>();

            ItemLevels _ItemLevel = CALRALOR_Security.ItemLevels.None;

            try
            {
                // A missing node or attribute throws and is caught below, which ends the whole
                // run, so modules after the failing one are not created.
                XmlNode _RootNode = securityXml.DocumentElement.SelectSingleNode("Security/Root");
                _userName = _RootNode.Attributes["Name"].InnerText;
                _userId = _RootNode.Attributes["Id"].InnerText;
                CreateUserAuthorization(_userId, _userName, "", ItemLevels.None, null);

                foreach (XmlNode _ModuleNode in _RootNode.SelectNodes("Modules/Module"))
                {
                    string _moduleName = _ModuleNode.Attributes["Name"].InnerText;
                    string _moduleId = _ModuleNode.Attributes["Id"].InnerText;
                    string _parentModuleId = _ModuleNode.Attributes["ParentId"].InnerText;
                    // A fresh list for each module keeps one module's form types from carrying
                    // into the next.
                    _MenuItemList = new List<string>();

                    _ItemList = _ModuleNode.SelectNodes("Items/Item");
                    _ItemsNode = _ModuleNode.SelectSingleNode("Items");
                    // _ItemLevel is declared outside the loop, so it is reset for each module; a
                    // module without an Items node gets None.
                    _ItemLevel = CALRALOR_Security.ItemLevels.None;
                    if ((null != _ItemsNode))
                    {
                        // bool.Parse accepts only True or False, ignoring case. Any other text
                        // throws and ends the run, as with a missing attribute.
                        if (bool.Parse(_ItemsNode.Attributes["IsForm"].InnerText)) _ItemLevel = CALRALOR_Security.ItemLevels.Form; else { _ItemLevel = CALRALOR_Security.ItemLevels.Item; }
                    }
                    foreach (XmlNode _ItemNode in _ItemList)
                    {
                        _MenuItemList.Add(_ItemNode.Attributes["Id"].InnerText);
                    }

                    // A module with no Item children is created with no forms attached.
                    CreateUserAuthorization(_moduleId, _moduleName, _parentModuleId, _ItemLevel, _MenuItemList);
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Removes only the entry whose ID is the Id attribute of Security/Root.
        /// </summary>
        public void RemoveCALRALORUserAuthorizations(ref XmlDocument securityXML)
        {
            try
            {
                string _userId;
                string _userName;

                XmlNode _RootNode = securityXML.DocumentElement.SelectSingleNode("Security/Root");

                _userName = _RootNode.Attributes["Name"].InnerText;
                _userId = _RootNode.Attributes["Id"].InnerText;
                RemoveUserAuthorization(_userId);
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Reads the user's SUPERUSER flag from OUSR. Single quotes in the code are doubled so the
        /// value stays one SQL string literal, and null is treated as an empty code. No matching
        /// row, a flag other than Y in any case, or a failure all return false.
        /// </summary>
        public bool IsSuperUser(string userCode)
        {
            SAPbobsCOM.Recordset _oRecordset = null;
            string _SQL;

            try
            {
                _oRecordset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                _SQL = "SELECT SUPERUSER FROM OUSR (nolock) WHERE USER_CODE = '" + (userCode ?? "").Replace("'", "''") + "' ";
                _oRecordset.DoQuery(_SQL);

                if (_oRecordset.EoF)
                    return false;

                if (_oRecordset.Fields.Item("SUPERUSER").Value.ToString().ToUpper() == "Y")
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                return false;
            }
            finally
            {
                object _oRelease = _oRecordset;
                _calsaZo.ReleaseComObject(ref _oRelease, true);
            }

        }
    }
}
