/*
 * A Windows Forms panel that shows the application, bootloader, FPGA and hardware details of one
 * device. It compares each device version with the newest one a firmware server lists, and lets
 * the user start, follow and cancel firmware updates. SetDevice subscribes to the device's data,
 * connection and updater events, then starts worker threads that read device state under a lock,
 * store the results in cached fields and ask GUI_SetUi to redraw. Server providers built from the
 * product spec paths report version lists and packages through callbacks, which write the
 * newest-version and package fields and redraw again. Connecting triggers a new gather, and
 * disconnecting resets every cached value to its sentinel. The update links pass a chosen file, or
 * the binary from a downloaded package, to one of the device's updaters, whose events drive the
 * progress bar and file name box.
 */
using CommProtocol;
using Firmware;
using GuiControls;
using Production;
using SerialDev;
using SerialDeviceDisk;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Utils;
using WavemonControls.Properties;
using Wavemon;
using static Corporate.Bravevik;

namespace WavemonControls
{
	/// <summary>
	/// Panel that mirrors one WavemonDevice. Device and server data are gathered on worker threads
	/// and cached in fields. The UI is redrawn only through GUI_SetUi, which runs via
	/// GuiUtils.CallMethodThatUpdatesControlUI.
	/// </summary>
	public class WavemonSysInfoControl : UserControl
	{
		/// <summary>
		/// Null until SetDevice. The gathering threads and GUI_SetUi skip every device read while
		/// it is null.
		/// </summary>
		WavemonDevice _wavemon;
		/// <summary>
		/// True only while the device is connected and its fpga scratch_ok state is True. Only
		/// GatherFpgaInfoThread and ClearInfo write it.
		/// </summary>
		bool _has_fpga;
		/// <summary>
		/// Taken from the device's fpga.required flag. It gates the FPGA version box and both FPGA
		/// update links.
		/// </summary>
		bool _needs_fpga;
		/// <summary>
		/// DateTime.MinValue while the firmware version is invalid or the device is disconnected.
		/// </summary>
		DateTime _app_date;
		/// <summary>
		/// Empty until the device's sys_info reports data_is_valid.
		/// </summary>
		string _hw_version;
		string _product_name;
		/// <summary>
		/// Sentinels for "unknown" or "nothing". Versions are compared against NO_VERSION, and
		/// GUI_SetUi calls package methods without null checks, so these fields are reset to the
		/// sentinels rather than to null.
		/// </summary>
		VersionNumber NO_VERSION = new VersionNumber(0, 0, 0, ' ');
		/// <summary>
		/// The same instance is the fallback for all three server slots, so when product data is
		/// not valid all three fields can refer to this one object.
		/// </summary>
		FirmwareProviderNetworkUnit NO_UPDATES = new FirmwareProviderNetworkUnit(string.Empty);
		/// <summary>
		/// Stored whenever a package is null or fails to unzip, so the package fields always refer
		/// to an object.
		/// </summary>
		FirmwarePackage NO_PACKAGE = new FirmwarePackage();

		/// <summary>
		/// This and the other device fields are written by the gathering threads and read by
		/// GUI_SetUi on the UI side.
		/// </summary>
		VersionNumber _device_fpga_version;
		VersionNumber _device_bootloader_version;
		VersionNumber _device_app_version;
		/// <summary>
		/// These three packages hold the release note and validation documents behind the link
		/// labels for the running versions.
		/// </summary>
		FirmwarePackage _device_bootloader_package;
		FirmwarePackage _device_app_package;
		FirmwarePackage _device_fpga_package;

		/// <summary>
		/// Null until the first app/bootloader gather finishes, which is why GatherFpgaInfoThread
		/// checks it for null.
		/// </summary>
		FirmwareProviderNetworkUnit _server_updates_fpga;
		/// <summary>
		/// Typed as the base FirmwareProvider, though the gather thread assigns a network unit or
		/// NO_UPDATES to it.
		/// </summary>
		FirmwareProvider _server_updates_app;
		FirmwareProviderNetworkUnit _server_updates_bootloader;

		/// <summary>
		/// Newest versions reported by the server lists. They are NO_VERSION after ClearInfo or
		/// when a list gives no newest entry.
		/// </summary>
		VersionNumber _server_newest_bootloader;
		VersionNumber _server_newest_app;
		VersionNumber _server_newest_fpga;

		/// <summary>
		/// Filled on subscribe with the current device's app updater and FPGA updater. Unsubscribe,
		/// cancel and UpdateInProgress all walk this list.
		/// </summary>
		List<SerialDeviceFirmwareUpdater> _updaters = new List<SerialDeviceFirmwareUpdater>();

		/// <summary>
		/// Two separate locks, so FPGA gathering and app/bootloader gathering can run at the same
		/// time but never overlap with themselves.
		/// </summary>
		object _lock_bootloader_app = new object();
		/// <summary>
		/// Guards GatherFpgaInfoThread only. The app/bootloader gather uses the other lock.
		/// </summary>
		object _lock_fpga = new object();
		/// <summary>
		/// The first time the control becomes visible, everything is gathered and drawn again.
		/// Later visibility changes do nothing.
		/// </summary>
		bool _first_displayed = true;

		/// <summary>
		/// One ToolTip is attached to both app update links. GUI_SetUi switches it through Active
		/// and never removes its text.
		/// </summary>
		ToolTip tip_no_bootloader_cannot_update_app;

		/// <summary>
		/// Chains to the parameterless constructor first, so the controls, tooltip and sentinels
		/// exist before SetDevice subscribes and starts threads whose redraws read them.
		/// </summary>
		public WavemonSysInfoControl(WavemonDevice wavemon_) : this()
		{
			SetDevice(wavemon_);
		}

		public WavemonSysInfoControl()
		{
			// Must run before the tooltip setup, because the link labels are created here.
			InitializeComponent();
			
			tip_no_bootloader_cannot_update_app = new ToolTip();
			string message = "No bootloader! Won't be able to burn flash";
			tip_no_bootloader_cannot_update_app.SetToolTip(linkLabelAppSetFile, message);
			tip_no_bootloader_cannot_update_app.SetToolTip(linkLabelAppSetVersion, message);
			// Starts inactive. GUI_SetUi turns it on once a device with no valid bootloader is
			// known.
			tip_no_bootloader_cannot_update_app.Active = false;

			ClearInfo();
			// Hooked last. The first time Visible becomes true, OnVisibleChanged does one full
			// gather and redraw.
			VisibleChanged += OnVisibleChanged;
		}

		/// <summary>
		/// Clears the cached values and detaches from the device's events, as Dispose also does
		/// when called with true.
		/// </summary>
		~WavemonSysInfoControl()
		{
			this.SuspendLayout();
			ClearInfo();
			DataUpdatesUnsubscribe();
		}

		/// <summary>
		/// Unsubscribes from the previous device before replacing it, so its events no longer reach
		/// this control. Gathering is then started for the new device.
		/// </summary>
		public void SetDevice(WavemonDevice wavemon_)
		{
			// Unsubscribing uses the old _wavemon and the old _updaters list, so it has to run
			// before the field is replaced.
			if (_wavemon != null)
				DataUpdatesUnsubscribe();
			_wavemon = wavemon_;
			// Rebuilds _updaters from the new device and attaches every handler to it.
			DataUpdatesSubscribe();
			// Each gather returns at once on its own thread, and the two use different locks, so
			// their order here does not matter.
			GatherFpgaInfo();
			GatherAppBootloaderVersions();
		}

		void OnVisibleChanged(object sender, EventArgs e)
		{
			// With no device set, only the redraw below runs, and it shows the sentinel values.
			if (Visible && _first_displayed)
			{
				_first_displayed = false;
				
				if (_wavemon != null)
				{
					GatherAppBootloaderVersions();
					GatherFpgaInfo();
				}

				// Shows the current cached values at once. The gather threads ask for their own
				// redraws later.
				GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetUi);
			}
		}

