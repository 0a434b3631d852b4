/*
 * Evaluates configured formulas against a WinForms screen and writes each result back to a control
 * or to a grid column. Execute looks up each ';'-separated code in a table of expression
 * definitions and, using that definition's ColumnId and the Row property, passes it to one of
 * three evaluators. Each evaluator rewrites the formula text: [name] placeholders become the text
 * of the named control (through FieldValue), and in grid formulas [[column]] placeholders become
 * either one row's cell values or references to typed DataTable columns. The rewritten text is
 * then evaluated as a DataColumn expression, and the computed value goes into a control's Text or
 * into grid cells.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using System.Data;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;
using C1.Win.C1Chart;

namespace ZENLEREX.Win.Frm
{
    /// <summary>
    /// 表达式执行
    /// </summary>
    public class ExpressionExecute
    {
        # region 成员变量

        /// <summary>
        /// Grid row that grid formulas target; 0 makes Execute recompute the result column for
        /// every editable row instead of a single row.
        /// </summary>
        private int _Row = 0;

        # endregion 成员变量

        # region 构造函数

        /// <summary>
        /// 表达式执行
        /// </summary>
        public ExpressionExecute()
        {
        }

        public int Row
        {
            get
            {
                return _Row;
            }
            set
            {
                this._Row = value;
            }
        }
        # endregion 构造函数
        
        # region 表达式执行

        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="cCurrentlyForm">界面</param>
        /// <param name="cCurrentlyControl">控件</param>
        /// <param name="dtExpression">表达式表</param>
        /// <param name="sExpressionCode">表达式代码</param>
        public void Execute(Control cCurrentlyForm, Control cCurrentlyControl, DataTable dtExpression, string sExpressionCode)
        {
            string sControlName = cCurrentlyControl.Name;
            string[] arExpressionCode = sExpressionCode.Split(new char[]{';'});
            int iCodeL = arExpressionCode.Length;

            // Only the first matching definition row of each code is used, and a code with no
            // match is skipped.
            for (int i = 0; i < iCodeL; i++)
            {
                DataRow[] drs = dtExpression.Select("Code='" + arExpressionCode[i] + "'");
                if (drs != null && drs.Length != 0)
                {
                    string sColumnId = drs[0]["ColumnId"].ToString().Trim();
                    string sResultObj = drs[0]["ItemID"].ToString();
                    // An empty ColumnId sends the result to a plain control's Text; otherwise
                    // ItemID names a GridInput and ColumnId names the column that receives the
                    // result.
                    if (sColumnId == "")
                    {
                        Decompose(cCurrentlyForm, sResultObj, drs[0]["Expression"].ToString());
                    }
                    else
                    {
                        // Row 0 recomputes the whole grid column, and any other value evaluates
                        // only that row.
                        if (Row == 0)
                        {
                            GridDecompose(cCurrentlyForm, sResultObj, drs[0]["Expression"].ToString(), sColumnId);
                        }
                        else
                        {
                            GridRowDecompose(cCurrentlyForm, sResultObj, drs[0]["Expression"].ToString(), sColumnId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 分解表达式
        /// </summary>
        /// <param name="cCurrentlyForm">界面</param>
        /// <param name="sResultObj">返回值对象</param>
        /// <param name="sExpression">表达式</param>
        public void Decompose(Control cCurrentlyForm, string sResultObj, string sExpression)
        {
            int pos;
            while (true)
            {
                // Placeholders are resolved from the end of the string backwards by pairing the
                // last '[' with the last ']', so a name is expected to contain no brackets.
                // Replace removes every copy of the same placeholder at once. Example:
                // "[txtA]*[txtB]" with texts 3 and 4 becomes "[txtA]*4", then "3*4".
                pos = sExpression.LastIndexOf("[");
                if (pos == -1)
                {
                    break;
                }
                int pos_1 = sExpression.LastIndexOf("]");
                if (pos_1 == -1)
                {
                    break;
                }
                string controlN = sExpression.Substring(pos + 1, pos_1 - pos - 1);
                string sNewValue = string.Empty;
                Control cFindControl = CommonFunction.FindControl(cCurrentlyForm, controlN);
                // A name that matches no control is replaced by an empty string.
                if (cFindControl != null)
                    sNewValue = FieldValue(cFindControl, sExpression, pos);
                sExpression = sExpression.Replace("[" + controlN + "]", sNewValue);
            }
            // A one-row table with a computed column evaluates the rewritten text. The untyped
            // column defaults to string, so "3*4" is read back as "12".
            DataTable dt = new DataTable();
            DataColumn dc = new DataColumn("Value");
            dc.Expression = sExpression;
            dt.Columns.Add(dc);
            DataRow dr = dt.NewRow();
            dt.Rows.Add(dr);

            // If the result control is not found, the computed value is discarded.
            Control cRExpression = CommonFunction.FindControl(cCurrentlyForm, sResultObj);
            if (cRExpression != null)
                cRExpression.Text = dt.Rows[0]["Value"].ToString();
        }

        /// <summary>
        /// 分解GridInput指定行表达式
        /// </summary>
        /// <param name="cCurrentlyForm">界面</param>
        /// <param name="sResultObj">返回值对象</param>
        /// <param name="sExpression">表达式</param>
        /// <param name="sResultColumnId">显示值对象列ID</param>
        public void GridRowDecompose(Control cCurrentlyForm, string sResultObj, string sExpression, string sResultColumnId)
        {
            // The result object must be a GridInput. The double-bracket pass has to run before the
            // single-bracket pass, because the latter, given "[[Qty]]", would pair the second '['
            // with the last ']' and take "Qty]" as a control name.
            GridInput gi = (GridInput)CommonFunction.FindControl(cCurrentlyForm, sResultObj);
            if (gi != null)
            {
                int pos;
                while (true)
                {
                    pos = sExpression.LastIndexOf("[[");
                    if (pos == -1)
                    {
                        break;
                    }
                    int pos_1 = sExpression.LastIndexOf("]]");
                    if (pos_1 == -1)
                    {
                        break;
                    }
                    string colN = sExpression.Substring(pos + 2, pos_1 - pos - 2);
                    string sNewValue = string.Empty;

                    // Each cell of Row becomes a literal in the formula according to its column's
                    // data type; a type not listed here leaves an empty string.
                    switch (gi.Colmns[colN].DataType)
                    {
                        // Text and dates are quoted so the expression treats them as literals, with
                        // each quote doubled. An empty cell becomes ''.
                        case ColumnDataType.String:
                        case ColumnDataType.DateTime:
                            if (gi[Row, colN] == null)
                                sNewValue = "''";
                            else
                                sNewValue = "'" + gi[Row, colN].ToString().Replace("'", "''") + "'";
                            break;

                        case ColumnDataType.Int:
                        case ColumnDataType.Decimal:
                        case ColumnDataType.DecimalNoNegative:
                        case ColumnDataType.VirtualDecimal:
                        case ColumnDataType.VirtualInt:
                            // Numbers are rewritten with the invariant culture so the decimal
                            // separator is always '.', e.g. 3 becomes "3.00" and 1234.5 becomes
                            // "1234.50". Because the integer part uses '#', 0.5 gives ".50".
                            if (gi[Row, colN] == null)
                                sNewValue = "0";
                            else
                                sNewValue = decimal.Parse(gi[Row, colN].ToString()).ToString("#.00##########################", System.Globalization.CultureInfo.InvariantCulture);
                            break;

                        case ColumnDataType.Bool:
                            if (gi[Row, colN] == null)
                                sNewValue = "false";
                            else
                                sNewValue = gi[Row, colN].ToString();
                            break;

                    }
                    // Replace substitutes every copy of the placeholder, so each column is read
                    // once however often it appears.
                    sExpression = sExpression.Replace("[[" + colN + "]]", sNewValue);
                }
                //解析表达式
                while (true)
                {
                    pos = sExpression.LastIndexOf("[");
                    if (pos == -1)
                    {
                        break;
                    }
                    int pos_1 = sExpression.LastIndexOf("]");
                    if (pos_1 == -1)
                    {
                        break;
                    }
                    string sControlN = sExpression.Substring(pos + 1, pos_1 - pos - 1);
                    string sNewValue = string.Empty;
                    Control cFindControl = CommonFunction.FindControl(cCurrentlyForm, sControlN);
                    if (cFindControl != null)
                        sNewValue = FieldValue(cFindControl, sExpression, pos);
                    sExpression = sExpression.Replace("[" + sControlN + "]", sNewValue);
                }

                DataTable dt = new DataTable();
                // The result is typed as string, so the grid cell receives the formula result as
                // text.
                DataColumn dc = new DataColumn("Value", typeof(string));
                dc.Expression = sExpression;
                dt.Columns.Add(dc);
                DataRow dr = dt.NewRow();
                dt.Rows.Add(dr);

                // An empty result clears the cell to null instead of storing an empty string.
                if (dt.Rows[0]["Value"].ToString() == "")
                    gi[Row, sResultColumnId] = null;
                else
                    gi[Row, sResultColumnId] = dt.Rows[0]["Value"];
                
            }
        }
        
        /// <summary>
        /// 分解GridInput的表达式
        /// </summary>
        /// <param name="cCurrentlyForm">界面</param>
        /// <param name="sResultObj">返回值对象</param>
        /// <param name="sExpression">表达式</param>
        /// <param name="sResultColumnId">显示值对象列ID</param>
        public void GridDecompose(Control cCurrentlyForm, string sResultObj, string sExpression, string sResultColumnId)
        {
            // Evaluates the whole column. Each [[column]] placeholder is renamed to its bare
            // column name, and a DataTable column of matching type is created, so the formula
            // becomes a column expression that is evaluated once per grid row.
            GridInput gi = (GridInput)CommonFunction.FindControl(cCurrentlyForm, sResultObj);
            if (gi != null)
            {
                DataTable dt = new DataTable();
                int pos;
                while (true)
                {
                    pos = sExpression.LastIndexOf("[[");
                    if (pos == -1)
                    {
                        break;
                    }
                    int pos_1 = sExpression.LastIndexOf("]]");
                    if (pos_1 == -1)
                    {
                        break;
                    }
                    string colN = sExpression.Substring(pos + 2, pos_1 - pos - 2);
                    // The bare name now refers to the DataTable column of the same name that the
                    // switch below creates. Because Replace strips every copy, each column is
                    // added only once.
                    sExpression = sExpression.Replace("[[" + colN + "]]", colN);
                    // Only the listed data types get a column. Dates are typed as DateTime here,
                    // whereas the single-row evaluator quotes them as text.
                    switch (gi.Colmns[colN].DataType)
                    {
                        case ColumnDataType.String:
                            dt.Columns.Add(colN, typeof(string));
                            break;

                        case ColumnDataType.Int:
                            dt.Columns.Add(colN, typeof(int));
                            break;

                        case ColumnDataType.DateTime:
                            dt.Columns.Add(colN, typeof(DateTime));
                            break;

                        case ColumnDataType.Decimal:
                        case ColumnDataType.DecimalNoNegative:
                        case ColumnDataType.VirtualDecimal:
                        case ColumnDataType.VirtualInt:
                            dt.Columns.Add(colN, typeof(decimal));
                            break;

                        case ColumnDataType.Bool:
                            dt.Columns.Add(colN, typeof(bool));
                            break;
                    }
                }
                //解析表达式
                while (true)
                {
                    pos = sExpression.LastIndexOf("[");
                    if (pos == -1)
                    {
                        break;
                    }
                    int pos_1 = sExpression.LastIndexOf("]");
                    if (pos_1 == -1)
                    {
                        break;
                    }
                    string sControlN = sExpression.Substring(pos + 1, pos_1 - pos - 1);
                    string sNewValue = string.Empty;
                    Control cFindControl = CommonFunction.FindControl(cCurrentlyForm, sControlN);
                    if (cFindControl != null)
                        sNewValue = FieldValue(cFindControl, sExpression, pos);
                    sExpression = sExpression.Replace("[" + sControlN + "]", sNewValue);
                }

                // The computed column is added last, after all source columns, so it sits at index
                // colCount - 1 and the copy loop below stops just before it.
                DataColumn dc = new DataColumn(sResultColumnId);
                dc.Expression = sExpression;
                dt.Columns.Add(dc);
                int colCount = dt.Columns.Count;
                int rCount = gi.Rows.Count;
                int rFixed = gi.Rows.Fixed;
                // Rows are processed from the first non-fixed row and stop at the first row whose
                // AllowEditing is not true; any rows after it are left unchanged, even editable
                // ones.
                for (int j = rFixed; j < rCount; j++)
                {
                    if (gi.Rows[j].AllowEditing==true)
                    {
                        DataRow dnrow = dt.NewRow();
                        for (int i = 0; i < colCount - 1; i++)
                        {
                            string colName = dt.Columns[i].ColumnName;
                            // A null grid cell leaves the DataRow field as DBNull rather than a
                            // zero or an empty value.
                            if (gi[j, colName] != null)
                                dnrow[colName] = gi[j, colName];
                        }
                        dt.Rows.Add(dnrow);
                        // The computed value is read once the row belongs to the table, then
                        // copied into the grid's result column.
                        gi[j, sResultColumnId] = dnrow[sResultColumnId];
                    }
                    else
                    {
                        break;
                    }
                }
                // SumOperation runs once, after every processed row holds its new value.
                gi.SumOperation();
            }
        }

        /// <summary>
        /// 表单字段的值：引号外的空字段按0计，使表达式仍可计算
        /// </summary>
        /// <param name="cField">字段控件</param>
        /// <param name="sExpression">表达式</param>
        /// <param name="pos">字段在表达式中的位置</param>
        private static string FieldValue(Control cField, string sExpression, int pos)
        {
            // An even number of quotes before pos leaves the field outside any text literal.
            if (cField.Text.Trim() == "" && sExpression.Substring(0, pos).Split('\'').Length % 2 == 1)
                return "0";
            // Non-blank text, and blank text inside a literal, are inserted as they are. Example:
            // in "'x'+[f]" the two quotes before the field split the prefix into three parts, so a
            // blank f becomes 0; in "'[f]'" one quote gives two parts, so the blank text stays
            // inside the literal.
            return cField.Text;
        }

        #endregion 表达式执行
    }
}
