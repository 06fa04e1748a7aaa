// Charting stand-in (elements): a plain replacement for the chart types of
// System.Windows.Forms.DataVisualization.Charting, whose Mono build is an empty shell
// (ChartAreas.Add throws NotImplementedException). Only the types and members the program calls:
// chart areas with axes, zoom views and cursors, series with their points, legends, titles and the
// enums used. Chart.cs lays them out and paints them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// Holds the chart model that a Chart lays out and draws: areas with two axes, series with
    /// their points, legends and titles. Each named element keeps a link back to its chart, so that
    /// edits ask the chart to repaint. Named collections give an unnamed element the first free
    /// prefix-and-number name and refuse a repeated name. Each axis keeps its whole range and pixel
    /// ends from the last layout, so value-to-pixel conversion, ticks and zoom views all read that
    /// layout state and mean nothing before it runs. Zooming pushes views onto a stack for each
    /// axis, and ZoomReset pops them. Axis labels are formatted and then passed through the chart's
    /// FormatNumber event, whose LocalizedValue is the text returned.
    /// </summary>
    public enum ChartValueType { Auto, Double, DateTime }
    public enum SeriesChartType { Line, FastLine }
    public enum ChartDashStyle { NotSet, Dash, DashDot, DashDotDot, Dot, Solid }
    public enum ChartElementType { Nothing, DataPoint, AxisLabels }
    public enum ChartImageFormat { Png, Bmp }
    public enum DateTimeIntervalType { Auto, Number }
    public enum IntervalAutoMode { FixedCount, VariableCount }
    [Flags]
    public enum ScrollBarButtonStyles { None = 0, SmallScroll = 1 }
    public enum Docking { Top, Right, Bottom, Left }
    public enum TextOrientation { Auto, Horizontal }

    /// <summary>A chart element that its collection finds by name.</summary>
    public abstract class ChartNamedElement
    {
        public string Name { get; set; } = "";
        internal Chart chart;
        internal void Invalidate() { chart?.Invalidate(); }
    }

    /// <summary>Elements by index or name; a name is given once (Add throws on a repeat).</summary>
    public class ChartNamedElementCollection<T> : Collection<T> where T : ChartNamedElement
    {
        internal Chart chart;
        private readonly string prefix;
        internal ChartNamedElementCollection(Chart chart, string prefix) { this.chart = chart; this.prefix = prefix; }

        public T this[string name]
        {
            get
            {
                T found = FindByName(name);
                if (found == null) { throw new ArgumentException("No chart element named '" + name + "'."); }
                return found;
            }
        }

        internal T FindByName(string name)
        {
            foreach (T e in this) { if (e.Name == name) { return e; } }
            return null;
        }

        protected override void InsertItem(int index, T item)
        {
            if (string.IsNullOrEmpty(item.Name))
            {
                for (int n = Count + 1; string.IsNullOrEmpty(item.Name); n++)
                {
                    if (FindByName(prefix + n) == null) { item.Name = prefix + n; }
                }
            }
            if (FindByName(item.Name) != null) { throw new ArgumentException("A chart element named '" + item.Name + "' already exists."); }
            item.chart = chart;
            base.InsertItem(index, item);
            chart.Invalidate();
        }

        protected override void RemoveItem(int index) { base.RemoveItem(index); chart.Invalidate(); }
        protected override void ClearItems() { base.ClearItems(); chart.Invalidate(); }
    }

    public class ChartAreaCollection : ChartNamedElementCollection<ChartArea>
    {
        internal ChartAreaCollection(Chart chart) : base(chart, "ChartArea") { }
        public ChartArea Add(string name) { ChartArea a = new ChartArea(name); Add(a); return a; }
    }

    public class SeriesCollection : ChartNamedElementCollection<Series>
    {
        internal SeriesCollection(Chart chart) : base(chart, "Series") { }
        public Series Add(string name) { Series s = new Series(name); Add(s); return s; }
    }

    public class LegendCollection : ChartNamedElementCollection<Legend>
    {
        internal LegendCollection(Chart chart) : base(chart, "Legend") { }
        public Legend Add(string name) { Legend l = new Legend(name); Add(l); return l; }
    }

    /// <summary>
    /// Unlike the charting library, whose TitleCollection is a named-element collection with
    /// Add(string) that repaints the chart when it changes, titles here sit in a plain list: they
    /// get no name, and adding or removing one does not invalidate the chart.
    /// </summary>
    public class TitleCollection : Collection<Title> { }

    public class ElementPosition
    {
        private float x, y, width = 100f, height = 100f;
        /// <summary>True until a coordinate is set: the chart then places the area itself.</summary>
        public bool Auto { get; set; } = true;
        public float X { get { return x; } set { x = value; Auto = false; } }
        public float Y { get { return y; } set { y = value; Auto = false; } }
        public float Width { get { return width; } set { width = value; Auto = false; } }
        public float Height { get { return height; } set { height = value; Auto = false; } }
    }

    public class ChartArea : ChartNamedElement
    {
        public ChartArea() { AxisX = new Axis(this, true); AxisY = new Axis(this, false); }
        public ChartArea(string name) : this() { Name = name; }

        public Axis AxisX { get; private set; }
        public Axis AxisY { get; private set; }
        public Color BackColor { get; set; } = Color.Empty;
        public Cursor CursorX { get; } = new Cursor();
        public Cursor CursorY { get; } = new Cursor();
        public ElementPosition Position { get; } = new ElementPosition();

        /// <summary>Where the area and its plot were last laid out, in chart pixels.</summary>
        internal Rectangle bounds, plot;

        public void RecalculateAxesScale()
        {
            chart?.LayoutChart();
            Invalidate();
        }
    }

    public class Cursor
    {
        public bool IsUserEnabled { get; set; }
        public bool IsUserSelectionEnabled { get; set; }
        public Color LineColor { get; set; } = Color.Red;
        public int LineWidth { get; set; } = 1;
        public ChartDashStyle LineDashStyle { get; set; } = ChartDashStyle.Solid;
        public double Interval { get; set; } = 1;
    }

    public class Grid
    {
        public bool Enabled { get; set; }
        public Color LineColor { get; set; } = Color.Black;
        public ChartDashStyle LineDashStyle { get; set; } = ChartDashStyle.Solid;
    }

    public class TickMark
    {
        public bool Enabled { get; set; } = true;
    }

    public class LabelStyle
    {
        public string Format { get; set; } = "";
        public Color ForeColor { get; set; } = Color.Black;
        public bool TruncatedLabels { get; set; }
    }

    public class AxisScrollBar
    {
        public ScrollBarButtonStyles ButtonStyle { get; set; } = ScrollBarButtonStyles.SmallScroll;
    }

    /// <summary>The zoom state of one axis: a stack of views, each narrower than the last.</summary>
    public class AxisScaleView
    {
        private readonly Axis axis;
        private readonly List<double[]> views = new List<double[]>();
        internal AxisScaleView(Axis axis) { this.axis = axis; }

        public bool Zoomable { get; set; } = true;
        public bool IsZoomed { get { return views.Count > 0; } }
        public double ViewMinimum { get { return IsZoomed ? views[views.Count - 1][0] : axis.rangeMin; } }
        public double ViewMaximum { get { return IsZoomed ? views[views.Count - 1][1] : axis.rangeMax; } }

        public void Zoom(double viewStart, double viewEnd)
        {
            if (viewStart == viewEnd || double.IsNaN(viewStart) || double.IsNaN(viewEnd)) { return; }
            views.Add(new[] { Math.Min(viewStart, viewEnd), Math.Max(viewStart, viewEnd) });
            axis.area.Invalidate();
        }

        public void ZoomReset() { ZoomReset(1); }

        /// <summary>Goes back numberOfViews views; 0 goes back to the whole range.</summary>
        public void ZoomReset(int numberOfViews)
        {
            int n = numberOfViews <= 0 ? views.Count : Math.Min(numberOfViews, views.Count);
            views.RemoveRange(views.Count - n, n);
            axis.area.Invalidate();
        }
    }

    public class Axis
    {
        internal readonly ChartArea area;
        internal readonly bool isX;
        internal Axis(ChartArea area, bool isX) { this.area = area; this.isX = isX; ScaleView = new AxisScaleView(this); }

        /// <summary>NaN takes the limit from the points.</summary>
        public double Minimum { get; set; } = double.NaN;
        public double Maximum { get; set; } = double.NaN;
        /// <summary>NaN or 0 lets the chart choose; on a logarithmic axis it counts powers of ten.</summary>
        public double Interval { get; set; } = double.NaN;
        public DateTimeIntervalType IntervalType { get; set; }
        public IntervalAutoMode IntervalAutoMode { get; set; }
        public bool IsLogarithmic { get; set; }
        public bool IsLabelAutoFit { get; set; } = true;
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public Color LineColor { get; set; } = Color.Black;
        public Grid MajorGrid { get; } = new Grid { Enabled = true };
        public Grid MinorGrid { get; } = new Grid();
        public TickMark MajorTickMark { get; } = new TickMark();
        public TickMark MinorTickMark { get; } = new TickMark { Enabled = false };
        public AxisScaleView ScaleView { get; private set; }
        public AxisScrollBar ScrollBar { get; } = new AxisScrollBar();
        public string Title { get; set; } = "";
        public Color TitleForeColor { get; set; } = Color.Black;

        /// <summary>Whole range and pixel ends of the view, from the last layout.</summary>
        internal double rangeMin = 0, rangeMax = 1;
        internal float pixelStart, pixelEnd;

        private double Scale(double v) { return IsLogarithmic ? Math.Log10(v) : v; }

        public double ValueToPixelPosition(double axisValue)
        {
            double lo = Scale(ScaleView.ViewMinimum), hi = Scale(ScaleView.ViewMaximum);
            return pixelStart + (Scale(axisValue) - lo) / (hi - lo) * (pixelEnd - pixelStart);
        }

        public double PixelPositionToValue(double position)
        {
            double lo = Scale(ScaleView.ViewMinimum), hi = Scale(ScaleView.ViewMaximum);
            double v = lo + (position - pixelStart) / (pixelEnd - pixelStart) * (hi - lo);
            return IsLogarithmic ? Math.Pow(10, v) : v;
        }

        /// <summary>Sets the whole range from Minimum/Maximum, or from the points' extent when NaN.</summary>
        internal void SetRange(double dataMin, double dataMax)
        {
            double lo, hi;
            if (double.IsNaN(dataMin)) { dataMin = IsLogarithmic ? 1 : 0; dataMax = IsLogarithmic ? 10 : 1; }
            if (IsLogarithmic)
            {
                lo = Math.Pow(10, Math.Floor(Math.Log10(dataMin)));
                hi = Math.Pow(10, Math.Ceiling(Math.Log10(dataMax)));
            }
            else if (isX)
            {
                lo = dataMin;
                hi = dataMax;
            }
            else
            {
                double step = NiceStep((dataMax - dataMin) / 5);
                lo = Math.Floor(dataMin / step) * step;
                hi = Math.Ceiling(dataMax / step) * step;
            }
            if (!double.IsNaN(Minimum)) { lo = Minimum; }
            if (!double.IsNaN(Maximum)) { hi = Maximum; }
            if (IsLogarithmic && lo <= 0) { lo = hi > 1 ? 1 : hi / 1000; }
            if (!(hi > lo)) { hi = IsLogarithmic ? lo * 10 : lo + 1; }
            rangeMin = lo;
            rangeMax = hi;
        }

        internal static double NiceStep(double raw)
        {
            if (!(raw > 0) || double.IsInfinity(raw)) { return 1; }
            double p = Math.Pow(10, Math.Floor(Math.Log10(raw))), f = raw / p;
            return (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * p;
        }

        /// <summary>The values that get a gridline and a label within the current view.</summary>
        internal List<double> Ticks(bool dateTime)
        {
            List<double> ticks = new List<double>();
            double lo = ScaleView.ViewMinimum, hi = ScaleView.ViewMaximum;
            bool auto = double.IsNaN(Interval) || Interval <= 0;
            if (IsLogarithmic)
            {
                double step = auto ? 1 : Interval;
                for (double e = Math.Ceiling(Math.Log10(lo) - 1e-9); e <= Math.Log10(hi) + 1e-9 && ticks.Count < 100; e += step)
                {
                    ticks.Add(Math.Pow(10, e));
                }
            }
            else if (dateTime && auto)
            {
                for (int i = 0; i <= 5; i++) { ticks.Add(lo + (hi - lo) * i / 5); }
            }
            else
            {
                double step = auto ? NiceStep((hi - lo) / 5) : Interval;
                for (double v = Math.Ceiling(lo / step - 1e-9) * step; v <= hi + step * 1e-9 && ticks.Count < 100; v += step)
                {
                    ticks.Add(v);
                }
            }
            return ticks;
        }

        /// <summary>The label text: LabelStyle.Format applied, then FormatNumber may change it.</summary>
        internal string Label(double value, ChartValueType type)
        {
            string format = LabelStyle.Format ?? "";
            string text;
            try
            {
                if (type == ChartValueType.DateTime) { text = DateTime.FromOADate(value).ToString(format == "" ? "g" : format); }
                else if (format.Contains("{")) { text = string.Format(format, value); }
                else { text = value.ToString(format == "" ? "G5" : format); }
            }
            catch (Exception) { text = value.ToString(CultureInfo.CurrentCulture); }
            FormatNumberEventArgs e = new FormatNumberEventArgs(value, format, type, text, ChartElementType.AxisLabels);
            area.chart?.RaiseFormatNumber(e);
            return e.LocalizedValue;
        }
    }

    public class DataPoint
    {
        public DataPoint() { }
        public DataPoint(double xValue, double yValue) { XValue = xValue; YValues = new[] { yValue }; }

        public double XValue { get; set; }
        public double[] YValues { get; set; } = new double[] { 0 };
        public Color Color { get; set; } = Color.Empty;
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        private readonly Series series;
        internal DataPointCollection(Series series) { this.series = series; }

        public int AddXY(double xValue, double yValue)
        {
            Add(new DataPoint(xValue, yValue));
            return Count - 1;
        }

        /// <summary>A DateTime X value is kept as an OLE Automation date.</summary>
        public int AddXY(object xValue, params object[] yValue)
        {
            if (xValue is DateTime && series.XValueType == ChartValueType.Auto) { series.XValueType = ChartValueType.DateTime; }
            double[] y = new double[yValue.Length];
            for (int i = 0; i < y.Length; i++) { y[i] = Series.ToDouble(yValue[i]); }
            Add(new DataPoint { XValue = Series.ToDouble(xValue), YValues = y });
            return Count - 1;
        }

        /// <summary>Points added with Y only are drawn by their index (1, 2, ...).</summary>
        public int AddY(double yValue)
        {
            Add(new DataPoint(0, yValue));
            return Count - 1;
        }

        protected override void InsertItem(int index, DataPoint item) { base.InsertItem(index, item); series.Invalidate(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); series.Invalidate(); }
        protected override void ClearItems() { base.ClearItems(); series.Invalidate(); }
    }

    public class Series : ChartNamedElement
    {
        private bool enabled = true;
        public Series() { Points = new DataPointCollection(this); }
        public Series(string name) : this() { Name = name; }

        public DataPointCollection Points { get; private set; }
        public string ChartArea { get; set; } = "";
        public string Legend { get; set; } = "";
        public string LegendText { get; set; } = "";
        public SeriesChartType ChartType { get; set; } = SeriesChartType.Line;
        public ChartValueType XValueType { get; set; } = ChartValueType.Auto;
        public Color Color { get; set; } = Color.Empty;
        public int BorderWidth { get; set; } = 1;
        /// <summary>A series that is not enabled is neither drawn nor listed in the legend.</summary>
        public bool Enabled { get { return enabled; } set { enabled = value; Invalidate(); } }
        public bool IsVisibleInLegend { get; set; } = true;
        /// <summary>Names of the DataSource members bound by DataBind (Y: comma separated).</summary>
        public string XValueMember { get; set; } = "";
        public string YValueMembers { get; set; } = "";

        internal static double ToDouble(object value)
        {
            if (value is DateTime) { return ((DateTime)value).ToOADate(); }
            return value == null ? double.NaN : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }
    }

    public class Legend : ChartNamedElement
    {
        public Legend() { }
        public Legend(string name) { Name = name; }

        public bool Enabled { get; set; } = true;
        public Color BackColor { get; set; } = Color.Empty;
        public Color ForeColor { get; set; } = Color.Black;
        public Color BorderColor { get; set; } = Color.Empty;
    }

    public class Title
    {
        public Title() { }
        public Title(string text) { Text = text; }

        public string Text { get; set; } = "";
        public Color BackColor { get; set; } = Color.Empty;
        public Color ForeColor { get; set; } = Color.Black;
        public Docking Docking { get; set; } = Docking.Top;
        public int DockingOffset { get; set; }
        public TextOrientation TextOrientation { get; set; }
    }

    public class HitTestResult
    {
        public ChartElementType ChartElementType { get; internal set; } = ChartElementType.Nothing;
        public object Object { get; internal set; }
        public ChartArea ChartArea { get; internal set; }
        public Series Series { get; internal set; }
        public int PointIndex { get; internal set; } = -1;
    }

    public class FormatNumberEventArgs : EventArgs
    {
        internal FormatNumberEventArgs(double value, string format, ChartValueType valueType, string localizedValue, ChartElementType elementType)
        {
            Value = value; Format = format; ValueType = valueType; LocalizedValue = localizedValue; ElementType = elementType;
        }

        public double Value { get; private set; }
        public string Format { get; private set; }
        public ChartValueType ValueType { get; private set; }
        public ChartElementType ElementType { get; private set; }
        public string LocalizedValue { get; set; }
    }
}
