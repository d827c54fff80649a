// Stand-in for the chart element types of System.Windows.Forms.DataVisualization.Charting (ChartArea,
// Axis, Legend, Series, DataPoint and their collections), whose Mono build throws and draws nothing.
// Only the members the examples use, under the names of the real API; Chart.cs draws them.
using System.Collections.ObjectModel;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>Chart types drawn: Point as markers, Line as a polyline.</summary>
    public enum SeriesChartType { Point = 0, Line = 3 }

    public enum MarkerStyle { None = 0, Circle = 2, Diamond = 3 }

    /// <summary>Base of every element; Owner is the Chart or the element holding it.</summary>
    public abstract class ChartElement
    {
        internal object Owner;
        internal Chart Chart { get { return Owner as Chart ?? (Owner as ChartElement)?.Chart; } }
        internal void Invalidate() { Chart?.InvalidateChart(); }
    }

    public abstract class ChartNamedElement : ChartElement
    {
        string m_name = "";
        public virtual string Name { get { return m_name; } set { m_name = value ?? ""; Invalidate(); } }
    }

    public class ChartElementCollection<T> : Collection<T> where T : ChartElement
    {
        internal readonly object Owner;
        internal ChartElementCollection(object owner) { Owner = owner; }

        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); item.Owner = Owner; Changed(); }
        protected override void ClearItems() { foreach (T t in this) t.Owner = null; base.ClearItems(); Changed(); }
        void Changed() { (Owner as Chart ?? (Owner as ChartElement)?.Chart)?.InvalidateChart(); }
    }

    public class ChartNamedElementCollection<T> : ChartElementCollection<T> where T : ChartNamedElement
    {
        internal ChartNamedElementCollection(object owner) : base(owner) { }

        public T FindByName(string name)
        {
            foreach (T t in this) if (t.Name == name) return t;
            return null;
        }
    }

    public class ChartAreaCollection : ChartNamedElementCollection<ChartArea> { internal ChartAreaCollection(Chart c) : base(c) { } }
    public class LegendCollection : ChartNamedElementCollection<Legend> { internal LegendCollection(Chart c) : base(c) { } }
    public class SeriesCollection : ChartNamedElementCollection<Series> { internal SeriesCollection(Chart c) : base(c) { } }

    public class DataPointCollection : ChartElementCollection<DataPoint>
    {
        internal DataPointCollection(Series s) : base(s) { }

        public int AddXY(double xValue, double yValue)
        {
            Add(new DataPoint(xValue, yValue));
            return Count - 1;
        }
    }

    /// <summary>Minimum/Maximum are NaN (automatic: from the data) until set.</summary>
    public class Axis : ChartElement
    {
        double m_min = double.NaN, m_max = double.NaN;
        public double Minimum { get { return m_min; } set { m_min = value; Invalidate(); } }
        public double Maximum { get { return m_max; } set { m_max = value; Invalidate(); } }
    }

    public class ChartArea : ChartNamedElement
    {
        public ChartArea() { AxisX = new Axis { Owner = this }; AxisY = new Axis { Owner = this }; }
        public Axis AxisX { get; }
        public Axis AxisY { get; }
    }

    public class Legend : ChartNamedElement { }

    public class Series : ChartNamedElement
    {
        SeriesChartType m_type = SeriesChartType.Line;
        string m_area = "", m_legend = "";

        public Series() { Points = new DataPointCollection(this); }
        public Series(string name) : this() { Name = name; }

        public DataPointCollection Points { get; }
        public SeriesChartType ChartType { get { return m_type; } set { m_type = value; Invalidate(); } }
        /// <summary>Name of the chart area it is drawn in (the first one when no area has that name).</summary>
        public string ChartArea { get { return m_area; } set { m_area = value ?? ""; Invalidate(); } }
        /// <summary>Name of the legend that lists it ("" = the first one).</summary>
        public string Legend { get { return m_legend; } set { m_legend = value ?? ""; Invalidate(); } }
    }

    public class DataPoint : ChartElement
    {
        public DataPoint() { YValues = new double[] { 0 }; }
        public DataPoint(double xValue, double yValue) { XValue = xValue; YValues = new double[] { yValue }; }

        public double XValue { get; set; }
        public double[] YValues { get; set; }
        public MarkerStyle MarkerStyle { get; set; }
    }
}
