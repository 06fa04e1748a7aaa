/*
 * LPC-Link 1 probe identified by its own USB vendor and product IDs; preparing and burning come
 * unchanged from DebugProbeLpcLink1_Common.
 */
using Utils;

namespace Production
{
    public class DebugProbeLpcLink1_Init : DebugProbeLpcLink1_Common
    {
        // VID:PID
        private const uint USB_VID = 0x1FC9; // LpcLinkI
        private const uint USB_PID = 0x0009;


        public override string name { get { return "LpcLink-1 (init)"; } }


        public DebugProbeLpcLink1_Init(
            string path_device_flash_driver,
            string path_device_flash_description
            )
            : base(USB_VID, USB_PID, path_device_flash_driver, path_device_flash_description)
        {

        }

        



    }
}
