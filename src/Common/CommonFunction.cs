/*
 * Searches a control tree depth-first by Name and returns the first match.
 */
using System.Windows.Forms;

namespace ZENLEREX.Win.Common
{
    /// <summary>
    /// 公共函数
    /// </summary>
    public class CommonFunction
    {
        /// <summary>
        /// 在控件的各级子控件中按名称查找控件
        /// </summary>
        /// <param name="cParent">上级控件</param>
        /// <param name="sName">控件名称</param>
        /// <returns>找到的控件，没有时为null</returns>
        public static Control FindControl(Control cParent, string sName)
        {
            // Each child is checked before its descendants, and its whole subtree is searched
            // before the next sibling; the result is null when nothing matches, and a null parent
            // throws.
            foreach (Control cChild in cParent.Controls)
            {
                if (cChild.Name == sName)
                    return cChild;
                Control cFound = FindControl(cChild, sName);
                if (cFound != null)
                    return cFound;
            }
            return null;
        }
    }
}
