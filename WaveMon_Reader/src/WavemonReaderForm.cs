/*
 * Shows a connected device's settings, probe limits and alarm options in a Windows Forms window,
 * and switches between offline, parameter and measurement panels. The constructor loads the saved
 * user settings and the UI culture before building the controls, and registers Ctrl+Alt+D to show
 * or hide the maintenance group. When the form is first shown it subscribes a handler to each
 * device comms and data event, then paints every group once from the current _wavemon state. Each
 * handler ignores its argument and repaints its group from the live model, so a late or repeated
 * event only refreshes the screen. Paint methods detach a control's change handler while setting
 * its value, so filling a control is not handled as a user edit, and they keep the value read from
 * the device in the control's Tag.
 */
using SerialDev;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Utils;
using Wavemon;
using WaveMon_Reader.Properties;
using System.Configuration;
using System.IO;
using System.Globalization;
using System.Resources;
using WavemonSpecs;
using ProbeSpecs;
using WavemonCommands;
using static WavemonSpecs.WavemonProductSpecs;
using Timer = System.Windows.Forms.Timer;
using static Utils.DataUtils;


namespace WaveMon_Reader
{
    public partial class WavemonReaderForm : Form
    {
        /// <summary>
        /// PaintAlarmConf looks for these characters with Contains in each alarm's signal string,
        /// so order and other characters do not matter: "BV" ticks both buzzer and vibration, "VB"
        /// does the same, and a string with neither ticks nothing.
        /// </summary>
        private const char BUZZER_SIGNAL_SYMBOL = 'B';
        private const char VIBRATOR_SIGNAL_SYMBOL = 'V';
        private const char NOTHING_SIGNAL_SYMBOL = 'X';
        /// <summary>
        /// GUI_PaintProbesInfo compares each reference value's text only with the average symbol;
        /// any other value, the instantaneous one included, selects the Instant radio button.
        /// </summary>
        private const char REFERENCE_INSTANTANEOUS_SYMBOL = 'I';
        private const char REFERENCE_AVERAGE_SYMBOL = 'A';

        //Wavemon Device Object access
        Wavemon.WavemonDevice _wavemon;

        // Culture Name
        CultureInfo currentCulture;

        Wavemon.LogSessionUploader _selected_item = null;

        TreeNode _selected_node = null;

        // ToolTip Object for the chart
        private ToolTip _chartTooltip = new System.Windows.Forms.ToolTip();

        //Position of the mouse cursor relative to the chart
        private System.Drawing.Point? _chartMousePosition = null;

        //List of possible languages
        private List<WavemonReaderForm.LanguageSelection> _languageList = new List<WavemonReaderForm.LanguageSelection>();

        private bool _registrationAlreadyAskInSession;

        /// <summary>
        /// Defaults that GUI_LoadAndDisplayDataParameters replaces with the saved user settings;
        /// _timeFormat holds a .NET format string, while its combo box shows only "24h" or "12h".
        /// </summary>
        String _dateFormat = "dd/MM/yyyy";
        String _timeFormat = "HH:mm:ss";
        String _height_unit = "m";
        String _gps_format = "DD_dddddd";

        // To allow for a triple key combination to toggle the maintenance menu
        KeyTracker _key_tracker = null;

        System.Drawing.Color _foreColor;
        System.Drawing.Color _backColor;

        bool _chartToBeInitialized = true;

        /// <summary>
        /// The finalizer aborts this thread whenever the field is not null.
        /// </summary>
        System.Threading.Thread _init_registration = null;

        /// <summary>
        /// Pending-save flags for groups of alarm, GPS and snooze controls; PaintAlarmConf clears
        /// the first one after loading the device's values, so a device update discards any pending
        /// buzzer or vibration change.
        /// </summary>
        private bool _AlarmsThresholdVibrationSoundHasToBeSaved = false;
        private bool _AlarmsThresholdInstantAvgHasToBeSaved = false;
        private bool _GPSHasToBeSaved = false;
        private bool _SnoozeHasToBeSaved = false;

