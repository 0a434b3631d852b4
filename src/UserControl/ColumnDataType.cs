/*
 * Lists the data types a GridInput column can hold; SumOperation totals only the five numeric
 * ones.
 */
namespace ZENLEREX.Win.UserControl
{
    /// <summary>
    /// GridInput列的数据类型
    /// </summary>
    public enum ColumnDataType
    {
        String,
        Int,
        DateTime,
        Decimal,
        DecimalNoNegative,
        VirtualDecimal,
        VirtualInt,
        Bool
    }
}
