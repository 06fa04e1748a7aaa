/*
 * Defines a timeout holder for device transactions and an abstract base for devices reached over a
 * serial link. Each SerialDevice constructor builds a comms implementation: one virtual COM port
 * found by USB description, several virtual COM ports, or a named serial port. It hands that
 * implementation the connected and disconnected check periods and the subclass's AnswersPing
 * check. Attachment and connection state are read through that comms object. ParseResponse turns
 * raw reply bytes into a Reply by trying every Reply subclass in the CommProtocol assembly that
 * has a public static Parse method.
 */
using CommProtocol;
using RJCP.IO.Ports;
using System;
using System.Collections.Generic;
using System.Reflection;
using USBClassLibrary;
using Utils;

namespace SerialDev
{
    /// <summary>
    /// Pairs a Waiter built from the timeout length with a rule that decides whether channel
    /// activity restarts it.
    /// </summary>
    public class DeviceTransactionTimeout
    {
        protected Waiter _counter;
        protected TimeoutType _type;
        public Waiter counter
        {
            get
            {
                return (_counter);
            }
        }
        public TimeoutType type
        {
            get
            {
                return (_type);
            }
        }

        public DeviceTransactionTimeout(int timeout_msec, TimeoutType type)
        {
            _counter = new Waiter(timeout_msec);
            _type = type;
        }

        ~DeviceTransactionTimeout()
        {
            ;
        }

        /// <summary>
        /// Only FromCmdSent timeouts restart here, so they measure silence since the last channel
        /// access; FromOperationStart timeouts are never reset by this method and so bound the
        /// whole operation.
        /// </summary>
        public void ChannelAccessed()
        {
            if (_type == TimeoutType.FromCmdSent)
                _counter.Reset();
        }

        public enum TimeoutType { FromCmdSent = 0, FromOperationStart = 1 };
    }

    public abstract class SerialDevice
    {
        private CommsImplementation _comms;
        private string _commands_assembly;
        /// <summary>Default reply timeout of a device transaction, such as a ping.</summary>
        protected const int DEFAULT_TIMOUT_MS = 1000;

        /// <summary>
        /// Subclasses report whether a device on the given port answers a ping within timeout_ms;
        /// every constructor below passes this method to its comms implementation as the check.
        /// </summary>
        protected abstract bool AnswersPing(SerialPortStream port, int timeout_ms);

        public CommsImplementation comms
        {
            get
            {
                return (_comms);
            }
        }

        public bool is_attached
        {
            get
            {
                return (_comms != null && _comms.is_attached);
            }
        }

        public bool is_connected
        {
            get
            {
                // is_attached is tested first, so _comms is known to be non-null before its
                // is_connected is read.
                return (is_attached && _comms.is_connected);
            }
        }

        // convenience overload which doesn't need a list of usb descriptions
        public SerialDevice(
            string commands_assembly,
            UsbDescriptionVCP usb_description_vcp,
            int check_period_connected_msec,
            int check_period_disconnected_msec)
        {
            _commands_assembly = commands_assembly;
            // A single USB description goes to the single-port variant.
            _comms = new CommsViaVirtualComPort(
                usb_description_vcp,
                check_period_connected_msec,
                check_period_disconnected_msec,
                AnswersPing);
        }

        public SerialDevice(
            string commands_assembly,
            List<UsbDescriptionVCP> usb_descriptions_vcp,
            int check_period_connected_msec,
            int check_period_disconnected_msec)
        {
            _commands_assembly = commands_assembly;
            // The whole list goes to the multiple-port variant.
            _comms = new CommsViaMultipleVirtualComPort(
                usb_descriptions_vcp,
                check_period_connected_msec,
                check_period_disconnected_msec,
                AnswersPing);
        }

        // convenience overload to save constructing a list of 1 usb description when we don't need to
        public SerialDevice(
            string commands_assembly,
            uint usb_vendor_id,
            uint usb_product_id,
            int[] baudrates,
            uint port_com_order,
            int check_period_connected_msec,
            int check_period_disconnected_msec,
            string usb_description = "")
            : this(
                  commands_assembly,
                  new UsbDescriptionVCP(usb_vendor_id, usb_product_id, baudrates, port_com_order, usb_description),
                  check_period_connected_msec,
                  check_period_disconnected_msec)
        {
            ;
        }

        // constructor for serial port
        public SerialDevice(
            string commands_assembly,
            string port_name,
            int baudrate,
            int check_period_connected_msec,
            int check_period_disconnected_msec)
        {
            _commands_assembly = commands_assembly;
            // Uses a fixed port name and baudrate with no USB lookup.
            _comms = new CommsViaComPort(
                port_name,
                baudrate,
                check_period_connected_msec,
                check_period_disconnected_msec,
                AnswersPing
                );
        }

        ~SerialDevice()
        {
            ;
        }

        public virtual bool ParseResponse(Command cmd, byte[] data, out Reply answer)
        {
            // The assembly is loaded and its types enumerated on every call, outside the try
            // block, so a failure here reaches the caller instead of ExceptionUtils.
            Type[] commProtocolTypes = Assembly.Load("CommProtocol").GetTypes();
            int parse_successful_count = 0;

            answer = null;

            try
            {
                // Without a commands assembly name no parser is tried, the count stays 0 and the
                // method returns false.
                if (string.IsNullOrEmpty(_commands_assembly))
                {
                    DebugUtils.Trace("SerialDevice::ParseResponse - Don't have command assembly name, cannot automatically parse replies");
                }
                else
                {
                    for (int aa = 0; aa < commProtocolTypes.Length; aa++)
                    {
                        if (commProtocolTypes[aa].IsSubclassOf(typeof(Reply)))
                        {
                            // Parse is looked up by name as a public static method; Reply
                            // subclasses without one are skipped.
                            MethodInfo method = commProtocolTypes[aa].GetMethod("Parse", BindingFlags.Public | BindingFlags.Static);
                            if (method != null)
                            {
                                //(Assembly assembly, Command command, byte[] data, out Reply answer)
                                object[] args = { Assembly.Load(_commands_assembly), cmd, data, null };
                                // Reflection writes the out parameter back into args, which is why
                                // the candidate is read from args[3] after the call; the commands
                                // assembly is loaded again for each parser tried.
                                bool done = (bool)(method.Invoke(null, args));
                                if (done)
                                {
                                    Reply candidate = (Reply)args[3];
                                    // Only valid candidates count, and answer keeps the last one;
                                    // if two parsers succeed, answer holds the second but the
                                    // count of 2 makes the method return false.
                                    if (candidate.Is_valid)
                                    {
                                        answer = candidate;
                                        parse_successful_count++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionUtils.ReportProblem(ex);
                // Any exception, such as one thrown inside a Parse, forces a false result even
                // after an earlier success; answer is left as it was.
                parse_successful_count = 0;
            }

            if (parse_successful_count > 1)
            {
                DebugUtils.Trace("SerialDevice ERROR - got a reply that can be parsed using several comm protocols, disambiguation needs to be implemented");
            }
            // A reply is accepted only when exactly one parser produced a valid result.
            return (parse_successful_count == 1);
        }
    }
}
