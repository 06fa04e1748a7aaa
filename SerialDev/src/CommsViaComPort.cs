/*
 * Wraps one fixed serial port for the CommsImplementation base. The port object is built once in
 * the constructor and never replaced, so being available and being attached both mean only that it
 * exists. The constructor ends by running one check through the inherited connection checker.
 */
using System;
using RJCP.IO.Ports;

namespace SerialDev
{
    public class CommsViaComPort : SerialDev.CommsImplementation
    {
        private SerialPortStream _port;
        public override SerialPortStream serial_port
        {
            get { return _port; }
        }

        public override bool port_is_available
        {
            get { return _port != null; }
        }

        public override bool is_attached
        {
            get { return port_is_available; }
        }

        string _port_name = string.Empty;
        int _baudrate = 115200;

        public CommsViaComPort(string port_name, int baudrate,
                               int check_period_connected_msec,
                               int check_period_disconnected_msec,
                               Func<SerialPortStream, int, bool> AnswersPing)
            : base(check_period_connected_msec, check_period_disconnected_msec, AnswersPing)
        {
            _port_name = port_name;
            _baudrate = baudrate;

            // The port uses 8 data bits, no parity, one stop bit and RTS handshaking. The
            // constructor configures the port but never opens it.
            _port = new SerialPortStream(_port_name, _baudrate, 8, Parity.None, StopBits.One, Handshake.Rts);
            // With 100 ms read and write timeouts, a silent or stalled device blocks an I/O call
            // for only a short time.
            _port.WriteTimeout = 100;
            _port.ReadTimeout = 100;

            _connection_checker.CheckIfConnected();
        }
    }
}
