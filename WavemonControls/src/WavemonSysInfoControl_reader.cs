/*
 * Displays a device's app and FPGA firmware versions and lets the user pick files to start an app
 * or FPGA update, showing its progress and end message. SetDevice attaches the device: it
 * subscribes to info, FPGA, connection and updater events, and starts two reads. Each read runs on
 * its own thread, takes the device state under its own lock, stores it in fields, and then queues
 * GUI_SetUi through GuiUtils so the controls are rebuilt from those fields on the control's
 * thread. Updater events drive the progress bar and label. Disconnecting clears the stored values,
 * and disposing detaches the handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using static Corporate.Bravevik;
using Firmware;
using SerialDev;
using SerialDeviceDisk;
using Wavemon;
using WavemonControls.Properties;

namespace WavemonControls
{
    public partial class WavemonSysInfoControl_reader : UserControl
    {
        /// <summary>
        /// Device whose info is shown and whose updaters are followed; null after the parameterless
        /// constructor until SetDevice is called.
        /// </summary>
        private WavemonDevice _wavemon;

        /// <summary>
        /// _has_fpga means an FPGA answered its scratch check while connected, and _needs_fpga
        /// means the device reports one is required; both are written by GatherFpgaInfoThread under
        /// _lock_fpga and reset by ClearInfo.
        /// </summary>
        private bool _has_fpga;
        private bool _needs_fpga;

        /// <summary>
        /// Set when an update starts, true only if the app firmware updater is the one running, and
        /// read when the update ends to pick which reconnect message to show.
        /// </summary>
        private bool _warnUserToDisconnectWaveMonToFinishUpdate;

        /// <summary>
        /// Builds the controls through the parameterless constructor first, then attaches the
        /// device, which subscribes to its events and starts both reads.
        /// </summary>
        public WavemonSysInfoControl_reader(WavemonDevice wavemon_)
            : this ()
        {
            SetDevice(wavemon_);
        }

        private DateTime _app_date = DateTime.MinValue;
        private string _hw_version = string.Empty;
        private string _product_name = string.Empty;

        private VersionNumber _device_fpga_version;
        private VersionNumber _device_bootloader_version;
        private VersionNumber _device_app_version;
        /// <summary>
        /// Value meaning no version was read; GUI_SetUi compares the app version against it with ==
        /// to choose the warning colour.
        /// </summary>
        private readonly VersionNumber NO_VERSION = new VersionNumber(0, 0, 0, ' ');

        /// <summary>
        /// Updaters this control follows, the app firmware updater and the FPGA updater; refilled
        /// on each subscribe so unsubscribe detaches from the same objects it attached to.
        /// </summary>
        private List<SerialDeviceDisk.SerialDeviceFirmwareUpdater> _updaters = new List<SerialDeviceFirmwareUpdater>();

        /// <summary>
        /// Separate locks let an app/bootloader read and an FPGA read run together, while two reads
        /// of the same kind run one after the other.
        /// </summary>
        private readonly object _lock_bootloader_app = new object();
        private readonly object _lock_fpga = new object();

        /// <summary>
        /// Makes only the first time the control becomes visible trigger fresh reads; later
        /// visibility changes do nothing.
        /// </summary>
        private bool _first_displayed = true;


        public WavemonSysInfoControl_reader()
        {
            InitializeComponent();

            String tooltip_no_bootloader_app = "No bootloader! Won't be able to burn flash";
            // The tooltip is attached to the app file link but made inactive below, so it does not
            // appear until something sets Active.
            tip_no_bootloader_cannot_update_app = new ToolTip();
            tip_no_bootloader_cannot_update_app.SetToolTip(this.linkLabelAppSetFile, tooltip_no_bootloader_app);
            tip_no_bootloader_cannot_update_app.Active = false;
            // Gives every version NO_VERSION and both flags false so GUI_SetUi has defined values
            // before any device data arrives.
            ClearInfo();

            VisibleChanged += WavemonSysInfoControl_reader_VisibleChanged;
        }

        ~WavemonSysInfoControl_reader()
        {
            this.SuspendLayout();
            //being destroyed... clear all info
            ClearInfo();
            DataUpdatesUnsubscribe();
        }
        /// <summary>
        /// Detaches from the old device first so its callbacks stop reaching this control, then
        /// subscribes to the new one and starts both reads, which finish after this returns.
        /// Passing null leaves no subscriptions, and the reads store no-version and false values.
        /// </summary>
        public void SetDevice(WavemonDevice wavemon_)
        {
            if (_wavemon != null)
            {
                DataUpdatesUnsubscribe();
            }
            _wavemon = wavemon_;
            DataUpdatesSubscribe();
            GatherFpgaInfo();
            GatherAppBootloaderVersions();
        }

        /// <summary>
        /// Applies a theme: the fore colour goes to the labels, the group box text and both links
        /// (normal and visited), and the back colour to the control and the group box; the version
        /// text boxes are not touched.
        /// </summary>
        public void GUI_UI_Set_Color(Color _foreColor, Color _backColor)
        {
            labelFpgaVersion.ForeColor = _foreColor;
            labelProgramVersion.ForeColor = _foreColor;
            labelFirmDownProgress.ForeColor = _foreColor;
            labelFirmDownloadProgress.ForeColor = _foreColor;
            BackColor = _backColor;
            groupBoxFactoryFirmware.BackColor = _backColor;
            groupBoxFactoryFirmware.ForeColor = _foreColor;
            linkLabelAppSetFile.LinkColor = _foreColor;
            linkLabelAppSetFile.VisitedLinkColor = _foreColor;
            linkLabelFpgaSetFile.LinkColor = _foreColor;
            linkLabelFpgaSetFile.VisitedLinkColor = _foreColor;
        }

        #region GUI callbacks

        private void WavemonSysInfoControl_reader_VisibleChanged(object sender, EventArgs e)
        {
            // Reads run only on the first show and only with a device; GUI_SetUi is queued at once
            // with the stored values, and each read queues it again when it finishes.
            if (Visible && _first_displayed)
            {
                _first_displayed = false;

                if (_wavemon != null)
                {
                    GatherAppBootloaderVersions();
                    GatherFpgaInfo();
                }

                Utils.GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetUi);
            }
        }

        /// <summary>
        /// Rebuilds the visible state from the stored fields and the updaters; it only reads them,
        /// so calling it repeatedly is harmless.
        /// </summary>
        private void GUI_SetUi()
        {
            textBoxProgramVersion.Text = _device_app_version.ToString();
            var ver_color = Color.White;
            // Example: a disconnected device leaves the app version at NO_VERSION, so the box
            // shows that value on the wrong-data colour instead of white.
            if (_device_app_version == NO_VERSION)
            {
                ver_color = Corporate.Bravevik.Colors.WRONG_DATA;
            }
            textBoxProgramVersion.BackColor = ver_color;

            // True if any followed updater reports is_updating; the cancel controls and progress
            // show only then, and both file links are disabled so a second update cannot start.
            var updating = UpdateInProgress();

            //Here are all the buttons and components that need to disable
            buttonFactoryCancelUpdate.Visible = updating;
            buttonFactoryCancelUpdate.Enabled = updating;
            progressBarFirmwareUpdate.Enabled = updating;
            labelFirmDownProgress.Enabled = updating;
            labelFirmDownloadProgress.Enabled = updating;
            // The FPGA link, label and box appear only when the device says an FPGA is required,
            // whether or not one answered.
            linkLabelFpgaSetFile.Visible = _needs_fpga;
            linkLabelFpgaSetFile.Enabled = !updating;
            linkLabelAppSetFile.Enabled = !updating;

            labelFpgaVersion.Visible = _needs_fpga;
            textBoxFpgaVersion.Visible = _needs_fpga;
            // The FPGA text is written only when an FPGA answered; otherwise the box keeps the
            // text it had.
            if (_has_fpga)
            {
                textBoxFpgaVersion.Text = _device_fpga_version.ToString();
            }
        }

        #endregion

        #region observed updates
        private void DataUpdatesSubscribe()
        {
            if (_wavemon != null)
            {
                // Locking the device object keeps this from interleaving with
                // DataUpdatesUnsubscribe or with other code that locks the same device.
                lock (_wavemon)
                {
                    _wavemon.sys_info.OnDataUpdated += sys_info_OnDataUpdated;
                    _wavemon.fpga.OnDataUpdated += fpga_OnDataUpdated;

                    _wavemon.comms.OnDisconnected += comms_OnDisconnected;
                    _wavemon.comms.OnConnected += comms_OnConnected;

                    // Clearing first keeps a repeated subscribe from listing the same updater
                    // twice.
                    _updaters.Clear();
                    _updaters.Add(_wavemon.firmware_updater);
                    _updaters.Add(_wavemon.fpga.updater);

                    foreach (var updater in _updaters)
                    {
                        updater.FileDownloadProgress += updater_FileDownloadProgressReported;
                        updater.FileDownloadCompleted += updater_FileDownloadCompleted;
                        updater.UpdateFinished += updater_UpdateFinished;
                        updater.UpdateStarted += updater_UpdateStarted;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the same handlers, using the updater list captured at subscribe time; called
        /// before a device is replaced and when the control is disposed.
        /// </summary>
        private void DataUpdatesUnsubscribe()
        {
            if (_wavemon != null)
            {
                lock (_wavemon)
                {
                    _wavemon.sys_info.OnDataUpdated -= sys_info_OnDataUpdated;
                    _wavemon.fpga.OnDataUpdated -= fpga_OnDataUpdated;

                    _wavemon.comms.OnDisconnected -= comms_OnDisconnected;
                    _wavemon.comms.OnConnected -= comms_OnConnected;

                    foreach (var updater in _updaters)
                    {
                        updater.FileDownloadProgress -= updater_FileDownloadProgressReported;
                        updater.FileDownloadCompleted -= updater_FileDownloadCompleted;
                        updater.UpdateFinished -= updater_UpdateFinished;
                        updater.UpdateStarted -= updater_UpdateStarted;
                    }
                }
            }
        }

        private void fpga_OnDataUpdated(object obj)
        {
            GatherFpgaInfo();
        }

        /// <summary>
        /// Starts the FPGA read on a new thread and returns at once; the true result says nothing
        /// about the read.
        /// </summary>
        private bool GatherFpgaInfo()
        {
            var thd = new System.Threading.Thread(GatherFpgaInfoThread);
            thd.Start();
            return true;
        }

        /// <summary>
        /// Stores the new FPGA state only when a value differs, and requests the UI refresh after
        /// releasing the lock.
        /// </summary>
        private void GatherFpgaInfoThread()
        {
            bool do_gui_update = false;

            System.Threading.Monitor.Enter(_lock_fpga);
            // Both flags need a connected device and a tri-state value of exactly True, and any
            // other state counts as no. Example: connected with required True and scratch_ok not
            // True gives needs_fpga true, has_fpga false and NO_VERSION, so the link shows while
            // the version text is left alone.
            bool needs_fpga = _wavemon != null && _wavemon.comms.is_connected && _wavemon.fpga.required == Utils.DataUtils.TriStateBool.True;
            bool has_fpga = _wavemon != null && _wavemon.comms.is_connected && _wavemon.fpga.scratch_ok == Utils.DataUtils.TriStateBool.True;
            VersionNumber device_fpga_version;
            if (has_fpga)
            {
                device_fpga_version = new VersionNumber(_wavemon.fpga.version);
            }
            else
            {
                device_fpga_version = NO_VERSION;
            }
            //if anything changed, update the gui
            if (device_fpga_version != _device_fpga_version || has_fpga != _has_fpga || needs_fpga != _needs_fpga)
            {
                _device_fpga_version = device_fpga_version;
                _has_fpga = has_fpga;
                _needs_fpga = needs_fpga;
                do_gui_update = true;
            }
            System.Threading.Monitor.Exit(_lock_fpga);

            if (do_gui_update)
            {
                Utils.GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetUi);
            }
        }

        /// <summary>
        /// Refreshes with the stored values at once, then starts a new read that refreshes again
        /// when it finishes.
        /// </summary>
        private void sys_info_OnDataUpdated(object obj)
        {
            Utils.GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetUi);
            GatherAppBootloaderVersions();
        }

        private void GatherAppBootloaderVersions()
        {
            var thd = new System.Threading.Thread(GatherAppBootloaderVersionsThread);
            thd.Start();
        }

        /// <summary>
        /// Reads the bootloader and app versions, the compile date, the hardware version and the
        /// product name, each only if the device marks that part valid; a missing part or a
        /// disconnected device leaves its no-version or empty default. The results are stored and a
        /// refresh is requested without comparing them to the old values.
        /// </summary>
        private void GatherAppBootloaderVersionsThread()
        {
            VersionNumber device_bootloader_version = NO_VERSION;
            VersionNumber device_app_version = NO_VERSION;
            DateTime app_date = DateTime.MinValue;
            string hw_version = string.Empty, product_name = string.Empty;
            // Reads started by events that fire close together store their results one at a time.
            System.Threading.Monitor.Enter(_lock_bootloader_app);
            if (_wavemon != null && _wavemon.comms.is_connected)
            {
                if (_wavemon.sys_info.bootloader_version_is_valid)
                {

                    device_bootloader_version = new VersionNumber(_wavemon.sys_info.bootloader_version);

                }
                if (_wavemon.sys_info.fw_version_is_valid)
                {
                    device_app_version = new VersionNumber(_wavemon.sys_info.fw_version);
                    app_date = _wavemon.sys_info.fw_compilation_date;
                }
                if (_wavemon.sys_info.data_is_valid)
                {
                    hw_version = _wavemon.sys_info.hw_version;
                    product_name = _wavemon.sys_info.product_name;
                }
            }

            //save values
            this._device_bootloader_version = device_bootloader_version;
            this._device_app_version = device_app_version;
            this._app_date = app_date;
            this._hw_version = hw_version;
            this._product_name = product_name;

            Utils.GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetUi);

            System.Threading.Monitor.Exit(_lock_bootloader_app);
        }

        /// <summary>
        /// On connect, both reads run again, each on its own thread.
        /// </summary>
        private void comms_OnConnected()
        {
            GatherAppBootloaderVersions();
            GatherFpgaInfo();
        }

        /// <summary>
        /// Clears and refreshes at once so old versions vanish as soon as the link drops; no reads
        /// are started.
        /// </summary>
        private void comms_OnDisconnected()
        {
            ClearInfo();
            Utils.GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetUi);
        }

        /// <summary>
        /// Resets every stored value to its no-data default; it touches no controls, so callers
        /// queue GUI_SetUi afterwards when the screen must change.
        /// </summary>
        private void ClearInfo()
        {
            _device_app_version = NO_VERSION;
            _app_date = DateTime.MinValue;
            _device_bootloader_version = NO_VERSION;
            _device_fpga_version = NO_VERSION;
            _has_fpga = false;
            _needs_fpga = false;
            _hw_version = string.Empty;
            _product_name = string.Empty;
        }
        #endregion
        private void linkLabelAppSetFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // A chosen file goes to the app update path with its product check; cancelling the
            // dialog only resets the progress bar.
            if (openFileDialogFirmwareSelectFile.ShowDialog() == DialogResult.OK)
            {
                AppStartUpdateWithfile(openFileDialogFirmwareSelectFile.FileName);
            }
            else
            {
                Utils.GuiUtils.SetProgressBarValue(progressBarFirmwareUpdate, 0);
            }
        }

        /// <summary>
        /// First tries without overriding the product check. Only ValidFormatInvalidProduct lets the user
        /// confirm and retry with the override. Any other validation failure shows a generic
        /// message and stops.
        /// </summary>
        private void AppStartUpdateWithfile(string file_path)
        {
            SerialDeviceFirmwareUpdater.FirmFileValidation reason;
            bool ok = false;

            //OR (after validation)
            if (_wavemon.firmware_updater.UpdateStart(file_path, false, out reason))
            {
                ok = true;
            }
            else if (reason == SerialDeviceFirmwareUpdater.FirmFileValidation.ValidFormatInvalidProduct)
            {//just warn the user, in case he wants to update a wrong file
                Utils.DebugUtils.Trace("Wavemon app update - Failed to start update due to invalid product mark found in file.");
                if (MessageBox.Show("The selected file does not appear to be a correct firmware file for the current device." + Environment.NewLine +
                    "Do not proceed unless you are completely sure, the process may render the device unusable." + Environment.NewLine +
                    "Do you want to update this device with the selected file?", "Please confirm",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    Utils.DebugUtils.Trace("Wavemon app update - firmware file product mark overriden by user, starting update.");
                    // The retry passes true to override the product check, and its result replaces
                    // ok; answering No leaves ok false, so the trace reports a failed start.
                    ok = _wavemon.firmware_updater.UpdateStart(file_path, true, out reason);
                }
            }
            else
            {
                MessageBox.Show(Resources.UpdateFailedPleaseCheckFile);
            }

            if (ok)
            {
                Utils.DebugUtils.Trace("Wavemon app update started.");
            }
            else
            {
                Utils.DebugUtils.Trace("Wavemon app update - Failed to start update.");
            }
        }

        private void linkLabelFpgaSetFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (openFileDialogFirmwareSelectFile.ShowDialog() == DialogResult.OK)
            {
                //OR (after validation)
                SerialDeviceFirmwareUpdater.FirmFileValidation reason;
                // The FPGA update offers no product override: any validation failure only writes a
                // trace and returns, with no message to the user.
                if (!_wavemon.fpga.updater.UpdateStart(openFileDialogFirmwareSelectFile.FileName, false, out reason))
                {
                    Utils.DebugUtils.Trace("Wavemon FPGA udpate failed to start");
                    return;
                }
                Utils.DebugUtils.Trace("Wavemon FPGA udpate started: " + openFileDialogFirmwareSelectFile.FileName);
            }
            else
            {
                Utils.GuiUtils.SetProgressBarValue(progressBarFirmwareUpdate, 0);
            }
        }

        // Download started.
        private void updater_UpdateStarted(string file_name)
        {
            //we will warn the user only if the update is for the app or HW - if it's the FPGA no
            _warnUserToDisconnectWaveMonToFinishUpdate = false;
            // Every update start re-evaluates the flag; an FPGA start leaves it false because only
            // the app firmware updater's is_updating sets it.
            if (_wavemon.firmware_updater.is_updating)
            {
                _warnUserToDisconnectWaveMonToFinishUpdate = true;
            }

            //set progress bar to 0
            Utils.GuiUtils.SetProgressBarValue(progressBarFirmwareUpdate, 0);
            // The progress reset and UI refresh on every start make the cancel button and bar
            // appear for the new update.
            Utils.GuiUtils.SetText(labelFirmDownloadProgress, "0%");
            Utils.GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetUi);
        }

        // Download completed.
        private void updater_UpdateFinished(bool is_successful)
        {
            // The end message is shown from the control's thread: shown from the updater's thread,
            // its message loop froze the window under Mono when the device reconnected.
            Utils.GuiUtils.CallMethodThatUpdatesControlUI(this, ShowUpdateFinished, is_successful);
        }

        /// <summary>
        /// Runs on the control's thread: refreshes the UI, then shows either the failure message or
        /// one of two reconnect messages chosen by the flag set at start, each owned by a new
        /// topmost form so it sits above other windows.
        /// </summary>
        private void ShowUpdateFinished(bool is_successful)
        {
            Utils.GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetUi);

            if (!is_successful)
            {
                MessageBox.Show(new Form() { TopMost = true }, Resources.Update_failed_or_was_interrupted);
            }
            else
            {
                if (_warnUserToDisconnectWaveMonToFinishUpdate)
                {
                    MessageBox.Show(new Form() { TopMost = true }, Resources.Please_disconnect_the_USB_and_connect_it_back_to_finish_the_update_dot_You_should_see_the_progress_with_the_yellow_LEDs_on_the_WaveMon_dot);
                }
                else
                {
                    MessageBox.Show(new Form() { TopMost = true }, Resources.Please_disconnect_the_USB_and_connect_it_back_to_finish_the_update_dot);
                }
            }
            //set progress bar to 0, we are back to say firware version(not updating) but we need the text box
            Utils.GuiUtils.SetProgressBarValue(progressBarFirmwareUpdate, 0);
        }

        /// <summary>
        /// The bar and label go to 100 for either value of download_ok; a failed update is reported
        /// through ShowUpdateFinished.
        /// </summary>
        private void updater_FileDownloadCompleted(bool download_ok)
        {
            //We finish the  "AAA%" display
            Utils.GuiUtils.SetProgressBarValue(progressBarFirmwareUpdate, 100);
            Utils.GuiUtils.SetText(labelFirmDownloadProgress, "100%");
        }

        // Download progress reported.
        private void updater_FileDownloadProgressReported(ProgressChangedEventArgs obj)
        {
            //Progress bar, usefull only for firmware update, not settings
            Utils.GuiUtils.SetProgressBarValue(progressBarFirmwareUpdate, obj.ProgressPercentage);
            // The updater's percentage is shown as is in both places; for example, 42 puts the bar
            // at 42 and the label at "42%".
            Utils.GuiUtils.SetText(labelFirmDownloadProgress, obj.ProgressPercentage.ToString() + "%");
        }

        /// <summary>
        /// Sends cancel to every followed updater, not only the one running; the button is visible
        /// only while one is updating.
        /// </summary>
        private void buttonFactoryCancelUpdate_Click(object sender, EventArgs e)
        {
            foreach (var updater in _updaters)
            {
                updater.UpdateCancel();
            }
        }

        /// <summary>
        /// Stops at the first updater that reports is_updating; an empty list, before any device is
        /// set, gives false.
        /// </summary>
        private bool UpdateInProgress()
        {
            bool updating = false;
            for (int i = 0; (updating == false) && (i < _updaters.Count); i++)
            {
                updating = _updaters[i].is_updating;
            }
            return updating;
        }

        private void linkLabelResetFirmware_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            _wavemon.settings.ResetFirmwareInfoInEeprom();
        }
    }
}
