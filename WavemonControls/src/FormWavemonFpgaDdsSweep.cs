/*
 * Runs a frequency sweep on the wavemon device and plots RMS and peak values per axis against
 * frequency on a log-log chart. The Sweep button clears the chart, disables itself and builds an
 * FpgaDigitalSynthSweeper from the start, end and point-count boxes, then subscribes to its
 * OnNewValue and OnFinished events and runs it. Each new point goes through
 * GuiUtils.CallMethodThatUpdatesControlUI to the RMS and peak update methods. Those methods create
 * the chart area and series on the first point, append the values and rescale both axes. Every
 * chart change happens inside a lock on chartMeasure, and visibility or resize events stretch the
 * form and chart to fill the parent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Utils;
using Wavemon;
using GuiControls;
using Physics;
using SerialDeviceDisk;

namespace WavemonControls
{
    public partial class FormWavemonFpgaDdsSweep : Form
    {
        #region Constants
        /// <summary>
        /// Gap in pixels kept between controls, and between controls and the form edges, by
        /// GUI_PlaceControls.
        /// </summary>
        protected const int CONTROL_MARGIN_PX = 5;
        protected const int MAX_SAMPLES_IN_GRAPHS = 200;
        // Measure page
        private const string DRAW_AREA_NAME = "draw";
        /// <summary>
        /// Series names used as keys into chartMeasure.Series; GUI_CreateSeries and the update
        /// methods must use the same constants.
        /// </summary>
        private const string SERIES_RMS_TOTAL = "rms_total";
        private const string SERIES_RMS_X = "rms_x";
        private const string SERIES_RMS_Y = "rms_y";
        private const string SERIES_RMS_Z = "rms_z";
        private const string SERIES_PEAK_TOTAL = "peak_total";
        private const string SERIES_PEAK_X = "peak_x";
        private const string SERIES_PEAK_Y = "peak_y";
        private const string SERIES_PEAK_Z = "peak_z";
        private const string LEGEND_NAME = "MainLegend";

        #endregion

        /// <summary>
        /// Device handed to each new sweeper; it is set once in the constructor.
        /// </summary>
        private WavemonDevice _wavemon;

        #region Constructor
        /// <summary>
        /// Two handlers are attached to VisibleChanged: the layout handler stays attached, so every
        /// show or hide lays the controls out again, while the second one removes itself after its
        /// first call.
        /// </summary>
        public FormWavemonFpgaDdsSweep(WavemonDevice wavemon_)
        {
            InitializeComponent();
            _wavemon = wavemon_;
            this.VisibleChanged += OnPlaceControlsEvent;
            this.VisibleChanged += OnShownSubscribeToParentResizing;
        }
        #endregion

        #region Events
        /// <summary>
        /// Runs once, on the first visibility change, and then detaches itself so the resize
        /// handlers are not added more than once. Parent is read only at that moment, so a form
        /// without a parent then never follows the parent's size.
        /// </summary>
        private void OnShownSubscribeToParentResizing(object sender, EventArgs e)
        {
            this.VisibleChanged -= OnShownSubscribeToParentResizing;

            if (this.Parent != null)
            {
                this.Parent.Resize += OnPlaceControlsEvent;
                this.Parent.SizeChanged += OnPlaceControlsEvent;
            }
            this.Resize += OnPlaceControlsEvent;
            this.SizeChanged += OnPlaceControlsEvent;
        }
        /// <summary>
        /// Shared by the visibility and resize events; passes GUI_PlaceControls, with this form as
        /// the control, to the GuiUtils helper.
        /// </summary>
        private void OnPlaceControlsEvent(object sender, EventArgs e)
        {
            // It's on parent, so it's a special case
            GuiUtils.CallMethodThatUpdatesControlUI(this , GUI_PlaceControls);
        }
        #endregion

        #region GUI
        // Controls size and position
        private void GUI_PlaceControls()
        {
            // When the form sits in a container, it first takes the parent's client area so the
            // sizes below are computed from the new size.
            if (this.Parent != null)
            {
                this.Width = this.Parent.DisplayRectangle.Width;
                this.Height = this.Parent.DisplayRectangle.Height;
            }

            #region Measure Tab
            // First control in order of horizontal size and auto-sizing lef-right
            linkLabelMeasureClearGraphs.Top = buttonSweep.Top + buttonSweep.Height + CONTROL_MARGIN_PX;
            // Right-aligns the Clear link within the form's display area.
            linkLabelMeasureClearGraphs.Left = this.DisplayRectangle.Width - linkLabelMeasureClearGraphs.Width - CONTROL_MARGIN_PX;

            // This control covers whole parent horizontal size
            chartMeasure.Left = CONTROL_MARGIN_PX;
            // Stretches the chart across the full width minus the margin on each side, e.g. a
            // width of 1061 gives 1061 - 5 - 5 = 1051.
            chartMeasure.Width = this.DisplayRectangle.Width - chartMeasure.Left - CONTROL_MARGIN_PX;
            // But must be located bellow button to not overwrite
            chartMeasure.Top = linkLabelMeasureClearGraphs.Top + linkLabelMeasureClearGraphs.Height + CONTROL_MARGIN_PX;
            // The chart takes the remaining height below the Clear link, leaving one margin at the
            // bottom.
            chartMeasure.Height = this.DisplayRectangle.Height - chartMeasure.Top - CONTROL_MARGIN_PX;

            #endregion
        }

        /// <summary>
        /// Tracks whether the chart area, series and legend exist; they are built on the first
        /// plotted point, not in the constructor, and building them twice would add elements whose
        /// names already exist.
        /// </summary>
        private bool _graphs_created = false;
        private void GUI_CreateGraphsIfNotCreated()
        {
            if (!_graphs_created)
            {
                GUI_CreateSeries();
                _graphs_created = true;
            }
        }

        /// <summary>
        /// Builds the "draw" area, eight line series (RMS and peak for total, x, y and z) and a
        /// second legend. The fixed axis limits set here hold only until SetChartLimits rescales on
        /// the first plotted point.
        /// </summary>
        private void GUI_CreateSeries()
        {
            lock (chartMeasure) 
            {
                // DRAW AREA
                chartMeasure.ChartAreas.Add(DRAW_AREA_NAME);
                chartMeasure.ChartAreas[DRAW_AREA_NAME].Position.Auto = true;

                // X AXIS
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisX.Minimum = 0.0;
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisX.Maximum = 10.0;
                // A tick every 10 / 5 = 2 units until SetChartLimits replaces the limits.
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisX.Interval = chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisX.Maximum / 5.0;
                // X AXIS Grid
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisX.MajorGrid.LineColor = Color.White;
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisX.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisX.MajorGrid.Enabled = true;
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisX.MinorGrid.LineColor = Color.DarkGray;
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisX.MinorGrid.LineDashStyle = ChartDashStyle.Dash;
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisX.MinorGrid.Enabled = true;
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisX.LabelStyle.Format = "{0:0.000}";
                // Logarithmic X axis; a log axis cannot show values of zero or below, which is why
                // the update methods skip points with a non-positive frequency.
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisX.IsLogarithmic = true;
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisX.MajorTickMark.Enabled = true;
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisX.MinorTickMark.Enabled = true;

                // Y AXIS
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisY.Minimum = 0.0;
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisY.Maximum = 9000.0;
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisY.Interval = 500.0;
                // Y AXIS Grid
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisY.MajorGrid.Enabled = true;
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisY.MajorGrid.LineColor = Color.White;
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisY.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisY.MinorGrid.Enabled = true;
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisY.MinorGrid.LineColor = Color.DarkGray;
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisY.MinorGrid.LineDashStyle = ChartDashStyle.Dash;
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisY.LabelStyle.Format = "{0:0.0}";
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisY.LabelStyle.TruncatedLabels = true;
                // Y is also logarithmic, so each axis value plotted must be positive.
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisY.IsLogarithmic = true;
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisY.MajorTickMark.Enabled = true;
                chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisY.MinorTickMark.Enabled = true;

                // Colors
                chartMeasure.ChartAreas[DRAW_AREA_NAME].BackColor = Color.Black;

                chartMeasure.Series.Add(SERIES_RMS_TOTAL);
                chartMeasure.Series.Add(SERIES_RMS_X);
                chartMeasure.Series.Add(SERIES_RMS_Y);
                chartMeasure.Series.Add(SERIES_RMS_Z);
                chartMeasure.Series[SERIES_RMS_TOTAL].ChartType = SeriesChartType.Line;
                chartMeasure.Series[SERIES_RMS_TOTAL].Color = Color.LightSalmon;
                chartMeasure.Series[SERIES_RMS_TOTAL].BorderWidth = 2;
                chartMeasure.Series[SERIES_RMS_TOTAL].LegendText = "RMS total";
                chartMeasure.Series[SERIES_RMS_X].ChartType = SeriesChartType.Line;
                chartMeasure.Series[SERIES_RMS_X].Color = Color.LightGreen;
                chartMeasure.Series[SERIES_RMS_X].BorderWidth = 2;
                chartMeasure.Series[SERIES_RMS_X].LegendText = "RMS x";
                chartMeasure.Series[SERIES_RMS_Y].ChartType = SeriesChartType.Line;
                chartMeasure.Series[SERIES_RMS_Y].Color = Color.LightBlue;
                chartMeasure.Series[SERIES_RMS_Y].BorderWidth = 2;
                chartMeasure.Series[SERIES_RMS_Y].LegendText = "RMS y";
                chartMeasure.Series[SERIES_RMS_Z].ChartType = SeriesChartType.Line;
                chartMeasure.Series[SERIES_RMS_Z].Color = Color.YellowGreen;
                chartMeasure.Series[SERIES_RMS_Z].BorderWidth = 2;
                chartMeasure.Series[SERIES_RMS_Z].LegendText = "RMS z";

                chartMeasure.Series.Add(SERIES_PEAK_TOTAL);
                chartMeasure.Series.Add(SERIES_PEAK_X);
                chartMeasure.Series.Add(SERIES_PEAK_Y);
                chartMeasure.Series.Add(SERIES_PEAK_Z);
                chartMeasure.Series[SERIES_PEAK_TOTAL].ChartType = SeriesChartType.Line;
                chartMeasure.Series[SERIES_PEAK_TOTAL].Color = Color.Yellow;
                chartMeasure.Series[SERIES_PEAK_TOTAL].BorderWidth = 2;
                chartMeasure.Series[SERIES_PEAK_TOTAL].LegendText = "Peak Total";
                chartMeasure.Series[SERIES_PEAK_X].ChartType = SeriesChartType.Line;
                chartMeasure.Series[SERIES_PEAK_X].Color = Color.LightGoldenrodYellow;
                chartMeasure.Series[SERIES_PEAK_X].BorderWidth = 2;
                chartMeasure.Series[SERIES_PEAK_X].LegendText = "px";
                chartMeasure.Series[SERIES_PEAK_Y].ChartType = SeriesChartType.Line;
                chartMeasure.Series[SERIES_PEAK_Y].Color = Color.Gold;
                chartMeasure.Series[SERIES_PEAK_Y].BorderWidth = 2;
                chartMeasure.Series[SERIES_PEAK_Y].LegendText = "py";
                chartMeasure.Series[SERIES_PEAK_Z].ChartType = SeriesChartType.Line;
                chartMeasure.Series[SERIES_PEAK_Z].Color = Color.DarkGoldenrod;
                chartMeasure.Series[SERIES_PEAK_Z].BorderWidth = 2;
                chartMeasure.Series[SERIES_PEAK_Z].LegendText = "pz";

                // This is a second legend; the designer already added Legend1, and clicking the
                // chart toggles both.
                chartMeasure.Legends.Add(LEGEND_NAME);
                chartMeasure.Legends[LEGEND_NAME].BorderColor = Color.Tomato;
            }
        }
        #endregion

        private void linkLabelMeasureClearGraphs_LinkClicked_1(object sender, LinkLabelLinkClickedEventArgs e)
        {
            GuiUtils.CallMethodThatUpdatesControlUI(chartMeasure, GUI_GraphClear);
        }

        /// <summary>
        /// Empties the points of every series but keeps the series and the area, so _graphs_created
        /// stays true and later points plot at once. The axis limits are left unchanged until the
        /// next point arrives.
        /// </summary>
        private void GUI_GraphClear()
        {
            lock (chartMeasure)
            {
                foreach (var series in chartMeasure.Series)
                {
                    series.Points.Clear();
                }
            }
        }

        /// <summary>
        /// Each click flips Enabled on every legend, showing or hiding them together.
        /// </summary>
        private void chartMeasureRms_Click(object sender, EventArgs e)
        {
            foreach (var legend in chartMeasure.Legends)
            {
                legend.Enabled = !legend.Enabled;
            }
        }

        /// <summary>
        /// Starts a sweep: the old points are cleared and the button stays disabled until the
        /// sweeper raises OnFinished. A new sweeper is built on each click. The point count is cast
        /// to UInt32 unchecked, so a negative entry such as -1 becomes 4294967295.
        /// </summary>
        private void buttonSweep_Click(object sender, EventArgs e)
        {
            GuiUtils.CallMethodThatUpdatesControlUI(chartMeasure, GUI_GraphClear);
            GuiUtils.DisableControl(buttonSweep);
            var sweeper = new FpgaDigitalSynthSweeper(_wavemon, floatTextBoxStart.value, floatTextBoxEnd.value, (UInt32)intTextBoxNumPoints.value);
            sweeper.OnFinished += sweeper_OnFinished;
            sweeper.OnNewValue += sweeper_OnNewValue;
            sweeper.Run();
        }

        /// <summary>
        /// Re-enables the Sweep button so that another sweep can be started.
        /// </summary>
        private void sweeper_OnFinished()
        {
            GuiUtils.EnableControl(buttonSweep);
        }

        /// <summary>
        /// Adds a point to the four RMS series only if the frequency and the x, y and z values are
        /// all above zero, as the log axes require; the total is not checked. The axes are then
        /// rescaled over every point.
        /// </summary>
        private void GUI_UpdateRmsGraphData(FpgaDigitalSynthSweeperPoint new_point)
        {
            GUI_CreateGraphsIfNotCreated();

            if (new_point.f_hz > 0 && new_point.rms.x > 0 && new_point.rms.y > 0 && new_point.rms.z > 0)
            {
                lock (chartMeasure)
                {
                    chartMeasure.Series[SERIES_RMS_TOTAL].Points.AddXY(new_point.f_hz, new_point.rms.total);
                    chartMeasure.Series[SERIES_RMS_X].Points.AddXY(new_point.f_hz, new_point.rms.x);
                    chartMeasure.Series[SERIES_RMS_Y].Points.AddXY(new_point.f_hz, new_point.rms.y);
                    chartMeasure.Series[SERIES_RMS_Z].Points.AddXY(new_point.f_hz, new_point.rms.z);
                    SetChartLimits();
                }
            }
        }

        /// <summary>
        /// Same filter and rescale as the RMS update, applied to the peak values; since each filter
        /// is separate, one sweep point can appear in one set of series and not in the other.
        /// </summary>
        private void GUI_UpdatePeakGraphData(FpgaDigitalSynthSweeperPoint new_point)
        {
            GUI_CreateGraphsIfNotCreated();

            if (new_point.f_hz > 0 && new_point.peak.x > 0 && new_point.peak.y > 0 && new_point.peak.z > 0)
            {
                lock (chartMeasure)
                {
                    chartMeasure.Series[SERIES_PEAK_TOTAL].Points.AddXY(new_point.f_hz, new_point.peak.total);
                    chartMeasure.Series[SERIES_PEAK_X].Points.AddXY(new_point.f_hz, new_point.peak.x);
                    chartMeasure.Series[SERIES_PEAK_Y].Points.AddXY(new_point.f_hz, new_point.peak.y);
                    chartMeasure.Series[SERIES_PEAK_Z].Points.AddXY(new_point.f_hz, new_point.peak.z);
                    SetChartLimits();
                }
            }
        }

        /// <summary>
        /// Scans every point of all eight series and fits one shared Y range and one X range to
        /// them, each widened out to whole powers of ten. For example, Y values from 0.03 to 450
        /// give 10^floor(log10 0.03) = 0.01 and 10^ceil(log10 450) = 1000.
        /// </summary>
        private void SetChartLimits()
        {
            double x_max = double.MinValue;
            double x_min = double.MaxValue;
            double peak_max = double.MinValue;
            double peak_min = double.MaxValue;

            foreach (var serie in chartMeasure.Series)
            {
                foreach (var point in serie.Points)
                {
                    peak_max = Math.Max(peak_max, point.YValues[0]);
                    peak_min = Math.Min(peak_min, point.YValues[0]);
                    x_max = Math.Max(x_max, point.XValue);
                    x_min = Math.Min(x_min, point.XValue);
                }
            }

            
            // A non-positive value can still come from an unchecked total, so the minimum is
            // raised to 1e-20 before its logarithm is taken.
            if (peak_min <= 0)
            {
                peak_min = Math.Pow(10, -20);
            }
            // Gives the range some width when all values are equal. For example, when every value
            // is 100, the maximum becomes 100.001 and rounds up to 1000, while the minimum rounds
            // down to 100.
            if (peak_max <= peak_min)
            {
                peak_max = peak_min + 0.001;
            }

            peak_max = Math.Pow(10, Math.Ceiling(Math.Log10(peak_max)));
            peak_min = Math.Pow(10, Math.Floor(Math.Log10(peak_min)));

            chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisY.Maximum = peak_max;
            chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisY.Minimum = peak_min;
            chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisY.IsLabelAutoFit = true;
            // An interval of zero lets the chart choose the Y tick spacing itself.
            chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisY.Interval = 0;

            
            // Every plotted frequency is above zero, so the logarithm is defined. With the default
            // 0.1 to 500000 Hz, x_min becomes 0.1 and x_max becomes 10^ceil(5.699) = 1000000.
            x_min = Math.Pow(10, Math.Floor(Math.Log10(x_min)));

            // Happens when every frequency is the same power of ten; for example, all points at
            // 1000 Hz give the range 1000 to 10000.
            if (x_max <= x_min)
            {
                x_max = x_min * 10;
            }
            else
            {
                x_max = Math.Pow(10, Math.Ceiling(Math.Log10(x_max)));
            }


            chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisX.Maximum = x_max;
            chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisX.Minimum = x_min;
            chartMeasure.ChartAreas[DRAW_AREA_NAME].AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
        }

        /// <summary>
        /// Each sweep point is passed twice, first for the RMS series and then for the peak series,
        /// each time through the GuiUtils helper with chartMeasure as the control.
        /// </summary>
        private void sweeper_OnNewValue(FpgaDigitalSynthSweeperPoint new_point)
        {
            GuiUtils.CallMethodThatUpdatesControlUI(chartMeasure, GUI_UpdateRmsGraphData, new_point);
            GuiUtils.CallMethodThatUpdatesControlUI(chartMeasure, GUI_UpdatePeakGraphData, new_point);
        }
    }
}
