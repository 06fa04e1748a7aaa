/*
 * Holds the three channel numbers, for x, y and z, that a WavemonProbeConf pairs with a probe
 * definition. Each defaults to 0 and can only be changed by this class or a subclass.
 */
namespace WavemonModels
{
    using WavemonSpecs;

    public class WavemonAdcConf
    {
        public int channel_x { get; protected set; }
        public int channel_y { get; protected set; }
        public int channel_z { get; protected set; }

        public WavemonAdcConf(int channel_x_ = 0, int channel_y_ = 0, int channel_z_ = 0)
        {
            channel_x = channel_x_;
            channel_y = channel_y_;
            channel_z = channel_z_;
        }
    }
}
