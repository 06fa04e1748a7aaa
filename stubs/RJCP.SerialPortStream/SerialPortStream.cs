// Stand-in for the serial-port library the code calls (namespace RJCP.IO.Ports), which no
// registry serves. Only the members the code calls. It opens the tty device itself through libc
// (Linux), sets it raw at the asked baud rate, and reads/writes it without buffering, so it works
// on a real USB serial port and on a pseudo-terminal (Mono's System.IO.Ports cannot open a pty).
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace RJCP.IO.Ports
{
    /// <summary>
    /// Parity, StopBits and Handshake hold only the values the code uses. The library's enums also
    /// have others, such as Even and Odd parity and Two stop bits, so naming those here does not
    /// compile.
    /// </summary>
    public enum Parity { None }

    public enum StopBits { One }

    public enum Handshake { None, Rts }

    public class SerialDataReceivedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// In this stub the class derives from nothing, while the library's SerialPortStream is a
    /// System.IO.Stream. Only the members written here exist, and inherited Stream members such as
    /// ReadByte or CopyTo are not available.
    /// </summary>
    public class SerialPortStream
    {
        #region libc
        private const int O_RDWR = 0x2, O_NOCTTY = 0x100, O_NONBLOCK = 0x800;
        private const int EINTR = 4, EAGAIN = 11;
        private const short POLLIN = 0x1, POLLOUT = 0x4, POLLERR = 0x8, POLLHUP = 0x10, POLLNVAL = 0x20;
        private const uint FIONREAD = 0x541B;
        private const int TCSANOW = 0, TCIFLUSH = 0;
        // struct termios: c_iflag, c_oflag, c_cflag, c_lflag, ... ; c_cflag is the third word.
        private const int C_CFLAG_OFFSET = 8;
        private const uint CSIZE = 0x30, CS8 = 0x30, CSTOPB = 0x40, CREAD = 0x80, PARENB = 0x100,
                           CLOCAL = 0x800, CRTSCTS = 0x80000000;

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd { public int fd; public short events; public short revents; }

        [DllImport("libc", SetLastError = true)] private static extern int open(string path, int flags);
        [DllImport("libc", SetLastError = true)] private static extern int close(int fd);
        [DllImport("libc", SetLastError = true)] private static extern unsafe IntPtr read(int fd, byte* buf, UIntPtr count);
        [DllImport("libc", SetLastError = true)] private static extern unsafe IntPtr write(int fd, byte* buf, UIntPtr count);
        [DllImport("libc", SetLastError = true)] private static extern int ioctl(int fd, UIntPtr request, out int value);
        [DllImport("libc", SetLastError = true)] private static extern int poll([In, Out] PollFd[] fds, UIntPtr nfds, int timeout);
        [DllImport("libc", SetLastError = true)] private static extern int tcgetattr(int fd, [In, Out] byte[] termios);
        [DllImport("libc", SetLastError = true)] private static extern int tcsetattr(int fd, int actions, [In, Out] byte[] termios);
        [DllImport("libc")] private static extern void cfmakeraw([In, Out] byte[] termios);
        [DllImport("libc", SetLastError = true)] private static extern int cfsetspeed([In, Out] byte[] termios, uint speed);
        [DllImport("libc", SetLastError = true)] private static extern int tcflush(int fd, int queue);

        private static uint BaudConstant(int baud)
        {
            int[] low = { 0, 50, 75, 110, 134, 150, 200, 300, 600, 1200, 1800, 2400, 4800, 9600, 19200, 38400 };
            int[] high = { 57600, 115200, 230400, 460800, 500000, 576000, 921600, 1000000, 1152000, 1500000,
                           2000000, 2500000, 3000000, 3500000, 4000000 };
            int i = Array.IndexOf(low, baud);
            if (i >= 0) { return (uint)i; }
            i = Array.IndexOf(high, baud);
            if (i >= 0) { return (uint)(0x1001 + i); }
            throw new ArgumentOutOfRangeException("baud", "Unsupported baud rate " + baud);
        }
        #endregion

        private readonly int _baud;
        private readonly int _data_bits;
        private readonly StopBits _stop_bits;
        private readonly Handshake _handshake;
        private volatile int _fd = -1;
        private readonly object _fd_lock = new object();
        private EventHandler<SerialDataReceivedEventArgs> _data_received;
        private Thread _data_watch;

        public string PortName { get; private set; }
        public int ReadTimeout { get; set; }
        public int WriteTimeout { get; set; }

        public bool IsOpen { get { return _fd >= 0; } }

        /// <summary>
        /// True while the descriptor is open, the device node still exists and the line has not hung
        /// up (an unplugged adapter or a closed pseudo-terminal master).
        /// </summary>
        public bool PhysicalIsOpen
        {
            get
            {
                int fd = _fd;
                if (fd < 0 || !File.Exists(PortName)) { return false; }
                PollFd[] p = { new PollFd { fd = fd, events = 0 } };
                return poll(p, (UIntPtr)1, 0) >= 0 && (p[0].revents & (POLLERR | POLLHUP | POLLNVAL)) == 0;
            }
        }

        /// <summary>Raised from a watch thread each time more bytes are waiting than before.</summary>
        public event EventHandler<SerialDataReceivedEventArgs> DataReceived
        {
            add { lock (_fd_lock) { _data_received += value; StartDataWatch(); } }
            remove { lock (_fd_lock) { _data_received -= value; } }
        }

        public SerialPortStream(string port, int baud, int data, Parity parity, StopBits stopbits, Handshake handshake)
        {
            PortName = port;
            _baud = baud;
            _data_bits = data;
            _stop_bits = stopbits;
            _handshake = handshake;
            ReadTimeout = -1;
            WriteTimeout = -1;
        }

        public void Open()
        {
            lock (_fd_lock)
            {
                // A descriptor left from a device that went away is dropped and the node reopened.
                CloseFd();
                int fd = open(PortName, O_RDWR | O_NOCTTY | O_NONBLOCK);
                if (fd < 0) { throw new IOException("Cannot open " + PortName + " (errno " + Marshal.GetLastWin32Error() + ")"); }
                byte[] termios = new byte[256];
                if (tcgetattr(fd, termios) != 0)
                {
                    int err = Marshal.GetLastWin32Error();
                    close(fd);
                    throw new IOException(PortName + " is not a terminal (errno " + err + ")");
                }
                cfmakeraw(termios);
                uint cflag = BitConverter.ToUInt32(termios, C_CFLAG_OFFSET);
                // In this stub the parity and stop bits given to the constructor are ignored:
                // PARENB and CSTOPB are always cleared, so the line always runs with no parity and
                // one stop bit. The library applies the parity and stop bits that were asked for.
                cflag &= ~(CSIZE | CSTOPB | PARENB | CRTSCTS);
                cflag |= (uint)((Math.Max(5, Math.Min(8, _data_bits)) - 5) << 4) | CREAD | CLOCAL;
                if (_handshake == Handshake.Rts) { cflag |= CRTSCTS; }
                Array.Copy(BitConverter.GetBytes(cflag), 0, termios, C_CFLAG_OFFSET, 4);
                if (cfsetspeed(termios, BaudConstant(_baud)) != 0 || tcsetattr(fd, TCSANOW, termios) != 0)
                {
                    int err = Marshal.GetLastWin32Error();
                    close(fd);
                    throw new IOException("Cannot set " + PortName + " raw at " + _baud + " baud (errno " + err + ")");
                }
                _fd = fd;
                StartDataWatch();
            }
        }

        public void Close()
        {
            lock (_fd_lock) { CloseFd(); }
        }

        private void CloseFd()
        {
            if (_fd >= 0)
            {
                close(_fd);
                _fd = -1;
            }
        }

        public void DiscardInBuffer()
        {
            tcflush(CheckedFd(), TCIFLUSH);
        }

        /// <summary>Writes go straight to the driver, so there is nothing held back to flush.</summary>
        public void Flush()
        {
            CheckedFd();
        }

        public int BytesToRead
        {
            get
            {
                int fd = _fd;
                if (fd < 0) { return 0; }
                int n;
                if (ioctl(fd, (UIntPtr)FIONREAD, out n) != 0)
                { throw new IOException("FIONREAD failed on " + PortName + " (errno " + Marshal.GetLastWin32Error() + ")"); }
                return n;
            }
        }

        /// <summary>
        /// Reads what is waiting, up to count bytes, waiting at most ReadTimeout for the first byte.
        /// Returns 0 when count is 0 or nothing came in time.
        /// </summary>
        public unsafe int Read(byte[] buffer, int offset, int count)
        {
            if (count == 0) { return 0; }
            if (offset < 0 || count < 0 || offset + count > buffer.Length) { throw new ArgumentOutOfRangeException("count"); }
            int fd = CheckedFd();
            while (true)
            {
                long n;
                fixed (byte* p = buffer) { n = (long)read(fd, p + offset, (UIntPtr)count); }
                if (n >= 0) { return (int)n; }
                int err = Marshal.GetLastWin32Error();
                if (err == EINTR) { continue; }
                if (err != EAGAIN) { throw new IOException("Read failed on " + PortName + " (errno " + err + ")"); }
                if (!Wait(fd, POLLIN, ReadTimeout)) { return 0; }
            }
        }

        public unsafe void Write(byte[] buffer, int offset, int count)
        {
            if (offset < 0 || count < 0 || offset + count > buffer.Length) { throw new ArgumentOutOfRangeException("count"); }
            int fd = CheckedFd();
            int done = 0;
            while (done < count)
            {
                long n;
                fixed (byte* p = buffer) { n = (long)write(fd, p + offset + done, (UIntPtr)(count - done)); }
                if (n > 0) { done += (int)n; continue; }
                int err = Marshal.GetLastWin32Error();
                if (n < 0 && err == EINTR) { continue; }
                if (n < 0 && err != EAGAIN) { throw new IOException("Write failed on " + PortName + " (errno " + err + ")"); }
                if (!Wait(fd, POLLOUT, WriteTimeout)) { throw new TimeoutException("Write timed out on " + PortName); }
            }
        }

        private int CheckedFd()
        {
            int fd = _fd;
            if (fd < 0) { throw new InvalidOperationException("Port " + PortName + " is not open"); }
            return fd;
        }

        private static bool Wait(int fd, short events, int timeout_ms)
        {
            PollFd[] p = { new PollFd { fd = fd, events = events } };
            int r = poll(p, (UIntPtr)1, timeout_ms < 0 ? -1 : timeout_ms);
            if (r > 0 && (p[0].revents & (POLLERR | POLLHUP | POLLNVAL)) != 0 && (p[0].revents & events) == 0)
            { throw new IOException("Device hung up"); }
            return r > 0;
        }

        /// <summary>
        /// While the port is open and someone listens, a background thread looks at the waiting
        /// byte count every 10 ms and raises DataReceived when it has grown.
        /// </summary>
        private void StartDataWatch()
        {
            if (_fd < 0 || _data_received == null || (_data_watch != null && _data_watch.IsAlive)) { return; }
            int fd = _fd;
            _data_watch = new Thread(() =>
            {
                int seen = 0;
                while (_fd == fd && _data_received != null)
                {
                    Thread.Sleep(10);
                    int waiting;
                    try { waiting = BytesToRead; }
                    catch (IOException) { break; }
                    if (waiting > seen)
                    {
                        EventHandler<SerialDataReceivedEventArgs> handler = _data_received;
                        if (handler != null)
                        {
                            try { handler(this, new SerialDataReceivedEventArgs()); }
                            catch (Exception) { }
                        }
                        try { waiting = BytesToRead; }
                        catch (IOException) { break; }
                    }
                    seen = waiting;
                }
            });
            _data_watch.IsBackground = true;
            _data_watch.Name = "SerialPortStream " + PortName;
            _data_watch.Start();
        }
    }
}
