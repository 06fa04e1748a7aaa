/*
 * Presents one USB device's virtual COM port as a serial link to the CommsImplementation base,
 * which owns the connection checker. The constructor builds the USB channel, hooks removal if the
 * port already exists, hooks attach, and then runs a first handshake. Each attach hooks removal on
 * the port in use at that moment, and a removal raises the detached event. serial_port and
 * virtual_port are worked out again from port_is_available on every read, so they return null
 * while the device or the chosen port is missing.
 */
using System;
using RJCP.IO.Ports;
using USBClassLibrary;

namespace SerialDev
{
    /// <summary>
    /// Serial link over one USB device's virtual COM port, chosen by port_com_order from the ports
    /// it exposes.
    /// </summary>
    public class CommsViaVirtualComPort : CommsImplementation
    {
        private UsbDescriptionVCP   _usb_description_vcp;
        private UsbCommChannel _usb;

        public override bool port_is_available
        {
            get
            {
                // Usable only when the device is attached and port_com_order indexes an existing
                // port. For example, order 1 needs at least 2 ports.
                return (_usb != null) && _usb.is_attached && _usb.virtual_serial_ports.Count > 0
                    && _usb_description_vcp.port_com_order >= 0 && _usb_description_vcp.port_com_order < _usb.virtual_serial_ports.Count;
            }
        }
        public override SerialPortStream serial_port
        {
            get
            {
                SerialPortStream ret = null;
                if (virtual_port != null)
                { ret = virtual_port.port; }
                return ret;
            }
        }

        public override bool is_attached
        {
            get
            {
                // Reports only whether the device is attached, so it can be true while
                // port_is_available is false, for example with port_com_order 2 on a device
                // exposing 2 ports.
                return _usb.is_attached;
            }
        }
        protected UsbVirtualComPort virtual_port
        {
            get
            {
                // The cast to int is in range because port_is_available has already checked
                // port_com_order against the port count.
                if (port_is_available)
                { return _usb.virtual_serial_ports[(int) _usb_description_vcp.port_com_order]; }

                return null;
            }
        }

        public CommsViaVirtualComPort(UsbDescriptionVCP usb_description_vcp,
                                      int check_period_connected_msec,
                                      int check_period_disconnected_msec,
                                      Func<SerialPortStream, int, bool> AnswersPing)
        : base(check_period_connected_msec, check_period_disconnected_msec, AnswersPing)
        {
            _usb_description_vcp = usb_description_vcp;
            // Each instance gets its own UsbClass, built from the description's vid, pid, baud
            // rates and ftdi_description.
            _usb = new UsbCommChannel(new UsbClass(), 
                                      usb_description_vcp.vid,
                                      usb_description_vcp.pid, 
                                      usb_description_vcp.baudrates, 
                                      usb_description_vcp.ftdi_description);
            if (port_is_available)
            { 
                // check is the port already available
                SubscribeToNoLongerAvailableEvent();
            }

            // Attach is hooked permanently, unlike the multi-port variant, so every attach
            // resubscribes the removal handler.
            _usb.Attached += new Action(_usb_Attached);

            // Runs a first handshake so the connection state is known as soon as construction
            // ends.
            _connection_checker.CheckIfConnected();
        }

        /// <summary>
        /// Packs the raw values into a UsbDescriptionVCP and passes it to the main constructor.
        /// usb_description defaults to an empty string.
        /// </summary>
        public CommsViaVirtualComPort(
                                   UInt32 vendor_id,
                                   UInt32 product_id,
                                   Int32[] baudrates,
                                   UInt32 port_com_order,
                                   int check_period_connected_msec,
                                   int check_period_disconnected_msec,
                                   Func<SerialPortStream, int, bool> AnswersPing,
                                   string usb_description = "")
            : this(new UsbDescriptionVCP(vendor_id, product_id, baudrates, port_com_order, usb_description),
                  check_period_connected_msec,
                  check_period_disconnected_msec,
                  AnswersPing)
        {
        }

        ~CommsViaVirtualComPort()
        {
            // Detaching a new delegate works because delegates to the same method on the same
            // target compare equal.
            _usb.Attached -= new Action(_usb_Attached);
        }

        private void _usb_Attached()
        {
            // Locks serial_port when a port exists, otherwise this object; the attached event is
            // raised after the lock is released.
            lock ((object)this.serial_port ?? this)
            {
                if (port_is_available)
                {
                    Utils.DebugUtils.Trace("Virtual com port " + serial_port.PortName + " connected "
                                      + "(Vid 0x" + _usb.usb_description.vid.ToString("X2") + " Pid 0x" + _usb.usb_description.pid.ToString("X2") + ")");
                    // The removal handler goes on the virtual_port found now, inside the lock.
                    SubscribeToNoLongerAvailableEvent();
                }
            }
            // Raised even when port_is_available was false, so subscribers can hear an attach
            // while no usable port exists.
            RaiseAttachedEvent();
        }

        private void SubscribeToNoLongerAvailableEvent()
        {
            virtual_port.NoLongerAvailable += new Action<UsbVirtualComPort>(virtual_port_NoLongerAvailable);
        }

        private void virtual_port_NoLongerAvailable(UsbVirtualComPort obj)
        {
            // Reports the removal to subscribers first, then traces the name of the port that went
            // away.
            RaiseDetachedEvent();
            Utils.DebugUtils.Trace("Virtual com port " + obj.name + " disconnected "
                    + "(Vid 0x" + _usb.usb_description.vid.ToString("X2") + " Pid 0x" + _usb.usb_description.pid.ToString("X2") + ")");
        }

        private void OnTimerTickRaiseDetachedEvent(object sender, System.Timers.ElapsedEventArgs e)
        {
            RaiseDetachedEvent();
        }
    }
}
