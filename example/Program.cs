/*
 * Opens a small launcher window whose three buttons show a month-by-product chart dialog, a radar
 * chart dialog over typed items, and a form that runs expression rules over text boxes and a grid.
 * The chart samples give ChartDialog title tables with Key, Name and Select columns and a data
 * table whose rows and columns line up with those titles. Titles builds the title tables from two
 * comma lists. In the rule table, the ItemID values equal the Name of the 金额 text box and of the
 * grid. The chart tests reuse SampleChart and SampleRadar, so changing their data changes the
 * values those tests expect.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZENLEREX.Win.Chart;
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.UserControl;

namespace Example
{
    /// <summary>
    /// The caller's part: sample tables handed to ChartDialog, and a form whose fields and grid
    /// ExpressionExecute fills from a rule table.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Form main = new Form { Text = "ZENLEREX.Win", ClientSize = new Size(220, 125) };
            // Each click builds a new dialog from fresh sample data, so selections changed in one
            // showing do not carry into the next.
            AddButton(main, "统计图", 10).Click += (s, e) => SampleChart().ShowDialog();
            AddButton(main, "雷达图", 45).Click += (s, e) => SampleRadar().ShowDialog();
            AddButton(main, "表达式", 80).Click += (s, e) => SampleExpressionForm().ShowDialog();
            Application.Run(main);
        }

        /// <summary>Four months by three products, April left unselected.</summary>
        public static ChartDialog SampleChart()
        {
            // The row at index 3 (四月) is then unticked, so the chart test expects only the labels
            // 1:一月 to 3:三月 when charting by column.
            DataTable rows = Titles("0,1,2,3", "一月,二月,三月,四月");
            rows.Rows[3]["Select"] = false;
            DataTable data = new DataTable();
            data.Columns.Add("P1", typeof(decimal));
            data.Columns.Add("P2", typeof(decimal));
            data.Columns.Add("P3", typeof(decimal));
            // Data rows match the RowsTitle rows by index, and the columns P1 to P3 match the
            // ColumnTitle keys; for example, row 1 (二月) holds 135, 70 and 60.
            data.Rows.Add(120, 80, 45);
            data.Rows.Add(135, 70, 60);
            data.Rows.Add(150, 95, 40);
            data.Rows.Add(110, 90, 75);
            return new ChartDialog { Text = "产品销售", RowsTitle = rows, ColumnTitle = Titles("P1,P2,P3", "产品A,产品B,产品C"), DataSource = data };
        }

        /// <summary>A radar chart of items grouped by their type.</summary>
        public static ChartDialog SampleRadar()
        {
            DataTable data = new DataTable();
            data.Columns.Add("Type");
            data.Columns.Add("Item");
            data.Columns.Add("Value", typeof(decimal));
            // Rows of the same Type are kept next to each other; the radar test expects the type
            // labels at indexes 0, 2 and 4, the first row of each group.
            data.Rows.Add("质量", "合格率", 4.5);
            data.Rows.Add("质量", "返修率", 3);
            data.Rows.Add("服务", "响应", 4);
            data.Rows.Add("服务", "满意度", 3.5);
            data.Rows.Add("成本", "单价", 2.5);
            ChartDialog dialog = new ChartDialog { Text = "综合评价", DataSource = data, ItemTypeFieldName = "Type", ItemFieldName = "Item", ValueFieldName = "Value" };
            // The radar test expects 4 to give the radar chart type, and another test expects
            // values outside 0 to 4 to be ignored.
            dialog.ChartType = 4;
            return dialog;
        }

        /// <summary>A form rule on 金额 (R1) and a grid rule on the grid's 金额 column (R2), run by 计算.</summary>
        public static Form SampleExpressionForm()
        {
            Form form = new Form { Text = "ExpressionExecute", ClientSize = new Size(440, 175) };
            AddField(form, "单价", 10).Text = "12.5";
            AddField(form, "数量", 40).Text = "4";
            // 金额 starts empty; rule R1 names it as its ItemID.
            AddField(form, "金额", 70);
            TextBox row = AddField(form, "行号", 100);
            row.Text = "0";

            // The Name gridInput must match the ItemID of rule R2.
            GridInput grid = new GridInput { Name = "gridInput", Location = new Point(160, 10), Size = new Size(275, 115) };
            grid.AddColumn("单价", "单价", ColumnDataType.Decimal);
            grid.AddColumn("数量", "数量", ColumnDataType.Int);
            grid.AddColumn("金额", "金额", ColumnDataType.Decimal);
            // With five rows, row 0 is the fixed header, rows 1 to 3 get data and row 4 is locked
            // below as the total row.
            grid.Rows.Count = 5;
            // Quantities are held as decimals here and cast to int when stored, to match the Int
            // column.
            decimal[,] cells = { { 12.5m, 4 }, { 8, 10 }, { 3.2m, 5 } };
            for (int i = 0; i < 3; i++)
            {
                // i + 1 skips the header row.
                grid[i + 1, "单价"] = cells[i, 0];
                grid[i + 1, "数量"] = (int)cells[i, 1];
            }
            // SumOperation only fills a locked last row; here it would write 单价 23.7 (12.5 + 8 +
            // 3.2) and 数量 19 (4 + 10 + 5) into row 4.
            grid.Rows[4].AllowEditing = false;
            form.Controls.Add(grid);

            DataTable rules = new DataTable();
            rules.Columns.Add("Code");
            rules.Columns.Add("ItemID");
            rules.Columns.Add("ColumnId");
            rules.Columns.Add("Expression");
            // The bracketed names match the text boxes 单价 and 数量, whose default values give 12.5 ×
            // 4 = 50.
            rules.Rows.Add("R1", "金额", "", "[单价]*[数量]");
            // R2 targets column 金额 of the control named gridInput, and its terms use doubled
            // brackets, unlike R1's.
            rules.Rows.Add("R2", "gridInput", "金额", "[[单价]]*[[数量]]");
            Button calculate = AddButton(form, "计算", 135);
            // A new ExpressionExecute is made on each click, with Row parsed from the 行号 box;
            // int.Parse throws FormatException if that box does not hold a whole number. The last
            // argument joins the Code values R1 and R2 with a semicolon.
            calculate.Click += (s, e) => new ExpressionExecute { Row = int.Parse(row.Text) }.Execute(form, calculate, rules, "R1;R2");
            return form;
        }

        /// <summary>
        /// Builds a title table in which every row starts selected, pairing keys and names by
        /// index; names must split into at least as many parts as keys, or nameList[i] throws.
        /// </summary>
        private static DataTable Titles(string keys, string names)
        {
            DataTable table = new DataTable();
            table.Columns.Add("Key");
            table.Columns.Add("Name");
            table.Columns.Add("Select", typeof(bool));
            string[] keyList = keys.Split(','), nameList = names.Split(',');
            for (int i = 0; i < keyList.Length; i++)
                table.Rows.Add(keyList[i], nameList[i], true);
            return table;
        }

        /// <summary>
        /// The TextBox's Name is the label text, so a search by name such as
        /// CommonFunction.FindControl finds it by that text; the label sits 3 pixels lower to line
        /// up with the box.
        /// </summary>
        private static TextBox AddField(Form form, string name, int y)
        {
            form.Controls.Add(new Label { Text = name, Location = new Point(10, y + 3), Size = new Size(40, 20) });
            TextBox box = new TextBox { Name = name, Location = new Point(55, y), Width = 90 };
            form.Controls.Add(box);
            return box;
        }

        /// <summary>
        /// The button's Name and Text are both the caption.
        /// </summary>
        private static Button AddButton(Form form, string text, int y)
        {
            Button button = new Button { Name = text, Text = text, Location = new Point(10, y), Size = new Size(135, 28) };
            form.Controls.Add(button);
            return button;
        }
    }
}
