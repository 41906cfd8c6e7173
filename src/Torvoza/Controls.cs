/*
 * Supplies the base bill window, its toolbar handling and an editing grid view. FormBill holds a
 * navigation bar, a status bar and the edit status, which ToolbarManager turns into enabled items
 * and a 浏览 or 编辑 label. DevGridView, while editable, keeps a blank row at the end of the bound
 * DataTable, tints cells and deletes rows on Delete.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using Torvoza.Core;

namespace Torvoza.Controls
{
    public class FormBill : Form
    {
        public enum EditStatus { SystemEdit, New, Edit }

        protected Bar barNavigation = new Bar { Dock = DockStyle.Top };
        protected Bar barStatus = new Bar { Dock = DockStyle.Bottom };
        protected ImageList imageList1 = new ImageList();
        protected PopupMenu popupMenuContext = new PopupMenu();

        public FormBill()
        {
            // The tests take the first ToolStrip as the navigation bar and the second as the
            // status bar, so keep this order.
            Controls.Add(barNavigation);
            Controls.Add(barStatus);
        }

        public EditStatus CurrentEditStatus;
    }

    public enum ToolbarItems { Modify, Save, Cancel, Exit }

    public class ToolbarManager
    {
        /// <summary>
        /// Indexed by the ToolbarItems value, so it must follow the enum order.
        /// </summary>
        static readonly string[] DefaultCaptions = { "修改(&M)", "保存(&S)", "撤消(&C)", "退出(&X)" };
        readonly Bar navigation;
        readonly ToolStripLabel statusLabel = new ToolStripLabel();
        readonly Dictionary<ToolbarItems, BarItem> barItems = new Dictionary<ToolbarItems, BarItem>();

        public ToolbarManager(Bar navigation, ImageList imageList, Bar status)
        {
            this.navigation = navigation;
            status.Items.Add(statusLabel);
        }

        // The items that AccessRightManager grants; the others stay disabled.
        public string[] GrantedItems { get; set; }

        public void InitToolbar(ToolbarItems[] items, ToolbarItems[] beginGroupItems)
        {
            foreach (ToolbarItems item in items)
            {
                if (Array.IndexOf(beginGroupItems, item) >= 0)
                    navigation.Items.Add(new ToolStripSeparator());
                barItems[item] = new BarItem { Caption = LanguageManager.GetLanguage("", item.ToString(), DefaultCaptions[(int)item]) };
                navigation.Items.Add(barItems[item]);
            }
        }

        public BarItem GetBarItem(ToolbarItems item)
        {
            return barItems[item];
        }

        /// <summary>
        /// GrantedItems must be set first, as a null array makes Array.IndexOf throw; names must
        /// match the enum names exactly.
        /// </summary>
        public void SetBarItemStatus(FormBill.EditStatus status)
        {
            bool browsing = status == FormBill.EditStatus.SystemEdit;
            // Browsing enables only Modify and Exit, and New or Edit enables Save, Cancel and
            // Exit, each only if granted. For Save in Edit, browsing is false and Save is not
            // Modify, so false == false gives true.
            foreach (KeyValuePair<ToolbarItems, BarItem> pair in barItems)
                pair.Value.Enabled = Array.IndexOf(GrantedItems, pair.Key.ToString()) >= 0
                    && (pair.Key == ToolbarItems.Exit || (pair.Key == ToolbarItems.Modify) == browsing);
            statusLabel.Text = browsing ? "浏览" : "编辑";
        }
    }

    public class DevGridControl : GridControl { }

    public class DevGridView : BaseView
    {
        public bool AllowAddRow { get; set; }
        public bool AllowDeleteRow { get; set; }
        public bool AllowSetEditColumnColor { get; set; }
        public bool ShowDeleteMessage { get; set; }

        /// <summary>
        /// The base setter runs first, storing the grid and hooking cell validation, before the
        /// Delete and blank-row handlers are added.
        /// </summary>
        public override GridControl GridControl
        {
            get { return base.GridControl; }
            set
            {
                base.GridControl = value;
                value.KeyDown += GridControl_KeyDown;
                value.CellValueChanged += (sender, e) => AddNewRow();
            }
        }

        protected override void OnEditableChanged()
        {
            base.OnEditableChanged();
            GridControl.DefaultCellStyle.BackColor = OptionsBehavior.Editable && AllowSetEditColumnColor ? Color.LightYellow : Color.Empty;
            AddNewRow();
        }

        // While editable, a blank last row takes a new row; save and undo drop it.
        void AddNewRow()
        {
            // DataSource must be a DataTable. "Last" follows the DefaultView, so its sort applies
            // and deleted rows are skipped; a row is blank only if every field is DBNull. Example:
            // with Q01, Q02 and a blank row, typing Q03 into the blank one fills it, and
            // CellValueChanged appends another.
            DataTable table = (DataTable)GridControl.DataSource;
            DataView view = table.DefaultView;
            if (OptionsBehavior.Editable && AllowAddRow
                && (view.Count == 0 || view[view.Count - 1].Row.ItemArray.Any(value => value != DBNull.Value)))
                table.Rows.Add(table.NewRow());
        }

        void GridControl_KeyDown(object sender, KeyEventArgs e)
        {
            // When the grid is not editable the chain stops before the prompt, so Delete does
            // nothing and asks nothing.
            if (e.KeyCode == Keys.Delete && OptionsBehavior.Editable && AllowDeleteRow
                && (!ShowDeleteMessage || XtraMessageBox.Show("是否删除当前行？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
            {
                // The grid row index is also the position in the bound view; AddNewRow then
                // restores the blank row if that was the one removed.
                GridControl.BindingContext[GridControl.DataSource].RemoveAt(GridControl.CurrentRow.Index);
                AddNewRow();
            }
        }
    }
}
