/*
 * Tests whether a named serial port can be opened by trying it on a separate thread and waiting
 * for the result. The thread writes a tri-state field that IsAvailable polls through
 * _is_available_Updated; if no answer comes in time, the field stays Unknown and the port counts
 * as unavailable.
 */
using System;
using System.IO.Ports;
using System.Threading;

namespace Utils
{
    public class SerialPortAvailabilityChecker
    {
        public string name { get; protected set; }
        
        private SerialPort _sp;
        private DataUtils.TriStateBool _is_available;

        public SerialPortAvailabilityChecker(string name_)
        {
            name = name_;
        }

        /// <summary>
        /// Closes the last port created and ignores any error, including a null _sp when
        /// IsAvailable never ran.
        /// </summary>
        ~SerialPortAvailabilityChecker()
        {
            try
            {
                _sp.Close();
            }
            catch
            {

            }

            _sp = null;
        }

        public bool IsAvailable()
        {
            _sp = new SerialPort(name);
            _is_available = DataUtils.TriStateBool.Unknown;
            Thread t = new Thread(TestAvailability);
            t.Start();
            // 500 is the timeout; a slower opening thread keeps running afterwards.
            Waiter.WaitForConditionWithTimeout(_is_available_Updated, 500);
            return _is_available == DataUtils.TriStateBool.True;
        }

        private bool _is_available_Updated()
        {
            return _is_available != DataUtils.TriStateBool.Unknown;
        }

        private void TestAvailability()
        {
            try
            {
                _sp.Open();
                
                if (_sp.IsOpen)
                {
                    _sp.Close();
                    _is_available = DataUtils.TriStateBool.True;
                }
                else
                {
                    _is_available = DataUtils.TriStateBool.False;   
                }
            }
            catch (System.Exception)
            {
                _is_available = DataUtils.TriStateBool.False;
            }
        }
    }
}
