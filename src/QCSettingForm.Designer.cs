using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using Torvoza.Controls;
using Torvoza.Core;
using Torvoza.Eip;
using Torvoza.Common;
using Torvoza.Fgs.Agent;

namespace Torvoza.Wms
{
    public class QCSettingForm : FormBill
    {
        ToolbarManager _BarManager = null;
        private DevGridControl dvQCSetting;
        private DevGridView gvQCSetting;

        private System.ComponentModel.IContainer components = null;
        public QCSettingForm()
        {
            InitializeComponent();
        }

        private void ToolbarSetting()
        {
            _BarManager = new ToolbarManager(barNavigation, imageList1, barStatus);
            AccessRightManager.SetAccessRight(_BarManager, "WMS_QCSetting");
            _BarManager.InitToolbar(new ToolbarItems[]{ToolbarItems.Modify, ToolbarItems.Save,ToolbarItems.Cancel,ToolbarItems.Exit},
                new ToolbarItems[]{ToolbarItems.Save,ToolbarItems.Exit});
            //给每个工具设置事件处理函数
            _BarManager.GetBarItem(ToolbarItems.Save).ItemClick += new ItemClickEventHandler(ToolbarSave_Click);
            _BarManager.GetBarItem(ToolbarItems.Cancel).ItemClick += new ItemClickEventHandler(ToolbarCancel_Click);
            _BarManager.GetBarItem(ToolbarItems.Exit).ItemClick += new ItemClickEventHandler(ToolbarExit_Click);
            _BarManager.GetBarItem(ToolbarItems.Modify).ItemClick += new ItemClickEventHandler(ToolbarModify_Click);
            _BarManager.GetBarItem(ToolbarItems.Modify).Caption = LanguageManager.GetLanguage("","","编辑(&E)");
            _BarManager.GetBarItem(ToolbarItems.Modify).Glyph = imageList1.Images["Modify"];
            
        }
        private void ToolbarCancel_Click(object sender, ItemClickEventArgs e)
        {
            DialogResult dlgr = XtraMessageBox.Show("数据未保存，是否撤消？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (dlgr == DialogResult.Yes)
            {
                SetControlStatus(EditStatus.SystemEdit);
                DataTable table = dvQCSetting.DataSource as DataTable;
                table.RejectChanges();
            }
        }

        private void ToolbarSave_Click(object sender, ItemClickEventArgs e)
        {
            gvQCSetting.PostEditor();
            gvQCSetting.UpdateCurrentRow();
            DataTable dataTable = dvQCSetting.DataSource as DataTable;
            DataSet dataSet = null;
            DataRow row = null;
            if (dataTable != null)
            {
                for (int i = dataTable.Rows.Count - 1; i >= 0; i--)
                {
                    row = dataTable.Rows[i];
                    if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                        continue;
                    string id = ConvertService.ConvertToString(row["QCID"]);
                    if (string.IsNullOrEmpty(id))
                        row.Delete();
                }
                if (dataSet == null)
                    dataSet = dataTable.DataSet;
                else
                    dataSet.Tables.Add(dataTable);
            }
            if (dataSet != null)
            {
                Generic.SaveDataSet(dataSet);
                XtraMessageBox.Show(LanguageManager.GetLanguage("", "SaveSucceed", "保存成功！"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            dataSet.AcceptChanges();
            CurrentEditStatus = EditStatus.SystemEdit;
            SetControlStatus(CurrentEditStatus);
        }

        private void ToolbarExit_Click(object sender, ItemClickEventArgs e)
        {
            Close();
        }

        private void ToolbarModify_Click(object sender, ItemClickEventArgs e)
        {
            SetControlStatus(EditStatus.Edit);
        }
        private void GetGridData()
        {
            DataTable table = Generic.GetTableData("QCSetting");
            dvQCSetting.DataSource = table;
            GenericCommon.RemoveDataTableKey(table);
            SetControlStatus(EditStatus.SystemEdit);
        }

        private void SetControlStatus(FormBill.EditStatus currentEditStatus)
        {
            switch (currentEditStatus)
            {
                case EditStatus.SystemEdit:
                    gvQCSetting.OptionsBehavior.Editable = false;
                    break;
                case EditStatus.Edit:
                case EditStatus.New:
                    gvQCSetting.OptionsBehavior.Editable = true;
                    break;
                default:
                    break;
            }
            _BarManager.SetBarItemStatus(currentEditStatus);
        }

        private void QCSettingForm_Load(object sender, EventArgs e)
        {
            ToolbarSetting();
            GetGridData();
        }

        private void dvQCSetting_DataSourceChanged(object sender, EventArgs e)
        {
            LanguageManager.GridViewSetCaption(gvQCSetting, "",
           new string[] { "QCID", "QCExplain", "QCType" },
           new string[] { "QC代码", "QC说明", "QC类型" });
        }

        private void gvQCSetting_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            if (gvQCSetting.FocusedColumn.FieldName == "QCID")
            {
                string id = ConvertService.ConvertToString(e.Value);
                bool exist = IsQCIDExist(id);
                if (exist)
                {
                    XtraMessageBox.Show(LanguageManager.GetLanguage("", "", "此QC代码已存在！"),
                        "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    e.Valid = false;
                    e.ErrorText = "此QC代码已存在";
                }
            }
        }
        private bool IsQCIDExist(string id)
        {
            DataTable dataTable = dvQCSetting.DataSource as DataTable;
            DataRow row = GenericCommon.GetDataRowByDataTableSelect(dataTable, "QCID = '" + (id ?? "").Replace("'", "''") + "'");
            if (row != null)
            {
                int rowIndex = dataTable.Rows.IndexOf(row);
                if (gvQCSetting.GetRowHandle(rowIndex) == gvQCSetting.FocusedRowHandle)
                    return false;
                else
                    return true;
            }
            else
            {
                return false;
            }
        }
        #region IDisposable 成员

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dvQCSetting = new Torvoza.Controls.DevGridControl();
            this.gvQCSetting = new Torvoza.Controls.DevGridView();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuContext)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dvQCSetting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvQCSetting)).BeginInit();
            this.SuspendLayout();
            // 
            // dvQCSetting
            // 
            this.dvQCSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dvQCSetting.Location = new System.Drawing.Point(0, 31);
            this.dvQCSetting.MainView = this.gvQCSetting;
            this.dvQCSetting.Name = "dvQCSetting";
            this.dvQCSetting.Size = new System.Drawing.Size(632, 327);
            this.dvQCSetting.TabIndex = 4;
            this.dvQCSetting.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvQCSetting});
            this.dvQCSetting.DataSourceChanged += new System.EventHandler(this.dvQCSetting_DataSourceChanged);
            // 
            // gvQCSetting
            // 
            this.gvQCSetting.AllowAddRow = true;
            this.gvQCSetting.AllowDeleteRow = true;
            this.gvQCSetting.AllowSetEditColumnColor = true;
            this.gvQCSetting.GridControl = this.dvQCSetting;
            this.gvQCSetting.Name = "gvQCSetting";
            this.gvQCSetting.OptionsNavigation.EnterMoveNextColumn = true;
            this.gvQCSetting.OptionsSelection.InvertSelection = true;
            this.gvQCSetting.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.gvQCSetting.OptionsView.ShowFooter = true;
            this.gvQCSetting.OptionsView.ShowGroupPanel = false;
            this.gvQCSetting.ShowDeleteMessage = true;
            this.gvQCSetting.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.gvQCSetting_ValidatingEditor);
            // 
            // QCSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(632, 385);
            this.Controls.Add(this.dvQCSetting);
            this.Name = "QCSettingForm";
            this.Text = "QC设置";
            this.Load += new System.EventHandler(this.QCSettingForm_Load);
            this.Controls.SetChildIndex(this.dvQCSetting, 0);
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuContext)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dvQCSetting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvQCSetting)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
