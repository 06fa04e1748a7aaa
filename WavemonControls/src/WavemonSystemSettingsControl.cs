/*
 * Shows a device's serial, model, three probe slots and real-time clock, and lets the user write a
 * new serial or set the device clock to the PC time. SetDevice attaches a WavemonDevice and
 * subscribes to its time, sys_info and measurement_devices update events. Each handler goes
 * through GuiUtils.CallMethodThatUpdatesControlUI to GUI_SetUi or GUI_UpdateRtcControls, which
 * repaint from device state or clear the fields when there is no valid connected data. The Set
 * button is enabled only while the typed serial differs from the stored one, and after a
 * successful serial write a foreground thread derives the probe configuration from the new serial.
 * Subscriptions are removed on Dispose, in the finalizer and when another device is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using static Corporate.Bravevik;
using GuiControls;
using Utils;
using Wavemon;
using static Wavemon.MeasurementDevices;

namespace WavemonControls
{
    public partial class WavemonSystemSettingsControl : UserControl
    {
        /// <summary>
        /// Null until SetDevice is called; while it is null, GUI_SetUi clears every field and the
        /// Set button stays disabled.
        /// </summary>
        private WavemonDevice _wavemon;

        /// <summary>
        /// Holds the boxes in slot order A, B, C, because GUI_SetUi pairs box i with entry i of the
        /// probe match list.
        /// </summary>
        private List<TextBox> _probe_textboxes;

        /// <summary>
        /// Built over textBoxDevSerial with SerialIsEdited as its test; sys_info_OnDataUpdated
        /// refreshes it before repainting.
        /// </summary>
        private EditionSignaler _serial_edition_signaler;

        private object serial_changer_lock = new object();

        public WavemonSystemSettingsControl(WavemonDevice wavemon_) : this()
        {
            this.SetDevice(wavemon_);

        }
        //~~

        public WavemonSystemSettingsControl()
        {
            // Must run first, because the probe list and the signaler below take the text boxes it
            // creates.
            this.InitializeComponent();

            _probe_textboxes = new List<TextBox>();
            _probe_textboxes.Add(textBoxProbeA);
            _probe_textboxes.Add(textBoxProbeB);
            _probe_textboxes.Add(textBoxProbeC);

            _serial_edition_signaler = new EditionSignaler(this.textBoxDevSerial, SerialIsEdited);

            // Initial state of controls.
            GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetUi);

            // Lets the first appearance with a device attached trigger one more full repaint.
            this.VisibleChanged += OnVisibleChanged;
        }
        //~~

        ~WavemonSystemSettingsControl()
        {
            // Removes the device event handlers so the device stops calling into this control;
            // this does nothing when no device was set.
            this.SuspendLayout();
            DataUpdatesUnsubscribe();
        }
        //~~

        public void SetDevice(WavemonDevice wavemon_)
        {
            // Detaches from the previous device so it no longer fires handlers here. Passing null
            // unsubscribes, subscribes to nothing, and GUI_SetUi then clears the fields.
            if (_wavemon != null)
            {
                this.DataUpdatesUnsubscribe();
            }

            _wavemon = wavemon_;

            this.DataUpdatesSubscribe();

            // Initial state of controls.
            GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetUi);
        }
        //~~

        #region UI color definition for probes.

        private Color PROBE_COLOR_OK = System.Drawing.Color.White;
        /// <summary>
        /// Probe box background colours by ProbeStatus; the unused colour marks a slot beyond the
        /// end of the probe list.
        /// </summary>
        private Color PROBE_COLOR_ERROR = System.Drawing.Color.IndianRed;
        private Color PROBE_COLOR_UNUSED = System.Drawing.Color.Gray;
        private Color PROBE_COLOR_MISSING = System.Drawing.Color.Orange;
        private Color PROBE_COLOR_UNEXPECTED = System.Drawing.Color.Yellow;

        #endregion
        //~~~



        private bool SerialIsEdited(Control ctrl)
        {
            // True only with a device attached, valid sys_info and text that differs from the
            // stored serial, for example stored "A1" and typed "A2". With no device or invalid
            // data it reports not edited, so the Set button stays disabled.
            bool retv = false;

            if (this._wavemon != null && this._wavemon.sys_info.data_is_valid)
            {
                if (this._wavemon.sys_info.device_serial != this.textBoxDevSerial.Text)
                {
                    retv = true;
                }
            }

            return retv;
        }
        //~~


        #region UI initialization

        /// <summary>
        ///  Called only when the view is visible in UI.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnVisibleChanged(object sender, EventArgs e)
        {
            // The repaint happens once. The flag is cleared only when the control is visible and a
            // device is set, so showing it without a device leaves the repaint pending.
            if ((this.Visible) && (_first_displayed) && (this._wavemon != null))
            {
                _first_displayed = false;
                // Initial state of controls.
                GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetUi);
            }
        }
        //~~

        private bool _first_displayed = true;

        #endregion
        //~~~


        /// <summary>
        /// Subscribes for events.
        /// </summary>
        private void DataUpdatesSubscribe()
        {
            if (this._wavemon != null)
            {
                // Takes the device object itself as the lock while adding handlers to its three
                // event sources; removal below uses the same lock.
                lock (this._wavemon)
                {
                    this._wavemon.time.OnDataUpdated += this.time_OnDataUpdated;
                    this._wavemon.sys_info.OnDataUpdated += this.sys_info_OnDataUpdated;
                    this._wavemon.measurement_devices.OnProbesInfoUpdated += this.measurement_devices_OnProbesInfoUpdated;

                }
            }

        }
        //~~

        /// <summary>
        /// Unsubscribes from events.
        /// </summary>
        private void DataUpdatesUnsubscribe()
        {
            if (this._wavemon != null)
            {
                lock (this._wavemon)
                {
                    this._wavemon.time.OnDataUpdated -= this.time_OnDataUpdated;
                    this._wavemon.sys_info.OnDataUpdated -= this.sys_info_OnDataUpdated;
                    this._wavemon.measurement_devices.OnProbesInfoUpdated -= this.measurement_devices_OnProbesInfoUpdated;

                }
            }

        }
        //~~

        #region Watcher delegates

        private void time_OnDataUpdated(object obj)
        {
            // A time update refreshes only the clock box and the sync link, not the whole view.
            GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_UpdateRtcControls);
        }

        private void sys_info_OnDataUpdated(object obj)
        {
            // Refreshes the signaler first, because the stored serial may have changed, and that
            // changes what SerialIsEdited returns.
            this._serial_edition_signaler.Refresh();
            GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetUi);

        }


        private void measurement_devices_OnProbesInfoUpdated()
        {
            GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetUi);
        }


        private void GUI_SetUi()
        {

            // The view is cleared in any of three cases: no device, not connected, or system info
            // not yet valid.
            if ((this._wavemon == null) || (this._wavemon.is_connected == false) || (this._wavemon.sys_info.data_is_valid == false))
            {
                this.GUI_ClearInfo();
                return;
            }

            this.GUI_UpdateRtcControls();

            // Setting the text raises TextChanged. Since the text now equals the stored serial,
            // SerialIsEdited returns false and the Set button is disabled.
            this.textBoxDevSerial.Text = _wavemon.sys_info.device_serial;
            Color serial_color = System.Drawing.Color.LightGray;
            // False gives the wrong-data colour, True gives white, and any other value keeps light
            // gray.
            switch (this._wavemon.sys_info.device_serial_is_valid)
            {
                case DataUtils.TriStateBool.False:
                    serial_color = Corporate.Bravevik.Colors.WRONG_DATA;
                    break;
                case DataUtils.TriStateBool.True:
                    serial_color = System.Drawing.Color.White;
                    break;
            }
            this.textBoxDevSerial.BackColor = serial_color;


            this.textBoxModel.Text = this._wavemon.sys_info.model.description;

            // Probes.
            List<Tuple<ProbeStatus, string>> probes;
            // Returns one (status, text) pair per probe, and the list may hold fewer entries than
            // there are boxes.
            this._wavemon.measurement_devices.DefinedProbesMatchModelProbes(out probes);
            for (int i = 0; i < this._probe_textboxes.Count; i++)
            {
                // With two entries, boxes A and B are coloured by status and box C turns gray and
                // empty; entries beyond the third are not shown.
                if (i >= probes.Count)
                {
                    this._probe_textboxes[i].BackColor = PROBE_COLOR_UNUSED;
                    this._probe_textboxes[i].Text = string.Empty;
                }
                else
                {
                    // Any status not listed below falls back to the error colour.
                    Color col = PROBE_COLOR_ERROR;
                    switch (probes[i].Item1)
                    {
                        case ProbeStatus.ProbeMismatch:
                            col = PROBE_COLOR_ERROR;
                            break;
                        case ProbeStatus.ProbeMissing:
                            col = PROBE_COLOR_MISSING;
                            break;
                        case ProbeStatus.ProbeOk:
                            col = PROBE_COLOR_OK;
                            break;
                        case ProbeStatus.ProbeUnexpected:
                            col = PROBE_COLOR_UNEXPECTED;
                            break;
                        default:
                            col = PROBE_COLOR_ERROR;
                            break;
                    }
                    this._probe_textboxes[i].BackColor = col;
                    this._probe_textboxes[i].Text = probes[i].Item2;
                }
            }

        }
        //~~

        private void GUI_ClearInfo()
        {

            // The clock colour is left unchanged, and the probe boxes reset to the OK colour
            // rather than the unused gray.
            this.textBoxDeviceClock.Text = string.Empty;

            this.textBoxDevSerial.Text = string.Empty;
            this.textBoxModel.Text = string.Empty;
            foreach (TextBox text in this._probe_textboxes)
            {
                text.Text = string.Empty;
                text.BackColor = PROBE_COLOR_OK;
            }
        }
        //~~

        private void GUI_UpdateRtcControls()
        {
            this.textBoxDeviceClock.Text = this._wavemon.time.current_device_time.ToString("yyyy-MM-dd HH:mm:ss");

            // Follows comms.is_connected, which is a different flag from the device-level
            // is_connected checked in GUI_SetUi.
            this.linkLabelSyncClock.Enabled = this._wavemon.comms.is_connected;

            // Compares against local PC time. A device clock 20 s ahead or behind shows white; one
            // 45 s off shows the wrong-data colour.
            if (Math.Abs((this._wavemon.time.current_device_time - DateTime.Now).TotalSeconds) < 30)
            {
                this.textBoxDeviceClock.BackColor = Color.White;
            }
            else
            {
                this.textBoxDeviceClock.BackColor = Corporate.Bravevik.Colors.WRONG_DATA;
            }
        }
        //~~

        #endregion
        //~~~~

        #region GUI events

        /// <summary>
        /// Sets the device clock to the PC time.
        /// </summary>
        private void linkLabelSyncClock_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Blanks the clock box until the next time update repaints it, then sends the PC's
            // local time to the device.
            GuiUtils.SetText(this.textBoxDeviceClock, string.Empty);
            this._wavemon.time.RtcDateTimeSet(DateTime.Now);
        }
        //~~

        private void textBoxDevSerial_TextChanged(object sender, EventArgs e)
        {
            // The designer also wires this handler to the Set button's own TextChanged, and it
            // runs through the marshalling helper on the button.
            GuiUtils.CallMethodThatUpdatesControlUI(this.buttonSetDeviceSerial, GUI_ButtonSetSerialSetEnabledDisabled);
        }
        //~~

        private void GUI_ButtonSetSerialSetEnabledDisabled()
        {
            this.buttonSetDeviceSerial.Enabled = SerialIsEdited(textBoxDevSerial);
        }


        /// <summary>
        /// Sets the new device serial.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSetDeviceSerial_Click(object sender, EventArgs e)
        {
            // The result arrives later through on_complete_SetSerial, not here.
            GuiUtils.CallMethodThatUpdatesControlUI(this.textBoxDevSerial, GUI_SetSerialFromTextBox);
        }
        //~~

        private void GUI_SetSerialFromTextBox()
        {
            this._wavemon.sys_info.SetSerial(this.textBoxDevSerial.Text, this.on_complete_SetSerial);
            return;
        }
        //~~


        private void on_complete_SetSerial(object sender, SerialDev.DeviceTransactionEventArgs e)
        {
            // On failure nothing is done, so the typed text and the button state stay as they
            // were.
            if (e.is_success)
            {

                string new_serial = e.answer.ToString();

                // Only an answer of at least 10 characters triggers probe configuration; an
                // 8-character answer leaves the probes unchanged.
                if (new_serial.Length >= 10)
                {
                    ThreadStart starter = new ThreadStart(()=>{ SetProbesConfFromDeviceSerialBlocking(new_serial); } );
                    // Runs the blocking call off the UI thread. Because it is a foreground thread,
                    // the process will not exit until the call finishes.
                    new Thread(starter) { IsBackground = false }.Start();
                }

                return;
            }

        }
        //~~

        private void SetProbesConfFromDeviceSerialBlocking(string new_device_serial)
        {
            // Keeps the Set button disabled while the probe configuration is in progress.
            GuiUtils.DisableControl(this.buttonSetDeviceSerial);

            // Saves the previous wait-cursor state so it can be restored after the blocking call
            // returns.
            bool previous_wait_cursor = Application.UseWaitCursor;
            Application.UseWaitCursor = true;

            this._wavemon.measurement_devices.SetProbesConfFromDeviceSerialBlocking(new_device_serial);

            Application.UseWaitCursor = previous_wait_cursor;

            // Re-checks the current text against the stored serial to decide whether Set is
            // enabled again.
            GuiUtils.CallMethodThatUpdatesControlUI(this.buttonSetDeviceSerial, GUI_ButtonSetSerialSetEnabledDisabled);
        }
        //~~




        #endregion
        //~~~~

    }
}
