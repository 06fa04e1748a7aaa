/*
 * LPC-Link 1 probe matched by a different USB vendor/product pair; it uses the same boot script
 * and burn path as the other LPC-Link 1 class.
 */
using Utils;

namespace Production
{
    public class DebugProbeLpcLink1_NotInit : DebugProbeLpcLink1_Common
    {
        // VID:PID
        private const uint USB_VID = 0x0471; // LpcLinkI
        private const uint USB_PID = 0xDF55;

        public override string name { get { return "LpcLink-1 (not initialized)"; } }

        public DebugProbeLpcLink1_NotInit(
            string path_device_flash_driver,
            string path_device_flash_description
            )
            : base(USB_VID, USB_PID, path_device_flash_driver, path_device_flash_description)
        {

        }




    }
}