		/// <summary>
		/// Draws every cached value. It is called from many threads through the marshalling helper,
		/// so it reads only fields and never blocks on the device.
		/// </summary>
		void GUI_SetUi()
		{
			textBoxProgramVersion.Text = _device_app_version.ToString();
			// Colour rule: unknown, or older than the server's newest, shows WRONG_DATA. Newer
			// than a known server version shows orange. Equal shows white. Example: device 1.2
			// with server 1.3 is WRONG_DATA; device 1.4 with server 1.3 is orange.
			Color back_color = Color.White;
			if (_device_app_version == NO_VERSION || _server_newest_app > _device_app_version)
				back_color = Colors.WRONG_DATA;
			else if (_server_newest_app != NO_VERSION && _server_newest_app < _device_app_version)
				back_color = Color.Orange;
			textBoxProgramVersion.BackColor = back_color;

			textBoxBootloaderVersion.Text = _device_bootloader_version.ToString();
			back_color = Color.White;
			// Same colour rule as the application version, applied to the bootloader fields.
			if (_device_bootloader_version == NO_VERSION || _server_newest_bootloader > _device_bootloader_version)
				back_color = Colors.WRONG_DATA;
			else if(_server_newest_bootloader != NO_VERSION && _server_newest_bootloader < _device_bootloader_version)
				back_color = Color.Orange;
			textBoxBootloaderVersion.BackColor = back_color;

			// While any updater is busy, the cancel and progress controls are enabled and every
			// "update to" link is disabled, so a second update cannot be started. The FPGA links
			// also require _needs_fpga.
			bool updating = UpdateInProgress();
			// Read once, so every control below switches on the same answer within this redraw.
			buttonFactoryCancelUpdate.Enabled = updating;
			labelUpdateFirmware.Enabled = updating;
			textBoxFirmDownFileName.Enabled = updating;
			progressBarFirmwareUpdate.Enabled = updating;
			labelFirmDownFile.Enabled = updating;
			labelFirmDownProgress.Enabled = updating;
			labelFirmDownloadProgress.Enabled = updating;
			// The FPGA links also need the device to require an FPGA. The app links depend only on
			// no update running.
			linkLabelFpgaSetFile.Enabled = _needs_fpga && !updating;
			linkLabelFpgaSetVersion.Enabled = _needs_fpga && !updating;
			linkLabelAppSetVersion.Enabled = !updating;
			linkLabelAppSetFile.Enabled = !updating;

			// The FPGA label and box are greyed out whenever the device does not require an FPGA.
			labelFpgaVersion.Enabled = _needs_fpga;
			textBoxFpgaVersion.Enabled = _needs_fpga;
			// A missing FPGA shows an empty box. It is flagged WRONG_DATA only when the device
			// reports that an FPGA is required.
			if (_has_fpga)
			{
				textBoxFpgaVersion.Text = _device_fpga_version.ToString();
				// No NO_VERSION check is needed here, because this branch runs only when _has_fpga
				// is true, and GatherFpgaInfoThread then stores the device's real version.
				if (_server_newest_fpga > _device_fpga_version)
					textBoxFpgaVersion.BackColor = Colors.WRONG_DATA;
				else if (_server_newest_fpga != NO_VERSION && _server_newest_fpga < _device_fpga_version)
					textBoxFpgaVersion.BackColor = Color.Orange;
				else
					textBoxFpgaVersion.BackColor = Color.White;
			}
			else
			{
				// In this else branch _has_fpga is already false, so only _needs_fpga decides
				// between WRONG_DATA and white.
				if (_needs_fpga && !_has_fpga)
				{
					textBoxFpgaVersion.Text = string.Empty;
					textBoxFpgaVersion.BackColor = Colors.WRONG_DATA;
				}
				else
				{
					textBoxFpgaVersion.Text = string.Empty;
					textBoxFpgaVersion.BackColor = Color.White;
				}
			}

			// When the date is unknown it is DateTime.MinValue, which displays as "0001-01-01
			// 00:00:00".
			textBoxProgramCompilationDate.Text = _app_date.ToString("yyyy-MM-dd HH:mm:ss");
			// Empty strings until sys_info data is valid, so these boxes stay blank while
			// disconnected.
			textBoxProduct.Text = _product_name;
			textBoxHwVersion.Text = _hw_version;

			// Each link is enabled only if the current package holds that document. A NO_PACKAGE
			// sentinel is expected to report none.
			string path;
			// The path is discarded here. Each click handler asks the package again for the path
			// at click time.
			linkLabelFpgaReleaseNote.Enabled = _device_fpga_package.GetDoc_ReleaseNote(out path);
			linkLabelBootloaderReleaseNote.Enabled = _device_bootloader_package.GetDoc_ReleaseNote(out path);
			linkLabelBootloaderReport.Enabled = _device_bootloader_package.GetDoc_Validation(out path);
			linkLabelProgramReleaseNote.Enabled = _device_app_package.GetDoc_ReleaseNote(out path);
			linkLabelProgramValidationReport.Enabled = _device_app_package.GetDoc_Validation(out path);

			if (_wavemon != null)
			{
				// Read straight from the device on each redraw rather than from cached fields.
				textBoxUcModel.Text = _wavemon.sys_info.microcontroller.model.ToString();
				textBoxUcFamily.Text = _wavemon.sys_info.microcontroller.family;
				textBoxUcRev.Text = _wavemon.sys_info.microcontroller.revision;
				// The colour swatch comes from the product specs of the device's model.
				pictureBoxProductColor.BackColor = _wavemon.sys_info.model.product_specs.PRODUCT_COLOR;

				// The reset link works only while the device is connected.
				linkLabelResetFirmware.Enabled = _wavemon.comms.is_connected;

				// Show tooltip only if the update button is enabled (not currently updating) and no bootloader was detected
				tip_no_bootloader_cannot_update_app.Active = linkLabelAppSetVersion.Enabled && !_wavemon.sys_info.bootloader_version_is_valid;
			}
		}

		/// <summary>
		/// Locks the device object itself, so subscribing and unsubscribing from this control
		/// cannot interleave for the same device.
		/// </summary>
		private void DataUpdatesSubscribe()
		{
			if (_wavemon != null)
			{
				lock (_wavemon)
				{
					// Data updates cause a redraw and a new gather. FPGA updates regather FPGA
					// state. A connect regathers both. A disconnect clears everything.
					_wavemon.sys_info.OnDataUpdated += sys_info_OnDataUpdated;
					_wavemon.fpga.OnDataUpdated += fpga_OnDataUpdated;
					_wavemon.comms.OnDisconnected += comms_OnDisconnected;
					_wavemon.comms.OnConnected += comms_OnConnected;
					// Rebuilt on every subscribe so the list always holds only the current
					// device's updaters.
					_updaters.Clear();
					// Both updaters share the same four handlers, so progress from either one
					// lands in the same progress bar and file box.
					_updaters.Add(_wavemon.firmware_updater);
					_updaters.Add(_wavemon.fpga.updater);
					foreach (SerialDeviceFirmwareUpdater updater in _updaters)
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
		/// Walks _updaters rather than the device's current updaters, so it detaches exactly what
		/// subscribe attached. The next subscribe clears the list.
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
					foreach (SerialDeviceFirmwareUpdater updater in _updaters)
					{
						updater.FileDownloadProgress -= updater_FileDownloadProgressReported;
						updater.FileDownloadCompleted -= updater_FileDownloadCompleted;
						updater.UpdateFinished -= updater_UpdateFinished;
						updater.UpdateStarted -= updater_UpdateStarted;
					}
				}
			}
		}

		/// <summary>
		/// The argument is ignored. Every event starts a fresh FPGA gather thread.
		/// </summary>
		void fpga_OnDataUpdated(object obj)
		{
			GatherFpgaInfo();
		}

		/// <summary>
		/// Runs on a new thread for each call and returns at once. The result always reaches the UI
		/// asynchronously.
		/// </summary>
		bool GatherFpgaInfo()
		{
			// No reference to the thread is kept. The return value is always true.
			Thread t1 = new Thread(GatherFpgaInfoThread);
			t1.Start();
			return true;
		}

