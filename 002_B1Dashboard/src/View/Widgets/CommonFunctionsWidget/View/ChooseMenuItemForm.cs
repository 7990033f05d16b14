/*
 * Shows a modal dialog in which the user picks one leaf entry from the SBO application's menu
 * tree. On load it reads the menus as XML, strips the wrapper tags and walks the elements
 * recursively into a dictionary keyed by UniqueID. From that dictionary it builds a flat
 * Uid/Caption/ParentUid table, which a DevExpress TreeList turns back into a hierarchy. The OK
 * button, the Enter key and a double-click all go through SelectMenuItem, which rejects nodes with
 * children and stores the choice in SelectedMenu before returning OK.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using SBO.QuariFen;
using SBO.UI;

namespace B1Dashboard.View.Widgets.CommonFunctionsWidget.View
{
    public class ChooseMenuItemForm : Form
    {
        /// <summary>
        /// Uid of the menu item to preselect; a blank value means the fixed default node is
        /// expanded instead.
        /// </summary>
        private readonly string _currentTarget;

        private System.ComponentModel.IContainer components;
        private TreeList treeList;
        private SimpleButton simpleButtonCancel;
        private SimpleButton simpleButtonOk;

        public ChooseMenuItemForm(string currentTarget)
        {
            _currentTarget = currentTarget;
            InitializeComponent();
            // The translated caption replaces the designer's English text, so it must be set after
            // InitializeComponent has created the button.
            simpleButtonCancel.Text = SBO.QuariFen.LRF.SboTranslation.Cancel;
            // For Hebrew, both properties are set, because WinForms mirrors the form's layout only
            // when RightToLeftLayout is combined with RightToLeft.
            if (Addon.CurrentRunningLanguage == SAPbouiCOM.BoLanguages.ln_Hebrew)
            {
                RightToLeft = RightToLeft.Yes;
                RightToLeftLayout = true;
            }
        }

        /// <summary>
        /// Set only when a leaf node is confirmed, so it stays null when the dialog is cancelled.
        /// </summary>
        public MenuItem SelectedMenu { get; set; }

        private void ChooseMenuItemForm_Load(object sender, EventArgs e)
        {
            Text = IXVONIX.Translation.ChooseMenuitem;
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add(Uid, typeof (string));
            dataTable.Columns.Add(Caption, typeof (string));
            dataTable.Columns.Add(ParentUid, typeof (string));
            // Replace removes every occurrence of these tags, including nested ones, so each menu
            // element's sub-menus become its direct children. A wrapper left in place would have
            // no UniqueID, would be rejected by AddEntry and would cut off its whole subtree.
            System.Xml.Linq.XElement menuXml =
                System.Xml.Linq.XDocument.Parse(
                    Connection.SboApplication.Menus.GetAsXML()
                        .Replace("<action type=\"add\">", "")
                        .Replace("<Menus>", "")
                        .Replace("</Menus>", "")
                        .Replace("</action>", ""))
                    .Root;
            // Keyed by UniqueID, so the first element with a given id wins and later duplicates
            // are dropped.
            Dictionary<string, MenuItem> fromXml = new Dictionary<string, MenuItem>();
            AddData(fromXml, menuXml?.Elements());
            foreach (var menuItem in fromXml.Values)
            {
                dataTable.Rows.Add(menuItem.Uid, menuItem.Caption, menuItem.ParentUid);
            }
            treeList.OptionsView.ShowIndicator = false;
            treeList.OptionsView.ShowColumns = false;
            treeList.OptionsView.ShowHorzLines = false;
            treeList.OptionsView.ShowVertLines = false;
            treeList.OptionsSelection.MultiSelect = false;
            treeList.OptionsBehavior.Editable = false;
            treeList.OptionsBehavior.ReadOnly = true;

            // TreeList nests each row under the row whose Uid equals its ParentUid. Rows whose
            // parent is missing from the table end up at the top level.
            treeList.KeyFieldName = Uid;
            treeList.ParentFieldName = ParentUid;
            treeList.DataSource = dataTable;

            // With no current target, the node with Uid "43520" is expanded if it exists;
            // otherwise the node matching the target is selected.
            if (string.IsNullOrWhiteSpace(_currentTarget))
            {
                TreeListNode node = treeList.FindNodeByFieldValue(Uid, "43520");
                if (node != null)
                {
                    node.Expanded = true;
                }
            }
            else
            {
                TreeListNode node = treeList.FindNodeByFieldValue(Uid, _currentTarget);
                if (node != null)
                {
                    node.Selected = true;
                }
            }
            treeList.KeyDown += TreeList_KeyDown;
        }

        /// <summary>
        /// Depth-first walk that descends into an element's children only when AddEntry accepted
        /// that element. An ignored, caption-less or duplicate item therefore hides its entire
        /// subtree.
        /// </summary>
        private void AddData(Dictionary<string, MenuItem> fromXml, IEnumerable<System.Xml.Linq.XElement> elements)
        {
            foreach (System.Xml.Linq.XElement child in elements)
            {
                if (!child.HasElements)
                {
                    AddEntry(fromXml, child);
                }
                else
                {
                    if (AddEntry(fromXml, child))
                    {
                        AddData(fromXml, child.Elements());
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when a new entry was added. Every '&amp;' is removed from the caption,
        /// so "&amp;File" is stored as "File".
        /// </summary>
        private static bool AddEntry(Dictionary<string, MenuItem> fromMenuItem, System.Xml.Linq.XElement xElement)
        {
            string uniqueId = xElement.Attribute("UniqueID")?.Value;
            // The ignore check runs before the blank check; a null id is not in the list and is
            // rejected by the blank check below.
            if (IgnoreMenuItem(uniqueId))
            {
                return false;
            }
            string caption = xElement.Attribute("String")?.Value;
            string parentUid = xElement.Attribute("FatherUID")?.Value;
            if (string.IsNullOrWhiteSpace(uniqueId) || string.IsNullOrWhiteSpace(caption))
            {
                return false;
            }
            if (fromMenuItem.ContainsKey(uniqueId))
            {
                return false;
            }
            fromMenuItem.Add(uniqueId, new MenuItem(uniqueId, caption.Replace("&", ""), parentUid));
            return true;
        }

        /// <summary>
        /// Five fixed UniqueIDs are excluded, and because AddData does not descend into rejected
        /// elements, their descendants disappear too.
        /// </summary>
        private static bool IgnoreMenuItem(string uniqueId)
        {
            if (uniqueId == "5888" || uniqueId == "5120" || uniqueId == "53248" || uniqueId == "51200" ||
                uniqueId == "47616")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Right expands a collapsed node that has children and otherwise moves to the next visible
        /// node. Left collapses an expanded node and otherwise moves back. Enter confirms the
        /// selection with warnings.
        /// </summary>
        private void TreeList_KeyDown(object sender, KeyEventArgs e)
        {
            if (treeList.FocusedNode != null)
            {
                if (e.KeyCode == Keys.Right)
                {
                    if (!treeList.FocusedNode.Expanded && treeList.FocusedNode.HasChildren)
                    {
                        treeList.FocusedNode.Expanded = true;
                    }
                    else
                    {
                        treeList.MoveNextVisible();
                    }
                }
                else if (e.KeyCode == Keys.Left)
                {
                    if (treeList.FocusedNode.Expanded)
                    {
                        treeList.FocusedNode.Expanded = false;
                    }
                    else
                    {
                        treeList.MovePrevVisible();
                    }
                }
                else if (e.KeyCode == Keys.Return)
                {
                    SelectMenuItem(true);
                }
            }
        }

        /// <summary>
        /// Only the first selected node is used, since MultiSelect is off. warnIfHasChildren is
        /// false for double-clicks, so a double-clicked parent is ignored without a message.
        /// </summary>
        private void SelectMenuItem(bool warnIfHasChildren)
        {
            if (treeList.Selection.Count == 0)
            {
                MessageBox.Show(IXVONIX.Translation.YouDidNotSelectAnything);
                return;
            }
            TreeListNode selectedNode = treeList.Selection[0];
            if (selectedNode.HasChildren)
            {
                if (warnIfHasChildren)
                {
                    MessageBox.Show(IXVONIX.Translation.YouCanTSelectAHeaderMenuItem);
                }
                return;
            }

            // Values are read back from the bound row by column name; the caption is already
            // stripped of '&' by AddEntry.
            string selectedUid = selectedNode.GetValue(Uid)?.ToString();
            string caption = selectedNode.GetValue(Caption)?.ToString();
            string parentUid = selectedNode.GetValue(ParentUid)?.ToString();
            SelectedMenu = new MenuItem(selectedUid, caption, parentUid);
            // Setting DialogResult on a modal form closes it, so no Close call is needed here.
            DialogResult = DialogResult.OK;
        }

        private void simpleButtonOk_Click(object sender, EventArgs e)
        {
            SelectMenuItem(true);
        }

        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void treeList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            SelectMenuItem(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseMenuItemForm));
            treeList = new TreeList();
            simpleButtonCancel = new SimpleButton();
            simpleButtonOk = new SimpleButton();
            ((System.ComponentModel.ISupportInitialize)treeList).BeginInit();
            SuspendLayout();
            // 
            // treeList
            // 
            treeList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            treeList.Location = new Point(12, 12);
            treeList.Name = "treeList";
            treeList.Size = new Size(360, 500);
            treeList.TabIndex = 0;
            treeList.MouseDoubleClick += treeList_MouseDoubleClick;
            // 
            // simpleButtonCancel
            // 
            simpleButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            simpleButtonCancel.DialogResult = DialogResult.Cancel;
            simpleButtonCancel.Location = new Point(93, 526);
            simpleButtonCancel.Name = "simpleButtonCancel";
            simpleButtonCancel.Size = new Size(75, 23);
            simpleButtonCancel.TabIndex = 2;
            simpleButtonCancel.Text = "Cancel";
            simpleButtonCancel.Click += simpleButtonCancel_Click;
            // 
            // simpleButtonOk
            // 
            simpleButtonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            simpleButtonOk.Location = new Point(12, 526);
            simpleButtonOk.Name = "simpleButtonOk";
            simpleButtonOk.Size = new Size(75, 23);
            simpleButtonOk.TabIndex = 1;
            simpleButtonOk.Text = "OK";
            simpleButtonOk.Click += simpleButtonOk_Click;
            // 
            // ChooseMenuItemForm
            // 
            AcceptButton = simpleButtonOk;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = simpleButtonCancel;
            ClientSize = new Size(384, 561);
            Controls.Add(simpleButtonCancel);
            Controls.Add(simpleButtonOk);
            Controls.Add(treeList);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "ChooseMenuItemForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Choose menuitem";
            Load += ChooseMenuItemForm_Load;
            ((System.ComponentModel.ISupportInitialize)treeList).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// These names are shared by the DataTable columns, KeyFieldName/ParentFieldName,
        /// FindNodeByFieldValue and GetValue, so all of those uses depend on them staying
        /// identical.
        /// </summary>
        private const string Uid = "Uid";
        private const string Caption = "Caption";
        private const string ParentUid = "ParentUid";


        // ReSharper disable once MemberCanBePrivate.Global
        public class MenuItem
        {
            public string Uid { get; }
            public string Caption { get; }
            public string ParentUid { get; }

            /// <summary>
            /// Immutable holder used both while parsing the XML and as the result exposed through
            /// SelectedMenu.
            /// </summary>
            public MenuItem(string uid, string caption, string parentUid)
            {
                Uid = uid;
                Caption = caption;
                ParentUid = parentUid;
            }
        }
    }
}
