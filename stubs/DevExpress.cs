// Stand-in for the DevExpress controls, which no registry serves: the members this project calls, on WinForms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraBars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs { }

    public class Bar : ToolStrip { }

    public class BarItem : ToolStripButton
    {
        public event ItemClickEventHandler ItemClick;
        public string Caption { get { return Text; } set { Text = value; } }
        public Image Glyph { get { return Image; } set { Image = value; } }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            ItemClick?.Invoke(this, new ItemClickEventArgs());
        }
    }

    public class PopupMenu : Component, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraEditors
{
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            // The DevExpress XtraMessageBox shows its own skinned dialog; this stub shows a
            // standard WinForms MessageBox.
            return MessageBox.Show(text, caption, buttons, icon, defaultButton);
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public object Value;
        public bool Valid = true;
        public string ErrorText;
    }
}

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// Unlike the DevExpress GridControl, this is a DataGridView, with its own row adding and
    /// deleting turned off.
    /// </summary>
    public class GridControl : DataGridView
    {
        public GridControl() { AllowUserToAddRows = AllowUserToDeleteRows = false; }
        public BaseView MainView;
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowButtonModeEnum { ShowAlways }

    public class GridColumn { public string FieldName; }

    /// <summary>
    /// DevExpress has separate option classes for behavior, navigation, selection and view; this
    /// stub gives all four the same members.
    /// </summary>
    public class ViewOptions
    {
        bool editable = true;
        internal Action EditableChanged;
        public bool Editable { get { return editable; } set { editable = value; EditableChanged(); } }
        public bool EnterMoveNextColumn, InvertSelection, ShowFooter, ShowGroupPanel;
        public ShowButtonModeEnum ShowButtonMode;
    }

    // Also stands for the GridView.
    public class BaseView : Component, ISupportInitialize
    {
        GridControl gridControl;

        public BaseView() { OptionsBehavior.EditableChanged = OnEditableChanged; }

        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        public string Name;
        public ViewOptions OptionsBehavior { get; } = new ViewOptions();
        public ViewOptions OptionsNavigation { get; } = new ViewOptions();
        public ViewOptions OptionsSelection { get; } = new ViewOptions();
        public ViewOptions OptionsView { get; } = new ViewOptions();

        public virtual GridControl GridControl
        {
            get { return gridControl; }
            set
            {
                gridControl = value;
                value.CellValidating += GridControl_CellValidating;
            }
        }

        public GridColumn FocusedColumn => new GridColumn { FieldName = GridControl.CurrentCell?.OwningColumn.DataPropertyName };

        public int FocusedRowHandle => GridControl.CurrentCellAddress.Y;

        // The grid row that shows the row at this index of the bound DataTable's Rows.
        public int GetRowHandle(int dataSourceIndex)
        {
            DataRow row = ((DataTable)GridControl.DataSource).Rows[dataSourceIndex];
            return GridControl.Rows.Cast<DataGridViewRow>().First(gridRow => ((DataRowView)gridRow.DataBoundItem).Row == row).Index;
        }

        public void BeginInit() { }
        public void EndInit() { }

        public void PostEditor() { GridControl.EndEdit(); }

        public void UpdateCurrentRow() { GridControl.BindingContext[GridControl.DataSource].EndCurrentEdit(); }

        protected virtual void OnEditableChanged()
        {
            PostEditor();
            GridControl.ReadOnly = !OptionsBehavior.Editable;
        }

        void GridControl_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (!GridControl.IsCurrentCellInEditMode)
                return;
            BaseContainerValidateEditorEventArgs args = new BaseContainerValidateEditorEventArgs { Value = e.FormattedValue };
            ValidatingEditor?.Invoke(this, args);
            // ErrorText is never used here, so a refused value only keeps the cell editing; the
            // DevExpress grid shows ErrorText by default.
            e.Cancel = !args.Valid;
        }
    }
}
