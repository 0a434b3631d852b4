/*
 * Tests that ExpressionExecute applies rules to a sample form's text fields and its grid. Each
 * rule is a pipe-separated string that becomes one row of a Code, ItemID, ColumnId and Expression
 * table. Every test must first assign the shared static form, because Field, Grid and Run all read
 * it. The assembly attribute turns off parallel test runs, so one test cannot replace that form
 * while another is using it.
 */
using System.Data;
using System.Windows.Forms;
using Example;
using Xunit;
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.UserControl;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ExpressionExecuteTests
{
    /// <summary>
    /// Set by Calculate, Shown or the test body itself, and read by every helper below.
    /// </summary>
    static Form form;
    static GridInput Grid { get { return ChartDialogTests.Find<GridInput>(form, "gridInput"); } }
    static TextBox Field(string name) { return ChartDialogTests.Find<TextBox>(form, name); }

    static Form Shown()
    {
        Form sample = Program.SampleExpressionForm();
        sample.Show();
        return sample;
    }

    /// <summary>
    /// Builds a fresh shown sample form, puts the row number into the 行号 field and clicks 计算.
    /// </summary>
    static void Calculate(string row)
    {
        form = Shown();
        Field("行号").Text = row;
        ChartDialogTests.Find<Button>(form, "计算").PerformClick();
    }

    /// <summary>Runs the codes over the sample form with rules of its own.</summary>
    static void Run(int row, string codes, params string[] rules)
    {
        DataTable table = new DataTable();
        foreach (string column in new[] { "Code", "ItemID", "ColumnId", "Expression" })
            table.Columns.Add(column);
        // Split yields values in column order, so "R1|金额||x" leaves ItemID empty.
        foreach (string rule in rules)
            table.Rows.Add(rule.Split('|'));
        new ExpressionExecute { Row = row }.Execute(form, form, table, codes);
    }

    [Fact]
    public void Row0_FillsFormFieldEveryGridRowAndTotals()
    {
        Calculate("0");
        Assert.Equal(50m, decimal.Parse(Field("金额").Text));
        // Row 4 holds the totals: 50 + 80 + 16 = 146.
        decimal[] amounts = { 50, 80, 16, 146 };
        for (int r = 1; r <= 4; r++)
            Assert.Equal(amounts[r - 1], System.Convert.ToDecimal(Grid[r, "金额"]));
        Assert.Equal(19m, Grid[4, "数量"]);
    }

    [Fact]
    public void RowN_FillsThatRowAlone_ReadingFormFields()
    {
        Calculate("2");
        Assert.Equal(80m, System.Convert.ToDecimal(Grid[2, "金额"]));
        Assert.Null(Grid[1, "金额"]);
        Assert.Null(Grid[4, "金额"]);
        // The expression mixes [[单价]], a cell of row 3, with [数量], a form field.
        Run(3, "G", "G|gridInput|金额|[[单价]]*[数量]");
        Assert.Equal(12.8m, System.Convert.ToDecimal(Grid[3, "金额"]));
    }

    [Theory]
    [InlineData("R1;R3", "51")]
    [InlineData("R3;R1", "1")]
    public void CodesRunInTheOrderGiven(string codes, string expected)
    {
        form = Shown();
        // With R1;R3, R1 sets 金额 to 50, so 行号 becomes 51. With R3;R1, 金额 is still empty when R3
        // reads it, so it counts as 0 and gives 1.
        Run(0, codes, "R1|金额||[单价]*[数量]", "R3|行号||[金额]+1");
        Assert.Equal(expected, decimal.Parse(Field("行号").Text).ToString("0"));
    }

    [Fact]
    public void CodeWithoutRuleIsSkipped_UnknownNameReadsEmpty()
    {
        form = Shown();
        // NONE has no rule and the empty code between the semicolons is ignored. The unknown name
        // reads as empty, so the result is "x".
        Run(0, "NONE;;R5", "R5|金额||'[无此项]' + 'x'");
        Assert.Equal("x", Field("金额").Text);
        Field("数量").Text = "";
        // The cleared 数量 reads as 0, so 0*2+1 gives 1, which is appended to "x".
        Run(0, "R6", "R6|金额||'[金额]' + ([数量] * 2 + 1)");
        Assert.Equal("x1", Field("金额").Text);
    }

    [Fact]
    public void SingleRow_EmptyCellsReadAsZeroEmptyFalse_EmptyResultClearsCell()
    {
        form = new Form();
        GridInput grid = new GridInput { Name = "gridInput" };
        grid.AddColumn("名称", "名称", ColumnDataType.String);
        grid.AddColumn("数量", "数量", ColumnDataType.Int);
        grid.AddColumn("标记", "标记", ColumnDataType.Bool);
        grid.AddColumn("结果", "结果", ColumnDataType.String);
        grid.Rows.Count = 2;
        form.Controls.Add(grid);
        // A fresh row reads as false, empty and 0, giving 'n' + '' + 1 = "n1".
        Run(1, "E", "E|gridInput|结果|IIF([[标记]], 'y', 'n') + [[名称]] + ([[数量]] + 1)");
        Assert.Equal("n1", grid[1, "结果"]);
        Run(1, "C", "C|gridInput|结果|[[名称]]");
        Assert.Null(grid[1, "结果"]);
        // The apostrophe checks that a quote inside a value survives the expression.
        grid[1, "名称"] = "O'Neil";
        Run(1, "C", "C|gridInput|结果|[[名称]]");
        Assert.Equal("O'Neil", grid[1, "结果"]);
    }

    [Fact]
    public void AllRows_ScanStopsAtFirstLockedRow()
    {
        form = Shown();
        // The all-rows pass stops at the locked row 2, so rows 2 and 3 stay empty.
        Grid.Rows[2].AllowEditing = false;
        Run(0, "R2", "R2|gridInput|金额|[[单价]]*[[数量]]");
        Assert.Equal(50m, System.Convert.ToDecimal(Grid[1, "金额"]));
        Assert.Null(Grid[2, "金额"]);
        Assert.Null(Grid[3, "金额"]);
    }

    [Fact]
    public void SumOperation_TotalsNumericColumnsOnlyUnderALockedLastRow()
    {
        GridInput grid = Program.SampleExpressionForm().Controls.Find("gridInput", false)[0] as GridInput;
        grid[2, "单价"] = null;
        // Row 4 is locked, so it receives the sum of 单价 over the other rows. 金额 has no values, so
        // its total is 0.
        grid.SumOperation();
        Assert.Equal(15.7m, grid[4, "单价"]);
        Assert.Equal(0m, grid[4, "金额"]);
        grid.Rows[4].AllowEditing = true;
        grid[4, "单价"] = null;
        // Once row 4 is editable, SumOperation no longer writes to it, and the cleared cell stays
        // null.
        grid.SumOperation();
        Assert.Null(grid[4, "单价"]);
    }
}
