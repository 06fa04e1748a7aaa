/*
 * LPC-Link 2 probe matched by another product ID under the same vendor ID. It also prepares with
 * boot_link2.cmd, so it differs from the other LPC-Link 2 class only in its IDs and name.
 */
using Utils;

namespace Production
{
    public class DebugProbeLpcLink2_NotInit : DebugProbeLpcLink
    {
        // VID:PID
        private const uint USB_VID = 0x1FC9;
        private const uint USB_PID = 0xC;

        private const string FILENAME_PROBE_SERVER_INIT_SCRIPT = "boot_link2.cmd";
        

        public override string name { get { return "LpcLink-2 (not initialized)"; } }

        


        public DebugProbeLpcLink2_NotInit(
            string path_device_flash_driver, 
            string path_device_flash_description
            )
            : base(USB_VID, USB_PID, path_device_flash_driver, path_device_flash_description)
        {
            
        }


        public override bool Prepare()
        {
            // Traces with the subclass name, then runs the shared boot script through the base
            // Prepare, which blocks until the script exits.
            DebugUtils.Trace(string.Format("DebugProbe {0} - Start preparing", this.name));
            return Prepare(DebugProbeLpcLink2_NotInit.FILENAME_PROBE_SERVER_INIT_SCRIPT);
        }


    }
}