        private System.ComponentModel.IContainer components;
        private StatusStrip statusStripManager;
        private ToolStripStatusLabel toolStripStatusLabelConnectionStatus;
        private ToolStrip toolStripGlobalMenu;
        private ToolStripLabel toolStripLabelParameters;
        private SplitContainer splitContainerMeasurements;
        private TreeView treeViewMeasurementList;
        private System.Windows.Forms.DataVisualization.Charting.Chart chartMeasurement;
        private ToolStrip toolStripMeasurementAction;
        private ToolStripLabel toolStripLabelExportCSV;
        private ListBox listBox1;
        private ImageList imageList1;
        private Panel panelParameters;
        private Button buttonParameterCopyClipboard;
        private RichTextBox richTextBoxWaveMonInformation;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripLabel toolStripLabelEraseMeasurement;
        private ToolStripStatusLabel toolStripStatusLabelEmptySpace;
        private ToolStripStatusLabel toolStripStatusLabelCommsBusy;
        private ComboBox comboBoxParametersDateFormat;
        private Label labelParametersDateFormat;
        private ToolStripLabel toolStripLabelBack;
        private Button buttonResetZoom;
        private Panel panelMeasurement;
        private ComboBox comboBoxParametersLanguage;
        private Label labelParametersLanguage;
        private Label labelParametersLogInterval;
        private Button buttonParametersSave;
        private Label labelParametersAvgInterval;
        private Label label1;
        private TextBox textBoxParametersDate;
        private LinkLabel linkLabelSyncDateWithPC;
        private ComboBox comboBoxParametersTimeFormat;
        private Label labelParametersTimeFormat;
        private GroupBox groupBoxParametersSystem;
        private GroupBox groupBoxParametersWaveMon;
        private Panel panelOffline;
        private PictureBox pictureBox1;
        private Label labelWaveMonConnecting;
        private ToolStrip toolStrip1;
        private Label label2;
        private GuiControls.IntTextBox textBoxParametersThresholdIntervallFast;
        private GuiControls.IntTextBox textBoxParametersLogInterval;
        private GuiControls.IntTextBox textBoxParametersLogInterval2;
        private Label label7;
        private Label label6;
        private Label label5;
        private Label labelpercentage;
        private GuiControls.IntTextBox textBoxParametersThreshold1;
        private GuiControls.IntTextBox textBoxParametersAverage;
        private RichTextBox richTextBoxNoData;
        private Button buttonParametersEraseAllMeasurement;
        private CheckBox checkBoxGPSEnabled;
        private CheckBox checkBoxGPSOn;
        private Label labelSoftwareVersion;
        private GroupBox groupBoxParametersWaveMonDate;
        private GroupBox groupBoxParametersWaveMonLog;
        private Label label8;
        private GroupBox groupBoxSysInfo;
        private GroupBox groupBoxParametersWaveMonAverage;
        private ToolStripLabel toolStripLabelDownloadAllMeasurements;
        private CheckBox checkBoxAlarm1Buzzer;
        private CheckBox checkBoxAlarm1Vibration;
        private RadioButton radioButtonAlarm1Avg;
        private RadioButton radioButtonAlarm1Instant;
        private Label label9;
        private CheckBox checkBoxAlarm0Buzzer;
        private CheckBox checkBoxAlarm0Vibration;
        private RadioButton radioButtonAlarm0Avg;
        private RadioButton radioButtonAlarm0Instant;
        private GuiControls.IntTextBox textBoxParametersThreshold0;
        private CheckBox checkBoxshowAvgLED;
        private GroupBox groupBoxParametersWaveMonWarning0;
        private GroupBox groupBoxParametersWaveMonWarning1;
        private Label labelBasedOnAlarm1;
        private Label labelParameterThreshold1;
        private Label label11;
        private Label label4;
        private Label labelBasedOnAlarm0;
        private CheckBox checkBoxChartSeriesEFieldAvg;
        private CheckBox checkBoxChartSeriesEField;
        private CheckBox checkBoxChartSeriesHField;
        private CheckBox checkBoxChartSeriesHFieldAvg;
        private Panel panelCheckBoxFields;
        private CheckBox checkBoxSnoozeAlarm;
        private GroupBox groupBoxMaintenance;
        private CheckBox checkBoxDemo;
        private GroupBox groupBoxLimitsLf;
        private ComboBox comboBoxLimitLfDc;
        private Label labelLimitsLfDc;
        private ComboBox comboBoxLimitLfAc;
        private Label labelLimitsLfAc;
        private Panel panelCheckBoxFieldsLF;
        private CheckBox checkBoxChartSeriesDCField;
        private CheckBox checkBoxChartSeriesACField;
        private CheckBox checkBoxLimitLfAIMDuser;
        private WavemonControls.WavemonSysInfoControl_reader wavemonSysInfoControl_reader1;
        private GroupBox groupBoxLimitsBroadband;
        private ComboBox comboBoxLimitBroadbandAc;
        private Label labelLimitsBroadbandAc;
        private Label labelLimitBroadbandNoHField;
        private ToolStripLabel toolStripLabelCopytoClipBoard;
        private ToolStripSeparator toolStripSeparator2;
        private Timer timerMessageBox;
        private ToolTip toolTipClipboardCopied;
        private CheckBox checkBoxBlackInterface;
        private CheckBox checkBoxChartLogaritmic;
        private CheckBox checkBoxDoubleTap;
        private Label labelMeasurementLimit;
        private GroupBox groupBoxParametersData;
        private Label labelParametersHeightFormat;
        private Label labelParametersGpsFormat;
        private ComboBox comboBoxParametersHeightUnit;
        private ComboBox comboBoxParametersGpsFormat;

