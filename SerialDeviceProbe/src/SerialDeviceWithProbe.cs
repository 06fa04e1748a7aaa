/*
 * Abstract serial device that owns exactly one SerialProbe, built in the constructor with the same
 * commands assembly the device uses.
 */
using SerialDev;
using Utils;
using CommProtocol;
using ProbeSpecs;

namespace SerialDeviceProbe {
    public abstract class SerialDeviceWithProbe : SerialDevice {
        private SerialProbe _probe;
        public SerialProbe probe { get { return _probe; } }
 
        protected SerialDeviceWithProbe(string port_name, string commands_assembly, int baudrate = 115200, int check_period_connected_msec = 1500, int check_period_disconnected_msec = 250) : 
            base(commands_assembly, port_name, baudrate, check_period_connected_msec, check_period_disconnected_msec) {
            // The field is assigned only here, so probe is set once the constructor returns.
            _probe = new SerialProbe(this, 0, commands_assembly, false);
        }
    }
}
