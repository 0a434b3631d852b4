// Stand-in for ComponentOne's C1Chart control (C1.Win.C1Chart), which no registry serves here.
// It has only the members that ChartDialog calls and keeps what is set on them. Being a
// renderer, it draws plainly: the header, each series as a line through its points, the X value
// labels at their X values and the series labels as a legend. PrintChart stands in for the
// printer: it draws onto a page-sized bitmap, saves it as a PNG in the temp folder and writes the
// file's path to the console.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.C1Chart
{
    public enum Chart2DTypeEnum { XYPlot, Bar, Pie, Area, Radar }
    public enum BorderStyleEnum { Raised }
    public enum LinePatternEnum { Dash, Dot }
    public enum AnnotationMethodEnum { ValueLabels }
    public enum CompassEnum { Radar }

    public class C1Chart : Control, ISupportInitialize
    {
        private static readonly Color[] Palette = { Color.RoyalBlue, Color.Firebrick, Color.SeaGreen, Color.DarkOrange, Color.Purple, Color.Teal };

        public C1Chart()
        {
            ChartArea.AxisX.ValueLabels.Changed = ChartGroups.Group0.ChartData.SeriesList.Changed = Invalidate;
        }

        public object DataSource { get; set; }
        public Title Header { get; } = new Title();
        public Area ChartArea { get; } = new Area();
        public ChartGroups ChartGroups { get; } = new ChartGroups();
        public Legend Legend { get; } = new Legend();
        public bool UseAntiAlias { get; set; }

        public void BeginInit() { }
        public void EndInit() { }

        public void PrintChart()
        {
            string path = Path.Combine(Path.GetTempPath(), "chart-" + Guid.NewGuid().ToString("N") + ".png");
            using (Bitmap page = new Bitmap(1100, 850))
            {
                using (Graphics g = Graphics.FromImage(page))
                {
                    g.Clear(Color.White);
                    Draw(g, new Rectangle(40, 40, 1020, 770));
                }
                page.Save(path, ImageFormat.Png);
            }
            Console.WriteLine(path);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Draw(e.Graphics, ClientRectangle);
        }

        /// <summary>
        /// ChartType, Use3D, View3D, axis Min and Reversed, grid lines, borders and
        /// AnnotationRotation are never read here, so every chart type draws as flat lines with
        /// unrotated labels, whereas C1Chart draws bars, pies, areas and radar webs according to
        /// ChartType.
        /// </summary>
        private void Draw(Graphics g, Rectangle bounds)
        {
            g.SmoothingMode = UseAntiAlias ? SmoothingMode.AntiAlias : SmoothingMode.None;
            g.DrawString(Header.Text, Header.Style.Font ?? Font, Brushes.Black, bounds.X + 10, bounds.Y + 5);
            Rectangle plot = new Rectangle(bounds.X + 50, bounds.Y + 40, bounds.Width - 220, bounds.Height - 90);
            if (plot.Width <= 0 || plot.Height <= 0)
                return;
            using (Brush back = new SolidBrush(ChartArea.PlotArea.BackColor))
                g.FillRectangle(back, plot);
            g.DrawRectangle(Pens.Gray, plot);

            IList<ChartDataSeries> series = ChartGroups.Group0.ChartData.SeriesList;
            List<double> xs = new List<double>(), ys = new List<double> { 0 };
            foreach (ChartDataSeries s in series)
            {
                xs.AddRange(s.X);
                ys.AddRange(s.Y);
            }
            foreach (ValueLabel label in ChartArea.AxisX.ValueLabels)
                xs.Add(label.NumericValue);
            if (xs.Count == 0)
                return;
            double x0 = xs.Min(), x1 = Math.Max(xs.Max(), x0 + 1), y0 = ys.Min(), y1 = Math.Max(ys.Max(), y0 + 1);
            Func<double, double, PointF> at = (x, y) => new PointF(
                (float)(plot.Left + (x - x0) / (x1 - x0) * plot.Width),
                (float)(plot.Bottom - (y - y0) / (y1 - y0) * plot.Height));

            Font axisFont = ChartArea.AxisX.Font ?? Font;
            foreach (ValueLabel label in ChartArea.AxisX.ValueLabels)
                g.DrawString(label.Text, axisFont, Brushes.Black, at(label.NumericValue, y0).X, plot.Bottom + 4);

            for (int i = 0; i < series.Count; i++)
            {
                ChartDataSeries s = series[i];
                Color color = s.LineStyle.Color.IsEmpty ? Palette[i % Palette.Length] : s.LineStyle.Color;
                PointF[] points = new PointF[Math.Min(s.X.Count, s.Y.Count)];
                for (int p = 0; p < points.Length; p++)
                    points[p] = at(s.X[p], s.Y[p]);
                using (Pen pen = new Pen(color, 2))
                using (Brush brush = new SolidBrush(color))
                {
                    if (points.Length > 1)
                        g.DrawLines(pen, points);
                    foreach (PointF p in points)
                        g.FillEllipse(brush, p.X - 3, p.Y - 3, 6, 6);
                    if (Legend.Visible)
                    {
                        g.FillRectangle(brush, plot.Right + 15, plot.Top + 20 * i + 4, 10, 10);
                        g.DrawString(s.Label, Font, Brushes.Black, plot.Right + 30, plot.Top + 20 * i);
                    }
                }
            }
        }
    }

    /// <summary>A collection that tells its chart when it changes, so that the chart repaints.</summary>
    public class ChartCollection<T> : Collection<T>
    {
        internal Action Changed = delegate { };
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); Changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed(); }
        protected override void ClearItems() { base.ClearItems(); Changed(); }
    }

    public class Style
    {
        public Font Font { get; set; }
        public Color BackColor { get; set; }
        public Border Border { get; } = new Border();
    }

    public class Border
    {
        public BorderStyleEnum BorderStyle { get; set; }
        public Color Color { get; set; }
    }

    public class Title
    {
        public string Text { get; set; }
        public Style Style { get; } = new Style();
    }

    public class Legend
    {
        public bool Visible { get; set; }
        public Style Style { get; } = new Style();
    }

    public class Area
    {
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
        public PlotArea PlotArea { get; } = new PlotArea();
        public Style Style { get; } = new Style();
    }

    public class PlotArea
    {
        public View3D View3D { get; } = new View3D();
        public bool Boxed { get; set; }
        public Color BackColor { get; set; } = Color.White;
    }

    public class View3D
    {
        public int Depth { get; set; }
        public int Elevation { get; set; }
        public int Rotation { get; set; }
    }

    public class Axis
    {
        public double Min { get; set; }
        public GridLines GridMajor { get; } = new GridLines();
        public AnnotationMethodEnum AnnoMethod { get; set; }
        public ValueLabelsCollection ValueLabels { get; } = new ValueLabelsCollection();
        public int AnnotationRotation { get; set; }
        public Font Font { get; set; }
        public bool Reversed { get; set; }
        public int Thickness { get; set; } = 1;
        public CompassEnum Compass { get; set; }
    }

    public class GridLines
    {
        public bool AutoSpace { get; set; }
        public Color Color { get; set; }
        public LinePatternEnum Pattern { get; set; }
        public bool Visible { get; set; }
    }

    public class ValueLabel
    {
        public double NumericValue { get; set; }
        public string Text { get; set; }
    }

    public class ValueLabelsCollection : ChartCollection<ValueLabel>
    {
        public ValueLabel AddNewLabel()
        {
            ValueLabel label = new ValueLabel();
            Add(label);
            return label;
        }

        public void Add(double value, string text)
        {
            Add(new ValueLabel { NumericValue = value, Text = text });
        }
    }

    public class ChartGroups
    {
        public ChartGroup Group0 { get; } = new ChartGroup();
        /// <summary>
        /// Only index 0 exists here, so any other index throws IndexOutOfRangeException, whereas
        /// C1Chart also has Group1 at index 1.
        /// </summary>
        public ChartGroup this[int index] { get { return new[] { Group0 }[index]; } }
    }

    public class ChartGroup
    {
        public Chart2DTypeEnum ChartType { get; set; }
        public bool Use3D { get; set; }
        public ChartData ChartData { get; } = new ChartData();
    }

    public class ChartData
    {
        public ChartDataSeriesCollection SeriesList { get; } = new ChartDataSeriesCollection();
        public ChartDataSeries this[int index] { get { return SeriesList[index]; } }
    }

    public class ChartDataSeriesCollection : ChartCollection<ChartDataSeries>
    {
        public ChartDataSeries AddNewSeries()
        {
            ChartDataSeries series = new ChartDataSeries();
            Add(series);
            return series;
        }
    }

    public class ChartDataSeries
    {
        public ChartDataArray X { get; } = new ChartDataArray();
        public ChartDataArray Y { get; } = new ChartDataArray();
        public LineStyle LineStyle { get; } = new LineStyle();
        public string Label { get; set; }
    }

    /// <summary>The values of one coordinate of a series, copied in from any numeric array.</summary>
    public class ChartDataArray : List<double>
    {
        public void CopyDataIn(Array values)
        {
            Clear();
            foreach (object value in values)
                Add(Convert.ToDouble(value));
        }
    }

    public class LineStyle
    {
        public Color Color { get; set; }
    }
}