        /// <summary>
        /// The order matters: LoadUserSettings sets the UI culture before InitializeComponent reads
        /// the localized resources, and the controls exist only after InitializeComponent, so every
        /// control access comes after it.
        /// </summary>
        public WavemonReaderForm(Wavemon.WavemonDevice wavemon)
        {
            _wavemon = wavemon;

            // This fixes a problem occurring when the Properties.Settings.Default settings were written
            // by a different version of the software. This is dirty but it works since the default behavior
            // of the GUI and software is not to crash every 2 boots :)
            try
            {
                // A user config file that cannot be parsed makes the settings throw
                // ConfigurationErrorsException on first access, which here happens inside
                // LoadUserSettings.
                LoadUserSettings();
            }
            catch (ConfigurationErrorsException error)
            {
                // Deleting the file named in the exception and calling Reload makes the settings
                // fall back to their defaults; the second LoadUserSettings call is outside the
                // try, so a second failure propagates out of the constructor.
                string filename = error.Filename;
                DebugUtils.Trace("User settings file {0} is corrupted. This may be due to a crash or improper exiting of the program. Will reset user settings in order to continue.", error.Filename);
                File.Delete(filename);

                WaveMon_Reader.Properties.Settings.Default.Reload();
                LoadUserSettings();
            }

            // Localized forms read their resources with Thread.CurrentThread.CurrentUICulture, so
            // the culture that LoadUserSettings just set decides the language of every
            // designer-set string.
            InitializeComponent();
            // The nodes present after InitializeComponent are expanded, and root lines and
            // plus/minus buttons are hidden, so the tree reads as a flat list with nothing to
            // collapse.
            treeViewMeasurementList.ExpandAll();
            this.treeViewMeasurementList.ShowRootLines = false;
            this.treeViewMeasurementList.ShowPlusMinus = false;


            // SelectionAlignment only affects the selected paragraphs, so the whole text is
            // selected first to center all of it.
            richTextBoxWaveMonInformation.SelectAll();
            richTextBoxWaveMonInformation.SelectionAlignment = HorizontalAlignment.Center;

            // Start-up layout: the measurement panel and the back button are hidden, and since the
            // last BringToFront call wins, the offline panel ends up on top of the parameters
            // panel.
            panelMeasurement.Visible = false;
            GUI_LoadAndDisplayDataParameters();
            this.toolStripLabelBack.Visible = false;
            panelParameters.BringToFront();
            panelOffline.BringToFront();

            richTextBoxNoData.Text = Resources.Waiting_for_measurement;



            labelSoftwareVersion.Text = Application.ProductVersion;





            // KeyTracker watches this form's keys; Keys.Menu is Alt, so holding Ctrl, Alt and D at
            // the same time calls MaintenanceMenuSequenceDetected.
            _key_tracker = new KeyTracker(this);

            _key_tracker.SubscribeToSequence(new List<Keys>() { Keys.ControlKey, Keys.Menu, Keys.D }, KeyTracker.MatchType.Simultaneous, MaintenanceMenuSequenceDetected);
        }

        /// <summary>
        /// Runs on the garbage collector's finalizer thread, not the window's thread; besides
        /// suspending layout it aborts the background thread when one was stored.
        /// </summary>
        ~WavemonReaderForm()
        {
            this.SuspendLayout();

            if (_init_registration != null)
            {
                _init_registration.Abort();
            }
        }

