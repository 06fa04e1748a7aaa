/*
 * Presents two 16-bit FPGA registers as one 32-bit value, with the high half in msb and the low
 * half in lsb. Either half's OnNewValue is relayed as its own. During its own reads and writes it
 * detaches from both halves and raises a single OnNewValue only after both succeed. Reads and
 * writes take a non-blocking Monitor lock on the instance, so a call made while another is in
 * progress returns false at once instead of waiting. Read runs ReadBlocking on a new thread and
 * returns immediately.
 */
using System;
using Utils;

namespace Wavemon
{
    public class FpgaDualRegister
    {
        public event Action OnNewValue;

        //-------------------------------------------------------------------------
        // Registers

        public FpgaRegister msb { get; protected set; }
        public FpgaRegister lsb { get; protected set; }

        public bool loaded
        {
            get 
            {
                return msb.loaded && lsb.loaded;
            }
        }

        public uint merged_value
        {
            get
            {
                uint value = 0;
                if (loaded)
                    value = (((UInt32)msb.value) << 16) | (lsb.value);
                return value;
            }
        }

        //-------------------------------------------------------------------------

        internal FpgaDualRegister(FpgaRegister msb_, FpgaRegister lsb_)
        {
            msb = msb_;
            lsb = lsb_;
            NewDataSubscribe();

        }

        private void NewDataSubscribe()
        {
            msb.OnNewValue += parts_OnNewValue;
            lsb.OnNewValue += parts_OnNewValue;
        }
        private void NewDataUnSubscribe()
        {
            msb.OnNewValue -= parts_OnNewValue;
            lsb.OnNewValue -= parts_OnNewValue;
        }

        private void parts_OnNewValue()
        {
            OnNewValue.SafeInvoke();
        }

        ~FpgaDualRegister()
        {
        }

        public void Read()
        {
            new System.Threading.Thread(ReadBlockingThread).Start();
        }
        public bool WriteBlocking(UInt32 value)
        {
            bool ret = false;
            // TryEnter does not wait: a concurrent read or write makes this call return false.
            if (System.Threading.Monitor.TryEnter(this))
            {
                // BitConverter uses host byte order; on little-endian hosts, bytes 0–1 are the low
                // half, so 524256 splits into lsb 0xFFE0 and msb 0x0007.
                byte[] data = BitConverter.GetBytes(value);

                UInt16 lsb = BitConverter.ToUInt16(data, 0);
                UInt16 msb = BitConverter.ToUInt16(data, 2);

                // Detaching keeps the per-half events from firing while only one half has been
                // updated.
                NewDataUnSubscribe();
                // msb is written first; if it fails, lsb is not attempted, and if lsb fails, msb
                // already holds the new half.
                if (this.msb.WriteBlocking(msb) &&
                    this.lsb.WriteBlocking(lsb))
                {
                    ret = true;
                }
                NewDataSubscribe();
                System.Threading.Monitor.Exit(this);
            }
            // Raised after the lock is released, and only when both halves succeeded.
            if (ret)
                OnNewValue.SafeInvoke();            
            return ret;
        }

        public bool ReadBlocking()
        {            
            bool ret = false;
            if (System.Threading.Monitor.TryEnter(this))
            {
                NewDataUnSubscribe();
                if (msb.ReadBlocking() &&
                    lsb.ReadBlocking())
                {
                    ret = true;
                }
                NewDataSubscribe();
                System.Threading.Monitor.Exit(this);
            }
            if (ret)
                OnNewValue.SafeInvoke();
            return ret;
        }

        private void ReadBlockingThread()
        {
            ReadBlocking();
        }
    }
}
