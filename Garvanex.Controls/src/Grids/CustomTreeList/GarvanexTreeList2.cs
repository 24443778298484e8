using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace Garvanex.Controls.Grids.CustomTreeList
{
    /// <summary>
    /// What the tree keeps when its data is loaded again.
    /// </summary>
    [Flags]
    public enum AutoRestoreNodesState
    {
        None = 0,
        FocusedNode = 1,
        SelectedNode = 2,
        RestoreNodes = 4
    }

    /// <summary>
    /// Tree list with the usual Garvanex setup (fluent: SingleSelect().Readonly()...). The restore, hot-track and
    /// no-data settings are kept for the views that set them.
    /// </summary>
    public class GarvanexTreeList2 : TreeList
    {
        public AutoRestoreNodesState AutoRestoreNodesState { get; set; } = AutoRestoreNodesState.FocusedNode;

        /// <summary>
        /// After a reload the node of the previously focused record gets the focus again.
        /// </summary>
        public bool KeepFocusedNode { get; set; }

        public bool IsHotTrackEnabled { get; set; }

        public Color HotTrackBackColor { get; set; } = Color.Empty;

        /// <summary>
        /// Text shown on the empty tree.
        /// </summary>
        public string NoDataText { get; set; }

        public GarvanexTreeList2 MultiSelect()
        {
            OptionsSelection.MultiSelect = true;
            return this;
        }

        public GarvanexTreeList2 SingleSelect()
        {
            OptionsSelection.MultiSelect = false;
            return this;
        }

        public GarvanexTreeList2 Readonly()
        {
            OptionsBehavior.Editable = false;
            OptionsBehavior.ReadOnly = true;
            return this;
        }

        public GarvanexTreeList2 CapitalizeColumnCaptions()
        {
            var textInfo = CultureInfo.CurrentCulture.TextInfo;
            foreach (TreeListColumn column in Columns)
            {
                if (!string.IsNullOrEmpty(column.Caption))
                    column.Caption = textInfo.ToUpper(column.Caption[0]) + column.Caption.Substring(1);
            }

            return this;
        }

        /// <summary>
        /// Columns share the tree's width.
        /// </summary>
        public GarvanexTreeList2 AutoFit()
        {
            OptionsView.AutoWidth = true;
            return this;
        }

        /// <summary>
        /// Plain tree look: no indicator, no vertical lines, no column customization.
        /// </summary>
        public GarvanexTreeList2 DefaultUi()
        {
            OptionsView.ShowIndicator = false;
            OptionsView.ShowVertLines = false;
            OptionsCustomization.AllowColumnMoving = false;
            return this;
        }

    }

    public class GarvanexTreeListColumn : TreeListColumn
    {
    }
}