        /// <summary>
        /// Sets up the settings and the UI culture, and it may be called twice: the constructor
        /// calls it again after deleting a corrupted settings file.
        /// </summary>
        void LoadUserSettings()
        {
            // Upgrade runs only while UpgradeRequired is true, and the flag is cleared right
            // after, so it is not called again for the same settings object.
            if (WaveMon_Reader.Properties.Settings.Default.UpgradeRequired)
            {
                WaveMon_Reader.Properties.Settings.Default.Upgrade();
                WaveMon_Reader.Properties.Settings.Default.UpgradeRequired = false;
            }

            // An empty saved culture selects en-US; a non-empty one is parsed, and the language
            // combo box built in GUI_SetSoftwareLanguageSettings uses the same rule.
            if (WaveMon_Reader.Properties.Settings.Default.languageCulture != "")
            {
                try
                {
                    // A name CultureInfo rejects throws and is only logged: currentCulture then
                    // stays null, the current thread keeps its UI culture, and the default thread
                    // UI culture set below becomes null, which leaves new threads on the system
                    // default.
                    currentCulture = new CultureInfo(WaveMon_Reader.Properties.Settings.Default.languageCulture);
                    Thread.CurrentThread.CurrentUICulture = currentCulture;
                }
                catch (Exception ex)
                {
                    DebugUtils.Trace("Properties.Settings.Default.languageCulture has a bad format: ");
                    ExceptionUtils.ReportProblem(ex);
                }
            }
            else
            {
                currentCulture = new CultureInfo("en-US");
                Thread.CurrentThread.CurrentUICulture = currentCulture;
            }
            // Code that a device event's thread runs on the window's thread through Invoke keeps
            // the event thread's UI culture, so every thread starts with the chosen one.
            CultureInfo.DefaultThreadCurrentUICulture = currentCulture;
        }

        /// <summary>
        /// Copies the four saved display formats into their fields and into the combo boxes;
        /// DropDownList makes each box select-only, and assigning Text picks the matching list
        /// entry.
        /// </summary>
        void GUI_LoadAndDisplayDataParameters()
        {
            _dateFormat = Properties.Settings.Default.dateFormat;

            comboBoxParametersDateFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxParametersDateFormat.Text = _dateFormat;

            _timeFormat = Properties.Settings.Default.timeFormat;

            comboBoxParametersTimeFormat.DropDownStyle = ComboBoxStyle.DropDownList;


            // Only the exact string "HH:mm:ss" shows as 24h; any other saved format, for example
            // "hh:mm:ss tt", shows as 12h.
            if (_timeFormat == "HH:mm:ss")
            {
                comboBoxParametersTimeFormat.Text = "24h";
            }
            else
            {
                comboBoxParametersTimeFormat.Text = "12h";
            }


            // Height unit and GPS format are shown as stored, so the saved text has to match an
            // entry of its combo box.
            _height_unit = Properties.Settings.Default.AltitudeUnits;

            comboBoxParametersHeightUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxParametersHeightUnit.Text = _height_unit;

            _gps_format = Properties.Settings.Default.GpsFormat;

            comboBoxParametersGpsFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxParametersGpsFormat.Text = _gps_format;
        }

        /// <summary>
        /// Like the other update handlers below, it ignores its argument and repaints from the
        /// current _wavemon state.
        /// </summary>
        void Gps_enabled_OnDataUpdated(object obj)
        {
            PaintGpsControls();
        }

        // Description: Called upon reception of data for the double tap configuration
        void double_tap_OnDataUpdated(object obj)
        {
            PaintDoubleTap();

        }


        void avg_on_leds_OnDataUpdated(object obj)
        {
            PaintAvgOnLeds();
        }