		/// <summary>
		/// Reads the FPGA state under _lock_fpga. It asks for a redraw only if the version,
		/// presence or requirement changed.
		/// </summary>
		void GatherFpgaInfoThread()
		{
			// Set only when one of the three cached FPGA values actually changes, and it decides
			// whether a redraw is requested.
			bool updated_info = false;
			VersionNumber device_fpga_version;
			bool has_fpga;
			bool needs_fpga;

			// Held across reading the device state and the compare-and-write below, so two FPGA
			// gathers cannot interleave their updates of the cached fields.
			Monitor.Enter(_lock_fpga);
			{
				// Both flags are false while disconnected or when the device state is anything but
				// TRUE.
				needs_fpga = (_wavemon != null && _wavemon.comms.is_connected && _wavemon.fpga.required == DataUtils.TriStateBool.True);
				has_fpga = (_wavemon != null && _wavemon.comms.is_connected && _wavemon.fpga.scratch_ok == DataUtils.TriStateBool.True);
				if (has_fpga == true)
				{
					// Built from the device's reported FPGA version.
					device_fpga_version = new VersionNumber(_wavemon.fpga.version);
					// The package for the running FPGA version is requested only when a server
					// provider exists and the cached package is missing or belongs to another
					// version.
					if (_server_updates_fpga != null &&
						(_device_fpga_package == null || _device_fpga_package.version != device_fpga_version))
					{
						// The result comes back through OnFpgaPackageRetrieved, which stores it
						// and redraws.
						_server_updates_fpga.RetrievePackage(device_fpga_version, OnFpgaPackageRetrieved);
					}
				}
				else
				{
					// A missing FPGA uses the same sentinel that ClearInfo stores, so a
					// disconnected device without an FPGA compares as unchanged.
					device_fpga_version = NO_VERSION;
				}
				// Example: after ClearInfo the cache holds NO_VERSION and false. The first connect
				// with an FPGA differs, so the values are written and a redraw follows. A second
				// identical event finds all three equal and skips the redraw.
				if (device_fpga_version != _device_fpga_version || has_fpga != _has_fpga || needs_fpga != _needs_fpga)
				{
					_device_fpga_version = device_fpga_version;
					_has_fpga = has_fpga;
					_needs_fpga = needs_fpga;
					updated_info = true;
				}
			}
			Monitor.Exit(_lock_fpga);

			// Update visual
			if (updated_info == true)
				GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetUi);
		}

		/// <summary>
		/// Redraws first, so the fields read straight from the device refresh at once. The gather
		/// then redraws again with the new cached versions.
		/// </summary>
		void sys_info_OnDataUpdated(object obj)
		{
			GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetUi);
			GatherAppBootloaderVersions();
		}

		/// <summary>
		/// Each call starts a new thread. Concurrent runs are serialised by _lock_bootloader_app.
		/// </summary>
		void GatherAppBootloaderVersions()
		{
			// Repeated events can start several threads, and they wait on the lock one after
			// another.
			Thread t1 = new Thread(GatherAppBootloaderVersionsThread);
			t1.Start();
		}

		/// <summary>
		/// Collects device versions, hardware and product data into locals first, then publishes
		/// them. On disconnect, or when data is invalid, every value falls back to its sentinel.
		/// </summary>
		void GatherAppBootloaderVersionsThread()
		{
			// Every local starts at its sentinel, so any branch not taken below publishes
			// "unknown" for that value.
			VersionNumber device_bootloader_version = NO_VERSION;
			VersionNumber device_app_version = NO_VERSION;
			DateTime app_date = DateTime.MinValue;
			string hw_version = string.Empty;
			string product_name = string.Empty;

			// Providers start as NO_UPDATES, whose location is empty. A network provider is
			// created only when the product specs give a path different from that.
			FirmwareProviderNetworkUnit updates_fpga = NO_UPDATES;
			FirmwareProvider updates_app = NO_UPDATES;
			FirmwareProviderNetworkUnit updates_bootloader = NO_UPDATES;

			// Held across reading, publishing, swapping providers and requesting packages, so one
			// gather's results are never mixed with another's.
			Monitor.Enter(_lock_bootloader_app);
			// While disconnected, all locals keep their sentinels and the providers stay
			// NO_UPDATES.
			if (_wavemon != null && _wavemon.comms.is_connected == true)
			{
				// The two validity flags are independent. A device with valid firmware but no
				// valid bootloader shows its app version, while the bootloader box shows
				// NO_VERSION in WRONG_DATA.
				if (_wavemon.sys_info.bootloader_version_is_valid)
					device_bootloader_version = new VersionNumber(_wavemon.sys_info.bootloader_version);
				if (_wavemon.sys_info.fw_version_is_valid)
				{
					device_app_version = new VersionNumber(_wavemon.sys_info.fw_version);
					app_date = _wavemon.sys_info.fw_compilation_date;
				}

				// Gates the hardware version, the product name and the three server paths.
				if (_wavemon.sys_info.data_is_valid)
				{
					hw_version = _wavemon.sys_info.hw_version;
					product_name = _wavemon.sys_info.product_name;
					if (updates_fpga.location != _wavemon.sys_info.model.product_specs.UPDATES_PATH_FPGA)
						updates_fpga = new FirmwareProviderNetworkUnit(_wavemon.sys_info.model.product_specs.UPDATES_PATH_FPGA);
					if (updates_app.location != _wavemon.sys_info.model.product_specs.UPDATES_PATH_APP)
						updates_app = new FirmwareProviderNetworkUnit(_wavemon.sys_info.model.product_specs.UPDATES_PATH_APP);
					if (updates_bootloader.location != _wavemon.sys_info.model.product_specs.UPDATES_PATH_BOOTLOADER)
						updates_bootloader = new FirmwareProviderNetworkUnit(_wavemon.sys_info.model.product_specs.UPDATES_PATH_BOOTLOADER);
				}
			}

			// Published even when unchanged. Disconnected or invalid data overwrites earlier
			// values with the sentinels.
			_device_bootloader_version = device_bootloader_version;
			_device_app_version = device_app_version;
			_app_date = app_date;
			_hw_version = hw_version;
			_product_name = product_name;

			// A new provider is subscribed and asked for its version list only when it differs
			// from the current one. An equal provider keeps its existing subscription and list.
			if (!updates_fpga.Equals(_server_updates_fpga))
			{
				// Once the provider is replaced, its newest version reaches this control only
				// through the matching list handler.
				_server_updates_fpga = updates_fpga;
				_server_updates_fpga.OnFirmwareListUpdated += _updates_fpga_OnFirmwareListUpdated;
				// Called after the handler is attached, so a list reported during this call still
				// reaches this control.
				_server_updates_fpga.RetrieveFwVersionList();
			}
			if (!updates_app.Equals(_server_updates_app))
			{
				_server_updates_app = updates_app;
				_server_updates_app.OnFirmwareListUpdated += _updates_app_OnFirmwareListUpdated;
				_server_updates_app.RetrieveFwVersionList();
			}
			if (!updates_bootloader.Equals(_server_updates_bootloader))
			{
				_server_updates_bootloader = updates_bootloader;
				_server_updates_bootloader.OnFirmwareListUpdated += _updates_bootloader_OnFirmwareListUpdated;
				_server_updates_bootloader.RetrieveFwVersionList();
			}

			// Finished gathering?
			if (_device_bootloader_version != NO_VERSION && _device_bootloader_version != _device_bootloader_package.version)
				_server_updates_bootloader.RetrievePackage(_device_bootloader_version, OnBootloaderPackageRetrieved);
			// Skipped when the cached package already matches the running version, so a repeated
			// gather does not fetch it again.
			if (_device_app_version != NO_VERSION && _device_app_version != _device_app_package.version)
				_server_updates_app.RetrievePackage(_device_app_version, OnAppPackageRetrieved);

			// The redraw is requested while the lock is still held, so it reflects this run's
			// values.
			GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetUi);

			// Released only after the package requests and the redraw request have been issued.
			Monitor.Exit(_lock_bootloader_app);

		}

		/// <summary>
		/// Called when the server's bootloader list arrives. The newest version falls back to
		/// NO_VERSION when the list gives none, and a redraw is requested only on change.
		/// </summary>
		void _updates_bootloader_OnFirmwareListUpdated(List<VersionNumber> obj)
		{
			// Computed into a local and compared with the cached field first, so an unchanged
			// newest version causes no redraw.
			VersionNumber currnew;
			if (!_server_updates_bootloader.GetNewestFirmware(out currnew))
				currnew = NO_VERSION;
			if (currnew != _server_newest_bootloader)
			{
				_server_newest_bootloader = currnew;
				GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetUi);
			}
			// The package for the running version is requested on every list update, as long as
			// that version is known.
			if (_device_bootloader_version != NO_VERSION)
			{
				// Requested even when the cached package already matches.
				// OnBootloaderPackageRetrieved then redraws only if the stored package changes.
				_server_updates_bootloader.RetrievePackage(_device_bootloader_version, OnBootloaderPackageRetrieved);
			}
		}

		/// <summary>
		/// Stores the bootloader package whose documents the bootloader note and report links open.
		/// </summary>
		void OnBootloaderPackageRetrieved(FirmwarePackage package)
		{
			// A null package, or one that fails to unzip, is stored as NO_PACKAGE so the document
			// links stay disabled.
			FirmwarePackage new_pkg = NO_PACKAGE;
			// A package is kept only if Unzip succeeds. The result then decides whether the
			// document links are enabled.
			if (package != null && package.Unzip())
				new_pkg = package;
			// Unlike the app and FPGA callbacks, this one redraws only when the stored package
			// changes.
			if (new_pkg != _device_bootloader_package)
			{
				_device_bootloader_package = new_pkg;
				GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetUi);
			}
		}

		/// <summary>
		/// Always redraws, even when the same package arrives again.
		/// </summary>
		void OnAppPackageRetrieved(FirmwarePackage package)
		{
			if (package != null && package.Unzip())
				_device_app_package = package;
			else
				_device_app_package = NO_PACKAGE;
			GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetUi);
		}

		void OnFpgaPackageRetrieved(FirmwarePackage package)
		{
			if (package != null && package.Unzip())
				_device_fpga_package = package;
			else
				_device_fpga_package = NO_PACKAGE;
			GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetUi);
		}

		/// <summary>
		/// Mirrors the bootloader list handler: it updates the newest app version on change and
		/// then requests the package for the running app version.
		/// </summary>
		void _updates_app_OnFirmwareListUpdated(List<VersionNumber> obj)
		{
			VersionNumber currnew;
			if (!_server_updates_app.GetNewestFirmware(out currnew))
				currnew = NO_VERSION;
			if (currnew != _server_newest_app)
			{
				_server_newest_app = currnew;
				GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetUi);
			}
			if (_device_app_version != NO_VERSION)
			{
				_server_updates_app.RetrievePackage(_device_app_version, OnAppPackageRetrieved);
			}
		}

		void _updates_fpga_OnFirmwareListUpdated(List<VersionNumber> obj)
		{
			// The newest version is written straight into the field, and a redraw is always
			// requested.
			if (!_server_updates_fpga.GetNewestFirmware(out _server_newest_fpga))
				_server_newest_fpga = NO_VERSION;
			// As in the other list handlers, the package for the running version is requested only
			// while that version is known.
			if (_device_fpga_version != NO_VERSION)
			{
				_server_updates_fpga.RetrievePackage(_device_fpga_version, OnFpgaPackageRetrieved);
			}
			GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetUi);
		}

		/// <summary>
		/// Both gathers start, and each one checks is_connected itself before reading the device.
		/// </summary>
		void comms_OnConnected()
		{
			GatherAppBootloaderVersions();
			GatherFpgaInfo();
		}

		/// <summary>
		/// Clears all cached device and server values back to sentinels, then redraws, so stale
		/// versions are not shown while disconnected.
		/// </summary>
		void comms_OnDisconnected()
		{
			// The server providers and _updaters are left as they are. Only cached versions,
			// flags, strings and packages are reset.
			ClearInfo();
			GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetUi);
		}

		/// <summary>
		/// Also called from the constructor, so every package field is non-null before the first
		/// GUI_SetUi.
		/// </summary>
		void ClearInfo()
		{
			_device_app_version = NO_VERSION;
			_app_date = DateTime.MinValue;
			_device_bootloader_version = NO_VERSION;
			_device_fpga_version = NO_VERSION;
			// Resetting both flags shows an empty white FPGA box and disables the FPGA links on
			// the next redraw.
			_has_fpga = false;
			_needs_fpga = false;
			_hw_version = string.Empty;
			_product_name = string.Empty;

			_server_newest_bootloader = NO_VERSION;
			_server_newest_app = NO_VERSION;
			_server_newest_fpga = NO_VERSION;

			// NO_PACKAGE rather than null, so the GetDoc_ calls in GUI_SetUi and the link handlers
			// always have an object.
			_device_app_package = NO_PACKAGE;
			_device_bootloader_package = NO_PACKAGE;
			_device_fpga_package = NO_PACKAGE;
		}

		/// <summary>
		/// Asks the package again for the document, because the package can change between the
		/// redraw that enabled the link and the click.
		/// </summary>
		private void linkLabelFpgaReleaseNote_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			string path;
			if (_device_fpga_package.GetDoc_ReleaseNote(out path))
				Process.Start(path);
		}

		private void linkLabelBootloaderReleaseNote_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			string path;
			if (_device_bootloader_package.GetDoc_ReleaseNote(out path))
				Process.Start(path);
		}

		private void linkLabelProgramReleaseNote_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			string path;
			if (_device_app_package.GetDoc_ReleaseNote(out path))
				Process.Start(path);
		}

		/// <summary>
		/// Cancelling the dialog resets the file box and progress bar and starts nothing.
		/// </summary>
		private void linkLabelAppSetFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (openFileDialogFirmwareSelectFile.ShowDialog() != DialogResult.OK)
			{
				GuiUtils.SetText(textBoxFirmDownFileName, string.Empty);
				GuiUtils.SetProgressBarValue(progressBarFirmwareUpdate, 0);
				return;
			}
			// Goes through the same routine as the version chooser, so both paths get the product
			// mark override prompt.
			AppStartUpdateWithfile(openFileDialogFirmwareSelectFile.FileName);
		}

		/// <summary>
		/// The chooser dialog lists versions from the current app provider.
		/// </summary>
		private void linkLabelAppSetVersion_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Choose version
			FormDownloadFirmware form = new FormDownloadFirmware(_server_updates_app);
			if (form.ShowDialog() != DialogResult.OK)
			{
				GuiUtils.SetText(textBoxFirmDownFileName, string.Empty);
				GuiUtils.SetProgressBarValue(progressBarFirmwareUpdate, 0);
			}
			else
			{
				// Retrieve and install - method will update progress bar and file name
				ExecutableBinPic24 bin;
				// The package must contain a binary of the ExecutableBinPic24 type. Otherwise the
				// update stops here with a message.
				if (form.selected_firmware.GetBinary(out bin) == false)
				{
					DebugUtils.Trace("Wavemon app udpate - Invalid ZIP package, contains no BIN");
					MessageBox.Show("The selected firmware package does not contain a BIN file");
					return;
				}

				DebugUtils.Trace("Wavemon app udpate started: " + bin.path);
				// Passes the path of the binary extracted from the package.
				AppStartUpdateWithfile(bin.path);
			}
		}

		/// <summary>
		/// Shows the file name first, so a failure can be flagged on that box.
		/// </summary>
		void AppStartUpdateWithfile(string file_path)
		{
			bool success = false;
			GuiUtils.SetText(textBoxFirmDownFileName, System.IO.Path.GetFileName(file_path));
            // The first attempt does not override the product mark check.
            if (_wavemon.firmware_updater.UpdateStart(file_path, false, out SerialDeviceFirmwareUpdater.FirmFileValidation result))
            {
                success = true;
            }
            else
            {
                // Only an invalid product mark can be overridden. The user must confirm with Yes,
                // and the retry then passes true. Any other validation failure only shows a
                // message.
                if (result == SerialDeviceFirmwareUpdater.FirmFileValidation.ValidFormatInvalidProduct)
                {
                    // This branch is reached only when the file's format is valid but its product
                    // mark is not.
                    DebugUtils.Trace("Wavemon app update - Failed to start update due to invalid product mark found in file.");
                    if (MessageBox.Show(Resources.UpdateFileLooksWrong, Resources.PleaseConfirm, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        DebugUtils.Trace("Wavemon app update - firmware file product mark overriden by user, starting update.");

                        // The validation result of this second attempt is discarded; only its
                        // success counts.
                        success = _wavemon.firmware_updater.UpdateStart(file_path, true, out _);
                    }
                }
                else
                    MessageBox.Show(Resources.UpdateFailedPleaseCheckFile);
            }

            // A failed start, including a declined override, turns the file name box WRONG_DATA
            // for 2000 ms.
            if (success == true)
                DebugUtils.Trace("Wavemon app update started.");
            else
                new BackgroundColorTemporaryChanger(textBoxFirmDownFileName, Colors.WRONG_DATA, 2000);
		}

		/// <summary>
		/// FPGA updates go to the fpga updater, not firmware_updater, but its events reach the same
		/// handlers.
		/// </summary>
		private void linkLabelFpgaSetFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (openFileDialogFirmwareSelectFile.ShowDialog() != DialogResult.OK)
			{
				GuiUtils.SetText(textBoxFirmDownFileName, string.Empty);
				GuiUtils.SetProgressBarValue(progressBarFirmwareUpdate, 0);
				return;
			}
			// FPGA files are never retried with an override. Failure only traces and flags the
			// file name box.
			if (!(_wavemon.fpga.updater.UpdateStart(openFileDialogFirmwareSelectFile.FileName, false, out SerialDeviceFirmwareUpdater.FirmFileValidation result)))
			{
				// A failed start is traced and flags the file name box for 2000 ms.
				DebugUtils.Trace("Wavemon FPGA udpate failed to start");
				new BackgroundColorTemporaryChanger(textBoxFirmDownFileName, Colors.WRONG_DATA, 2000);
			}
			else
				DebugUtils.Trace("Wavemon FPGA udpate started: " + openFileDialogFirmwareSelectFile.FileName);
		}

		/// <summary>
		/// The chooser dialog lists versions from the FPGA provider.
		/// </summary>
		private void linkLabelFpgaSetVersion_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Choose version
			FormDownloadFirmware form = new FormDownloadFirmware(_server_updates_fpga);
			if (form.ShowDialog() != DialogResult.OK)
			{
				GuiUtils.SetText(textBoxFirmDownFileName, string.Empty);
				GuiUtils.SetProgressBarValue(progressBarFirmwareUpdate, 0);
			}
			else
			{
				// Retrieve and install - method will update progress bar and file name
				ExecutableBinUnknownPlatform bin;
				// The FPGA package must contain a binary of the ExecutableBinUnknownPlatform type.
				if (form.selected_firmware.GetBinary(out bin) == false)
				{
					DebugUtils.Trace("Wavemon FPGA udpate - Invalid ZIP package, contains no BIN");
					MessageBox.Show("Wavemon FPGA update error - the selected firmware package does not contain a BIN file");
					return;
				}
				// Here a failed start is only traced; the file name box is not flagged.
				if (_wavemon.fpga.updater.UpdateStart(bin.path, false, out SerialDeviceFirmwareUpdater.FirmFileValidation result) == false)
				{
					DebugUtils.Trace("Wavemon FPGA udpate - Failed to start update");
				}
				else
					DebugUtils.Trace("Wavemon FPGA udpate started");
			}
		}

		/// <summary>
		/// Resets progress to 0 and shows the file name the updater reports. The redraw then
		/// switches the controls into the updating state.
		/// </summary>
		void updater_UpdateStarted(string file_name)
		{
			GuiUtils.SetProgressBarValue(progressBarFirmwareUpdate, 0);
			GuiUtils.SetText(labelFirmDownloadProgress, "0%");
			GuiUtils.SetText(textBoxFirmDownFileName, file_name);
			GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetUi);
		}

		/// <summary>
		/// The redraw re-enables the update links and disables cancel once no updater reports
		/// is_updating.
		/// </summary>
		void updater_UpdateFinished(bool is_successful)
		{
			GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetUi);
		}

		/// <summary>
		/// Always shows 100%, whatever the value of download_ok.
		/// </summary>
		void updater_FileDownloadCompleted(bool download_ok)
		{
			// The bar and the label are set together, so they always show the same value.
			GuiUtils.SetProgressBarValue(progressBarFirmwareUpdate, 100);
			GuiUtils.SetText(labelFirmDownloadProgress, "100%");
		}

		void updater_FileDownloadProgressReported(ProgressChangedEventArgs obj)
		{
			// The bar and label follow the reported percentage: 42 sets the bar to 42 and the
			// label to "42%".
			GuiUtils.SetProgressBarValue(progressBarFirmwareUpdate, obj.ProgressPercentage);
			GuiUtils.SetText(labelFirmDownloadProgress, obj.ProgressPercentage.ToString()+"%");
		}

		/// <summary>
		/// Cancels both updaters, whichever one is running.
		/// </summary>
		private void buttonFactoryCancelUpdate_Click(object sender, EventArgs e)
		{
			// Cancel is sent to each of the two updaters.
			foreach (SerialDeviceFirmwareUpdater updater in _updaters)
				updater.UpdateCancel();
			GuiUtils.SetText(textBoxFirmDownFileName, "Cancelled");
		}

		/// <summary>
		/// True if any updater reports is_updating. The loop stops at the first one that does.
		/// </summary>
		bool UpdateInProgress()
		{
			bool updating = false;
			// The !updating condition ends the loop at the first busy updater.
			for (int i = 0; !updating && i < _updaters.Count; ++i)
				updating = _updaters[i].is_updating;
			return updating;
		}

		private void linkLabelResetFirmware_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Uses _wavemon directly. GUI_SetUi enables this link only while the device is
			// connected.
			_wavemon.settings.ResetFirmwareInfoInEeprom();
		}

		private void linkLabelProgramValidationReport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			string path;
			if (_device_app_package.GetDoc_Validation(out path))
				Process.Start(path);
		}

		private void linkLabelBootloaderReport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			string path;
			if (_device_bootloader_package.GetDoc_Validation(out path))
				Process.Start(path);
		}

		/// <summary>
		/// Unsubscribing happens only on an explicit Dispose, not during finalization.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				DataUpdatesUnsubscribe();
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout and wires every link and button handler used above. GUI_SetUi later
		/// changes only text, colours and enabled states.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBoxFactoryFirmware = new System.Windows.Forms.GroupBox();
			this.textBoxUcRev = new System.Windows.Forms.TextBox();
			this.labelUcRev = new System.Windows.Forms.Label();
			this.textBoxUcFamily = new System.Windows.Forms.TextBox();
			this.labelUcFamily = new System.Windows.Forms.Label();
			this.textBoxUcModel = new System.Windows.Forms.TextBox();
			this.labelUcModel = new System.Windows.Forms.Label();
			this.linkLabelResetFirmware = new System.Windows.Forms.LinkLabel();
			this.linkLabelFpgaSetFile = new System.Windows.Forms.LinkLabel();
			this.linkLabelFpgaSetVersion = new System.Windows.Forms.LinkLabel();
			this.linkLabelAppSetFile = new System.Windows.Forms.LinkLabel();
			this.linkLabelAppSetVersion = new System.Windows.Forms.LinkLabel();
			this.buttonFactoryCancelUpdate = new System.Windows.Forms.Button();
			this.labelUpdateFirmware = new System.Windows.Forms.Label();
			this.textBoxFirmDownFileName = new System.Windows.Forms.TextBox();
			this.labelFirmDownFile = new System.Windows.Forms.Label();
			this.labelFirmDownloadProgress = new System.Windows.Forms.Label();
			this.labelFirmDownProgress = new System.Windows.Forms.Label();
			this.progressBarFirmwareUpdate = new System.Windows.Forms.ProgressBar();
			this.pictureBoxProductColor = new System.Windows.Forms.PictureBox();
			this.labelHwVersion = new System.Windows.Forms.Label();
			this.textBoxHwVersion = new System.Windows.Forms.TextBox();
			this.labelProduct = new System.Windows.Forms.Label();
			this.textBoxProduct = new System.Windows.Forms.TextBox();
			this.linkLabelFpgaReleaseNote = new System.Windows.Forms.LinkLabel();
			this.linkLabelBootloaderReleaseNote = new System.Windows.Forms.LinkLabel();
			this.linkLabelProgramReleaseNote = new System.Windows.Forms.LinkLabel();
			this.labelFpgaVersion = new System.Windows.Forms.Label();
			this.textBoxFpgaVersion = new System.Windows.Forms.TextBox();
			this.labelProgramCompilationDate = new System.Windows.Forms.Label();
			this.textBoxProgramCompilationDate = new System.Windows.Forms.TextBox();
			this.labelBootloaderVersion = new System.Windows.Forms.Label();
			this.textBoxBootloaderVersion = new System.Windows.Forms.TextBox();
			this.labelProgramVersion = new System.Windows.Forms.Label();
			this.textBoxProgramVersion = new System.Windows.Forms.TextBox();
			this.openFileDialogFirmwareSelectFile = new System.Windows.Forms.OpenFileDialog();
			this.linkLabelProgramValidationReport = new System.Windows.Forms.LinkLabel();
			this.linkLabelBootloaderReport = new System.Windows.Forms.LinkLabel();
			this.groupBoxFactoryFirmware.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxProductColor)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBoxFactoryFirmware
			// 
			this.groupBoxFactoryFirmware.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.groupBoxFactoryFirmware.BackColor = System.Drawing.Color.Ivory;
			this.groupBoxFactoryFirmware.Controls.Add(this.linkLabelBootloaderReport);
			this.groupBoxFactoryFirmware.Controls.Add(this.linkLabelProgramValidationReport);
			this.groupBoxFactoryFirmware.Controls.Add(this.textBoxUcRev);
			this.groupBoxFactoryFirmware.Controls.Add(this.labelUcRev);
			this.groupBoxFactoryFirmware.Controls.Add(this.textBoxUcFamily);
			this.groupBoxFactoryFirmware.Controls.Add(this.labelUcFamily);
			this.groupBoxFactoryFirmware.Controls.Add(this.textBoxUcModel);
			this.groupBoxFactoryFirmware.Controls.Add(this.labelUcModel);
			this.groupBoxFactoryFirmware.Controls.Add(this.linkLabelResetFirmware);
			this.groupBoxFactoryFirmware.Controls.Add(this.linkLabelFpgaSetFile);
			this.groupBoxFactoryFirmware.Controls.Add(this.linkLabelFpgaSetVersion);
			this.groupBoxFactoryFirmware.Controls.Add(this.linkLabelAppSetFile);
			this.groupBoxFactoryFirmware.Controls.Add(this.linkLabelAppSetVersion);
			this.groupBoxFactoryFirmware.Controls.Add(this.buttonFactoryCancelUpdate);
			this.groupBoxFactoryFirmware.Controls.Add(this.labelUpdateFirmware);
			this.groupBoxFactoryFirmware.Controls.Add(this.textBoxFirmDownFileName);
			this.groupBoxFactoryFirmware.Controls.Add(this.labelFirmDownFile);
			this.groupBoxFactoryFirmware.Controls.Add(this.labelFirmDownloadProgress);
			this.groupBoxFactoryFirmware.Controls.Add(this.labelFirmDownProgress);
			this.groupBoxFactoryFirmware.Controls.Add(this.progressBarFirmwareUpdate);
			this.groupBoxFactoryFirmware.Controls.Add(this.pictureBoxProductColor);
			this.groupBoxFactoryFirmware.Controls.Add(this.labelHwVersion);
			this.groupBoxFactoryFirmware.Controls.Add(this.textBoxHwVersion);
			this.groupBoxFactoryFirmware.Controls.Add(this.labelProduct);
			this.groupBoxFactoryFirmware.Controls.Add(this.textBoxProduct);
			this.groupBoxFactoryFirmware.Controls.Add(this.linkLabelFpgaReleaseNote);
			this.groupBoxFactoryFirmware.Controls.Add(this.linkLabelBootloaderReleaseNote);
			this.groupBoxFactoryFirmware.Controls.Add(this.linkLabelProgramReleaseNote);
			this.groupBoxFactoryFirmware.Controls.Add(this.labelFpgaVersion);
			this.groupBoxFactoryFirmware.Controls.Add(this.textBoxFpgaVersion);
			this.groupBoxFactoryFirmware.Controls.Add(this.labelProgramCompilationDate);
			this.groupBoxFactoryFirmware.Controls.Add(this.textBoxProgramCompilationDate);
			this.groupBoxFactoryFirmware.Controls.Add(this.labelBootloaderVersion);
			this.groupBoxFactoryFirmware.Controls.Add(this.textBoxBootloaderVersion);
			this.groupBoxFactoryFirmware.Controls.Add(this.labelProgramVersion);
			this.groupBoxFactoryFirmware.Controls.Add(this.textBoxProgramVersion);
			this.groupBoxFactoryFirmware.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBoxFactoryFirmware.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBoxFactoryFirmware.Location = new System.Drawing.Point(0, 0);
			this.groupBoxFactoryFirmware.MinimumSize = new System.Drawing.Size(420, 160);
			this.groupBoxFactoryFirmware.Name = "groupBoxFactoryFirmware";
			this.groupBoxFactoryFirmware.Size = new System.Drawing.Size(420, 253);
			this.groupBoxFactoryFirmware.TabIndex = 34;
			this.groupBoxFactoryFirmware.TabStop = false;
			this.groupBoxFactoryFirmware.Text = "System information";
			// 
			// textBoxUcRev
			// 
			this.textBoxUcRev.BackColor = System.Drawing.Color.White;
			this.textBoxUcRev.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxUcRev.Location = new System.Drawing.Point(374, 57);
			this.textBoxUcRev.Name = "textBoxUcRev";
			this.textBoxUcRev.ReadOnly = true;
			this.textBoxUcRev.Size = new System.Drawing.Size(31, 21);
			this.textBoxUcRev.TabIndex = 61;
			// 
			// labelUcRev
			// 
			this.labelUcRev.AutoSize = true;
			this.labelUcRev.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelUcRev.Location = new System.Drawing.Point(337, 60);
			this.labelUcRev.Name = "labelUcRev";
			this.labelUcRev.Size = new System.Drawing.Size(31, 15);
			this.labelUcRev.TabIndex = 60;
			this.labelUcRev.Text = "Rev:";
			// 
			// textBoxUcFamily
			// 
			this.textBoxUcFamily.BackColor = System.Drawing.Color.White;
			this.textBoxUcFamily.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxUcFamily.Location = new System.Drawing.Point(292, 57);
			this.textBoxUcFamily.Name = "textBoxUcFamily";
			this.textBoxUcFamily.ReadOnly = true;
			this.textBoxUcFamily.Size = new System.Drawing.Size(40, 21);
			this.textBoxUcFamily.TabIndex = 59;
			// 
			// labelUcFamily
			// 
			this.labelUcFamily.AutoSize = true;
			this.labelUcFamily.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelUcFamily.Location = new System.Drawing.Point(240, 60);
			this.labelUcFamily.Name = "labelUcFamily";
			this.labelUcFamily.Size = new System.Drawing.Size(46, 15);
			this.labelUcFamily.TabIndex = 58;
			this.labelUcFamily.Text = "Family:";
			// 
			// textBoxUcModel
			// 
			this.textBoxUcModel.BackColor = System.Drawing.Color.White;
			this.textBoxUcModel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxUcModel.Location = new System.Drawing.Point(99, 57);
			this.textBoxUcModel.Name = "textBoxUcModel";
			this.textBoxUcModel.ReadOnly = true;
			this.textBoxUcModel.Size = new System.Drawing.Size(134, 21);
			this.textBoxUcModel.TabIndex = 57;
			// 
			// labelUcModel
			// 
			this.labelUcModel.AutoSize = true;
			this.labelUcModel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelUcModel.Location = new System.Drawing.Point(64, 60);
			this.labelUcModel.Name = "labelUcModel";
			this.labelUcModel.Size = new System.Drawing.Size(25, 15);
			this.labelUcModel.TabIndex = 56;
			this.labelUcModel.Text = "uC:";
			// 
			// linkLabelResetFirmware
			// 
			this.linkLabelResetFirmware.AutoSize = true;
			this.linkLabelResetFirmware.DisabledLinkColor = System.Drawing.Color.Gainsboro;
			this.linkLabelResetFirmware.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linkLabelResetFirmware.Location = new System.Drawing.Point(145, 132);
			this.linkLabelResetFirmware.Name = "linkLabelResetFirmware";
			this.linkLabelResetFirmware.Size = new System.Drawing.Size(127, 12);
			this.linkLabelResetFirmware.TabIndex = 55;
			this.linkLabelResetFirmware.TabStop = true;
			this.linkLabelResetFirmware.Text = "Force app burning in next boot";
			this.linkLabelResetFirmware.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelResetFirmware_LinkClicked);
			// 
			// linkLabelFpgaSetFile
			// 
			this.linkLabelFpgaSetFile.AutoSize = true;
			this.linkLabelFpgaSetFile.DisabledLinkColor = System.Drawing.Color.Gainsboro;
			this.linkLabelFpgaSetFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linkLabelFpgaSetFile.Location = new System.Drawing.Point(146, 165);
			this.linkLabelFpgaSetFile.Name = "linkLabelFpgaSetFile";
			this.linkLabelFpgaSetFile.Size = new System.Drawing.Size(68, 12);
			this.linkLabelFpgaSetFile.TabIndex = 54;
			this.linkLabelFpgaSetFile.TabStop = true;
			this.linkLabelFpgaSetFile.Text = "Update to file...";
			this.linkLabelFpgaSetFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelFpgaSetFile_LinkClicked);
			// 
			// linkLabelFpgaSetVersion
			// 
			this.linkLabelFpgaSetVersion.AutoSize = true;
			this.linkLabelFpgaSetVersion.DisabledLinkColor = System.Drawing.Color.Gainsboro;
			this.linkLabelFpgaSetVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linkLabelFpgaSetVersion.Location = new System.Drawing.Point(146, 153);
			this.linkLabelFpgaSetVersion.Name = "linkLabelFpgaSetVersion";
			this.linkLabelFpgaSetVersion.Size = new System.Drawing.Size(87, 12);
			this.linkLabelFpgaSetVersion.TabIndex = 53;
			this.linkLabelFpgaSetVersion.TabStop = true;
			this.linkLabelFpgaSetVersion.Text = "Update to version...";
			this.linkLabelFpgaSetVersion.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelFpgaSetVersion_LinkClicked);
			// 
			// linkLabelAppSetFile
			// 
			this.linkLabelAppSetFile.AutoSize = true;
			this.linkLabelAppSetFile.DisabledLinkColor = System.Drawing.Color.Gainsboro;
			this.linkLabelAppSetFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linkLabelAppSetFile.Location = new System.Drawing.Point(318, 101);
			this.linkLabelAppSetFile.Name = "linkLabelAppSetFile";
			this.linkLabelAppSetFile.Size = new System.Drawing.Size(68, 12);
			this.linkLabelAppSetFile.TabIndex = 52;
			this.linkLabelAppSetFile.TabStop = true;
			this.linkLabelAppSetFile.Text = "Update to file...";
			this.linkLabelAppSetFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelAppSetFile_LinkClicked);
			// 
			// linkLabelAppSetVersion
			// 
			this.linkLabelAppSetVersion.AutoSize = true;
			this.linkLabelAppSetVersion.DisabledLinkColor = System.Drawing.Color.Gainsboro;
			this.linkLabelAppSetVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linkLabelAppSetVersion.Location = new System.Drawing.Point(318, 89);
			this.linkLabelAppSetVersion.Name = "linkLabelAppSetVersion";
			this.linkLabelAppSetVersion.Size = new System.Drawing.Size(87, 12);
			this.linkLabelAppSetVersion.TabIndex = 51;
			this.linkLabelAppSetVersion.TabStop = true;
			this.linkLabelAppSetVersion.Text = "Update to version...";
			this.linkLabelAppSetVersion.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelAppSetVersion_LinkClicked);
			// 
			// buttonFactoryCancelUpdate
			// 
			this.buttonFactoryCancelUpdate.Enabled = false;
			this.buttonFactoryCancelUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonFactoryCancelUpdate.Location = new System.Drawing.Point(324, 220);
			this.buttonFactoryCancelUpdate.Name = "buttonFactoryCancelUpdate";
			this.buttonFactoryCancelUpdate.Size = new System.Drawing.Size(78, 24);
			this.buttonFactoryCancelUpdate.TabIndex = 50;
			this.buttonFactoryCancelUpdate.Text = "Cancel";
			this.buttonFactoryCancelUpdate.UseVisualStyleBackColor = true;
			this.buttonFactoryCancelUpdate.Click += new System.EventHandler(this.buttonFactoryCancelUpdate_Click);
			// 
			// labelUpdateFirmware
			// 
			this.labelUpdateFirmware.AutoSize = true;
			this.labelUpdateFirmware.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelUpdateFirmware.Location = new System.Drawing.Point(10, 187);
			this.labelUpdateFirmware.Name = "labelUpdateFirmware";
			this.labelUpdateFirmware.Size = new System.Drawing.Size(57, 15);
			this.labelUpdateFirmware.TabIndex = 49;
			this.labelUpdateFirmware.Text = "Update:";
			// 
			// textBoxFirmDownFileName
			// 
			this.textBoxFirmDownFileName.BackColor = System.Drawing.Color.White;
			this.textBoxFirmDownFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxFirmDownFileName.Location = new System.Drawing.Point(99, 200);
			this.textBoxFirmDownFileName.Name = "textBoxFirmDownFileName";
			this.textBoxFirmDownFileName.ReadOnly = true;
			this.textBoxFirmDownFileName.Size = new System.Drawing.Size(219, 21);
			this.textBoxFirmDownFileName.TabIndex = 48;
			// 
			// labelFirmDownFile
			// 
			this.labelFirmDownFile.AutoSize = true;
			this.labelFirmDownFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelFirmDownFile.Location = new System.Drawing.Point(63, 203);
			this.labelFirmDownFile.Name = "labelFirmDownFile";
			this.labelFirmDownFile.Size = new System.Drawing.Size(30, 15);
			this.labelFirmDownFile.TabIndex = 47;
			this.labelFirmDownFile.Text = "File:";
			// 
			// labelFirmDownloadProgress
			// 
			this.labelFirmDownloadProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelFirmDownloadProgress.Location = new System.Drawing.Point(279, 225);
			this.labelFirmDownloadProgress.Name = "labelFirmDownloadProgress";
			this.labelFirmDownloadProgress.Size = new System.Drawing.Size(39, 15);
			this.labelFirmDownloadProgress.TabIndex = 46;
			this.labelFirmDownloadProgress.Text = "0%";
			this.labelFirmDownloadProgress.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelFirmDownProgress
			// 
			this.labelFirmDownProgress.AutoSize = true;
			this.labelFirmDownProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelFirmDownProgress.Location = new System.Drawing.Point(27, 225);
			this.labelFirmDownProgress.Name = "labelFirmDownProgress";
			this.labelFirmDownProgress.Size = new System.Drawing.Size(66, 15);
			this.labelFirmDownProgress.TabIndex = 45;
			this.labelFirmDownProgress.Text = "Download:";
			// 
			// progressBarFirmwareUpdate
			// 
			this.progressBarFirmwareUpdate.Location = new System.Drawing.Point(99, 225);
			this.progressBarFirmwareUpdate.Name = "progressBarFirmwareUpdate";
			this.progressBarFirmwareUpdate.Size = new System.Drawing.Size(174, 18);
			this.progressBarFirmwareUpdate.TabIndex = 44;
			// 
			// pictureBoxProductColor
			// 
			this.pictureBoxProductColor.Location = new System.Drawing.Point(13, 26);
			this.pictureBoxProductColor.Name = "pictureBoxProductColor";
			this.pictureBoxProductColor.Size = new System.Drawing.Size(25, 21);
			this.pictureBoxProductColor.TabIndex = 43;
			this.pictureBoxProductColor.TabStop = false;
			// 
			// labelHwVersion
			// 
			this.labelHwVersion.AutoSize = true;
			this.labelHwVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelHwVersion.Location = new System.Drawing.Point(240, 29);
			this.labelHwVersion.Name = "labelHwVersion";
			this.labelHwVersion.Size = new System.Drawing.Size(28, 15);
			this.labelHwVersion.TabIndex = 41;
			this.labelHwVersion.Text = "Hw:";
			// 
			// textBoxHwVersion
			// 
			this.textBoxHwVersion.BackColor = System.Drawing.Color.White;
			this.textBoxHwVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxHwVersion.Location = new System.Drawing.Point(292, 26);
			this.textBoxHwVersion.Name = "textBoxHwVersion";
			this.textBoxHwVersion.ReadOnly = true;
			this.textBoxHwVersion.Size = new System.Drawing.Size(40, 21);
			this.textBoxHwVersion.TabIndex = 42;
			// 
			// labelProduct
			// 
			this.labelProduct.AutoSize = true;
			this.labelProduct.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelProduct.Location = new System.Drawing.Point(41, 29);
			this.labelProduct.Name = "labelProduct";
			this.labelProduct.Size = new System.Drawing.Size(52, 15);
			this.labelProduct.TabIndex = 39;
			this.labelProduct.Text = "Product:";
			// 
			// textBoxProduct
			// 
			this.textBoxProduct.BackColor = System.Drawing.Color.White;
			this.textBoxProduct.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxProduct.Location = new System.Drawing.Point(99, 26);
			this.textBoxProduct.Name = "textBoxProduct";
			this.textBoxProduct.ReadOnly = true;
			this.textBoxProduct.Size = new System.Drawing.Size(135, 21);
			this.textBoxProduct.TabIndex = 40;
			// 
			// linkLabelFpgaReleaseNote
			// 
			this.linkLabelFpgaReleaseNote.AutoSize = true;
			this.linkLabelFpgaReleaseNote.DisabledLinkColor = System.Drawing.Color.Gainsboro;
			this.linkLabelFpgaReleaseNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linkLabelFpgaReleaseNote.Location = new System.Drawing.Point(64, 165);
			this.linkLabelFpgaReleaseNote.Name = "linkLabelFpgaReleaseNote";
			this.linkLabelFpgaReleaseNote.Size = new System.Drawing.Size(25, 12);
			this.linkLabelFpgaReleaseNote.TabIndex = 38;
			this.linkLabelFpgaReleaseNote.TabStop = true;
			this.linkLabelFpgaReleaseNote.Text = "Note";
			this.linkLabelFpgaReleaseNote.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelFpgaReleaseNote_LinkClicked);
			// 
			// linkLabelBootloaderReleaseNote
			// 
			this.linkLabelBootloaderReleaseNote.AutoSize = true;
			this.linkLabelBootloaderReleaseNote.DisabledLinkColor = System.Drawing.Color.Gainsboro;
			this.linkLabelBootloaderReleaseNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linkLabelBootloaderReleaseNote.Location = new System.Drawing.Point(64, 134);
			this.linkLabelBootloaderReleaseNote.Name = "linkLabelBootloaderReleaseNote";
			this.linkLabelBootloaderReleaseNote.Size = new System.Drawing.Size(25, 12);
			this.linkLabelBootloaderReleaseNote.TabIndex = 37;
			this.linkLabelBootloaderReleaseNote.TabStop = true;
			this.linkLabelBootloaderReleaseNote.Text = "Note";
			this.linkLabelBootloaderReleaseNote.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelBootloaderReleaseNote_LinkClicked);
			// 
			// linkLabelProgramReleaseNote
			// 
			this.linkLabelProgramReleaseNote.AutoSize = true;
			this.linkLabelProgramReleaseNote.DisabledLinkColor = System.Drawing.Color.Gainsboro;
			this.linkLabelProgramReleaseNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linkLabelProgramReleaseNote.Location = new System.Drawing.Point(64, 103);
			this.linkLabelProgramReleaseNote.Name = "linkLabelProgramReleaseNote";
			this.linkLabelProgramReleaseNote.Size = new System.Drawing.Size(25, 12);
			this.linkLabelProgramReleaseNote.TabIndex = 36;
			this.linkLabelProgramReleaseNote.TabStop = true;
			this.linkLabelProgramReleaseNote.Text = "Note";
			this.linkLabelProgramReleaseNote.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelProgramReleaseNote_LinkClicked);
			// 
			// labelFpgaVersion
			// 
			this.labelFpgaVersion.AutoSize = true;
			this.labelFpgaVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelFpgaVersion.Location = new System.Drawing.Point(55, 150);
			this.labelFpgaVersion.Name = "labelFpgaVersion";
			this.labelFpgaVersion.Size = new System.Drawing.Size(38, 15);
			this.labelFpgaVersion.TabIndex = 34;
			this.labelFpgaVersion.Text = "Fpga:";
			// 
			// textBoxFpgaVersion
			// 
			this.textBoxFpgaVersion.BackColor = System.Drawing.Color.White;
			this.textBoxFpgaVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxFpgaVersion.Location = new System.Drawing.Point(99, 154);
			this.textBoxFpgaVersion.Name = "textBoxFpgaVersion";
			this.textBoxFpgaVersion.ReadOnly = true;
			this.textBoxFpgaVersion.Size = new System.Drawing.Size(40, 21);
			this.textBoxFpgaVersion.TabIndex = 35;
			// 
			// labelProgramCompilationDate
			// 
			this.labelProgramCompilationDate.AutoSize = true;
			this.labelProgramCompilationDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelProgramCompilationDate.Location = new System.Drawing.Point(145, 95);
			this.labelProgramCompilationDate.Name = "labelProgramCompilationDate";
			this.labelProgramCompilationDate.Size = new System.Drawing.Size(36, 15);
			this.labelProgramCompilationDate.TabIndex = 32;
			this.labelProgramCompilationDate.Text = "Date:";
			// 
			// textBoxProgramCompilationDate
			// 
			this.textBoxProgramCompilationDate.BackColor = System.Drawing.Color.White;
			this.textBoxProgramCompilationDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxProgramCompilationDate.Location = new System.Drawing.Point(187, 92);
			this.textBoxProgramCompilationDate.Name = "textBoxProgramCompilationDate";
			this.textBoxProgramCompilationDate.ReadOnly = true;
			this.textBoxProgramCompilationDate.Size = new System.Drawing.Size(125, 21);
			this.textBoxProgramCompilationDate.TabIndex = 31;
			// 
			// labelBootloaderVersion
			// 
			this.labelBootloaderVersion.AutoSize = true;
			this.labelBootloaderVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelBootloaderVersion.Location = new System.Drawing.Point(23, 119);
			this.labelBootloaderVersion.Name = "labelBootloaderVersion";
			this.labelBootloaderVersion.Size = new System.Drawing.Size(70, 15);
			this.labelBootloaderVersion.TabIndex = 29;
			this.labelBootloaderVersion.Text = "Bootloader:";
			// 
			// textBoxBootloaderVersion
			// 
			this.textBoxBootloaderVersion.BackColor = System.Drawing.Color.White;
			this.textBoxBootloaderVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxBootloaderVersion.Location = new System.Drawing.Point(99, 123);
			this.textBoxBootloaderVersion.Name = "textBoxBootloaderVersion";
			this.textBoxBootloaderVersion.ReadOnly = true;
			this.textBoxBootloaderVersion.Size = new System.Drawing.Size(40, 21);
			this.textBoxBootloaderVersion.TabIndex = 30;
			// 
			// labelProgramVersion
			// 
			this.labelProgramVersion.AutoSize = true;
			this.labelProgramVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelProgramVersion.Location = new System.Drawing.Point(23, 89);
			this.labelProgramVersion.Name = "labelProgramVersion";
			this.labelProgramVersion.Size = new System.Drawing.Size(70, 15);
			this.labelProgramVersion.TabIndex = 11;
			this.labelProgramVersion.Text = "Application:";
			// 
			// textBoxProgramVersion
			// 
			this.textBoxProgramVersion.BackColor = System.Drawing.Color.White;
			this.textBoxProgramVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxProgramVersion.Location = new System.Drawing.Point(99, 92);
			this.textBoxProgramVersion.Name = "textBoxProgramVersion";
			this.textBoxProgramVersion.ReadOnly = true;
			this.textBoxProgramVersion.Size = new System.Drawing.Size(40, 21);
			this.textBoxProgramVersion.TabIndex = 14;
			this.textBoxProgramVersion.Text = "99.99";
			// 
			// openFileDialogFirmwareSelectFile
			// 
			this.openFileDialogFirmwareSelectFile.Filter = "BIN files|*.BIN";
			this.openFileDialogFirmwareSelectFile.Title = "Select firmware update file";
			// 
			// linkLabelProgramValidationReport
			// 
			this.linkLabelProgramValidationReport.AutoSize = true;
			this.linkLabelProgramValidationReport.DisabledLinkColor = System.Drawing.Color.Gainsboro;
			this.linkLabelProgramValidationReport.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linkLabelProgramValidationReport.Location = new System.Drawing.Point(24, 103);
			this.linkLabelProgramValidationReport.Name = "linkLabelProgramValidationReport";
			this.linkLabelProgramValidationReport.Size = new System.Drawing.Size(33, 12);
			this.linkLabelProgramValidationReport.TabIndex = 62;
			this.linkLabelProgramValidationReport.TabStop = true;
			this.linkLabelProgramValidationReport.Text = "Report";
			this.linkLabelProgramValidationReport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelProgramValidationReport_LinkClicked);
			// 
			// linkLabelBootloaderReport
			// 
			this.linkLabelBootloaderReport.AutoSize = true;
			this.linkLabelBootloaderReport.DisabledLinkColor = System.Drawing.Color.Gainsboro;
			this.linkLabelBootloaderReport.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linkLabelBootloaderReport.Location = new System.Drawing.Point(24, 134);
			this.linkLabelBootloaderReport.Name = "linkLabelBootloaderReport";
			this.linkLabelBootloaderReport.Size = new System.Drawing.Size(33, 12);
			this.linkLabelBootloaderReport.TabIndex = 63;
			this.linkLabelBootloaderReport.TabStop = true;
			this.linkLabelBootloaderReport.Text = "Report";
			this.linkLabelBootloaderReport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelBootloaderReport_LinkClicked);
			// 
			// WavemonSysInfoControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBoxFactoryFirmware);
			this.Name = "WavemonSysInfoControl";
			this.Size = new System.Drawing.Size(420, 253);
			this.groupBoxFactoryFirmware.ResumeLayout(false);
			this.groupBoxFactoryFirmware.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxProductColor)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Stays null unless the designer adds components. Dispose checks it before disposing.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox groupBoxFactoryFirmware;
		private System.Windows.Forms.Label labelFpgaVersion;
		private System.Windows.Forms.TextBox textBoxFpgaVersion;
		private System.Windows.Forms.Label labelProgramCompilationDate;
		private System.Windows.Forms.TextBox textBoxProgramCompilationDate;
		private System.Windows.Forms.Label labelBootloaderVersion;
		private System.Windows.Forms.TextBox textBoxBootloaderVersion;
		private System.Windows.Forms.Label labelProgramVersion;
		private System.Windows.Forms.TextBox textBoxProgramVersion;
		private System.Windows.Forms.LinkLabel linkLabelFpgaReleaseNote;
		private System.Windows.Forms.LinkLabel linkLabelBootloaderReleaseNote;
		private System.Windows.Forms.LinkLabel linkLabelProgramReleaseNote;
		private System.Windows.Forms.Label labelHwVersion;
		private System.Windows.Forms.TextBox textBoxHwVersion;
		private System.Windows.Forms.Label labelProduct;
		private System.Windows.Forms.TextBox textBoxProduct;
		private System.Windows.Forms.PictureBox pictureBoxProductColor;
		private System.Windows.Forms.LinkLabel linkLabelAppSetVersion;
		private System.Windows.Forms.Button buttonFactoryCancelUpdate;
		private System.Windows.Forms.Label labelUpdateFirmware;
		private System.Windows.Forms.TextBox textBoxFirmDownFileName;
		private System.Windows.Forms.Label labelFirmDownFile;
		private System.Windows.Forms.Label labelFirmDownloadProgress;
		private System.Windows.Forms.Label labelFirmDownProgress;
		private System.Windows.Forms.ProgressBar progressBarFirmwareUpdate;
		private System.Windows.Forms.LinkLabel linkLabelAppSetFile;
		private System.Windows.Forms.LinkLabel linkLabelFpgaSetFile;
		private System.Windows.Forms.LinkLabel linkLabelFpgaSetVersion;
		private System.Windows.Forms.OpenFileDialog openFileDialogFirmwareSelectFile;
		private System.Windows.Forms.LinkLabel linkLabelResetFirmware;
		private System.Windows.Forms.TextBox textBoxUcRev;
		private System.Windows.Forms.Label labelUcRev;
		private System.Windows.Forms.TextBox textBoxUcFamily;
		private System.Windows.Forms.Label labelUcFamily;
		private System.Windows.Forms.TextBox textBoxUcModel;
		private System.Windows.Forms.Label labelUcModel;
		private System.Windows.Forms.LinkLabel linkLabelBootloaderReport;
		private System.Windows.Forms.LinkLabel linkLabelProgramValidationReport;
	}
}
