// Stand-in for ComponentOne's C1FlexGrid control (C1.Win.C1FlexGrid), which no registry serves
// here. It has only the members that GridInput, ExpressionExecute and the example call: it keeps
// the cells of its named columns, row 0 being the fixed header row that shows the captions, and
// draws them plainly. It offers no editing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public class C1FlexGrid : Control
    {
        public RowCollection Rows { get; } = new RowCollection();
        public ColumnCollection Cols { get; } = new ColumnCollection();

        /// <summary>The cell of the row and the named column; null where it is empty.</summary>
        public object this[int row, string colName]
        {
            get
            {
                object value;
                Rows[row].Cells.TryGetValue(Cols[colName].Name, out value);
                return value;
            }
            set
            {
                Rows[row].Cells[Cols[colName].Name] = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int r = 0; r < Rows.Count; r++)
                for (int c = 0; c < Cols.Count; c++)
                {
                    Rectangle cell = new Rectangle(c * 90, r * 22, 90, 22);
                    if (r < Rows.Fixed || !Rows[r].AllowEditing)
                        e.Graphics.FillRectangle(SystemBrushes.Control, cell);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, cell);
                    object value = r < Rows.Fixed ? Cols[c].Caption : this[r, Cols[c].Name];
                    e.Graphics.DrawString(Convert.ToString(value), Font, Brushes.Black, cell.X + 3, cell.Y + 4);
                }
        }
    }

    public class Row
    {
        internal readonly Dictionary<string, object> Cells = new Dictionary<string, object>();
        public bool AllowEditing { get; set; } = true;
    }

    public class RowCollection
    {
        private readonly List<Row> _Rows = new List<Row> { new Row() };

        /// <summary>The number of fixed (header) rows at the top.</summary>
        public int Fixed { get; set; } = 1;

        public int Count
        {
            get { return _Rows.Count; }
            set
            {
                while (_Rows.Count < value)
                    _Rows.Add(new Row());
                if (value < _Rows.Count)
                    _Rows.RemoveRange(value, _Rows.Count - value);
            }
        }

        public Row this[int index] { get { return _Rows[index]; } }
    }

    public class Column
    {
        public Column(string name, string caption)
        {
            Name = name;
            Caption = caption;
        }

        public string Name { get; }
        public string Caption { get; set; }
    }

    public class ColumnCollection : KeyedCollection<string, Column>
    {
        protected override string GetKeyForItem(Column item) { return item.Name; }
    }
}