        void signals_OnDataUpdated(object sender)
        {
            PaintAlarmConf();
        }
        /// <summary>
        /// Repaints the probe controls through GuiUtils.CallMethodThatUpdatesControlUI with
        /// panelParameters as the control, the same call FormMain_Shown makes for the first paint.
        /// </summary>
        void measurement_devices_OnProbesInfoUpdated()
        {
            GuiUtils.CallMethodThatUpdatesControlUI(panelParameters, GUI_PaintProbesInfo);
        }
        /// <summary>
        /// Nothing is painted unless probe 0 exists. Probe 0 supplies the average interval, both
        /// alarm thresholds, the references and the DC or broadband limit list; probe 1 supplies
        /// the LF AC limit list and, with probe 0, the AIMD user box. For Broadband devices it also
        /// decides the missing H-field warning. Each text box's Tag gets the text just shown from
        /// the device.
        /// </summary>
        void GUI_PaintProbesInfo()
        {
            Probe probe1 = null;
            Probe probe2 = null;

            if (_wavemon.measurement_devices.GetProbe(0, out probe1))
            {
                GuiUtils.SetText(textBoxParametersAverage, probe1.conf_avg.interval_s.ToString());
                textBoxParametersAverage.Tag = textBoxParametersAverage.Text;

                // Both thresholds are written only when the probe reports at least two alarm
                // values; with fewer, both boxes keep their previous text.
                if (probe1.conf_alarms.values.Count >= 2)
                {
                    GuiUtils.SetText(textBoxParametersThreshold0, probe1.conf_alarms.values[0].ToString());
                    textBoxParametersThreshold0.Tag = textBoxParametersThreshold0.Text;

                    GuiUtils.SetText(textBoxParametersThreshold1, probe1.conf_alarms.values[1].ToString());
                    textBoxParametersThreshold1.Tag = textBoxParametersThreshold1.Text;
                }

                //Probe getting System refLimit
                if (_wavemon.sys_info.model.product_specs.product_id == Product.LF)
                {
                    //Limit Configuration Management for WSQ
                    List<string> valid_limits = new List<string>();
                    // Offers only limits that both the probe lists and the device model allows, in
                    // the probe's order: a probe listing A, B, C on a model allowing B and C gives
                    // a list of B and C.
                    foreach (Limit.Id id in probe1.limits)
                    {
                        if (_wavemon.sys_info.model.availableLimits.Contains(id))
                        {
                            valid_limits.Add(Limit.getName(id));
                        }
                    }

                    // A -= with a new delegate removes the existing handler because delegates of
                    // the same method and target compare equal, so filling the list and selecting
                    // the current limit is not handled as a user choice; the handler is attached
                    // again right after.
                    comboBoxLimitLfDc.SelectedIndexChanged -= new EventHandler(comboBoxLimitLfDC_SelectedIndexChanged);
                    GuiUtils.ComboBoxSetItems(comboBoxLimitLfDc, valid_limits, Limit.getName(probe1.current_limit));
                    comboBoxLimitLfDc.SelectedIndexChanged += new EventHandler(comboBoxLimitLfDC_SelectedIndexChanged);
                }
                else if ((_wavemon.sys_info.model.product_specs.product_id == Product.Broadband)
                    && (_wavemon.sys_info.fw_version >= _wavemon.sys_info.model.product_specs.FW_VERSION_LIMITS))
                {
                    List<string> valid_limits = new List<string>();
                    foreach (Limit.Id id in probe1.limits)
                    {
                        if (_wavemon.sys_info.model.availableLimits.Contains(id))
                        {
                            valid_limits.Add(Limit.getName(id));
                        }
                    }

                    comboBoxLimitBroadbandAc.SelectedIndexChanged -= new EventHandler(comboBoxLimitBroadband_SelectedIndexChanged);
                    GuiUtils.ComboBoxSetItems(comboBoxLimitBroadbandAc, valid_limits, Limit.getName(probe1.current_limit));
                    comboBoxLimitBroadbandAc.SelectedIndexChanged += new EventHandler(comboBoxLimitBroadband_SelectedIndexChanged);
                }

                // Everything in this block, including the references that come from probe 0, is
                // applied only when a second probe exists.
                if (_wavemon.measurement_devices.GetProbe(1, out probe2))
                {
                    // Probe 2: 
                    // AC Limit: Detect and Paint
                    if (_wavemon.sys_info.model.product_specs.product_id == WavemonProductSpecs.Product.LF)
                    {
                        //Limit Configuration Management for WSQ
                        List<string> valid_limits = new List<string>();
                        foreach (Limit.Id id in probe2.limits)
                        {
                            if (_wavemon.sys_info.model.availableLimits.Contains(id))
                            {
                                valid_limits.Add(Limit.getName(id));
                            }
                        }

                        comboBoxLimitLfAc.SelectedIndexChanged -= new EventHandler(comboBoxLimitLfAC_SelectedIndexChanged);
                        GuiUtils.ComboBoxSetItems(comboBoxLimitLfAc, valid_limits, Limit.getName(probe2.current_limit));
                        comboBoxLimitLfAc.SelectedIndexChanged += new EventHandler(comboBoxLimitLfAC_SelectedIndexChanged);
                    }

                    // Reference Configuration
                    if (probe1.conf_references.values.Count > 0)
                    {


                        // Checking one radio button unchecks its partner in the same container and
                        // raises CheckedChanged on both, so both handlers are detached before the
                        // change.
                        radioButtonAlarm0Avg.CheckedChanged -= new EventHandler(radioButtonAlarmInstantAvg_CheckedChanged);
                        radioButtonAlarm0Instant.CheckedChanged -= new EventHandler(radioButtonAlarmInstantAvg_CheckedChanged);

                        // The value's text is compared with the average symbol as a string, so the
                        // code works whether the stored value is a char or a one-character string.
                        if (probe1.conf_references.values[0].ToString() == REFERENCE_AVERAGE_SYMBOL.ToString())
                        {
                            radioButtonAlarm0Avg.Checked = true;
                        }
                        else
                        {
                            radioButtonAlarm0Instant.Checked = true;
                        }

                        radioButtonAlarm0Avg.CheckedChanged += new EventHandler(radioButtonAlarmInstantAvg_CheckedChanged);
                        radioButtonAlarm0Instant.CheckedChanged += new EventHandler(radioButtonAlarmInstantAvg_CheckedChanged);
                    }

                    if (probe1.conf_references.values.Count > 1)
                    {
                        radioButtonAlarm1Avg.CheckedChanged -= new EventHandler(radioButtonAlarmInstantAvg_CheckedChanged);
                        radioButtonAlarm1Instant.CheckedChanged -= new EventHandler(radioButtonAlarmInstantAvg_CheckedChanged);

                        if (probe1.conf_references.values[1].ToString() == REFERENCE_AVERAGE_SYMBOL.ToString())
                        {
                            radioButtonAlarm1Avg.Checked = true;
                        }
                        else
                        {
                            radioButtonAlarm1Instant.Checked = true;
                        }

                        radioButtonAlarm1Avg.CheckedChanged += new EventHandler(radioButtonAlarmInstantAvg_CheckedChanged);
                        radioButtonAlarm1Instant.CheckedChanged += new EventHandler(radioButtonAlarmInstantAvg_CheckedChanged);
                    }

                    // Checked only when probe 0 uses the Aim limit and probe 1 uses AimPremium,
                    // AimPremium10 or AimPremiumJunior; any other pairing clears the box.
                    if ((probe1.current_limit == Limit.Id.Aim) && ((probe2.current_limit == Limit.Id.AimPremium)
                        || (probe2.current_limit == Limit.Id.AimPremium10)
                        || (probe2.current_limit == Limit.Id.AimPremiumJunior)))
                    {
                        checkBoxLimitLfAIMDuser.Checked = true;
                    }
                    else
                    {
                        checkBoxLimitLfAIMDuser.Checked = false;
                    }
                }

                // Check if Magnetic Field have a Limit Active, if not Warning
                bool bLimitWarningMissingHField = false;

                if (_wavemon.sys_info.model.product_specs.product_id == WavemonProductSpecs.Product.Broadband)
                {
                    if ((probe1 != null))
                    {
                        if (probe1.definition.p_type !=
                                ProbeSpecs.Probes.ProbeType.NOT_DEFINED)
                        {
                            if (probe1.definition.features.HasFeature(ProbeFeatures.Features.High)
                                    == TriStateBool.True)
                            {
                                if (probe2 != null)
                                {
                                    if (probe2.definition.p_type !=
                                        ProbeSpecs.Probes.ProbeType.NOT_DEFINED)
                                    {
                                        if (probe2.definition.features.HasFeature(
                                            ProbeFeatures.Features.Low) == TriStateBool.True)
                                        {
                                            if (!probe2.limits.Contains(
                                                probe1.current_limit))
                                            {
                                                bLimitWarningMissingHField = true;
                                            }
                                            else
                                            {
                                                bLimitWarningMissingHField = false;
                                            }
                                        }
                                        else
                                        {
                                            bLimitWarningMissingHField = false;
                                        }
                                    }
                                    else
                                    {
                                        bLimitWarningMissingHField = false;
                                    }
                                }
                                else
                                {
                                    bLimitWarningMissingHField = false;
                                }
                            }
                            else
                            {
                                bLimitWarningMissingHField = false;
                            }
                        }
                        else
                        {
                            bLimitWarningMissingHField = false;
                        }
                    }
                    else
                    {
                        bLimitWarningMissingHField = false;
                    }
                }

                // Set for every product, so the label is hidden on non-Broadband devices; it is
                // not touched when probe 0 is missing, because this line sits inside that check.
                labelLimitBroadbandNoHField.Visible = bLimitWarningMissingHField;
            }
        }

