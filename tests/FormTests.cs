/*
 * Drives QCSettingForm through its toolbar, grid and message boxes, checking what it shows and
 * what reaches the database. Helpers turn toolbar and grid state into strings, click items, type
 * into cells and press Delete. Answering closes any message box an action opens and keeps its text
 * in message.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Torvoza.Fgs.Agent;
using Torvoza.Wms;
using Xunit;

// Each test opens the form as Program does, on rows Q01 and Q02.
public class FormTests : IDisposable
{
    const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;
    QCSettingForm form;
    string message;

    public FormTests()
    {
        // Clearing every row and adding two gives each test the same table; SaveDataSet writes
        // both the deletions and the inserts.
        DataTable table = Generic.GetTableData("QCSetting");
        foreach (DataRow row in table.Select())
            row.Delete();
        table.Rows.Add("Q01", "Q01");
        table.Rows.Add("Q02", "Q02");
        Generic.SaveDataSet(table.DataSet);
        Open();
    }

    public void Dispose() => form.Dispose();

    void Open() => (form = new QCSettingForm()).Show();

    DataGridView Grid => (DataGridView)form.Controls["dvQCSetting"];

    ToolStripItem[] Items(int bar) => form.Controls.OfType<ToolStrip>().ElementAt(bar).Items.Cast<ToolStripItem>().ToArray();

    /// <summary>
    /// Each row is its first two cells joined, then sorted, so the blank row comes first as an
    /// empty entry, e.g. ",Q01Q01,Q02Q02".
    /// </summary>
    string Rows() => string.Join(",", Grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells[0].Value + "" + row.Cells[1].Value).OrderBy(row => row));

    // Toolbar items enabled (separators count), status bar, grid read-only.
    string State() => string.Concat(Items(0).Select(item => item.Enabled ? 1 : 0)) + Items(1)[0].Text + Grid.ReadOnly;

    void Click(string caption, string answer = null) => Answering(answer, Items(0).First(item => item.Text == caption).PerformClick);

    // Presses 'answer', else any button, on a message box that the action opens.
    void Answering(string answer, Action action)
    {
        message = null;
        // A modal box runs its own message loop, so the timer still ticks; ticks find the form
        // itself until a box opens, and message stays null if none does.
        var timer = new Timer { Interval = 99, Enabled = true };
        timer.Tick += (sender, e) =>
        {
            Form box = Application.OpenForms.Cast<Form>().Last();
            if (box == form) return;
            timer.Stop();
            // The text comes from the box's private msgbox_text field, so this depends on the
            // message box form having one.
            message = (string)box.GetType().GetField("msgbox_text", Hidden).GetValue(box);
            box.Controls.OfType<Button>().First(button => answer == null || button.Text == answer).PerformClick();
        };
        action();
        timer.Dispose();
    }

    void Type(int row, string column, string text, string answer = null)
    {
        Grid.CurrentCell = Grid[column, row];
        Grid.BeginEdit(true);
        Grid.EditingControl.Text = text;
        // EndEdit runs cell validation, so a refused value opens the box that Answering closes.
        Answering(answer, () => Grid.EndEdit());
    }

    /// <summary>
    /// Invoking the protected OnKeyDown by reflection raises the grid's KeyDown without a real key
    /// press.
    /// </summary>
    void PressDelete(string answer) => Answering(answer, () => typeof(Control).GetMethod("OnKeyDown", Hidden).Invoke(Grid, new object[] { new KeyEventArgs(Keys.Delete) }));

    [Fact]
    public void OpenListsTheRowsReadOnly()
    {
        Assert.Equal("Q01Q01,Q02Q02", Rows());
        Assert.Equal("QC代码 QC说明 QC类型", string.Join(" ", Grid.Columns.Cast<DataGridViewColumn>().Select(column => column.HeaderText)));
        Assert.Equal("110011浏览True", State());
    }

    [Fact]
    public void EditMakesTheGridEditable()
    {
        Click("编辑(&E)");
        Assert.Equal("011111编辑False", State());
        Assert.Equal("LightYellow", Grid.DefaultCellStyle.BackColor.Name);
    }

    [Fact]
    public void RowsAreAddedAndDeletedOnlyWhileEditing()
    {
        PressDelete("Yes");
        Assert.Equal("Q01Q01,Q02Q02", Rows());
        Click("编辑(&E)");
        PressDelete("No");
        Assert.Equal(",Q01Q01,Q02Q02", Rows());
        PressDelete("Yes");
        Assert.Equal(",Q02Q02", Rows());
    }

    [Fact]
    public void DuplicateCodeIsRefused()
    {
        Click("编辑(&E)");
        Type(0, "QCID", "Q02", "OK");
        Assert.Equal("此QC代码已存在！", message);
        Assert.True(Grid.IsCurrentCellInEditMode);
        // CancelEdit drops the refused text; retyping the row's own code Q01 must pass without a
        // message.
        Grid.CancelEdit();
        Type(0, "QCID", "Q01");
        Assert.Null(message);
    }

    [Fact]
    public void SaveWritesTheChanges()
    {
        Click("编辑(&E)");
        Type(0, "QCExplain", "first");
        Type(2, "QCID", "Q03");
        Type(3, "QCExplain", "no code");
        Grid.CurrentCell = Grid[0, 1];
        PressDelete("Yes");
        Click("保存(&S)", "OK");
        Assert.Equal("保存成功！", message);
        Assert.True(Grid.ReadOnly);
        // Reopening reloads from the database: Q02 is gone, Q03 is stored with an empty
        // explanation, and the row without a code is not.
        form.Dispose();
        Open();
        Assert.Equal("Q01first,Q03", Rows());
    }

    [Fact]
    public void UndoAsksThenRestores()
    {
        Click("编辑(&E)");
        Type(0, "QCExplain", "changed");
        Click("撤消(&C)", "No");
        Assert.Equal("数据未保存，是否撤消？", message);
        Assert.Equal(",Q01changed,Q02Q02 011111编辑False", Rows() + " " + State());
        Click("撤消(&C)", "Yes");
        Assert.Equal("Q01Q01,Q02Q02 110011浏览True", Rows() + " " + State());
    }

    [Fact]
    public void ExitClosesTheWindow()
    {
        Click("退出(&X)");
        Assert.True(form.IsDisposed);
    }

    // Rights come from the configuration that the program starts with.
    [Fact]
    public void ItemsNotGrantedStayDisabled()
    {
        var setup = AppDomain.CurrentDomain.SetupInformation;
        string config = setup.ConfigurationFile;
        // The replace removes Save and Exit from the granted list.
        File.WriteAllText(setup.ConfigurationFile = config + "2", File.ReadAllText(config).Replace("Save,Cancel,Exit", "Cancel"));
        // A new AppDomain reads the altered file, since ConfigurationManager loads settings once
        // per domain; CheckRights is static, so no FormTests instance has to cross domains.
        AppDomain.CreateDomain("rights", null, setup).DoCallBack(CheckRights);
    }

    static void CheckRights()
    {
        var tests = new FormTests();
        Assert.Equal("110010浏览True", tests.State());
        tests.Click("编辑(&E)");
        Assert.Equal("010110编辑False", tests.State());
    }
}
