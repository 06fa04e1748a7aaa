/*
 * Partial of the main reader form that handles the measurement chart and the device parameters
 * panel. Its event handlers export the selected measurement to CSV, show or hide chart series and
 * switch the log scale, clamp parameter text boxes to allowed ranges, send probe limit choices to
 * the connected device, start firmware updates from bundled files, erase device logs, open
 * registration on a separate thread, and apply a light or dark colour scheme. User choices are
 * kept in Properties.Settings.Default and saved right after each change. Alarm edits only raise
 * the _...HasToBeSaved flags. The threshold handlers call one another, so one edit re-checks every
 * dependent box.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using System.Data;
using System.Security.Cryptography;
using System.Threading;
using System.Linq;

using System.Globalization;
using UnitsNet;
using UnitsNet.Units;
using System.Windows.Forms.DataVisualization.Charting;
using Wavemon;
using WavemonSpecs;
using Firmware;
using Utils;

using static Corporate.Bravevik;

using Network;

namespace WaveMon_Reader

{
	public partial class WavemonReaderForm:Form
	{
        /// <summary>
        /// Exports the selected measurement to a CSV file chosen by the user. It needs
        /// _selected_item with parsed data. The default name joins device serial, measurement date
        /// and time, and MakeValidFileName cleans characters that the date and time formats may add
        /// and that a file name cannot hold.
        /// </summary>
        private void toolStripLabelExportCSV_Click(object sender, EventArgs e)
        {
			// The application-wide wait cursor serves as a busy flag here: a click during a
			// running export or firmware update does nothing.
			if (Application.UseWaitCursor == true)
				return;

			SaveFileDialog saveFileDialog = new SaveFileDialog();

			DateTime measurementDate=_selected_item.parsed_data.GetDateTime();
			String dateString= measurementDate.ToString(_dateFormat);
			// The time is formatted with en-US culture, so parts such as AM/PM designators in the
			// name do not vary with the PC's culture.
			String currentTimeStr = measurementDate.ToString(_timeFormat, (IFormatProvider)(new CultureInfo("en-US")));
			saveFileDialog.Filter = "Excel files (.csv)|*.csv";
			saveFileDialog.FileName = StringUtils.MakeValidFileName(_selected_item.parsed_data.header.device_serial + "-" + dateString + "-" + currentTimeStr);

			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				Application.UseWaitCursor = true;
				// DoEvents lets the wait cursor paint before GenerateCsv blocks the UI thread.
				Application.DoEvents();
				// Any _height_unit other than "ft" exports heights in metres.
				LengthUnit heightUnitConverter= LengthUnit.Meter;
				if (_height_unit == "ft")
				{
					heightUnitConverter = LengthUnit.Foot;
				}
				// The CSV is built from the local copy of the measurement file (file_local_path),
				// using the current date, time, height and GPS display formats.
				bool result=Wavemon.Report.UserReport.GenerateCsv(_wavemon.sys_info.model.product_specs.product_id, _selected_item.file_local_path, saveFileDialog.FileName, _dateFormat,  _timeFormat, heightUnitConverter,  _gps_format);

				Application.UseWaitCursor = false;

				// A false result only shows a message. The wait cursor is already cleared, so the
				// form is usable again.
				if (result == false)
				{
                    MessageBox.Show(Properties.Resources.Can_not_save_file_dot_Please_with_a_different_name_or_check_if_the_file_is_already_open);
				}
			}			
		}

		/// <summary>
		/// Shared by the six series check boxes. The sender is identified by its Text compared to
		/// localized resources, so it relies on Set_UI_Localized_Strings having set those texts. A
		/// box matching none skips to the rescale and save. Each branch stores the choice and shows
		/// or hides the series with the matching name.
		/// </summary>
		private void checkBoxChartSeries_CheckedChanged(object sender, EventArgs e)
		{
			if (((CheckBox)sender).Text == Properties.Resources.E_field)
            {
                Properties.Settings.Default.chartEFieldActivated = ((CheckBox)sender).Checked;
                GuiUtils.SerieEnable(chartMeasurement, "E", Properties.Settings.Default.chartEFieldActivated);
            }
            else
			if (((CheckBox)sender).Text == Properties.Resources.E_field_avg)
			{
				Properties.Settings.Default.chartEFieldAvgActivated = ((CheckBox)sender).Checked;
				GuiUtils.SerieEnable(chartMeasurement, "E_avg", Properties.Settings.Default.chartEFieldAvgActivated);
			}
			else
			if (((CheckBox)sender).Text == Properties.Resources.H_field)
			{
				Properties.Settings.Default.chartHFieldActivated = ((CheckBox)sender).Checked;
				GuiUtils.SerieEnable(chartMeasurement, "H", Properties.Settings.Default.chartHFieldActivated);
			}
			else
			if (((CheckBox)sender).Text == Properties.Resources.H_field_avg)
			{
				Properties.Settings.Default.chartHFieldAvgActivated = ((CheckBox)sender).Checked;
				GuiUtils.SerieEnable(chartMeasurement, "H_avg", Properties.Settings.Default.chartHFieldAvgActivated);
			}
			else
			if (((CheckBox)sender).Text == Properties.Resources.DC_field)
			{
				Properties.Settings.Default.chartDCFieldActivated = ((CheckBox)sender).Checked;
				GuiUtils.SerieEnable(chartMeasurement, "DC", Properties.Settings.Default.chartDCFieldActivated);
			}
			else
			if (((CheckBox)sender).Text == Properties.Resources.AC_field)
			{
				Properties.Settings.Default.chartACFieldActivated = ((CheckBox)sender).Checked;
				GuiUtils.SerieEnable(chartMeasurement, "AC", Properties.Settings.Default.chartACFieldActivated);
			}

			//V3.3.1007 Recalculate maximum for showing all sieres
			chartMeasurement.ChartAreas[0].AxisY.Maximum = Double.NaN;
			// Setting Maximum to NaN returns the Y axis to automatic, and RecalculateAxesScale
			// recomputes it from the series now shown.
			chartMeasurement.ChartAreas[0].RecalculateAxesScale();
			// A computed maximum of 0, as when the shown data are all zero, is replaced by 1 so
			// the Y axis keeps a non-empty range.
			if (chartMeasurement.ChartAreas[0].AxisY.Maximum == 0)
				chartMeasurement.ChartAreas[0].AxisY.Maximum = 1;

			// Saving here makes the series choice persist across sessions.
			Properties.Settings.Default.Save();
			treeViewMeasurementList.Focus();
		}

		private void checkBoxChartLogaritmic_CheckedChanged(object sender, EventArgs e)
		{
			// The chart's initialization sets the box from the stored setting: nothing changed
			// then, and rebuilding the chart inside its own initialization added every series twice.
			if (Properties.Settings.Default.ChartLogarithmicScale == ((CheckBox)sender).Checked)
				return;
			// The new scale is stored and saved before the rebuild, so the chart is redrawn after
			// the setting holds the new choice.
			Properties.Settings.Default.ChartLogarithmicScale = ((CheckBox)sender).Checked;
			Properties.Settings.Default.Save();

			// The whole chart is cleared and rebuilt so every series is drawn again under the new
			// scale.
			GUI_ClearAllChartInfo();
			GuiUtils.CallMethodThatUpdatesControlUI(chartMeasurement, GUI_UpdateChartData);
		}

		/// <summary>
		/// Starts a firmware update from a file. When the binary header parses and names a product
		/// other than the connected one, the update is refused. When it does not parse, that check
		/// is skipped and UpdateStart's own file validation decides.
		/// </summary>
		private void startUpdate(String filename)
		{
            SerialDeviceDisk.SerialDeviceFirmwareUpdater.FirmFileValidation fileValidation;
            Firmware.ExecutableBinPic24Cylavan executable = new Firmware.ExecutableBinPic24Cylavan(filename);
            if (executable.bin_info_parsed && WavemonProductSpecs.GetProductByName(executable.product_str) != _wavemon.sys_info.model.product_specs.product_id) {
				MessageBox.Show(Properties.Resources.Firmware_update_fw_for_another_device);
				return;
			}

            // On success only the wait cursor is switched on here. The fileValidation result is
            // not read further.
            if (_wavemon.firmware_updater.UpdateStart(filename, false, out fileValidation))
            {
                Application.UseWaitCursor = true;
			}
			else
			{
				MessageBox.Show(Properties.Resources.Please_verify_the_firmware_file_dot_It_does_not_seem_to_be_ok_dot);
			}
		}

		/// <summary>
		/// Clamps the log interval to 10..3600, with a message either way: for example 5 becomes 10
		/// and 4000 becomes 3600.
		/// </summary>
		private void textBoxParametersLogInterval_Validated(object sender, EventArgs e)
		{
			int limit_min = 10;
			int limit_max = 3600;
			if (textBoxParametersLogInterval.value < limit_min)
			{
				textBoxParametersLogInterval.Text = limit_min.ToString();
				MessageBox.Show(string.Format(Properties.Resources.Minimum_log_interval_is_xx_seconds, limit_min));

			}
			if (textBoxParametersLogInterval.value > limit_max)
			{
   				textBoxParametersLogInterval.Text = limit_max.ToString();
				MessageBox.Show(string.Format(Properties.Resources.Maximum_log_interval_is_xx_seconds, limit_max));

			}
		}

		/// <summary>
		/// Same clamp with a range of 1..3600, but a value below 1 is corrected without a message.
		/// </summary>
		private void textBoxParametersLogInterval2_Validated(object sender, EventArgs e)
		{
            int limit_min = 1;
			int limit_max = 3600;
			if (textBoxParametersLogInterval2.value < limit_min)
			{
				textBoxParametersLogInterval2.Text = limit_min.ToString();
			}
			if (textBoxParametersLogInterval2.value > limit_max)
			{
				textBoxParametersLogInterval2.Text = limit_max.ToString();
				MessageBox.Show(string.Format(Properties.Resources.Maximum_log_interval_is_xx_seconds, limit_max));

			}
		}

		/// <summary>
		/// The fast threshold may not exceed either alarm threshold. With alarm thresholds 50 and
		/// 80, a fast value of 90 is set to 50, the smaller one. The product minimum from
		/// getMinimumThreshold is checked afterwards.
		/// </summary>
		private void textBoxParametersThresholdIntervallFast_Validated(object sender, EventArgs e)
		{
			if (textBoxParametersThresholdIntervallFast.value > textBoxParametersThreshold0.value
				||
				textBoxParametersThresholdIntervallFast.value > textBoxParametersThreshold1.value)
			{
				textBoxParametersThresholdIntervallFast.Text = Math.Min(textBoxParametersThreshold0.value, textBoxParametersThreshold1.value).ToString();
				MessageBox.Show(Properties.Resources.Threshold_between_low_and_high_field_value_has_to_be_lower_than_alarms_threshold);

			}
            int limit_min = getMinimumThreshold();
    		if (textBoxParametersThresholdIntervallFast.value < limit_min)
			{
				textBoxParametersThresholdIntervallFast.Text = limit_min.ToString();
				MessageBox.Show(string.Format(Properties.Resources.Minimum_threshold_is_xx_percent, limit_min));

			}
		}

		/// <summary>
		/// Raises threshold 0 to at least 20, then runs the full alarm threshold check, then the
		/// fast threshold check.
		/// </summary>
		private void textBoxParametersThreshold1_Validated(object sender, EventArgs e)
		{
			int limit_min = 20;
			if (textBoxParametersThreshold0.value < limit_min)
			{
				textBoxParametersThreshold0.Text = limit_min.ToString();
			}
			textBoxParametersThreshold_Validated(sender, e);
			textBoxParametersThresholdIntervallFast_Validated(sender, e);
		}

		/// <summary>
		/// Minimum threshold percentage: 10 for Broadband devices, 25 for any other product.
		/// </summary>
		int getMinimumThreshold()
		{
			if (_wavemon.sys_info.model.product_specs.product_id == WavemonProductSpecs.Product.Broadband)
			return 10;
            else
                return 25;


        }
		/// <summary>
		/// Threshold 1 must not be below threshold 0 only while both alarms use the same mode, both
		/// instant or both not. Otherwise the order is not enforced. A violation copies threshold
		/// 0's text into threshold 1, and Broadband gets its own message.
		/// </summary>
		private void textBoxParametersThreshold_Validated(object sender, EventArgs e)
		{
			if (textBoxParametersThreshold1.value < textBoxParametersThreshold0.value
            &&
            (radioButtonAlarm0Instant.Checked ==	radioButtonAlarm1Instant.Checked))
			{
                textBoxParametersThreshold1.Text = textBoxParametersThreshold0.Text;
                if (_wavemon.sys_info.model.product_specs.product_id == WavemonProductSpecs.Product.Broadband)
                    MessageBox.Show(Properties.Resources.Alarm_threshold_2_has_to_be_higher_than_alarm_threshold_1_when);
                else
                    MessageBox.Show(Properties.Resources.Alarm_threshold_2_has_to_be_higher_than_alarm_threshold_1);

			}
            // Both thresholds are then raised to the product minimum, and the fast threshold is
            // re-checked last because its upper bound depends on both.
            int limit_min = getMinimumThreshold();
            if (textBoxParametersThreshold1.value < limit_min)
			{
				textBoxParametersThreshold1.Text = 	limit_min.ToString();
				MessageBox.Show(string.Format(Properties.Resources.Minimum_threshold_is_xx_percent, limit_min));

			}
			if (textBoxParametersThreshold0.value < limit_min)
			{
				textBoxParametersThreshold0.Text = limit_min.ToString();
				MessageBox.Show(string.Format(Properties.Resources.Minimum_threshold_is_xx_percent, limit_min));
			}
			textBoxParametersThresholdIntervallFast_Validated(sender, e);
		}

		/// <summary>
		/// Erases every measurement on the device after confirmation. The button is disabled and
		/// shows a wait cursor, and DoEvents repaints it before the modal prompt.
		/// </summary>
		private void buttonParametersEraseAllMeasurement_Click_1(object sender, EventArgs e)
		{
			buttonParametersEraseAllMeasurement.Cursor	=	Cursors.WaitCursor;
			buttonParametersEraseAllMeasurement.Enabled	=	false;
			Application.DoEvents();
			if (MessageBox.Show(Properties.Resources.Are_you_sure_you_want_to_erase_all_measurement, "Sure?", MessageBoxButtons.OKCancel) == DialogResult.OK)
			{
                // Deletes the contents of the device's A:\LOG\ folder. The second argument grows
                // with the number of known sessions: 10 sessions give 1000 + 10 * 50 = 1500.
                if (_wavemon.disk.DeleteDirectoryContentsBlocking("A:\\LOG\\", 1000 + (_wavemon.log.sessions.Count * 50)))  
                    {
					MessageBox.Show(Properties.Resources.Measurements_erased);
				}
				else
				{
					MessageBox.Show(Properties.Resources.Error_measurements_not_erased);
				}
			}

			// The tree is cleared and the measurement panel hidden on every path, including Cancel
			// and a failed erase.
			treeViewMeasurementList.Nodes.Clear();
			buttonParametersEraseAllMeasurement.Enabled	= true;
			buttonParametersEraseAllMeasurement.Cursor	= Cursors.Default;
			GuiUtils.HideControl(panelMeasurement);
		}

		/// <summary>
		/// Opens registration automatically only when it has not been asked this session, the
		/// settings still mark the unit to be registered, and the internet check passes. The menu
		/// item bypasses all three conditions.
		/// </summary>
		protected void registerUnit()
		{
			var conf = Properties.Settings.Default;
		 	if (_registrationAlreadyAskInSession || !conf.tobeRegistered  || !Network.NetUtils.InternetConnectionCheckPasses()) return;
         	InitAndOpenRegistrationForm();
        }

		private void productRegistrationToolStripMenuItem_Click(object sender, EventArgs e)
		{
			InitAndOpenRegistrationForm();
		}

		/// <summary>
		/// The registration form runs on its own STA thread with its own message loop via
		/// Application.Run, so the main form stays responsive. STA is the apartment WinForms UI
		/// threads need.
		/// </summary>
		private void InitAndOpenRegistrationForm()
		{
			_init_registration = new Thread(new ThreadStart(Thread_InitAndOpenRegistrationForm));
			_init_registration.SetApartmentState(ApartmentState.STA);
			_init_registration.IsBackground = false;  //Para que termine aunque se cierre Form_Main
			_init_registration.Start();
		}

		/// <summary>
		/// The flag is set on the registration thread and read by registerUnit on the UI thread.
		/// Setting it before Application.Run marks the session as asked while the form is still
		/// open.
		/// </summary>
		private void Thread_InitAndOpenRegistrationForm()
		{
			_registrationAlreadyAskInSession = true;
            Application.Run(new Registration(_wavemon.sys_info.device_serial, CultureInfo.CurrentCulture.TwoLetterISOLanguageName));
        }

        /// <summary>
        /// Calls Upload on each session in the device's log list, in list order.
        /// </summary>
        private void toolStripLabelDownloadAllMeasurements_Click(object sender, EventArgs e)
        {
            foreach (var log in _wavemon.log.sessions)
            {
				log.Upload();
            }
        }
        /// <summary>
        /// The hand cursor is applied to the whole tool strip that holds toolStripLabelParameters,
        /// not to the label alone.
        /// </summary>
        private void toolStripLabelDownloadAllMeasurements_MouseEnter(object sender, EventArgs e)
        {
			toolStripLabelParameters.GetCurrentParent().Cursor		= Cursors.Hand;

		}

		private void toolStripLabelDownloadAllMeasurements_MouseLeave(object sender, EventArgs e)
		{
			toolStripLabelParameters.GetCurrentParent().Cursor		= Cursors.Default;

        }
		/// <summary>
		/// Offers a firmware update when the device reports valid system info and its version is
		/// older than the latest version stored in settings. Only LF and Broadband have a bundled
		/// file. For other products the version stays 0.0.0 and the path stays empty.
		/// </summary>
		private void checkUpdateNeeded()
		{

            VersionNumber last_available_version = new VersionNumber(0, 0, 0, ' ');
			String fw_file_path = String.Empty;
			// Without valid system info fw_version cannot be trusted, so no comparison is made.
			if (_wavemon.sys_info.data_is_valid==false)
			{
				return;
			}
			if (_wavemon.sys_info.model.product_specs.product_id == WavemonProductSpecs.Product.LF)
			{
				last_available_version = new VersionNumber((uint)Properties.Settings.Default.lastFirmware_LF_Major, (uint)Properties.Settings.Default.lastFirmware_LF_Minor, 0, ' ');
				fw_file_path = Application.StartupPath + @"/content/WaveMonLF.BIN";
			}
			else	if (_wavemon.sys_info.model.product_specs.product_id == WavemonProductSpecs.Product.Broadband)
			{
				last_available_version = new VersionNumber((uint)Properties.Settings.Default.lastFirmware_RF_Major, (uint)Properties.Settings.Default.lastFirmware_RF_Minor, 0, ' ');
				fw_file_path = Application.StartupPath + @"/content/WaveMonBroadband.BIN";
			}
			// The && short-circuits, so the prompt appears only when the device version is older.
			if (_wavemon.sys_info.fw_version < last_available_version
			&&
    		DialogResult.OK == MessageBox.Show(Properties.Resources.New_firmware_available + System.Environment.NewLine + String.Format(Properties.Resources.Do_you_want_to_update, 15),
            Properties.Resources.InformationTitle,
			MessageBoxButtons.OKCancel)
			     )
			{
                // The parameters panel is shown and painted before startUpdate, which may block or
                // show its own messages.
                GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_ShowParametersPanel); 
			    Application.DoEvents();
				startUpdate(fw_file_path);

			}
		}

		/// <summary>
		/// Clamps the averaging interval to 1..3600 with a message. Values above 1800 are rounded
		/// to a multiple of 10 and values above 180 to a multiple of 5. Values up to 180 stay as
		/// typed.
		/// </summary>
		private void textBoxParametersAverage_Validated(object sender, EventArgs e)
		{
			int avg_int = textBoxParametersAverage.value;

			int limit_min = 1;
			int limit_max = 3600;
			if (avg_int < limit_min)
			{
				textBoxParametersAverage.Text = limit_min.ToString();
				MessageBox.Show(string.Format(Properties.Resources.Minimum_average_interval_is_xx_seconds, limit_min));
				return;
			}
			else if (avg_int > limit_max)
			{
				textBoxParametersAverage.Text = limit_max.ToString();
				MessageBox.Show(string.Format(Properties.Resources.Maximum_average_interval_is_xx_seconds, limit_max));
				return;
			}

			else if (avg_int > 1800)
			{
				// Math.Round on a decimal rounds halves to even: 1845 / 10 = 184.5 gives 1840,
				// while 1855 gives 1860.
				avg_int = ((int)Math.Round(avg_int / 10M, 0)) * 10;
				textBoxParametersAverage.Text = avg_int.ToString();
				return;
			}
			else if (avg_int > 180)
			{
				// Dividing by 5 never leaves an exact half, so this rounds to the nearest
				// multiple: 182 gives 180 and 188 gives 190.
				avg_int = ((int)Math.Round(avg_int / 5M, 0)) * 5;
				textBoxParametersAverage.Text = avg_int.ToString();
				return;
			}
		}

		/// <summary>
		/// Keeps at least one output, buzzer or vibration, on for alarm 0: clearing the last one
		/// ticks the other again. Setting Checked raises that box's handler, which then finds one
		/// box ticked and only sets the flag.
		/// </summary>
		private void checkBoxThreshold0Vibration_CheckedChanged(object sender, EventArgs e)
		{
            if (!checkBoxAlarm0Buzzer.Checked && !checkBoxAlarm0Vibration.Checked)
            {
                checkBoxAlarm0Buzzer.Checked = true;
            }
            // Only marks the alarm output settings as needing to be saved. Nothing is sent to the
            // device here.
            _AlarmsThresholdVibrationSoundHasToBeSaved = true;
		}
		/// <summary>
		/// Mirror of the handler above: when both alarm 0 outputs end up off, vibration is turned
		/// back on.
		/// </summary>
		private void checkBoxThreshold0Sound_CheckedChanged(object sender, EventArgs e)
		{
            if (!checkBoxAlarm0Buzzer.Checked && !checkBoxAlarm0Vibration.Checked)
            {
                checkBoxAlarm0Vibration.Checked = true; 
            }
            _AlarmsThresholdVibrationSoundHasToBeSaved = true;
        }
		/// <summary>
		/// Same rule for alarm 1: when both outputs end up off, the buzzer is turned back on.
		/// </summary>
		private void checkBoxThreshold1Vibration_CheckedChanged(object sender, EventArgs e)
		{
            if (!checkBoxAlarm1Buzzer.Checked && !checkBoxAlarm1Vibration.Checked)
            {
                checkBoxAlarm1Buzzer.Checked = true;
            }
            _AlarmsThresholdVibrationSoundHasToBeSaved = true;
        }
		/// <summary>
		/// Same rule for alarm 1: when both outputs end up off, vibration is turned back on.
		/// </summary>
		private void checkBoxThreshold1Sound_CheckedChanged(object sender, EventArgs e)
		{
            if (!checkBoxAlarm1Buzzer.Checked && !checkBoxAlarm1Vibration.Checked)
            {
                checkBoxAlarm1Vibration.Checked = true;
            }
            _AlarmsThresholdVibrationSoundHasToBeSaved = true;
        }



        /// <summary>
        /// A mode change re-runs the threshold check, because the threshold 1 ≥ threshold 0 rule
        /// applies only while both alarms share a mode.
        /// </summary>
        private void radioButtonAlarmInstantAvg_CheckedChanged(object sender, EventArgs e)
        {
			textBoxParametersThreshold_Validated(sender, e);  //To check if both field have the same configuration now
            _AlarmsThresholdInstantAvgHasToBeSaved = true;
        }

		private void checkBoxSnoozeAlarm_CheckedChanged(object sender, EventArgs e)
		{
			_SnoozeHasToBeSaved = true;

		}
		/// <summary>
		/// Sends demo mode to the device without waiting. The box is not reverted here; the
		/// device's reported state comes back through mode_demo_OnDataUpdated.
		/// </summary>
		private void checkBoxDemo_CheckedChanged(object sender, EventArgs e)
		{
			_wavemon.settings.mode_demo.SetNonBlocking(checkBoxDemo.Checked);
        }

		private void mode_demo_OnDataUpdated(object obj)
		{
			GuiUtils.CallMethodThatUpdatesControlUI(checkBoxDemo, GUI_UpdateDemoModeControls);
		}

		/// <summary>
		/// The handler is detached while Checked is set from the device's state, so reflecting that
		/// state does not send it back to the device. Any TriStateBool value other than True
		/// disables or clears the box.
		/// </summary>
		private void GUI_UpdateDemoModeControls()
		{
			checkBoxDemo.CheckedChanged -= checkBoxDemo_CheckedChanged;
			checkBoxDemo.Enabled = (_wavemon.settings.mode_demo.is_available == DataUtils.TriStateBool.True);
			checkBoxDemo.Checked = (_wavemon.settings.mode_demo.is_on == DataUtils.TriStateBool.True);
			checkBoxDemo.CheckedChanged += checkBoxDemo_CheckedChanged;
		}

		/// <summary>
		/// Broadband only: the one AC limit is sent to probe 0 and probe 1, each only when GetProbe
		/// finds it. The limit is found by its displayed text, so the combo items must match the
		/// limit names.
		/// </summary>
		private void comboBoxLimitBroadband_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_wavemon.sys_info.model.product_specs.product_id != WavemonProductSpecs.Product.Broadband)
			return;

            // A null selection, as while the list is being refilled, sends nothing.
            if (comboBoxLimitBroadbandAc.SelectedItem == null)
                return;

            if (_wavemon.measurement_devices.GetProbe(0, out Probe probe_R0))
            {

                probe_R0.SetLimitBlocking(ProbeSpecs.Limit.getByName(comboBoxLimitBroadbandAc.SelectedItem.ToString()), null, 2000);
            }

            if (_wavemon.measurement_devices.GetProbe(1, out Probe probe_R1))
            {

                probe_R1.SetLimitBlocking(ProbeSpecs.Limit.getByName(comboBoxLimitBroadbandAc.SelectedItem.ToString()), null, 2000);
            }
        }

		/// <summary>
		/// LF only: the DC limit goes to probe 0, and a null selection is ignored.
		/// </summary>
		private void comboBoxLimitLfDC_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_wavemon.sys_info.model.product_specs.product_id != WavemonProductSpecs.Product.LF)
			return;

            if (_wavemon.measurement_devices.GetProbe(0, out Probe probe))
				{
                if (comboBoxLimitLfDc.SelectedItem == null)
                    return;

                probe.SetLimitBlocking(ProbeSpecs.Limit.getByName(comboBoxLimitLfDc.SelectedItem.ToString()), null, 2000);
			}
		}

		/// <summary>
		/// LF only: the AC limit goes to probe 1, and a null selection is ignored.
		/// </summary>
		private void comboBoxLimitLfAC_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_wavemon.sys_info.model.product_specs.product_id != WavemonProductSpecs.Product.LF)
			return;

            if (_wavemon.measurement_devices.GetProbe(1, out Probe probe))
				{
                if (comboBoxLimitLfAc.SelectedItem == null)
                    return;
                probe.SetLimitBlocking(ProbeSpecs.Limit.getByName(comboBoxLimitLfAc.SelectedItem.ToString()), null, 2000);
			}
		}

		private void checkBoxAIMDUser_CheckedChanged(object sender, EventArgs e)
		{

			// The AIMD user profile locks DC to item 0 and AC to item 2. The count checks avoid an
			// out-of-range index while the lists are still being filled. Changing the index raises
			// SelectedIndexChanged, which sends the limit to the probe. Both lists are locked
			// before either is sent: a repaint that unticks the box while a send waits opens them
			// again, and none is locked after it.
			if (checkBoxLimitLfAIMDuser.Checked == true)
            {
				comboBoxLimitLfDc.Enabled = false;
				comboBoxLimitLfAc.Enabled = false;
                if (comboBoxLimitLfDc.Items.Count > 0)
                {
					comboBoxLimitLfDc.SelectedIndex = 0;
                }
                if (comboBoxLimitLfAc.Items.Count > 2)
                {
					comboBoxLimitLfAc.SelectedIndex = 2;
				}
			}
			else
            {
				// Clearing the AIMD box only re-enables both lists. The forced selections stay
				// until the user changes them.
				comboBoxLimitLfDc.Enabled = true;
				comboBoxLimitLfAc.Enabled = true;
            }
		}

        /// <summary>
        /// Renders the chart as a BMP into memory and puts a bitmap built from that stream on the
        /// clipboard. The label's tooltip and back colour then signal success, and the timer
        /// restores them after 300 ms.
        /// </summary>
        private void toolStripLabelCopytoClipBoard_Click(object sender, EventArgs e)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                chartMeasurement.SaveImage(ms, ChartImageFormat.Bmp);
                Clipboard.SetImage(new System.Drawing.Bitmap(ms));

                toolStripLabelCopytoClipBoard.ToolTipText = Properties.Resources.Done;
                toolStripLabelCopytoClipBoard.BackColor = Color.WhiteSmoke;
                timerMessageBox.Interval = 300;
                timerMessageBox.Enabled = true;
            }
        }

        /// <summary>
        /// One-shot timer: it disables itself on the first tick and restores the label to the
        /// current theme's _backColor, not a fixed colour.
        /// </summary>
        private void timerMessageBox_Tick(object sender, EventArgs e)
        {
            timerMessageBox.Enabled = false;
            toolStripLabelCopytoClipBoard.BackColor = _backColor;
            toolStripLabelCopytoClipBoard.ToolTipText = "";
            toolTipClipboardCopied.RemoveAll();

        }


        /// <summary>
        /// Light theme: sets the shared colour fields, then applies them everywhere through
        /// GUI_UI_Set_Color.
        /// </summary>
        private void GUI_UI_White()
		{
			_foreColor = Color.Black;
			_backColor = Color.White;

			GUI_UI_Set_Color();
		}

		/// <summary>
		/// These texts come from the same resources checkBoxChartSeries_CheckedChanged compares
		/// against. Until this runs, those comparisons cannot match.
		/// </summary>
		private void Set_UI_Localized_Strings()
		{
			checkBoxChartSeriesEField.Text = Properties.Resources.E_field;
			checkBoxChartSeriesEFieldAvg.Text = Properties.Resources.E_field_avg;
			checkBoxChartSeriesHField.Text = Properties.Resources.H_field;
			checkBoxChartSeriesHFieldAvg.Text = Properties.Resources.H_field_avg;
			checkBoxChartSeriesDCField.Text = Properties.Resources.DC_field;
			checkBoxChartSeriesACField.Text = Properties.Resources.AC_field;
			checkBoxChartLogaritmic.Text = Properties.Resources.Logarithmic_scale;
		}
		/// <summary>
		/// Dark theme: sets the shared colour fields, then applies them everywhere through
		/// GUI_UI_Set_Color.
		/// </summary>
		private void GUI_UI_Black()
		{
			_foreColor = Color.FromArgb(255,87, 31); //ORANGE
			_backColor = Color.Black;
			GUI_UI_Set_Color();

		}
		private void GUI_UI_Set_Color()
		{
			// Color equality in .NET also compares the colour's name, so only the named
			// Color.Black set by GUI_UI_Black selects the dark branch. An unnamed black from
			// FromArgb does not.
			if (_backColor == Color.Black)
			{
				toolStripGlobalMenu.BackColor		= _backColor;
                statusStripManager.BackColor		= _backColor;
                treeViewMeasurementList.BackColor   = _backColor;
                richTextBoxNoData.BackColor = _backColor;


            }
            else
			{
				toolStripGlobalMenu.BackColor		= Corporate.Bravevik.Colors.CYLAVAN_GRIS;
                statusStripManager.BackColor		= Corporate.Bravevik.Colors.CYLAVAN_GRIS;
				treeViewMeasurementList.BackColor	= Color.LightGray;
				richTextBoxNoData.BackColor = Color.LightGray;
            }

			buttonResetZoom.ForeColor					=_foreColor;
			toolTipClipboardCopied.BackColor			= _backColor;
			toolTipClipboardCopied.ForeColor			= _foreColor;
			richTextBoxNoData.ForeColor					= _foreColor;
			chartMeasurement.BackColor					= _backColor;
 			toolStripMeasurementAction.BackColor		= _backColor;

			checkBoxChartSeriesDCField.ForeColor		= _foreColor;
			checkBoxChartSeriesACField.ForeColor		= _foreColor;
			checkBoxChartSeriesEField.ForeColor			= _foreColor;
			checkBoxChartSeriesHField.ForeColor			= _foreColor;
			checkBoxChartSeriesEFieldAvg.ForeColor		= _foreColor;
			checkBoxChartSeriesHFieldAvg.ForeColor		= _foreColor;
			checkBoxChartLogaritmic.ForeColor			= _foreColor;
			labelMeasurementLimit.ForeColor				= _foreColor;
            chartMeasurement.BackColor                  = _backColor;

			chartMeasurement.ChartAreas[0].AxisX.LabelStyle.ForeColor		=	_foreColor;
			chartMeasurement.ChartAreas[0].AxisX.LineColor					=	_foreColor;
			chartMeasurement.ChartAreas[0].AxisX.MajorGrid.LineColor		=	_foreColor;

            chartMeasurement.ChartAreas[0].AxisY.LabelStyle.ForeColor		=	_foreColor;
			chartMeasurement.ChartAreas[0].AxisY.LineColor					=	_foreColor;
			chartMeasurement.ChartAreas[0].AxisY.MajorGrid.LineColor		=	_foreColor;
			chartMeasurement.ChartAreas[0].BackColor						=	_backColor;

			chartMeasurement.Legends[0].ForeColor							=	_foreColor;
			chartMeasurement.Legends[0].BackColor							=	_backColor;

			splitContainerMeasurements.ForeColor							=	_backColor;
			richTextBoxNoData.ForeColor										=	_foreColor;

			toolStripLabelExportCSV.ForeColor								= 	_foreColor;
			toolStripLabelCopytoClipBoard.ForeColor							=	_foreColor;
			toolStripLabelEraseMeasurement.ForeColor						=	_foreColor;
			linkLabelSyncDateWithPC.LinkColor								=	_foreColor;
			linkLabelSyncDateWithPC.VisitedLinkColor						=	_foreColor;
			groupBoxLimitsBroadband.ForeColor								=	_foreColor;
			labelLimitsBroadbandAc.ForeColor								=	_foreColor;
			groupBoxLimitsLf.ForeColor										=	_foreColor;
			labelLimitsLfDc.ForeColor										=	_foreColor;
			labelLimitsLfAc.ForeColor										=	_foreColor;
			groupBoxSysInfo.ForeColor										=	_foreColor;
		    buttonParameterCopyClipboard.ForeColor							=	_foreColor;
			groupBoxMaintenance.ForeColor									=	_foreColor;
			groupBoxParametersSystem.ForeColor								=	_foreColor;
			labelParametersLanguage.ForeColor								=	_foreColor;
			groupBoxParametersData.ForeColor								=	_foreColor;
			labelParametersTimeFormat.ForeColor								=	_foreColor;
			labelParametersDateFormat.ForeColor								=	_foreColor;
			labelParametersHeightFormat.ForeColor							=	_foreColor;
			labelParametersGpsFormat.ForeColor								=	_foreColor;
			groupBoxParametersWaveMon.ForeColor								=	_foreColor;
			groupBoxParametersWaveMonWarning0.ForeColor						=	_foreColor;
			label11.ForeColor												=	_foreColor;
			label4.ForeColor												=	_foreColor;
			labelBasedOnAlarm0.ForeColor									=	_foreColor;
			groupBoxParametersWaveMonWarning1.ForeColor						=	_foreColor;
			labelBasedOnAlarm1.ForeColor									=	_foreColor;
			labelParameterThreshold1.ForeColor								=	_foreColor;
			label9.ForeColor												=	_foreColor;
			groupBoxParametersWaveMonAverage.ForeColor						=	_foreColor;
			labelParametersAvgInterval.ForeColor							=	_foreColor;
			label7.ForeColor												=	_foreColor;
			groupBoxParametersWaveMonLog.ForeColor							=	_foreColor;
			label8.ForeColor												=	_foreColor;
			labelParametersLogInterval.ForeColor							=	_foreColor;
			label2.ForeColor												=	_foreColor;
			label6.ForeColor												=	_foreColor;
			label5.ForeColor												=	_foreColor;
			labelpercentage.ForeColor										=	_foreColor;
			groupBoxParametersWaveMonDate.ForeColor							=	_foreColor;
			label1.ForeColor												=	_foreColor;
			checkBoxGPSOn.ForeColor											=	_foreColor;
			checkBoxGPSEnabled.ForeColor									=	_foreColor;

			//Wavemon Information Tab
			richTextBoxWaveMonInformation.BackColor							=	_backColor;
			richTextBoxWaveMonInformation.ForeColor							=	_foreColor;


			panelMeasurement.BackColor										=   _backColor;
			toolStripLabelCopytoClipBoard.BackColor							=   _backColor;
			toolStripLabelCopytoClipBoard.ForeColor							=   _foreColor;
			splitContainerMeasurements.BackColor							=   _backColor;
			panelParameters.BackColor										=   _backColor;
			panelParameters.ForeColor										=   _foreColor;


			// The embedded system-info control receives both colours and applies them to its own
			// children.
			wavemonSysInfoControl_reader1.GUI_UI_Set_Color(_foreColor, _backColor);

			checkBoxBlackInterface.ForeColor								=   _foreColor;



        }

		/// <summary>
		/// Formats date-time axis labels: the chart holds times as OLE Automation doubles,
		/// FromOADate turns them back into DateTime, and each label shows the date above the time
		/// with en-US culture. All other numbers keep the chart's default formatting.
		/// </summary>
		private void chartMeasurement_FormatNumber(object sender, FormatNumberEventArgs e)
		{
			if (e.ElementType == ChartElementType.AxisLabels && e.ValueType == ChartValueType.DateTime)
            {
                DateTime date = DateTime.FromOADate(e.Value);
                e.LocalizedValue = date.ToString(_dateFormat+ Environment.NewLine + _timeFormat, (new CultureInfo("en-US")));
            }

		}
	}
}