        void log_conf_OnDataUpdated(object obj)
        {
            PaintLogConf();
        }

        /// <summary>
        /// Log interval 0 gives the first interval in seconds, and interval 1 gives the second
        /// interval and its threshold; a missing entry passes an empty string, so with one
        /// configured interval the second interval and threshold boxes get empty text.
        /// </summary>
        void PaintLogConf()
        {
            String L1 = String.Empty;
            String L2 = String.Empty;
            String L2Thr = String.Empty;

            if (_wavemon.log.conf.Log_intervals.Count > 0)
            {
                L1 = _wavemon.log.conf.Log_intervals[0].Secs.ToString();
            }

            if (_wavemon.log.conf.Log_intervals.Count > 1)
            {
                L2 = _wavemon.log.conf.Log_intervals[1].Secs.ToString();
                L2Thr = _wavemon.log.conf.Log_intervals[1].Threshold.ToString();
            }

            GUI_UpdateTextBoxWithTag(textBoxParametersLogInterval, L1);
            GUI_UpdateTextBoxWithTag(textBoxParametersLogInterval2, L2);
            GUI_UpdateTextBoxWithTag(textBoxParametersThresholdIntervallFast, L2Thr);
        }


        /// <summary>
        /// Each detected Ctrl+Alt+D press flips the maintenance group between shown and hidden.
        /// </summary>
        void MaintenanceMenuSequenceDetected()
        {
            groupBoxMaintenance.SetControlVisibility(!groupBoxMaintenance.Visible);
        }


