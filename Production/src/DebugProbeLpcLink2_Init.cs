/*
 * LPC-Link 2 probe identified by its USB vendor and product IDs. It inherits burning unchanged and
 * prepares by running boot_link2.cmd from the toolkit folder.
 */
using Utils;

namespace Production
{
    public class DebugProbeLpcLink2_Init : DebugProbeLpcLink
    {
        // VID:PID
        private const uint USB_VID = 0x1FC9;
        private const uint USB_PID = 0x90;

        private const string FILENAME_PROBE_SERVER_INIT_SCRIPT = "boot_link2.cmd";


        public override string name { get { return "LpcLink-2 (initialized)"; } }

        


        public DebugProbeLpcLink2_Init(
            string path_device_flash_driver, 
            string path_device_flash_description
            )
            : base(USB_VID, USB_PID, path_device_flash_driver, path_device_flash_description)
        {
            
        }


        public override bool Prepare()
        {
            // Logs before delegating, so the trace shows the probe name even if the preparation
            // steps then fail.
            DebugUtils.Trace(string.Format("DebugProbe {0} - Start preparing", name));
            return Prepare(DebugProbeLpcLink2_Init.FILENAME_PROBE_SERVER_INIT_SCRIPT);
        }


    }
}
