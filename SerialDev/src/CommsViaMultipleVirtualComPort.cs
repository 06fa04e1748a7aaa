/*
 * Picks a live virtual COM port from several USB device descriptions. It builds one UsbCommChannel
 * per description, and the two lists are paired by index. The active port is the first channel, in
 * description order, that is attached and whose port_com_order indexes one of its virtual ports.
 * While no port is active, every channel's Attached event is watched. When an attach is handled,
 * the code switches to watching that port's NoLongerAvailable event and raises the attached event.
 * Losing the port reverses this and raises the detached event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RJCP.IO.Ports;
using USBClassLibrary;
using System.Threading;
using Utils;
using CommProtocol;

namespace SerialDev
{
    public class CommsViaMultipleVirtualComPort : SerialDev.CommsImplementation
    {
        /// <summary>
        /// Entry i describes channel i in _usb_channels. The constructor creates exactly one
        /// channel per entry, in the same order.
        /// </summary>
        private List<UsbDescriptionVCP> _usb_descriptions_vcp;
        private List<UsbCommChannel> _usb_channels;
        /// <summary>
        /// Set when an attach has been handled, and cleared when the port reports it is gone. While
        /// it is set, further attach notifications do nothing.
        /// </summary>
        bool _port_active = false;

        public override bool port_is_available
        {
            get
            {
                // This is recomputed on every read, so it can change between two calls as devices
                // are plugged in or removed.
                return (virtual_port != null);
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

        /// <summary>
        /// True if any channel reports attached, even one whose port_com_order is out of range. So
        /// this can be true while port_is_available is false.
        /// </summary>
        public override bool is_attached
        {
            get
            {
                bool attached =  false;
                for( int i = 0; !attached && i < _usb_channels.Count; i++ )
                {
                    attached = _usb_channels[i].is_attached;
                }
                return attached;
            }
        }

        public UsbCommChannel usb_channel
        {
            get
            {
                UsbCommChannel channel;
                UsbDescriptionVCP desc;
                if (!GetConnectedChannel(out channel, out desc))
                {
                    channel = null;
                }
                return channel;
            }
        }

        protected UsbVirtualComPort virtual_port
        {
            get
            {
                UsbVirtualComPort port = null;
                UsbCommChannel usb;
                UsbDescriptionVCP   desc;
                if (GetConnectedChannel(out usb, out desc))
                {
                    // The cast to int indexes the channel's virtual port list. GetConnectedChannel
                    // has already checked that the index is at least 0 and below the count.
                    port = usb.virtual_serial_ports[(int) desc.port_com_order];
                }
                return port;
            }
        }

        /// <summary>
        /// Scans channels in list order and stops at the first one that qualifies. Example: if
        /// descriptions 0 and 2 both qualify, channel 0 and description 0 are returned. When
        /// nothing qualifies, both outputs are null and the result is false.
        /// </summary>
        private bool GetConnectedChannel(out UsbCommChannel channel, out UsbDescriptionVCP description)
        {
            bool found = false;

            channel = null;
            description = null;

            for (int i = 0; (!found) && i < _usb_channels.Count; i++)
            {
                if (_usb_channels[i].is_attached 
                && _usb_channels[i].virtual_serial_ports.Count > 0
                && _usb_descriptions_vcp[i].port_com_order >= 0
                && _usb_descriptions_vcp[i].port_com_order < _usb_channels[i].virtual_serial_ports.Count)
                {
                    channel = _usb_channels[i];
                    description = _usb_descriptions_vcp[i];
                    found = true;
                }
            }

            return found;
        }

        public CommsViaMultipleVirtualComPort(List<UsbDescriptionVCP> usb_descriptions_vcp, 
                                              int check_period_connected_msec,
                                              int check_period_disconnected_msec,
                                              Func<SerialPortStream, int, bool> AnswersPing)
        : base(check_period_connected_msec, check_period_disconnected_msec, AnswersPing)
        {
            _usb_descriptions_vcp = usb_descriptions_vcp;
            // A single UsbClass instance is shared by every channel created below.
            UsbClass usb_class = new UsbClass();

            _usb_channels = new List<UsbCommChannel>();
            foreach( UsbDescriptionVCP desc in usb_descriptions_vcp )
            {
                _usb_channels.Add( new UsbCommChannel( usb_class, desc.vid, desc.pid, desc.baudrates, desc.ftdi_description) ); 
            }

            // If a port already qualifies at construction, the code skips waiting for attach
            // events and watches only for that port's removal.
            if (port_is_available)
            {
                _port_active = true;
                SubscribeToPortNoLongerAvailableEvents();
            }
            else
            {
                PortAttachedEventSubscribe();
            }

            _connection_checker.CheckIfConnected();
        }

        ~CommsViaMultipleVirtualComPort()
        {
            PortAttachedEventUnsubscribe();
        }

        private void PortAttachedEventUnsubscribe()
        {
            foreach (UsbCommChannel usb in _usb_channels)
            {
                usb.Attached -= new Action(_usb_Attached);
            }
        }

        private void PortAttachedEventSubscribe()
        {
            foreach (UsbCommChannel usb in _usb_channels)
            {
                usb.Attached += new Action(_usb_Attached);
            }
        }

        /// <summary>
        /// Locks the same SerialPortStream object that ConnectionChecker locks during a check. The
        /// attached event is raised only after that lock has been released.
        /// </summary>
        private void _usb_Attached()
        {
            bool lock_taken = false;
            bool report_attached = false;
            SerialPortStream port = serial_port;
            try
            {
                // TryEnter does not wait: if another thread holds the port, this attach
                // notification is dropped, as it is while no channel has a usable port yet.
                if (port != null && Monitor.TryEnter(port))
                {
                    lock_taken = true;
                    // Re-checks availability under the lock, and relies on _port_active so a
                    // second attach notification does not subscribe to the removal event twice.
                    if (!_port_active && port_is_available)
                    {
                        _port_active = true;
                        StringBuilder sb = new StringBuilder();
                        sb.Append("CommsViaMultipleVirtualComPorts - virtual com port " + serial_port.PortName + " connected ");
                        UsbCommChannel usb;
                        UsbDescriptionVCP   desc;
                        if( GetConnectedChannel(out usb, out desc) )
                        {
                            // The "X2" format writes the VID and PID in hex, with at least two
                            // digits.
                            sb.Append("(Vid 0x" + usb.usb_description.vid.ToString("X2") + " Pid 0x" + usb.usb_description.pid.ToString("X2") + ")");
                        }
                        DebugUtils.Trace( sb.ToString() );
                        // Watching for removal starts before the attach handlers are dropped. Then
                        // the next attach is only handled after virtual_port_NoLongerAvailable
                        // resubscribes them.
                        SubscribeToPortNoLongerAvailableEvents();
                        PortAttachedEventUnsubscribe();
                        report_attached = true;
                    }
                }
            }
            finally
            {
                if (lock_taken)
                { Monitor.Exit(port); }
            }
            if( report_attached )
            { RaiseAttachedEvent(); }
        }

        private void SubscribeToPortNoLongerAvailableEvents()
        {
            virtual_port.NoLongerAvailable += new Action<UsbVirtualComPort>(virtual_port_NoLongerAvailable);
        }

        /// <summary>
        /// Clears the active flag and re-arms the attach handlers on every channel before raising
        /// detached. This lets a device plugged in again be picked up.
        /// </summary>
        private void virtual_port_NoLongerAvailable(UsbVirtualComPort obj)
        {
            _port_active = false;
            PortAttachedEventSubscribe();
            RaiseDetachedEvent();
            DebugUtils.Trace("CommsViaMultipleVirtualComPorts - Virtual com port " + obj.name + " disconnected " );
        }

        void OnTimerTickRaiseDetachedEvent(object sender, System.Timers.ElapsedEventArgs e)
        {
            DebugUtils.Trace("CommsViaMultipleVirtualComPorts - Raising detach event");
            RaiseDetachedEvent();
        }
    }
}
