/*
 * Shared base for both LPC-Link 1 variants; they differ only in USB IDs and name, and both prepare
 * with the boot_link1.cmd script.
 */
using Utils;

namespace Production
{
    public abstract class DebugProbeLpcLink1_Common : DebugProbeLpcLink
    {
        private const string FILENAME_PROBE_SERVER_INIT_SCRIPT = "boot_link1.cmd";
        

        public DebugProbeLpcLink1_Common(
            uint vid_,
            uint pid_,
            string path_device_flash_driver,
            string path_device_flash_description
            )
            : base(vid_, pid_, path_device_flash_driver, path_device_flash_description)
        {

        }

        public override bool Prepare()
        {
            // Passes just the script file name; the base runs it with the toolkit folder as start
            // directory.
            return Prepare(FILENAME_PROBE_SERVER_INIT_SCRIPT);
        }
    }
}
