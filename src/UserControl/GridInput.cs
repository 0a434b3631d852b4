/*
 * Extends the flex grid with a data type for each column, keyed by column name, and can fill a
 * locked last row with column totals. Columns must be added through AddColumn so that the type
 * dictionary and the grid's own column list stay in step. SumOperation walks the dictionary and
 * reads and writes cells by the same names.
 */
using System.Collections.Generic;

namespace ZENLEREX.Win.UserControl
{
    /// <summary>
    /// 录入表格：各列按名称定义数据类型；末行锁定（AllowEditing为false）时为合计行
    /// </summary>
    public class GridInput : C1.Win.C1FlexGrid.C1FlexGrid
    {
        private Dictionary<string, GridColumn> _Colmns = new Dictionary<string, GridColumn>();

        /// <summary>
        /// 列定义，按列名
        /// </summary>
        public Dictionary<string, GridColumn> Colmns
        {
            get
            {
                return _Colmns;
            }
        }

        /// <summary>
        /// 增加列定义及同名的表格列
        /// </summary>
        /// <param name="sName">列名</param>
        /// <param name="sCaption">列标题</param>
        /// <param name="eDataType">数据类型</param>
        public void AddColumn(string sName, string sCaption, ColumnDataType eDataType)
        {
            // Dictionary.Add throws ArgumentException on a duplicate name before the grid column
            // is added, so a repeated name leaves the grid unchanged.
            this._Colmns.Add(sName, new GridColumn(eDataType));
            this.Cols.Add(new C1.Win.C1FlexGrid.Column(sName, sCaption));
        }

        /// <summary>
        /// 合计：末行锁定时，其各数值列为上面数据行之和，空单元格按0计
        /// </summary>
        public void SumOperation()
        {
            int iSumRow = this.Rows.Count - 1;
            // Nothing is written when the last row is a fixed header row or is still editable; for
            // example, 5 rows with 1 fixed gives total row 4, which sums rows 1 to 3.
            if (iSumRow < this.Rows.Fixed || this.Rows[iSumRow].AllowEditing)
                return;
            foreach (KeyValuePair<string, GridColumn> kv in this._Colmns)
            {
                switch (kv.Value.DataType)
                {
                    case ColumnDataType.Int:
                    case ColumnDataType.Decimal:
                    case ColumnDataType.DecimalNoNegative:
                    case ColumnDataType.VirtualDecimal:
                    case ColumnDataType.VirtualInt:
                        decimal dSum = 0;
                        for (int j = this.Rows.Fixed; j < iSumRow; j++)
                        {
                            // Convert.ToString turns null or DBNull into an empty string, which
                            // counts as 0; any other text that decimal.Parse cannot read throws,
                            // and the current culture decides the decimal separator.
                            string sValue = System.Convert.ToString(this[j, kv.Key]);
                            if (sValue != "")
                                dSum += decimal.Parse(sValue);
                        }
                        // String, DateTime and Bool columns are left as they are in the total row.
                        this[iSumRow, kv.Key] = dSum;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// GridInput的列定义
    /// </summary>
    public class GridColumn
    {
        private ColumnDataType _DataType;

        public GridColumn(ColumnDataType eDataType)
        {
            this._DataType = eDataType;
        }

        public ColumnDataType DataType
        {
            get
            {
                return _DataType;
            }
        }
    }
}