        /// <summary>
        /// The box is enabled only when availability is True, so Unknown disables it as well as
        /// False; check state and Tag change only when is_on is known, so Unknown keeps the
        /// previous tick.
        /// </summary>
        void PaintAvgOnLeds()
        {
            checkBoxshowAvgLED.SetControlEnabledState(_wavemon.settings.avg_on_leds.is_available == TriStateBool.True);

            if (_wavemon.settings.avg_on_leds.is_on != TriStateBool.Unknown)
            {
                checkBoxshowAvgLED.SetControlCheckedState(_wavemon.settings.avg_on_leds.is_on == TriStateBool.True);
                checkBoxshowAvgLED.Tag = checkBoxshowAvgLED.Checked;
            }
        }

        /// <summary>
        /// Needs signal strings for both alarms; with fewer than two, all four boxes are cleared.
        /// With values "B" and "V", alarm 0 gets the buzzer only and alarm 1 the vibration only.
        /// </summary>
        void PaintAlarmConf()
        {
            bool audio0, vibe0, audio1, vibe1;

            if (_wavemon.settings.signals.values.Count >= 2)
            {
                audio0 = _wavemon.settings.signals.values[0].Contains(BUZZER_SIGNAL_SYMBOL);
                vibe0 = _wavemon.settings.signals.values[0].Contains(VIBRATOR_SIGNAL_SYMBOL);
                audio1 = _wavemon.settings.signals.values[1].Contains(BUZZER_SIGNAL_SYMBOL);
                vibe1 = _wavemon.settings.signals.values[1].Contains(VIBRATOR_SIGNAL_SYMBOL);

                checkBoxAlarm0Buzzer.SetControlCheckedState(audio0);
                checkBoxAlarm0Vibration.SetControlCheckedState(vibe0);
                checkBoxAlarm1Buzzer.SetControlCheckedState(audio1);
                checkBoxAlarm1Vibration.SetControlCheckedState(vibe1);
            }
            else
            {
                checkBoxAlarm0Buzzer.SetControlCheckedState(false);
                checkBoxAlarm0Vibration.SetControlCheckedState(false);
                checkBoxAlarm1Buzzer.SetControlCheckedState(false);
                checkBoxAlarm1Vibration.SetControlCheckedState(false);
            }

            // Runs on both branches, so any repaint from the device drops the pending-save state
            // of these four check boxes.
            _AlarmsThresholdVibrationSoundHasToBeSaved = false;
        }


        /// <summary>
        /// Fires both when the panel is shown and when it is hidden, so the information text is
        /// rebuilt in either case.
        /// </summary>
        void panelParameters_VisibleChanged(object sender, EventArgs e)
        {
            GuiUtils.CallMethodThatUpdatesControlUI(richTextBoxWaveMonInformation, GUI_UpdateWaveMonInformation);
        }

