/*
 * The constructor attaches a handler for the provider's list updates, shows the versions the
 * provider already holds and asks for the list only when the provider has none yet. Pressing OK
 * records the chosen version, locks the list and the button, and asks the provider for that
 * package with a completion and a progress callback. List updates and both callbacks reach the
 * controls only through BeginInvoke, so they run on the UI thread, and they are skipped while the
 * window has no handle. Success closes the dialog with OK, failure unlocks the controls for
 * another try, and closing detaches the handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Firmware;
using Utils;

namespace Production
{
    /// <summary>
    /// Lets the user pick one of the versions a firmware provider offers, then fetches and unzips
    /// that package. The dialog ends with OK only when selected_firmware holds the package of the
    /// chosen version.
    /// </summary>
    public partial class FormDownloadFirmware : Form
    {
        private FirmwareProvider _provider;
        /// <summary>
        /// Set while a package retrieval is running and cleared when one fails; while it is set, a
        /// list refresh cannot re-enable OK.
        /// </summary>
        private VersionNumber _requested_version;

        public FirmwarePackage selected_firmware { get; private set; }

        public FormDownloadFirmware(FirmwareProvider provider)
        {
            InitializeComponent();

            _provider = provider;
            textBoxLocation.Text = provider != null ? provider.location : string.Empty;
            if (_provider != null)
            {
                _provider.OnFirmwareListUpdated += provider_OnFirmwareListUpdated;
                ShowVersions(_provider.versions_available);
                if (!_provider.version_list_available)
                    _provider.RetrieveFwVersionList();
            }
            else
            {
                ShowVersions(new List<VersionNumber>());
            }
        }

        private void provider_OnFirmwareListUpdated(List<VersionNumber> versions)
        {
            // BeginInvoke needs a window handle, so an update that arrives before the handle
            // exists is not shown.
            if (IsHandleCreated)
                BeginInvoke(new Action<List<VersionNumber>>(ShowVersions), versions);
        }

        private void ShowVersions(List<VersionNumber> versions)
        {
            listBoxVersions.Items.Clear();
            foreach (VersionNumber ver in versions)
                listBoxVersions.Items.Add(ver);
            if (listBoxVersions.Items.Count > 0)
                listBoxVersions.SelectedIndex = 0;
            labelStatus.Text = listBoxVersions.Items.Count > 0 ? string.Empty : "No firmware available";
            buttonOk.Enabled = _requested_version == null && listBoxVersions.Items.Count > 0;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            VersionNumber ver = listBoxVersions.SelectedItem as VersionNumber;
            // With no selection or no provider, pressing OK does nothing.
            if (ver != null && _provider != null)
            {
                _requested_version = ver;
                buttonOk.Enabled = false;
                listBoxVersions.Enabled = false;
                labelStatus.Text = "Retrieving " + ver.ToString() + "...";
                _provider.RetrievePackage(ver, OnPackageRetrieved, OnProgressChanged);
            }
        }

        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (IsHandleCreated)
                BeginInvoke(new Action(() => progressBarDownload.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage))));
        }

        /// <summary>
        /// The provider hands over the last package it checked when none matched, so the
        /// version is checked again here.
        /// </summary>
        private void OnPackageRetrieved(FirmwarePackage package)
        {
            // Unzip runs only on a non-null package whose version matches the request, because &&
            // stops at the first false test.
            bool ok = package != null && package.version == _requested_version && package.Unzip();
            if (IsHandleCreated)
                BeginInvoke(new Action(() => PackageRetrievalFinished(ok ? package : null)));
        }

        private void PackageRetrievalFinished(FirmwarePackage package)
        {
            if (package != null)
            {
                selected_firmware = package;
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                DebugUtils.Trace("FormDownloadFirmware - failed to retrieve package " + _requested_version);
                labelStatus.Text = "Failed to retrieve " + _requested_version;
                // Clearing the request lets the user pick again and lets later list refreshes
                // enable OK.
                _requested_version = null;
                listBoxVersions.Enabled = true;
                buttonOk.Enabled = listBoxVersions.Items.Count > 0;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void FormDownloadFirmware_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Detaching the handler stops the provider from calling back into the closed form.
            if (_provider != null)
                _provider.OnFirmwareListUpdated -= provider_OnFirmwareListUpdated;
        }
    }
}
