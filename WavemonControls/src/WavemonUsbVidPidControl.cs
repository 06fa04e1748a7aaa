/*
 * Shows the USB vendor and product IDs of the device's USB channel and colours them by whether
 * they match a known pair. SetDevice subscribes to the device's connect and disconnect events.
 * Connecting rereads the IDs from the channel description, and disconnecting resets them to
 * uint.MaxValue, the no-data marker. Each change to vid or pid raises OnStateChanged, and
 * GUI_Update redraws the boxes through GuiUtils when data or visibility changes. The fix link only
 * shows a message box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SerialDev;
using Utils;
using USBClassLibrary;
using Wavemon;


namespace WavemonControls
{
	public partial class WavemonUsbVidPidControl : UserControl
	{
		private const uint NORMAL_VID = 0x04D8;
		private const uint NORMAL_PID = 0xF03C;
		private const uint OLD_VID = 0x0403;
		private const uint OLD_PID = 0x7BC9;
		private const uint OLD_PID_TO_FIX = 0x6015;

		public event Action OnStateChanged;

		/// <summary>
		/// uint.MaxValue marks an unknown ID. It is the start value and is set again on disconnect.
		/// </summary>
		private uint _vid = uint.MaxValue;
		protected uint vid
		{
			get { return _vid; }
			// Raises OnStateChanged only when the value actually changes, so rereading the same
			// IDs is silent.
			set { if (!_vid.Equals(value)) { _vid = value; OnStateChanged.SafeInvoke(); } }
		}

		private uint _pid = uint.MaxValue;
		protected uint pid
		{
			get { return _pid; }
			set { if (!_pid.Equals(value)) { _pid = value; OnStateChanged.SafeInvoke(); } }
		}

		WavemonDevice _wavemon;

		public WavemonUsbVidPidControl()
		{
			InitializeComponent();

			this.VisibleChanged += Control_VisibleChanged;

			GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_Update);
		}

		~WavemonUsbVidPidControl()
		{
			this.VisibleChanged -= Control_VisibleChanged;

			UnsubscribeFromDeviceEvents();
		}

		private void UnsubscribeFromDeviceEvents()
		{
			if (_wavemon != null)
			{
				_wavemon.comms.OnConnected -= Comms_OnConnected;
				_wavemon.comms.OnDisconnected -= Comms_OnDisconnected;
			}
		}

		/// <summary>
		/// Handlers on the previous device are removed first, so its comms events stop updating
		/// this control.
		/// </summary>
		public void SetDevice(WavemonDevice wavemon)
		{
			// Release previous event handlers
			UnsubscribeFromDeviceEvents();

			_wavemon = wavemon;

			_wavemon.comms.OnConnected += Comms_OnConnected;
			_wavemon.comms.OnDisconnected += Comms_OnDisconnected;

			// Update with current device USB data
			UpdateDataWithCurrentUsbData();

			GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_Update);
		}

		private void Comms_OnDisconnected()
		{
			// The properties raise OnStateChanged, and the display is refreshed.
			vid = uint.MaxValue;
			pid = uint.MaxValue;

			GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_Update);
		}

		private void Comms_OnConnected()
		{
			UpdateDataWithCurrentUsbData();
		}

		private void UpdateDataWithCurrentUsbData()
		{
			uint pid_tmp;
			uint vid_tmp;

			bool are_available = GetCurrentVidPid(out vid_tmp, out pid_tmp);
			if (!are_available)
			{
				pid_tmp = uint.MaxValue;
				vid_tmp = uint.MaxValue;
			}
			// pid is assigned before vid and each raises its own OnStateChanged, so a listener can
			// briefly see the new PID alongside the old VID.
			pid = pid_tmp;
			vid = vid_tmp;

			GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_Update);
		}

		private bool GetCurrentVidPid(out uint vid, out uint pid)
		{
			pid = uint.MaxValue;
			vid = uint.MaxValue;

			if (_wavemon != null)
			{
				// The comms object is cast to CommsViaMultipleVirtualComPort to reach its USB
				// channel. When there is no channel, the outputs keep uint.MaxValue.
				var multiplexer = (CommsViaMultipleVirtualComPort)_wavemon.comms;
				var usb_channel = multiplexer.usb_channel;

				if (usb_channel != null)
				{
					pid = usb_channel.usb_description.pid;
					vid = usb_channel.usb_description.vid;
				}
			}
			return true;
		}

		public bool SaveConfig()
		{
			return false;
		}

		private void GUI_Update()
		{
			// A hidden control is not redrawn. Control_VisibleChanged reruns this method once the
			// control becomes visible.
			if (this.Visible)
			{
				bool is_enabled = false;
				bool show_fix_link = false;
				string vid_text = string.Empty;
				string pid_text = string.Empty;
				Color vid_color = Color.White;
				Color pid_color = Color.White;


				if (_wavemon != null)
				{
					is_enabled = true;

					// Update text
					vid_text = vid.ToString("X4");
					// X4 pads to at least four hex digits, so 0x04D8 shows as 04D8 and
					// uint.MaxValue shows as FFFFFFFF.
					pid_text = pid.ToString("X4");

					// Two pairs are accepted as they are. The old VID with OLD_PID_TO_FIX, e.g.
					// 0403/6015, gets an orange PID and the fix link. Any other pair, including
					// the no-data value, paints both boxes red.
					if (vid == NORMAL_VID && pid == NORMAL_PID)
					{
						// ok
					}
					else if (vid == OLD_VID && pid == OLD_PID)
					{
						// ok
					}
					else if (vid == OLD_VID && pid == OLD_PID_TO_FIX)
					{
						// Showing color hints
						pid_color = Color.Orange;

						show_fix_link = true;
					}
					else
					{
						// Wrong and not possible to fix
						vid_color = Color.IndianRed;
						pid_color = Color.IndianRed;
					}
				}


				// Update lock state
				this.Enabled = is_enabled;
				
				// Enabled and Visible follow the same flag, so the link appears only for the
				// fixable pair.
				linkLabelDataChangeID.Enabled = show_fix_link;
				linkLabelDataChangeID.Visible = show_fix_link;


				// Update content
				textBoxUsbVid.Text = vid_text;
				textBoxUsbVid.BackColor = vid_color;
				textPID.Text = pid_text;
				textPID.BackColor = pid_color;
			}
		}

		private void Control_VisibleChanged(object sender, EventArgs e)
		{
			GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_Update);
		}

		private void linkLabelDataChangeID_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (_wavemon != null)
			{
				var multiplexer = (CommsViaMultipleVirtualComPort)_wavemon.comms;
				var usb_channel = multiplexer.usb_channel;

				if (usb_channel != null)
				{
					// Checks the channel's live description rather than the cached vid and pid. In
					// either case only a message is shown and nothing is written to the device.
					if (usb_channel.usb_description.vid == OLD_VID &&
						usb_channel.usb_description.pid == OLD_PID_TO_FIX)
					{
						MessageBox.Show("This feature is disabled until new drivers are available");
					}
					else
					{
						MessageBox.Show("Don't know what PID is to be written with that VID");
					}
				}
			}
		}
	}
}