        /// <summary>
        /// Form.Shown is raised only the first time the form is displayed, so the event
        /// subscriptions below are added once. The theme and localized strings come first, then the
        /// subscriptions, then one full paint from the current device state, so no group waits for
        /// its first update event.
        /// </summary>
        private void FormMain_Shown(object sender, EventArgs e)
        {
            GUI_UI_Black();
            checkBoxBlackInterface.Checked = WaveMon_Reader.Properties.Settings.Default.UI_Black;

            Set_UI_Localized_Strings();

            //Registering function to the events
            _wavemon.comms.OnConnected += new Action(OnCommEventDetected);
            _wavemon.comms.OnDisconnected += new Action(OnCommEventDetected);
            _wavemon.comms.OnAttached += new Action(OnCommEventDetected);
            _wavemon.comms.OnDetached += new Action(OnCommEventDetected);
            _wavemon.comms.OnDataSent += new EventHandler<DataExchangedEventArgs>(comms_OnDataSent);
            _wavemon.comms.OnDataReceived += new EventHandler<DataExchangedEventArgs>(comms_OnDataReceived);

            _wavemon.disk.OnDataUpdated += new Action<object>(OnDiskDataUpdated);
            _wavemon.gps.OnDataUpdated += new Action<object>(gps_info_OnDataUpdated);
            _wavemon.log.OnDataUpdated += new Action<object>(log_OnDataUpdated);
            _wavemon.log.conf.OnDataUpdated += new Action<object>(log_conf_OnDataUpdated);
            _wavemon.measurement_devices.OnProbesInfoUpdated += measurement_devices_OnProbesInfoUpdated;
            _wavemon.settings.snooze.OnDataUpdated += new Action<object>(snooze_info_OnDataUpdated);
            _wavemon.settings.mode_demo.OnDataUpdated += new Action<object>(mode_demo_OnDataUpdated);
            _wavemon.settings.signals.OnDataUpdated += new Action<object>(signals_OnDataUpdated);
            _wavemon.settings.avg_on_leds.OnDataUpdated += new Action<object>(avg_on_leds_OnDataUpdated);
            _wavemon.settings.double_tap.OnDataUpdated += new Action<object>(double_tap_OnDataUpdated);
            _wavemon.settings.gps_enabled.OnDataUpdated += new Action<object>(Gps_enabled_OnDataUpdated);
            _wavemon.sys_info.OnDataUpdated += new Action<object>(OnSystemInfoDataUpdated);
            _wavemon.time.OnDataUpdated += new Action<object>(OnTimeDataUpdated);

            panelParameters.VisibleChanged += new EventHandler(panelParameters_VisibleChanged);

            GuiUtils.HideControl(buttonResetZoom);

            //Force communication state controls
            SetCommStateDependantControls();
            // Builds the language list once, since each call adds the four entries again.
            GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetSoftwareLanguageSettings);

            this.checkUpdateNeeded();

            // Hands the device to the system-information control before the groups below are
            // painted.
            wavemonSysInfoControl_reader1.SetDevice(_wavemon);
            //Set the alarm configuration
            PaintAlarmConf();
            PaintAvgOnLeds();
            PaintDoubleTap();
            PaintGpsControls();

            GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_UpdateSnoozeControls);

            // Limits, log intervals and probe data depend on system and probe information that
            // exists only with a connected device; otherwise they are painted later by their
            // update events.
            if (_wavemon.is_connected)
            {
                //Update limit value and list of limit
                PaintSysInfoDependantInfo();
                PaintLogConf();

                GuiUtils.CallMethodThatUpdatesControlUI(panelParameters, GUI_PaintProbesInfo);
            }
        }

        /// <summary>
        /// Binding DataSource and setting SelectedValue both change the selection, so the change
        /// handler is detached for the whole method and attached again at its end; the combo box
        /// shows CultureName and returns CultureID as its value.
        /// </summary>
        private void GUI_SetSoftwareLanguageSettings()
        {
            ///////////////////////////
            // ADDING LANGUAGE LIST  //
            ///////////////////////////
            comboBoxParametersLanguage.SelectedIndexChanged -= new EventHandler(comboBoxParametersLanguage_SelectedIndexChanged);

            _languageList.Add(new WavemonReaderForm.LanguageSelection("en-US", "English"));
            _languageList.Add(new WavemonReaderForm.LanguageSelection("fr", "Français"));
            _languageList.Add(new WavemonReaderForm.LanguageSelection("es", "Español"));
            _languageList.Add(new WavemonReaderForm.LanguageSelection("zh", "中国人"));

            comboBoxParametersLanguage.DataSource = _languageList;
            comboBoxParametersLanguage.DisplayMember = "CultureName";
            comboBoxParametersLanguage.ValueMember = "CultureID";

            ///////////////////////////////////////
            // SELECTING LAST USED LANGUAGE FIRST //
            ///////////////////////////////////////
            if (WaveMon_Reader.Properties.Settings.Default.languageCulture != "")
            {
                comboBoxParametersLanguage.SelectedValue = WaveMon_Reader.Properties.Settings.Default.languageCulture;
            }
            else
            {
                comboBoxParametersLanguage.SelectedValue = "en-US";
            }

            comboBoxParametersLanguage.SelectedIndexChanged += new EventHandler(comboBoxParametersLanguage_SelectedIndexChanged);
        }
    }
}
