/*
 * Creates folder tabs on a B1Form, either one at a time or as a row of tabs with a rectangle below
 * them as the tab body. The range methods give each folder its own user data source and bind the
 * folder to it. They then join the folders into one group so they act as a set of tabs. Last, they
 * add a rectangle whose uid is the given itemUid and whose top edge overlaps the folders' bottom
 * edge by one unit. Captions pass through LanguageHandler.PrepareCaption, and the non-pane range
 * methods call the pane versions with level -1.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI.Collections;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// Class containing methods used to create a Folder
    /// </summary>
    public class FolderCollection : ItemCollection
    {
        public FolderCollection(B1Form innerB1Form)
            : base(innerB1Form)
        {
        }

        /// <summary>
        /// Adds a item with the specified attributes and BoFormItemTypes.IT_FOLDER to the forms ItemsCollection
        /// </summary>
        public B1Folder Add(string itemUid, string caption, string groupWithitemUid)
        {
            var it = CreateItem(itemUid, BoFormItemTypes.it_FOLDER);
            // Folders are set not to affect form mode, so clicking a tab does not change the
            // form's mode.
            it.AffectsFormMode = false;
            var fld = (Folder)it.Specific;
            fld.Caption = LanguageHandler.PrepareCaption(caption);
            // An empty string skips grouping and makes this folder the start of a new group. Later
            // folders pass its uid to join that group.
            if (groupWithitemUid != string.Empty)
            {
                fld.GroupWith(groupWithitemUid);
            }

            return new B1Folder(it, InnerB1Form); ;
        }

        public B1Rectangle AddRange(string itemUid, TabNames tabNames, int width, int height, int left, int top)
        {
            return AddRangeToPane(-1, itemUid, tabNames, width, height, left, top);
        }

        public B1Rectangle AddRangeEx(string itemUid, Dictionary<int, string> tabs, int width, int height, int left, int top)
        {
            return AddRangeToPaneEx(-1, itemUid, tabs, width, height, left, top);
        }

        public B1Folder AddToPane(int panelevel, string itemUid, string caption, string groupWithitemUid)
        {
            // Adds through the form's Items directly instead of CreateItem. It always calls
            // GroupWith, so an empty group uid is passed on unchanged.
            var it = InnerB1Form.InnerForm.Items.Add(itemUid, BoFormItemTypes.it_FOLDER);
            it.FromPane = panelevel;
            it.ToPane = panelevel;
            it.AffectsFormMode = false;

            var fld = (Folder)it.Specific;
            fld.Caption = LanguageHandler.PrepareCaption(caption);
            fld.GroupWith(groupWithitemUid);

            return new B1Folder(it, InnerB1Form);
        }

        /// <summary>
        /// Adds a range of items/folders with the specified attributes and BoFormItemTypes.IT_FOLDER to the forms ItemsCollection
        /// </summary>
        /// <param name="itemUid">Max length 7 characters - the number of tabs (folders) mustn't exceed 99 - this itemUid is the Uid of the rectangle - the folders will get the itemUids: 'itemUid_0', 'itemUid_1', 'itemUid_2'..</param>
        public B1Rectangle AddRangeToPane(int panelevel, string itemUid, TabNames tabNames, int width, int height, int left, int top)
        {
            if (itemUid.Length > 7)
            {
                throw new UidToLongException(itemUid, 7, this);
            }

            var uds = InnerB1Form.InnerForm.DataSources.UserDataSources;
            var items = InnerB1Form.InnerFormItems;

            Item fldFirst;
            // For three tab names and itemUid "tabs", this creates folders tabs_0 to tabs_2, bound
            // to user data sources tabs_U0 to tabs_U2, all with the same top, left and width.
            for (var i = 0; i < tabNames.Count; i++)
            {
                uds.Add(itemUid + "_U" + i, BoDataType.dt_SHORT_TEXT, 1);

                var it = items.Add(itemUid + "_" + i, BoFormItemTypes.it_FOLDER);
                it.Top = top;
                it.Left = left;
                it.Width = width;

                // -1 means no pane level, so FromPane and ToPane keep their defaults.
                if (panelevel != -1)
                {
                    it.ToPane = panelevel;
                    it.FromPane = panelevel;
                }

                it.AffectsFormMode = false;

                var fld = (Folder)it.Specific;
                fld.Caption = LanguageHandler.PrepareCaption(tabNames[i]);

                try
                {
                    fld.DataBind.SetBound(true, string.Empty, itemUid + "_U" + i);
                }
                catch (System.Exception ex)
                {
                    throw new System.Exception(string.Format("Binding to UDS with UID: {0}_U{1} failed - {2}", itemUid, i, ex.Message));
                }

                // Each folder after the first is grouped with the one created just before it,
                // which chains the whole row into one group.
                if (i != 0)
                {
                    fld.GroupWith(itemUid + "_" + Convert.ToString(i - 1));
                }

            }

            // The rectangle is added after the loop. With zero tab names the code still reaches
            // this point, the lookup of itemUid_0 below then fails, and the failure is reported as
            // a missing item.
            fldFirst = items.Add(itemUid, BoFormItemTypes.it_RECTANGLE);
            fldFirst.Width = width;
            fldFirst.Height = height;

            try
            {
                var firstFolder = items.Item(itemUid + "_0");
                var rect = items.Item(itemUid);
                rect.Left = firstFolder.Left;
                // Subtracting 1 puts the rectangle's top edge on the folders' bottom row: a folder
                // at Top 20 with Height 19 gives Top 38.
                rect.Top = firstFolder.Top + firstFolder.Height - 1;

                return new B1Rectangle(fldFirst, InnerB1Form);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(string.Format("Could not find Item with itemUid: \"{0}\" on Form: {1} ({2}) [EX: {3}]", itemUid, InnerB1Form.TypeEx, InnerB1Form.Title, ex.Message));
            }
        }

        public B1Rectangle AddRangeToPaneEx(int panelevel, string itemUid, Dictionary<int, string> tabs, int width, int height, int left, int top)
        {
            if (itemUid.Length > 6)
            {
                throw new UidToLongException(itemUid, 6, this);
            }

            Item first = null;
            // Integer division splits the width evenly and drops the remainder. For example, width
            // 300 over 4 tabs gives 75 each, placed at left, left+75, left+150 and left+225. An
            // empty dictionary throws DivideByZeroException here.
            var tabWidth = width / tabs.Count;
            var leftOffset = 0;
            var uds = InnerB1Form.InnerForm.DataSources.UserDataSources;

            foreach (var tabindex in tabs.Keys)
            {
                uds.Add(itemUid + "_U" + tabindex, BoDataType.dt_SHORT_TEXT, 10);
                var it = CreateItem(itemUid + "_" + tabindex, BoFormItemTypes.it_FOLDER);

                it.Top = top;
                it.Left = left + leftOffset;

                leftOffset += tabWidth;
                it.Width = tabWidth;

                if (panelevel != -1)
                {
                    it.ToPane = panelevel;
                    it.FromPane = panelevel;
                }

                it.AffectsFormMode = false;

                var fld = (Folder)it.Specific;
                fld.Caption = LanguageHandler.PrepareCaption(tabs[tabindex]);

                try
                {
                    fld.DataBind.SetBound(true, "", itemUid + "_U" + tabindex);
                }
                catch (System.Exception ex)
                {
                    throw new System.Exception("Binding to UDS with UID: " + itemUid + "_U" + tabindex + " failed - " + ex.Message);
                }

                if (first == null)
                {
                    first = it;
                }
                else
                {
                    // Each later folder is grouped with the first folder, not with the one before
                    // it.
                    fld.GroupWith(first.UniqueID);
                }

            }

            if (first != null)
            {
                first.Left = left;
                // The rectangle keeps the full width, so when the division leaves a remainder it
                // reaches past the last tab: width 301 over 4 tabs covers 300 with tabs.
                var rect = InnerB1Form.InnerFormItems.Add(itemUid, BoFormItemTypes.it_RECTANGLE);
                rect.Width = width;
                rect.Height = height;
                rect.Left = first.Left;
                rect.Top = first.Top + first.Height - 1;

                return new B1Rectangle(rect, InnerB1Form);
            }

            return null;
        }

        /// <summary>
        /// Gets the FormItem with the specified itemUID
        /// </summary>
        public B1Folder this[string itemUid]
        {
            get
            {
                // Each read wraps the item from GetItem in a new B1Folder.
                return new B1Folder(GetItem(itemUid), InnerB1Form);
            }
        }
    }
}
