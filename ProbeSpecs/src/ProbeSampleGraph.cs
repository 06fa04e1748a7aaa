/*
 * Plots probe samples on two line charts: one for the field components and total plus
 * temperatures, and one for the field voltages plus temperatures. Callers push samples through
 * AddSample, which hands each sample through GuiUtils to the update method of each chart. Those
 * methods append points, copy the checkbox states onto series visibility, trim each series to
 * MAX_SAMPLES_IN_GRAPHS and rescale the axes. The chart areas and series are built the first time
 * the control becomes visible, and _graphs_created keeps that to a single build. Layout is
 * recomputed on resize, on visibility changes, on chart checkbox changes and on parent resize. The
 * two chart objects also serve as Monitor locks around series updates and clears.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Utils;

namespace ProbeSpecs
{
    #region class ProbeSampleGraph

    /// <summary>
    ///   Draws graphs of data from a ProbeCalibData sample.
    /// </summary>
    public class ProbeSampleGraph : UserControl
    {
        #region public interface        

        /// <summary>
        /// Initializes a new instance of the ProbeSampleGraph class.
        /// </summary>
        public ProbeSampleGraph()
        {
            // InitializeComponent must run first, because the handlers subscribed below use
            // chartField, chartV and the checkboxes it creates.
            InitializeComponent();
            // The three VisibleChanged handlers run in subscription order: a layout pass, then a
            // one-time hook onto the parent's Resize, then graph creation followed by another
            // layout pass.
            VisibleChanged += OnPlaceControlsEvent;
            VisibleChanged += OnShownSubscribeToParentResizing;
            VisibleChanged += ProbeSampleGraph_VisibleChanged;
            // Layout depends on this control's Height, so each resize re-splits the space between
            // the two charts.
            Resize += ProbeSampleGraph_Resize;
        }

        /// <summary>
        /// Set the main title for the control.
        /// </summary>
        /// <param name="title">New title</param>
        public void SetTitle(string title)
        {
            // String.Compare returns 0 for equal strings, so the label is rewritten only when the
            // title changes. A null title compares as different from the initial empty string.
            if (String.Compare(title, _title) != 0)
            {
                _title = title;
                GuiUtils.SetText(labelTitle, _title);
            }
        }

        /// <summary>
        /// Add a new sample to draw.
        /// </summary>
        /// <param name="sample">Sample to add.</param>
        /// <returns>true if the sample was added successfully, false otherwise.</returns>
        public bool AddSample(ProbeCalibData sample)
        {
            bool result = false;

            // Samples are accepted only while the control is visible and its handle exists.
            // Otherwise nothing is drawn or kept, and false tells the caller the sample was
            // dropped.
            if (Visible && IsHandleCreated)
            {
                // Because sample is statically a ProbeCalibData, these calls bind to the
                // ProbeCalibData overloads, so temperature points are added to both charts before
                // the field and voltage points.
                GuiUtils.CallMethodThatUpdatesControlUI(chartField, GUI_UpdateFieldsGraphData, sample);
                GuiUtils.CallMethodThatUpdatesControlUI(chartV, GUI_UpdateVoltsGraphData, sample);
                result = true;
            }
            return(result);
        }

        /// <summary>
        /// Add a new sample to draw.
        /// </summary>
        /// <param name="sample">Sample to add.</param>
        /// <returns>true if the sample was added successfully, false otherwise.</returns>
        public bool AddSample(ProbeSample sample)
        {
            bool result = false;

            // Same gate as the ProbeCalibData overload. Here the ProbeSample overloads are chosen,
            // so only field and voltage values are plotted and the temperature series get no new
            // points.
            if (Visible && IsHandleCreated)
            {
                GuiUtils.CallMethodThatUpdatesControlUI(chartField, GUI_UpdateFieldsGraphData, sample);
                GuiUtils.CallMethodThatUpdatesControlUI(chartV, GUI_UpdateVoltsGraphData, sample);
                result = true;
            }
            return (result);
        }

        /// <summary>
        /// Remove all data.
        /// </summary>
        /// <returns>true.</returns>
        public bool Clear()
        {
            // Update the graphs on the GUI thread
            GuiUtils.CallMethodThatUpdatesControlUI(chartField, GUI_ClearGraph, chartField);
            // Only points are emptied; areas, series and legends stay. The next sample therefore
            // rescales from a single point per series.
            GuiUtils.CallMethodThatUpdatesControlUI(chartV, GUI_ClearGraph, chartV);
            return (true);
        }

        #endregion public interface

        #region event handlers

        private void ProbeSampleGraph_Resize(object sender, EventArgs e)
        {
            GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_PlaceControls);
        }

        private void ProbeSampleGraph_VisibleChanged(object sender, EventArgs e)
        {
            // The graphs are built on the first show, not in the constructor. _graphs_created
            // keeps the named area, series, legend and title from being added again when
            // visibility toggles later.
            if (this.Visible)
            {
                // Make sure we create the graphs in case someone needs it for exporting as image, etc.
                if (_graphs_created == false)
                {
                    GuiUtils.CallMethodThatUpdatesControlUI(chartField, GUI_CreateFieldGraph, chartField);
                    GuiUtils.CallMethodThatUpdatesControlUI(chartField, GUI_CreateVoltsGraph, chartV);
                    _graphs_created = true;
                }

                // Layout runs after creation so the configured charts get their positions. Hiding
                // the control triggers no layout here.
                GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_PlaceControls);
            }
        }

        /// <summary>
        /// Shared by VisibleChanged and by the parent's Resize event, which is hooked below.
        /// </summary>
        private void OnPlaceControlsEvent(object sender, System.EventArgs e)
        {
            GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_PlaceControls);
        }

        /// <summary>
        /// Subscribe to the parent resize events.
        /// </summary>
        private void OnShownSubscribeToParentResizing(object sender, System.EventArgs e)
        {
            // Removing itself first makes this a one-shot, so the parent's Resize gets this
            // handler only once. It requires Parent to be set by the time the control first
            // changes visibility.
            VisibleChanged -= OnShownSubscribeToParentResizing;
            Parent.Resize += OnPlaceControlsEvent;
        }
        #endregion event handlers

        #region private methods (GUI)

        /// <summary>
        /// Updates the field graph with a new sample.
        /// </summary>
        /// <param name="sample">New sample.</param>
        private void GUI_UpdateFieldsGraphData(ProbeCalibData sample)
        {
            // Adds a point to each temperature series for temperatures[0] and temperatures[1] when
            // present; an empty list adds none. It then hands the field values to the ProbeSample
            // overload.
            bool lock_taken = false;

            try
            {
                Monitor.Enter(chartV, ref lock_taken);

                // First, update the Data, then call the function to update the graph (on the GUI thread)
                if (sample.temperatures.Count > 0) { this.chartField.Series[LINE_TEMPERATURE_1].Points.AddY(sample.temperatures[0].value); }
                if (sample.temperatures.Count > 1) { this.chartField.Series[LINE_TEMPERATURE_2].Points.AddY(sample.temperatures[1].value); }
                // The cast selects the ProbeSample overload by static type instead of recursing
                // into this method.
                GUI_UpdateFieldsGraphData((ProbeSample)sample);
            }
            finally
            {
                if (lock_taken)
                {
                    Monitor.Exit(chartV);
                }
            }
        }

        /// <summary>
        /// Updates the field graph with a new sample.
        /// </summary>
        /// <param name="sample">New sample.</param>
        private void GUI_UpdateFieldsGraphData(ProbeSample sample)
        {
            bool lock_taken = false;

            try
            {
                // Monitor.Enter with ref lock_taken sets the flag only once the lock is held, so
                // the finally block releases only a lock that was acquired.
                Monitor.Enter(chartField, ref lock_taken);

                // A sample is plotted only when all four field values are numbers. On a
                // logarithmic Y axis all four must also be strictly positive, since a log axis
                // cannot place zero or negatives. A rejected sample also skips the visibility
                // sync, trimming and rescaling.
                if (!Double.IsNaN(sample.field.total)
                 && !Double.IsNaN(sample.field.x)
                 && !Double.IsNaN(sample.field.y)
                 && !Double.IsNaN(sample.field.z)
                 && (chartField.ChartAreas[CHART_AREA_NAME].AxisY.IsLogarithmic == false || (sample.field.total > 0.0 && sample.field.x > 0.0 && sample.field.y > 0.0 && sample.field.z > 0.0)))
                {
                    // First, update the Data, then call the function to update the graph (on the GUI thread)
                    chartField.Series[LINE_T].Points.AddY(sample.field.total);
                    chartField.Series[LINE_X].Points.AddY(sample.field.x);
                    chartField.Series[LINE_Y].Points.AddY(sample.field.y);
                    chartField.Series[LINE_Z].Points.AddY(sample.field.z);
                    // Series visibility is re-read from the checkboxes on every sample, not on
                    // checkbox events, so toggling a data checkbox takes effect at the next
                    // sample. IsVisibleInLegend follows it, so hidden lines also leave the legend.
                    chartField.Series[LINE_T].Enabled = checkBoxAxisTotal.Checked;
                    chartField.Series[LINE_T].IsVisibleInLegend = checkBoxAxisTotal.Checked;
                    chartField.Series[LINE_X].Enabled = checkBoxAxisX.Checked;
                    chartField.Series[LINE_X].IsVisibleInLegend = checkBoxAxisX.Checked;
                    chartField.Series[LINE_Y].Enabled = checkBoxAxisY.Checked;
                    chartField.Series[LINE_Y].IsVisibleInLegend = checkBoxAxisY.Checked;
                    chartField.Series[LINE_Z].Enabled = checkBoxAxisZ.Checked;
                    chartField.Series[LINE_Z].IsVisibleInLegend = checkBoxAxisZ.Checked;
                    chartField.Series[LINE_TEMPERATURE_1].Enabled = checkBoxTemperature_1.Checked;
                    chartField.Series[LINE_TEMPERATURE_1].IsVisibleInLegend = checkBoxTemperature_1.Checked;
                    chartField.Series[LINE_TEMPERATURE_2].Enabled = checkBoxTemperature_2.Checked;
                    chartField.Series[LINE_TEMPERATURE_2].IsVisibleInLegend = checkBoxTemperature_2.Checked;
                    // Trimming comes before rescaling so the axis range is computed only from the
                    // points that remain.
                    LimitNumberOfPoints(chartField);
                    SetChartAxisYExtrema(chartField);
                }
            }
            finally
            {
                if (lock_taken)
                {
                    Monitor.Exit(chartField);
                }
            }
        }

        /// <summary>
        /// Updates the voltage graph with a new sample.
        /// </summary>
        /// <param name="sample">New sample.</param>
        private void GUI_UpdateVoltsGraphData(ProbeCalibData sample)
        {
            bool lock_taken = false;

            try
            {
                // Monitor is reentrant, so the nested call below can take the same chartV lock
                // again on this thread. The lock is fully released only after both exits.
                Monitor.Enter(chartV, ref lock_taken);

                // First, update the Data, then call the function to update the graph (on the GUI thread)
                if (sample.temperatures.Count > 0) { this.chartV.Series[LINE_TEMPERATURE_1].Points.AddY(sample.temperatures[0].value); }
                if (sample.temperatures.Count > 1) { this.chartV.Series[LINE_TEMPERATURE_2].Points.AddY(sample.temperatures[1].value); }
                // The cast again picks the ProbeSample overload.
                GUI_UpdateVoltsGraphData((ProbeSample)sample);
            }
            finally
            {
                if (lock_taken)
                {
                    Monitor.Exit(chartV);
                }
            }
        }

        /// <summary>
        /// Updates the voltage graph with a new sample.
        /// </summary>
        /// <param name="sample">New sample.</param>
        private void GUI_UpdateVoltsGraphData(ProbeSample sample)
        {
            bool lock_taken = false;

            try
            {
                // Unlike the field graph, voltage values are added without NaN or log-axis checks.
                // This chart has no total series.
                Monitor.Enter(chartV, ref lock_taken);

                // First, update the Data, then call the function to update the graph (on the GUI thread)
                chartV.Series[LINE_X].Points.AddY(sample.voltages_field.x.value);
                chartV.Series[LINE_Y].Points.AddY(sample.voltages_field.y.value);
                chartV.Series[LINE_Z].Points.AddY(sample.voltages_field.z.value);
                // The same per-sample visibility sync as the field chart, minus the total line.
                chartV.Series[LINE_X].Enabled = checkBoxAxisX.Checked;
                chartV.Series[LINE_X].IsVisibleInLegend = checkBoxAxisX.Checked;
                chartV.Series[LINE_Y].Enabled = checkBoxAxisY.Checked;
                chartV.Series[LINE_Y].IsVisibleInLegend = checkBoxAxisY.Checked;
                chartV.Series[LINE_Z].Enabled = checkBoxAxisZ.Checked;
                chartV.Series[LINE_Z].IsVisibleInLegend = checkBoxAxisZ.Checked;
                chartV.Series[LINE_TEMPERATURE_1].Enabled = checkBoxTemperature_1.Checked;
                chartV.Series[LINE_TEMPERATURE_1].IsVisibleInLegend = checkBoxTemperature_1.Checked;
                chartV.Series[LINE_TEMPERATURE_2].Enabled = checkBoxTemperature_2.Checked;
                chartV.Series[LINE_TEMPERATURE_2].IsVisibleInLegend = checkBoxTemperature_2.Checked;
                // Trim first, then rescale from what remains.
                LimitNumberOfPoints(chartV);
                SetChartAxisYExtrema(chartV);
            }
            finally
            {
                if (lock_taken)
                {
                    Monitor.Exit(chartV);
                }
            }
        }    

        /// <summary>
        /// Gets rid of all data from a graph and sets it to empty.
        /// </summary>
        private void GUI_ClearGraph(Chart chart)
        {
            Monitor.Enter(chart);

            // Clears points only, so the graphs never need rebuilding after a clear.
            foreach(var d in chart.Series) { d.Points.Clear(); }

            Monitor.Exit(chart);
        }

        /// <summary>
        /// Creates the field graph and initializes their properties.
        /// </summary>
        private void GUI_CreateFieldGraph(Chart chart)
        {
            // Builds one area covering the full width and 95 percent of the height, six named line
            // series, a legend and a top title. The starting ranges are 0 to 10 on X and 0 to 9000
            // on Y, and SetChartAxisYExtrema replaces them at the first plotted sample.
            string chart_title = "Field";

            // CHART_AREA_NAME is the key every other method uses to look this area up, so
            // creation, update and rescaling must agree on it.
            chart.ChartAreas.Add(CHART_AREA_NAME);
            chart.ChartAreas[CHART_AREA_NAME].Position.X = 0.0f;
            chart.ChartAreas[CHART_AREA_NAME].Position.Y = 0.0f;
            chart.ChartAreas[CHART_AREA_NAME].Position.Height = 95f;
            chart.ChartAreas[CHART_AREA_NAME].Position.Width = 100f;
            chart.ChartAreas[CHART_AREA_NAME].AxisX.Minimum = 0.0;
            chart.ChartAreas[CHART_AREA_NAME].AxisX.Maximum = 10.0;
            // The X interval is the maximum divided by 5, here 10 / 5 = 2.
            chart.ChartAreas[CHART_AREA_NAME].AxisX.Interval = chart.ChartAreas[CHART_AREA_NAME].AxisX.Maximum / 5;
            chart.ChartAreas[CHART_AREA_NAME].AxisX.MajorGrid.LineColor = Color.White;
            chart.ChartAreas[CHART_AREA_NAME].AxisX.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
            chart.ChartAreas[CHART_AREA_NAME].AxisY.Minimum = 0.0;
            chart.ChartAreas[CHART_AREA_NAME].AxisY.Maximum = 9000.0;
            chart.ChartAreas[CHART_AREA_NAME].AxisY.Interval = 500.0;
            chart.ChartAreas[CHART_AREA_NAME].AxisY.MajorGrid.LineColor = Color.White;
            chart.ChartAreas[CHART_AREA_NAME].AxisY.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
            // This format shows at least three and at most five decimals, so 12.5 is labelled
            // 12.500.
            chart.ChartAreas[CHART_AREA_NAME].AxisY.LabelStyle.Format = "{0:0.000##}";
            chart.ChartAreas[CHART_AREA_NAME].AxisY.LabelStyle.TruncatedLabels = true;
            chart.ChartAreas[CHART_AREA_NAME].BackColor = Color.Black;
            // Series order matters: SetChartAxisYExtrema sizes the X axis from Series[0], which
            // here is the total line.
            chart.Series.Add(LINE_T);
            chart.Series.Add(LINE_X);
            chart.Series.Add(LINE_Y);
            chart.Series.Add(LINE_Z);
            chart.Series.Add(LINE_TEMPERATURE_1);
            chart.Series.Add(LINE_TEMPERATURE_2);
            chart.Series[LINE_T].ChartType = SeriesChartType.Line;
            chart.Series[LINE_T].Color = Color.LightSalmon;
            chart.Series[LINE_T].BorderWidth = 2;
            chart.Series[LINE_T].LegendText = LINE_T;
            chart.Series[LINE_X].ChartType = SeriesChartType.Line;
            chart.Series[LINE_X].Color = Color.LightGreen;
            chart.Series[LINE_X].BorderWidth = 2;
            chart.Series[LINE_X].LegendText = LINE_X;
            chart.Series[LINE_Y].ChartType = SeriesChartType.Line;
            chart.Series[LINE_Y].Color = Color.LightBlue;
            chart.Series[LINE_Y].BorderWidth = 2;
            chart.Series[LINE_Y].LegendText = LINE_Y;
            chart.Series[LINE_Z].ChartType = SeriesChartType.Line;
            chart.Series[LINE_Z].Color = Color.LightGoldenrodYellow;
            chart.Series[LINE_Z].BorderWidth = 2;
            chart.Series[LINE_Z].LegendText = LINE_Z;
            chart.Series[LINE_TEMPERATURE_1].ChartType = SeriesChartType.Line;
            chart.Series[LINE_TEMPERATURE_1].Color = Color.Azure;
            chart.Series[LINE_TEMPERATURE_1].BorderWidth = 2;
            chart.Series[LINE_TEMPERATURE_1].LegendText = LINE_TEMPERATURE_1;
            chart.Series[LINE_TEMPERATURE_2].ChartType = SeriesChartType.Line;
            chart.Series[LINE_TEMPERATURE_2].Color = Color.Aquamarine;
            chart.Series[LINE_TEMPERATURE_2].BorderWidth = 2;
            chart.Series[LINE_TEMPERATURE_2].LegendText = LINE_TEMPERATURE_2;
            // This legend sits beside the designer's Legend1, and a click on the chart toggles
            // both.
            chart.Legends.Add(LEGEND_NAME);
            chart.Legends[LEGEND_NAME].BorderColor = Color.Tomato;
            Title field = new Title(chart_title);
            field.BackColor = Color.White;
            field.BackColor = Color.Transparent;
            field.Docking = Docking.Top;
            field.DockingOffset = 3;
            field.ForeColor = Color.White;
            field.TextOrientation = TextOrientation.Horizontal;
            chart.Titles.Add(field);
        }

        /// <summary>
        /// Creates the voltage graph and initializes the properties.
        /// </summary>
        private void GUI_CreateVoltsGraph(Chart chart)
        {
            // Same area layout and starting ranges as the field graph, but with five series and no
            // total line. Here Series[0], which sizes the X axis, is the x line.
            string chart_title = "V";

            chart.ChartAreas.Add(CHART_AREA_NAME);
            chart.ChartAreas[CHART_AREA_NAME].Position.X = 0.0f;
            chart.ChartAreas[CHART_AREA_NAME].Position.Y = 0.0f;
            chart.ChartAreas[CHART_AREA_NAME].Position.Height = 95f;
            chart.ChartAreas[CHART_AREA_NAME].Position.Width = 100f;
            chart.ChartAreas[CHART_AREA_NAME].AxisX.Minimum = 0.0;
            chart.ChartAreas[CHART_AREA_NAME].AxisX.Maximum = 10.0;
            chart.ChartAreas[CHART_AREA_NAME].AxisX.Interval = chart.ChartAreas[CHART_AREA_NAME].AxisX.Maximum / 5;
            chart.ChartAreas[CHART_AREA_NAME].AxisX.MajorGrid.LineColor = Color.White;
            chart.ChartAreas[CHART_AREA_NAME].AxisX.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
            chart.ChartAreas[CHART_AREA_NAME].AxisY.Minimum = 0.0;
            chart.ChartAreas[CHART_AREA_NAME].AxisY.Maximum = 9000.0;
            chart.ChartAreas[CHART_AREA_NAME].AxisY.Interval = 500.0;
            chart.ChartAreas[CHART_AREA_NAME].AxisY.MajorGrid.LineColor = Color.White;
            chart.ChartAreas[CHART_AREA_NAME].AxisY.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
            chart.ChartAreas[CHART_AREA_NAME].AxisY.LabelStyle.Format = "{0:0.000##}";
            chart.ChartAreas[CHART_AREA_NAME].BackColor = Color.Black;
            chart.Series.Add(LINE_X);
            chart.Series.Add(LINE_Y);
            chart.Series.Add(LINE_Z);
            chart.Series.Add(LINE_TEMPERATURE_1);
            chart.Series.Add(LINE_TEMPERATURE_2);
            chart.Series[LINE_X].ChartType = SeriesChartType.Line;
            chart.Series[LINE_X].Color = Color.LightGreen;
            chart.Series[LINE_X].BorderWidth = 2;
            chart.Series[LINE_X].LegendText = LINE_X;
            chart.Series[LINE_Y].ChartType = SeriesChartType.Line;
            chart.Series[LINE_Y].Color = Color.LightBlue;
            chart.Series[LINE_Y].BorderWidth = 2;
            chart.Series[LINE_Y].LegendText = LINE_Y;
            chart.Series[LINE_Z].ChartType = SeriesChartType.Line;
            chart.Series[LINE_Z].Color = Color.LightGoldenrodYellow;
            chart.Series[LINE_Z].BorderWidth = 2;
            chart.Series[LINE_Z].LegendText = LINE_Z;
            chart.Series[LINE_TEMPERATURE_1].ChartType = SeriesChartType.Line;
            chart.Series[LINE_TEMPERATURE_1].Color = Color.Azure;
            chart.Series[LINE_TEMPERATURE_1].BorderWidth = 2;
            chart.Series[LINE_TEMPERATURE_1].LegendText = LINE_TEMPERATURE_1;
            chart.Series[LINE_TEMPERATURE_2].ChartType = SeriesChartType.Line;
            chart.Series[LINE_TEMPERATURE_2].Color = Color.Aqua;
            chart.Series[LINE_TEMPERATURE_2].BorderWidth = 2;
            chart.Series[LINE_TEMPERATURE_2].LegendText = LINE_TEMPERATURE_2;
            chart.Legends.Add(LEGEND_NAME);
            chart.Legends[LEGEND_NAME].BorderColor = Color.Tomato;
            Title voltage = new Title(chart_title);
            voltage.BackColor = Color.White;
            voltage.BackColor = Color.Transparent;
            voltage.Docking = Docking.Top;
            voltage.DockingOffset = 3;
            voltage.ForeColor = Color.White;
            voltage.TextOrientation = TextOrientation.Horizontal;
            chart.Titles.Add(voltage);
        }
        #endregion private methods (GUI)

        #region private methods

        /// <summary>
        /// Update the GUI (needs to be called on the GUI thread).
        /// </summary>
        private void GUI_PlaceControls()
        {
            // Must run on the GUI thread with Parent set, since it reads the parent's width and
            // padding.
            const int MARGIN = 5;

            // Arrange the controls, make them fit inside their parent container
            this.Left = this.Parent.Padding.Left;
            // The control stretches to the parent's inner width, between its left and right
            // padding.
            this.Width = this.Parent.Width - this.Parent.Padding.Left - this.Parent.Padding.Right;

            // Buttons up top
            int top_position = checkBoxChartField.Top + checkBoxChartField.Height + MARGIN;

            // Main graph 
            chartField.Visible = checkBoxChartField.Checked;
            // Charts stack below the checkbox row. With the designer's checkbox at Top 3 and
            // Height 17, top_position is 25. A control height of 483 then leaves 458, so with both
            // charts shown the field chart gets 229 and the voltage chart starts at 254 with the
            // remaining 229.
            if (checkBoxChartField.Checked)
            {
                chartField.Left = MARGIN;
                chartField.Width = this.Width - 2 * MARGIN;
                chartField.Top = top_position;
                int height = this.Height - top_position;
                // The field chart takes half the space (integer division) only when the voltage
                // chart is also shown; otherwise it takes all the remaining height.
                chartField.Height = checkBoxChartV.Checked ? height / 2 : height;
                top_position = chartField.Top + chartField.Height;
            }

            // Bottom graph from voltage values
            chartV.Visible = checkBoxChartV.Checked;
            // If the field chart is hidden, top_position is still the bottom of the checkbox row,
            // so the voltage chart takes all the space below it.
            if (checkBoxChartV.Checked)
            {
                chartV.Width = this.Width - 2 * MARGIN;
                chartV.Left = MARGIN;
                chartV.Top = top_position;
                chartV.Height = this.Height - chartV.Top;
            }
        }

        /// <summary>
        /// Limits the number of points on the Y axis to what has been defined as 'MAX_SAMPLES_IN_GRAPHS'.
        /// </summary>
        private static void LimitNumberOfPoints(Chart chart)
        {
            // Removes points from the front of every series, enabled or not, until at most
            // MAX_SAMPLES_IN_GRAPHS remain. A series at 201 points loses its oldest point, so the
            // plot scrolls by one per sample.
            foreach (Series series in chart.Series)
            {
                while (series.Points.Count > MAX_SAMPLES_IN_GRAPHS)
                {
                    series.Points.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Sets the maximum and the minimum values for the Y axis to make them visible, since the SDK doesn't
        /// seem to work that way. AxisY.IsStartedFromZero did not work either.
        /// Also updates the X axis so it is not hardcoded from 0 to 10.
        /// </summary>
        private static void SetChartAxisYExtrema(Chart chart)
        {
            // Starting from inverted extremes lets the first point set both bounds. If no enabled
            // series has a point, minimum stays above maximum.
            double maximum = double.MinValue;
            double minimum = double.MaxValue;

            foreach (Series series in chart.Series)
            {
                // Only enabled series count, so unchecking a data checkbox lets the axis fit the
                // remaining lines at the next sample.
                if (series.Enabled)
                {
                    foreach (DataPoint point in series.Points)
                    {
                        maximum = Math.Max(maximum, point.YValues[0]);
                        minimum = Math.Min(minimum, point.YValues[0]);
                    }
                }
            }

            // For logarithmic scale, we have to re-calculate min and max
            if (chart.ChartAreas[CHART_AREA_NAME].AxisY.IsLogarithmic)
            {
                // maximum <= 0 covers both the no-point case, where maximum is still
                // double.MinValue, and all-non-positive data; a fixed 0.1 to 1 range is used then.
                if (maximum <= 0)
                {
                    maximum = 1.0;
                    minimum = 0.1;
                }
                else
                {
                    // A non-positive or equal minimum gives no usable log span, so the minimum is
                    // set one decade below the maximum.
                    if (minimum <= 0 || minimum == maximum)
                    {
                        minimum = maximum / 10;
                    }

                    // This should put the axises in nice values, like 1, 10, 100, etc.
                    maximum = Math.Pow(10, Math.Ceiling(Math.Log10(maximum)));
                    // Bounds are rounded outward to powers of ten. For maximum 350 and minimum 0,
                    // minimum first becomes 35, then maximum becomes 10^3 = 1000 and minimum
                    // becomes 10^1 = 10.
                    minimum = Math.Pow(10, Math.Floor(Math.Log10(minimum)));
                }
                chart.ChartAreas[CHART_AREA_NAME].AxisY.Maximum = maximum;
                chart.ChartAreas[CHART_AREA_NAME].AxisY.Minimum = minimum;
                // On a logarithmic axis an interval of 1 gives one grid step per decade.
                chart.ChartAreas[CHART_AREA_NAME].AxisY.Interval = 1;
            }
            else if (minimum <= maximum)
            {
                // Needs it or the graph cannot be drawn if it is zero. This is specially relevant for
                // temperature since it can be cero at 0 degrees Celsius.
                maximum = (maximum == minimum) ? maximum + 1 : maximum;

                // This linear branch is skipped when no enabled series has points, which leaves
                // the previous Y range. With all points at 2, maximum becomes 3 and the interval
                // is (3 - 2) / 5 = 0.2.
                chart.ChartAreas[CHART_AREA_NAME].AxisY.Minimum = minimum;
                chart.ChartAreas[CHART_AREA_NAME].AxisY.Maximum = maximum;
                chart.ChartAreas[CHART_AREA_NAME].AxisY.Interval = (maximum - minimum) / 5;
            }
            // The X axis spans the point count of Series[0], with a floor of 1. With 200 points
            // the maximum is 200 and the interval is 200 / 4 = 50. Series[0] exists once the
            // graphs have been created.
            chart.ChartAreas[CHART_AREA_NAME].AxisX.Maximum = Math.Max(1, chart.Series[0].Points.Count);
            chart.ChartAreas[CHART_AREA_NAME].AxisX.Interval = chart.ChartAreas[CHART_AREA_NAME].AxisX.Maximum / 4;
        }

        #endregion private methods

        #region private methods (GUI)

        /// <summary>
        /// Handles the Click event of the chartField control: toggle the legends on the chart.
        /// </summary>
        private void chartField_Click(object sender, EventArgs e)
        {
            ToggleLegendsVisibility(chartField);
        }

        /// <summary>
        ///    Handles the Click event of the chartV control: toggle the legends on the chart.
        /// </summary>
        private void chartV_Click(object sender, EventArgs e)
        {
            ToggleLegendsVisibility(chartV);
        }

        /// <summary>
        /// Instead of individually making visible the 'Series', this function works for
        /// all the series in a chart.
        /// </summary>
        private void ToggleLegendsVisibility(Chart chart)
        {
            // Flips every legend in the chart, including the designer's Legend1 and the legend
            // added at creation, so one click hides or shows them all.
            foreach (Legend l in chart.Legends)
            {
                l.Enabled = !l.Enabled;
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the checkBoxChart control.
        /// </summary>
        private void checkBoxChart_CheckedChanged(object sender, EventArgs e)
        {
            // Both chart checkboxes share this handler, and layout shows, hides and resizes the
            // charts from their Checked states. The data checkboxes have no handler and are read
            // at the next sample instead.
            GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_PlaceControls);
        }
        #endregion private methods (GUI)

        #region fields

        protected const int CONTROL_MARGIN_PX = 5; // All controls are separated at least this many pixels
        /// <summary>
        /// Cap on points per series, enforced by LimitNumberOfPoints after each plotted sample.
        /// </summary>
        protected const int MAX_SAMPLES_IN_GRAPHS = 200;
        /// <summary>
        /// Name under which each chart's single area is created and looked up.
        /// </summary>
        protected const string CHART_AREA_NAME = "draw";
        protected const string LEGEND_NAME = "VLegend";
        /// <summary>
        /// Series names also serve as their legend text.
        /// </summary>
        protected const string LINE_T = "t";
        protected const string LINE_X = "x";
        protected const string LINE_Y = "y";
        protected const string LINE_Z = "z";
        protected const string LINE_TEMPERATURE_1 = "temperature_1";
        protected const string LINE_TEMPERATURE_2 = "temperature_2";

        /// <summary>
        /// Set once the charts have been built on first visibility; nothing resets it.
        /// </summary>
        private bool _graphs_created = false;
        /// <summary>
        /// Last title passed to SetTitle, compared against so unchanged titles skip the label
        /// update.
        /// </summary>
        private string _title = string.Empty;

        #endregion fields

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be
        /// disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when present; base.Dispose then handles the control
            // itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Components

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Legend legend2 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            this.chartField = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.chartV = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.checkBoxAxisTotal = new System.Windows.Forms.CheckBox();
            this.checkBoxAxisX = new System.Windows.Forms.CheckBox();
            this.checkBoxAxisY = new System.Windows.Forms.CheckBox();
            this.checkBoxAxisZ = new System.Windows.Forms.CheckBox();
            this.labelData = new System.Windows.Forms.Label();
            this.labelCharts = new System.Windows.Forms.Label();
            this.checkBoxChartV = new System.Windows.Forms.CheckBox();
            this.checkBoxChartField = new System.Windows.Forms.CheckBox();
            this.labelTitle = new System.Windows.Forms.Label();
            this.checkBoxTemperature_1 = new System.Windows.Forms.CheckBox();
            this.checkBoxTemperature_2 = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.chartField)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartV)).BeginInit();
            this.SuspendLayout();
            // 
            // chartField
            // 
            this.chartField.BackColor = System.Drawing.Color.Beige;
            legend1.Name = "Legend1";
            this.chartField.Legends.Add(legend1);
            this.chartField.Location = new System.Drawing.Point(7, 29);
            this.chartField.Name = "chartField";
            this.chartField.Size = new System.Drawing.Size(895, 194);
            this.chartField.TabIndex = 79;
            this.chartField.Text = "Battery evolution";
            this.chartField.Click += new System.EventHandler(this.chartField_Click);
            // 
            // chartV
            // 
            this.chartV.BackColor = System.Drawing.Color.Wheat;
            legend2.Name = "Legend1";
            this.chartV.Legends.Add(legend2);
            this.chartV.Location = new System.Drawing.Point(3, 249);
            this.chartV.Name = "chartV";
            this.chartV.Size = new System.Drawing.Size(895, 233);
            this.chartV.TabIndex = 80;
            this.chartV.Text = "Battery evolution";
            this.chartV.Click += new System.EventHandler(this.chartV_Click);
            // 
            // checkBoxAxisTotal
            // 
            this.checkBoxAxisTotal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxAxisTotal.AutoSize = true;
            this.checkBoxAxisTotal.Checked = true;
            this.checkBoxAxisTotal.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAxisTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxAxisTotal.Location = new System.Drawing.Point(522, 3);
            this.checkBoxAxisTotal.Name = "checkBoxAxisTotal";
            this.checkBoxAxisTotal.Size = new System.Drawing.Size(50, 17);
            this.checkBoxAxisTotal.TabIndex = 81;
            this.checkBoxAxisTotal.Text = "Total";
            this.checkBoxAxisTotal.UseVisualStyleBackColor = true;
            // 
            // checkBoxAxisX
            // 
            this.checkBoxAxisX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxAxisX.AutoSize = true;
            this.checkBoxAxisX.Checked = true;
            this.checkBoxAxisX.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAxisX.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxAxisX.Location = new System.Drawing.Point(578, 3);
            this.checkBoxAxisX.Name = "checkBoxAxisX";
            this.checkBoxAxisX.Size = new System.Drawing.Size(33, 17);
            this.checkBoxAxisX.TabIndex = 82;
            this.checkBoxAxisX.Text = "X";
            this.checkBoxAxisX.UseVisualStyleBackColor = true;
            // 
            // checkBoxAxisY
            // 
            this.checkBoxAxisY.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxAxisY.AutoSize = true;
            this.checkBoxAxisY.Checked = true;
            this.checkBoxAxisY.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAxisY.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxAxisY.Location = new System.Drawing.Point(617, 3);
            this.checkBoxAxisY.Name = "checkBoxAxisY";
            this.checkBoxAxisY.Size = new System.Drawing.Size(33, 17);
            this.checkBoxAxisY.TabIndex = 83;
            this.checkBoxAxisY.Text = "Y";
            this.checkBoxAxisY.UseVisualStyleBackColor = true;
            // 
            // checkBoxAxisZ
            // 
            this.checkBoxAxisZ.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxAxisZ.AutoSize = true;
            this.checkBoxAxisZ.Checked = true;
            this.checkBoxAxisZ.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAxisZ.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxAxisZ.Location = new System.Drawing.Point(656, 3);
            this.checkBoxAxisZ.Name = "checkBoxAxisZ";
            this.checkBoxAxisZ.Size = new System.Drawing.Size(33, 17);
            this.checkBoxAxisZ.TabIndex = 84;
            this.checkBoxAxisZ.Text = "Z";
            this.checkBoxAxisZ.UseVisualStyleBackColor = true;
            // 
            // labelData
            // 
            this.labelData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelData.AutoSize = true;
            this.labelData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelData.Location = new System.Drawing.Point(482, 4);
            this.labelData.Name = "labelData";
            this.labelData.Size = new System.Drawing.Size(38, 13);
            this.labelData.TabIndex = 85;
            this.labelData.Text = "Data:";
            // 
            // labelCharts
            // 
            this.labelCharts.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCharts.AutoSize = true;
            this.labelCharts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCharts.Location = new System.Drawing.Point(324, 4);
            this.labelCharts.Name = "labelCharts";
            this.labelCharts.Size = new System.Drawing.Size(47, 13);
            this.labelCharts.TabIndex = 88;
            this.labelCharts.Text = "Charts:";
            // 
            // checkBoxChartV
            // 
            this.checkBoxChartV.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxChartV.AutoSize = true;
            this.checkBoxChartV.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxChartV.Location = new System.Drawing.Point(431, 3);
            this.checkBoxChartV.Name = "checkBoxChartV";
            this.checkBoxChartV.Size = new System.Drawing.Size(33, 17);
            this.checkBoxChartV.TabIndex = 87;
            this.checkBoxChartV.Text = "V";
            this.checkBoxChartV.UseVisualStyleBackColor = true;
            this.checkBoxChartV.CheckedChanged += new System.EventHandler(this.checkBoxChart_CheckedChanged);
            // 
            // checkBoxChartField
            // 
            this.checkBoxChartField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxChartField.AutoSize = true;
            this.checkBoxChartField.Checked = true;
            this.checkBoxChartField.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxChartField.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxChartField.Location = new System.Drawing.Point(377, 3);
            this.checkBoxChartField.Name = "checkBoxChartField";
            this.checkBoxChartField.Size = new System.Drawing.Size(48, 17);
            this.checkBoxChartField.TabIndex = 86;
            this.checkBoxChartField.Text = "Field";
            this.checkBoxChartField.UseVisualStyleBackColor = true;
            this.checkBoxChartField.CheckedChanged += new System.EventHandler(this.checkBoxChart_CheckedChanged);
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.Location = new System.Drawing.Point(4, 4);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(59, 13);
            this.labelTitle.TabIndex = 89;
            this.labelTitle.Text = "[Untitled]";
            // 
            // checkBoxTemperature_1
            // 
            this.checkBoxTemperature_1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxTemperature_1.AutoSize = true;
            this.checkBoxTemperature_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxTemperature_1.Location = new System.Drawing.Point(695, 3);
            this.checkBoxTemperature_1.Name = "checkBoxTemperature_1";
            this.checkBoxTemperature_1.Size = new System.Drawing.Size(98, 17);
            this.checkBoxTemperature_1.TabIndex = 90;
            this.checkBoxTemperature_1.Text = "Temperature_1";
            this.checkBoxTemperature_1.UseVisualStyleBackColor = true;
            // 
            // checkBoxTemperature_2
            // 
            this.checkBoxTemperature_2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxTemperature_2.AutoSize = true;
            this.checkBoxTemperature_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxTemperature_2.Location = new System.Drawing.Point(799, 3);
            this.checkBoxTemperature_2.Name = "checkBoxTemperature_2";
            this.checkBoxTemperature_2.Size = new System.Drawing.Size(98, 17);
            this.checkBoxTemperature_2.TabIndex = 91;
            this.checkBoxTemperature_2.Text = "Temperature_2";
            this.checkBoxTemperature_2.UseVisualStyleBackColor = true;
            // 
            // ProbeSampleGraph
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.checkBoxTemperature_2);
            this.Controls.Add(this.checkBoxTemperature_1);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.labelCharts);
            this.Controls.Add(this.checkBoxChartV);
            this.Controls.Add(this.checkBoxChartField);
            this.Controls.Add(this.labelData);
            this.Controls.Add(this.checkBoxAxisZ);
            this.Controls.Add(this.checkBoxAxisY);
            this.Controls.Add(this.checkBoxAxisX);
            this.Controls.Add(this.checkBoxAxisTotal);
            this.Controls.Add(this.chartV);
            this.Controls.Add(this.chartField);
            this.Name = "ProbeSampleGraph";
            this.Size = new System.Drawing.Size(900, 483);
            ((System.ComponentModel.ISupportInitialize)(this.chartField)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartV)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private IContainer components;
        /// <summary>
        /// Besides being drawn, each chart instance is used as a Monitor lock object by the update
        /// and clear methods.
        /// </summary>
        private Chart chartField;
        private Chart chartV;
        private CheckBox checkBoxAxisTotal;
        private CheckBox checkBoxAxisX;
        private CheckBox checkBoxAxisY;
        private CheckBox checkBoxAxisZ;
        private Label labelData;
        private Label labelCharts;
        /// <summary>
        /// Unchecked in the designer, so only the field chart is shown until V is ticked.
        /// </summary>
        private CheckBox checkBoxChartV;
        private CheckBox checkBoxChartField;
        private Label labelTitle;
        /// <summary>
        /// Both temperature checkboxes start unchecked, so the temperature series start disabled
        /// even while their points are being added.
        /// </summary>
        private CheckBox checkBoxTemperature_1;
        private CheckBox checkBoxTemperature_2;
    }

    #endregion Class ProbeSampleGraph
}
