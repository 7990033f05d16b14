// Plain stand-in for DevExpress.XtraTreeList (DevExpress tree list), built on a Windows Forms
// TreeView: the nodes are built from a DataTable by KeyFieldName and ParentFieldName, each node
// showing its other fields; a node's GetValue reads its data row. Options are plain state.
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsView
    {
        public bool ShowIndicator { get; set; }
        public bool ShowColumns { get; set; }
        public bool ShowHorzLines { get; set; }
        public bool ShowVertLines { get; set; }
    }

    public class TreeListOptionsSelection
    {
        /// <summary>
        /// Never read in this stub, so at most one node is ever selected; in DevExpress it lets
        /// several nodes be selected at once.
        /// </summary>
        public bool MultiSelect { get; set; }
    }

    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; }
        public bool ReadOnly { get; set; }
    }

    public class TreeList : TreeView, System.ComponentModel.ISupportInitialize
    {
        private object _dataSource;

        public TreeList()
        {
            HideSelection = false;
            OptionsView = new TreeListOptionsView();
            OptionsSelection = new TreeListOptionsSelection();
            OptionsBehavior = new TreeListOptionsBehavior();
        }

        public TreeListOptionsView OptionsView { get; private set; }
        public TreeListOptionsSelection OptionsSelection { get; private set; }
        public TreeListOptionsBehavior OptionsBehavior { get; private set; }
        public string KeyFieldName { get; set; }
        public string ParentFieldName { get; set; }

        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                // Only a DataTable builds nodes here; any other source, such as a DataView or a
                // list, leaves the tree empty, while DevExpress also binds those.
                BuildNodes(value as DataTable);
            }
        }

        /// <summary>
        /// Read-only in this stub; in DevExpress FocusedNode can also be set to move the focus.
        /// </summary>
        public TreeListNode FocusedNode
        {
            get { return SelectedNode as TreeListNode; }
        }

        /// <summary>The selected node, if any (one node at most).</summary>
        public List<TreeListNode> Selection
        {
            get { return SelectedNode == null ? new List<TreeListNode>() : new List<TreeListNode> { (TreeListNode)SelectedNode }; }
        }

        public TreeListNode FindNodeByFieldValue(string fieldName, object value)
        {
            return AllNodes(Nodes).FirstOrDefault(n => Equals(n.GetValue(fieldName), value) || Equals(System.Convert.ToString(n.GetValue(fieldName)), System.Convert.ToString(value)));
        }

        public void MoveNextVisible()
        {
            if (SelectedNode != null && SelectedNode.NextVisibleNode != null) SelectedNode = SelectedNode.NextVisibleNode;
        }

        public void MovePrevVisible()
        {
            if (SelectedNode != null && SelectedNode.PrevVisibleNode != null) SelectedNode = SelectedNode.PrevVisibleNode;
        }

        private static IEnumerable<TreeListNode> AllNodes(TreeNodeCollection nodes)
        {
            foreach (TreeListNode node in nodes)
            {
                yield return node;
                foreach (var child in AllNodes(node.Nodes)) yield return child;
            }
        }

        private void BuildNodes(DataTable table)
        {
            Nodes.Clear();
            if (table == null) return;
            var shown = table.Columns.Cast<DataColumn>().Where(c => c.ColumnName != KeyFieldName && c.ColumnName != ParentFieldName).ToList();
            var byKey = new Dictionary<string, TreeListNode>();
            foreach (DataRow row in table.Rows)
            {
                var node = new TreeListNode(row) { Text = string.Join(" ", shown.Select(c => System.Convert.ToString(row[c]))) };
                byKey[System.Convert.ToString(row[KeyFieldName])] = node;
            }
            foreach (var node in byKey.Values)
            {
                TreeListNode parent;
                var parentKey = System.Convert.ToString(node.Row[ParentFieldName]);
                if (byKey.TryGetValue(parentKey, out parent) && parent != node) parent.Nodes.Add(node);
                else Nodes.Add(node);
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode : TreeNode
    {
        internal TreeListNode(DataRow row)
        {
            Row = row;
        }

        internal DataRow Row { get; private set; }

        public bool HasChildren
        {
            get { return Nodes.Count > 0; }
        }

        public bool Expanded
        {
            get { return IsExpanded; }
            set
            {
                if (value) Expand();
                else Collapse();
            }
        }

        public bool Selected
        {
            get { return TreeView != null && TreeView.SelectedNode == this; }
            // Setting false does nothing here; in DevExpress it removes the node from the
            // selection.
            set
            {
                if (value && TreeView != null) TreeView.SelectedNode = this;
            }
        }

        public object GetValue(string fieldName)
        {
            return Row.Table.Columns.Contains(fieldName) ? Row[fieldName] : null;
        }
    }
}
