/*
 * Tests ChartDialog through the sample dialogs from Program and reads the results back from its
 * child controls, found by name: the chart cChart, the toolbar tMainToolBar and the combo
 * cChartType. Each test shows the dialog non-modally before checking axis value labels as
 * position:text strings, together with series labels and values. Toolbar buttons are pressed by
 * invoking ToolBar's protected OnButtonClick through reflection. The item-dialog test starts a
 * timer before clicking, and the timer answers the ItemDialog once one is open.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1Chart;
using Example;
using Xunit;
using ZENLEREX.Win.Chart;

public class ChartDialogTests
{
    internal static T Find<T>(Control parent, string name) where T : Control
    {
        // Controls.Find with true searches all descendants; [0] throws when no control has the
        // name, and the cast throws when the control found is of another type.
        return (T)parent.Controls.Find(name, true)[0];
    }

    static C1Chart Chart(ChartDialog dialog) { return Find<C1Chart>(dialog, "cChart"); }
    static ChartDataSeriesCollection Series(ChartDialog dialog) { return Chart(dialog).ChartGroups.Group0.ChartData.SeriesList; }
    /// <summary>
    /// Each label becomes NumericValue:Text, for example 1:一月, so one string checks both its
    /// position and its text.
    /// </summary>
    static string[] Labels(ChartDialog dialog) { return Chart(dialog).ChartArea.AxisX.ValueLabels.Select(l => l.NumericValue + ":" + l.Text).ToArray(); }

    /// <summary>Raises the toolbar's ButtonClick as a click on the button with that text would.</summary>
    static void Click(ChartDialog dialog, string text)
    {
        ToolBar bar = Find<ToolBar>(dialog, "tMainToolBar");
        ToolBarButton button = bar.Buttons.Cast<ToolBarButton>().First(b => b.Text == text);
        // A toggle button's Pushed state is flipped first, as a mouse click would do, so the
        // handler sees the new state; the 3D test turns Use3D on and off this way.
        if (button.Style == ToolBarButtonStyle.ToggleButton)
            button.Pushed = !button.Pushed;
        typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bar, new object[] { new ToolBarButtonClickEventArgs(button) });
    }

    static ChartDialog Shown(ChartDialog dialog)
    {
        dialog.Show();
        return dialog;
    }

    [Fact]
    public void SeriesPerSelectedColumnOverSelectedRows_TypeFromCombo()
    {
        using (ChartDialog dialog = Shown(Program.SampleChart()))
        {
            // April is unticked, so the test expects three month labels at positions 1 to 3 and
            // one series per product; series 1 (产品B) is expected to have Y values 80, 70 and 95
            // from P2.
            Assert.Equal(new[] { "1:一月", "2:二月", "3:三月" }, Labels(dialog));
            Assert.Equal(new[] { "产品A", "产品B", "产品C" }, Series(dialog).Select(s => s.Label));
            Assert.Equal(new double[] { 1, 2, 3 }, Series(dialog)[0].X);
            Assert.Equal(new double[] { 80, 70, 95 }, Series(dialog)[1].Y);
            Assert.Equal(Chart2DTypeEnum.XYPlot, Chart(dialog).ChartGroups.Group0.ChartType);
            ComboBox type = Find<ComboBox>(dialog, "cChartType");
            foreach (Chart2DTypeEnum expected in new[] { Chart2DTypeEnum.Bar, Chart2DTypeEnum.Pie, Chart2DTypeEnum.Area })
            {
                // Each step of SelectedIndex is expected to move the group type from XYPlot
                // through Bar, Pie and Area.
                type.SelectedIndex++;
                Assert.Equal(expected, Chart(dialog).ChartGroups.Group0.ChartType);
            }
        }
    }

    [Fact]
    public void ByRow_SeriesPerSelectedRowOverSelectedColumns()
    {
        ChartDialog dialog = Program.SampleChart();
        // Set before Show, so the first build already charts by row; with 产品B unticked, the labels
        // are the remaining two products, and series 二月 holds P1 and P3, which are 135 and 60.
        dialog.StatType = false;
        dialog.ColumnTitle.Rows[1]["Select"] = false;
        using (Shown(dialog))
        {
            Assert.Equal(new[] { "1:产品A", "2:产品C" }, Labels(dialog));
            Assert.Equal(new[] { "一月", "二月", "三月" }, Series(dialog).Select(s => s.Label));
            Assert.Equal(new double[] { 135, 60 }, Series(dialog)[1].Y);
        }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ItemDialog_OkRebuildsChart_CancelChangesNothing(bool ok)
    {
        using (ChartDialog dialog = Shown(Program.SampleChart()))
        {
            // A WinForms Timer ticks through the UI thread's message loop, so its tick can reach
            // the ItemDialog while Click is still running; it polls every 50 ms and stops once the
            // dialog is found.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                ItemDialog items = Application.OpenForms.OfType<ItemDialog>().FirstOrDefault();
                if (items == null)
                    return;
                timer.Stop();
                // Ticks April back on, unticks 产品A and switches to by-row; OK should give series
                // 一月 to 四月 over 产品B and 产品C, while Cancel should leave labels, type and April's
                // Select unchanged.
                Find<CheckedListBox>(items, "cRows").SetItemChecked(3, true);
                Find<CheckedListBox>(items, "cColumns").SetItemChecked(0, false);
                Find<RadioButton>(items, "rByRow").Checked = true;
                Find<Button>(items, ok ? "bOK" : "bCancel").PerformClick();
            };
            timer.Start();
            Click(dialog, "项目");
            timer.Dispose();
            if (ok)
            {
                Assert.False(dialog.StatType);
                Assert.Equal(new[] { "1:产品B", "2:产品C" }, Labels(dialog));
                Assert.Equal(new[] { "一月", "二月", "三月", "四月" }, Series(dialog).Select(s => s.Label));
                Assert.Equal(true, dialog.RowsTitle.Rows[3]["Select"]);
            }
            else
            {
                Assert.True(dialog.StatType);
                Assert.Equal(new[] { "1:一月", "2:二月", "3:三月" }, Labels(dialog));
                Assert.Equal(false, dialog.RowsTitle.Rows[3]["Select"]);
            }
        }
    }

    [Fact]
    public void Button3DTogglesGroup0View()
    {
        using (ChartDialog dialog = Shown(Program.SampleChart()))
        {
            Click(dialog, "3D");
            Assert.True(Chart(dialog).ChartGroups.Group0.Use3D);
            Click(dialog, "3D");
            Assert.False(Chart(dialog).ChartGroups.Group0.Use3D);
        }
    }

    [Fact]
    public void PrintWritesThePng()
    {
        using (ChartDialog dialog = Shown(Program.SampleChart()))
        {
            // Console output is captured because C1Chart.PrintChart here writes the saved PNG's
            // path there; finally restores the original writer even if the click throws.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try { Click(dialog, "打印"); }
            finally { Console.SetOut(console); }
            string path = output.ToString().Trim();
            Assert.EndsWith(".png", path);
            Assert.True(new FileInfo(path).Length > 0);
            File.Delete(path);
        }
    }

    [Fact]
    public void ExitClosesTheDialog()
    {
        ChartDialog dialog = Shown(Program.SampleChart());
        Click(dialog, "退出");
        // Close on a form shown non-modally disposes it, so the test expects IsDisposed after 退出.
        Assert.True(dialog.IsDisposed);
    }

    [Fact]
    public void Radar_PointPerRow_TypeLabels_ItemNamesToggle()
    {
        using (ChartDialog dialog = Shown(Program.SampleRadar()))
        {
            Assert.Equal(Chart2DTypeEnum.Radar, Chart(dialog).ChartGroups.Group0.ChartType);
            // The test expects one radar series with a point for each data row at X 0 to 4, and a
            // type label at the first row index of each group: 0, 2 and 4.
            Assert.Equal(new double[] { 0, 1, 2, 3, 4 }, Series(dialog)[0].X);
            Assert.Equal(new double[] { 4.5, 3, 4, 3.5, 2.5 }, Series(dialog)[0].Y);
            string[] typeLabels = { "0:质量", "2:服务", "4:成本" };
            Assert.Equal(typeLabels, Labels(dialog));
            CheckBox showItems = Find<CheckBox>(dialog, "ShowItemName");
            showItems.Checked = true;
            // With ShowItemName ticked, the test expects a label for every row, five in all,
            // showing the item name and its value to four decimal places; a DBNull value shows as
            // 0.0000.
            Assert.Equal("1:返修率(3.0000)", Labels(dialog)[1]);
            Assert.Equal(5, Labels(dialog).Length);
            showItems.Checked = false;
            Assert.Equal(typeLabels, Labels(dialog));
            dialog.DataSource.Rows[1]["Value"] = System.DBNull.Value;
            showItems.Checked = true;
            Assert.Equal("1:返修率(0.0000)", Labels(dialog)[1]);
        }
    }

    [Theory]
    [InlineData(5, 0)]
    [InlineData(6, 30)]
    public void LabelsRotatePastFiveCategories_BadCellsPlotAsZero(int categories, int rotation)
    {
        ChartDialog dialog = Program.SampleChart();
        dialog.StatType = false;
        // P4 is added as a string column, and only 二月 gets the text x. ColumnTitle gains P4 up to
        // P5 or P6, but the data has no P5 or P6 column. The test expects both x and the missing
        // P5 to plot as 0, and the labels to turn 30 degrees only when there are more than five
        // categories.
        dialog.DataSource.Columns.Add("P4");
        dialog.DataSource.Rows[1]["P4"] = "x";
        for (int i = 4; i <= categories; i++)
            dialog.ColumnTitle.Rows.Add("P" + i, "产品" + i, true);
        using (Shown(dialog))
        {
            Assert.Equal(rotation, Chart(dialog).ChartArea.AxisX.AnnotationRotation);
            Assert.Equal(new double[] { 135, 70, 60, 0, 0 }, Series(dialog)[1].Y.Take(5));
        }
    }

    [Fact]
    public void ChartTypeOutsideZeroToFourIsIgnored()
    {
        ChartDialog dialog = Program.SampleChart();
        // The test expects 2 to be kept, while 5 and -1 leave the property unchanged.
        dialog.ChartType = 2;
        dialog.ChartType = 5;
        dialog.ChartType = -1;
        Assert.Equal(2, dialog.ChartType);
    }
}
