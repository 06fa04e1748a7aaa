/*
 * Pairs a probe definition with the channel numbers its readings use. The one-argument constructor
 * supplies a WavemonAdcConf with every channel at 0, which is what the LF probes get.
 */
namespace WavemonModels
{
    using ProbeSpecs;

    public class WavemonProbeConf
    {
        public ProbeDefinition probe_definition {
            get;
            protected set;
        }
        public WavemonAdcConf adc
        {
            get;
            protected set;
        }

        public WavemonProbeConf(ProbeDefinition definition):this(definition, new WavemonAdcConf())
        {
        }

        public WavemonProbeConf(ProbeDefinition definition, WavemonAdcConf adc_)
        {
            probe_definition = definition;
            adc = adc_;
        }
    }
}
