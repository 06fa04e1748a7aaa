/*
 * Adapts the generic firmware updater to FPGA images stored as BIN files in the device's FPGA
 * folder. Updates are offered only when the base updater allows them and the connected model is
 * the LF product. Before a new image is sent, any image in that folder whose name sorts after the
 * new one is deleted. After the download, a verified transfer triggers a device reset and a
 * failure shows a message box; both paths report completion.
 */
using System.Text.RegularExpressions;
using System.Windows.Forms;

using System;
using SerialDeviceDisk;
using FileSystem;
using System.IO;
using Utils;

namespace Wavemon
{
    /// <summary>
    /// FPGA update, allowed only on the LF product (the one that has the FPGA); packages are FPGA plus four digits .BIN in
    /// the FPGA folder.
    /// </summary>
    public class FpgaUpdater : SerialDeviceFirmwareUpdater
    {
        public const String DEVICE_UPDATE_FOLDER = "FPGA";
        public const String DEFAULT_FIRMWARE_PACKAGE_IN_DEVICE = "FPGA0000.BIN";

        private const String FILE_PATTERN_IN_PC = "FPGA[0-9]{4}.BIN";
        private const String FILE_PATTERN_IN_DEVICE = "FPGA[0-9]{4}.BIN";

        protected WavemonDevice wavemon { get { return _device as WavemonDevice; } }

        public override Boolean can_update
        {
            get
            {
                return base.can_update && wavemon.sys_info.model.product_specs.product_id == WavemonSpecs.WavemonProductSpecs.Product.LF;
            }
        }

        public FpgaUpdater(WavemonDevice device) : base(device, device.disk, DEVICE_UPDATE_FOLDER, DEFAULT_FIRMWARE_PACKAGE_IN_DEVICE, FILE_PATTERN_IN_PC, FILE_PATTERN_IN_DEVICE)
        {
        }

        protected override Boolean PrepareUpdate(String new_firmware_file_name)
        {
            String FPGA_update_folder = wavemon.disk.device_root + DEVICE_UPDATE_FOLDER;
            DiskFolderContent folder_content;
            Boolean ok = false;

            // Verify contents of FPGA update folder: remove any BIN that is newer
            if (!wavemon.comms.is_connected)
                DebugUtils.Trace("FpgaUpdater ERROR - Wavemon is not connected");
            else if (!wavemon.disk.FolderGetContentBlocking(FPGA_update_folder, out folder_content))
                DebugUtils.Trace("FpgaUpdater ERROR - Failed to read content of folder " + FPGA_update_folder);
            else
            {
                Boolean error = false;
                // The loop stops at the first failed delete, so later files are not examined and
                // the method returns false.
                for (int i = 0; !error && i < folder_content.files.Count; i++)
                {
                    String file = folder_content.files[i];

                    // Names that do not match the pattern are only logged and left in place. For
                    // matching names, a case-insensitive comparison with the new package name
                    // decides, which for equal-length FPGAnnnn.BIN names follows the four-digit
                    // number: a new FPGA0012.BIN keeps FPGA0010.BIN and FPGA0012.BIN but deletes
                    // FPGA0015.BIN.
                    if (!Regex.IsMatch(file, FILE_PATTERN_IN_DEVICE))
                        DebugUtils.Trace("FpgaUpdater - Warning - Found strange file in FPGA updates folder: " + file);
                    else if (String.Compare(file, new_firmware_file_name, true) <= 0)
                        DebugUtils.Trace("FpgaUpdater - Found older FPGA BIN in folder, won't remove: " + file);
                    else if (wavemon.disk.DeleteFileBlocking(FPGA_update_folder + wavemon.disk.remote_path_separator + file))
                        DebugUtils.Trace("FpgaUpdater - Found newer FPGA BIN in device, it was deleted: " + file);
                    else
                    {
                        DebugUtils.Trace("FpgaUpdater ERROR - Failed to delete newer BIN in device, aborting: " + file);
                        error = true;
                    }
                }

                ok = !error;
            }

            return ok;

        }

        protected override void OnFileDownloadCompleteHandleUpdate(Object sender, SerialDiskOpCompleteEventArgs args)
        {
            Boolean fpga_updated = false;

            // Success needs both a completed transfer and the comparer confirming that the device
            // copy matches; anything else, including Unknown, counts as failure.
            if (args.transfer_ok && args.file_comparer.are_synchronized == DataUtils.TriStateBool.True)
            {
                DebugUtils.Trace("FPGA update: download complete. Reseting device");
                fpga_updated = true;
                // The new image is applied by resetting the device through its settings component.
                wavemon.settings.Reset();
            }
            else
                MessageBox.Show("FPGA: an unexpected error was found while trying to update the device");

            RaiseUpdateFinished(fpga_updated);
        }
    }
}
