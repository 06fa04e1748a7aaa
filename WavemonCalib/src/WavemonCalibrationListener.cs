using System;
using System.Text;
using System.Timers;
using System.Reflection;
using System.Diagnostics;

using SerialDev;
using Utils;
using Wavemon;
using CommProtocol;
using RJCP.IO.Ports;
using WavemonCalibratorCommands;


namespace WavemonCalib
{
  /// <summary>
  /// This listener only receives data. It treats the probe as connected while it keeps sending
  /// "\r\n"-terminated calibration lines, and it holds at most CALIBRATION_IN_BUFFER_SIZE bytes of
  /// unparsed text.
  /// </summary>
  public class WavemonCalibrationListener : SerialDev.SerialDevice
  {
    // USB device identification
    private const uint WAVEMON_FIBER_PID = 0x7BC8;
    private const uint WAVEMON_FIBER_VID = 0x0403;
    private const string WAVEMON_FIBER_USB_DESCRIPTION = "Bravevik Optical Bridge";

    // COM port default configuration parameters
    private const int WAVEMON_FIBER_BAUDRATE = 9600;

    // 'Ping' times, relevant for device detection and disconnection:
    private const int PING_PERIOD_IF_CONNECTED_MS    = 1000;
    private const int PING_PERIOD_IF_DISCONNECTED_MS = 1000;

    // If there is no more data from the module in the following amout of time, the
    // module is assumed to have broken and an error is generated:
    private const int MS_WITHOUT_DATA_BEFORE_ERROR = 2000;

    // Size of the re-used memory buffer that holds the continuous data sent by the device
    private const int CALIBRATION_IN_BUFFER_SIZE = 5000;

    // private variables:
    private bool             _data_received;
    private byte[]           _received_data = new byte[CALIBRATION_IN_BUFFER_SIZE];
    private int              _received_data_ptr;
    private Stopwatch        _time_since_last_read;
    private System.Timers.Timer _clean_up_timer;
    

    private const string WAVEMON_CALIBRATOR_COMMANDS_ASSEMBLY_NAME = "WavemonCalibratorCommands";

    public WavemonCalibrationListener() : base(WAVEMON_CALIBRATOR_COMMANDS_ASSEMBLY_NAME,
                                               WAVEMON_FIBER_VID, WAVEMON_FIBER_PID,
                                               new int[] { WAVEMON_FIBER_BAUDRATE }, 0,
                                               PING_PERIOD_IF_CONNECTED_MS,
                                               PING_PERIOD_IF_DISCONNECTED_MS,
                                               WAVEMON_FIBER_USB_DESCRIPTION)
    {
      // Callbacks:
      comms.OnAttached += comms_OnAttached;
      comms.OnDetached += comms_OnDetached;

      _time_since_last_read = new Stopwatch();
      // The stopwatch runs from construction, so silence counts against the probe before the first
      // attachment as well.
      _time_since_last_read.Start();
      _data_received = false;

      // The cleanup check runs every PING_PERIOD_IF_CONNECTED_MS (1000 ms). A buffer is therefore
      // cleared between about 2000 and 3000 ms after the last byte.
      _clean_up_timer = new System.Timers.Timer(PING_PERIOD_IF_CONNECTED_MS);
      _clean_up_timer.AutoReset = true;
      _clean_up_timer.Elapsed += _clean_up_timer_Elapsed;
      _clean_up_timer.Enabled = true;
      
      // If the probe is present, we connect it to the PC immediately.
      if (is_attached) HandleAttachment();
    }
    

    // Returns true if new pending calibration data has been received:
    public bool GetCalibrationData(out WavemonCalibrationData calib_data)
    {
      bool new_data_flag = false;
      calib_data = null;
      
      ReplyGetCalibrationData answer;
      if (GetLastCalibDataReply(out answer))
      {
        // Each successful call consumes the parsed line, so the same frame is not reported twice.
        calib_data = new WavemonCalibrationData(answer.ref_voltage_mv, answer.device_calib_data);
        new_data_flag = true;
      }
      return new_data_flag;
    }

    /// <summary>
    /// The command and data arguments are not used. The reply always comes from the latest complete
    /// line in the receive buffer.
    /// </summary>
    public override bool ParseResponse(Command cmd, byte[] data, out Reply answer)
    {
      return ParseLastReceivedFullFrame(out answer);
    }
    
    // Looks for new incoming data. If the same or more length than
    // expected is received, the latest calibration data is parsed.
    // Note any incomplete data is kept in the data buffer. Returns true
    // if s completely new frame was detected.
    protected bool GetLastCalibDataReply(out ReplyGetCalibrationData answer)
    {
      bool new_answer_found = false;

      String message_data = "";
      string line_sep = "\r\n";

      string[] sep_strings = { line_sep };
      int num_lines_to_process;
      answer = null;

      if (_received_data_ptr > 0)
      {
        lock (_received_data)
        {
          message_data = Encoding.ASCII.GetString(_received_data, 0, _received_data_ptr);
          bool ends_with_whole_line = message_data.EndsWith(line_sep);
          // Splitting on "\r\n" with empty entries removed means a trailing separator yields no
          // empty last element. Without that trailing separator, the last element is a line still
          // being received. Example: "A\r\nB\r\nC" gives A, B, C, so B is parsed and "C" is kept;
          // "A\r\nB\r\n" gives A, B, so B is parsed and nothing is kept.
          string[] lines_received = message_data.Split(sep_strings, StringSplitOptions.RemoveEmptyEntries);
          
          // The last line might be incomplete. We want to process the last received
          // full line. If we reveive a full line we have to process it. Otherwise
          // we process the second to last received line.
          if (ends_with_whole_line)
            num_lines_to_process = lines_received.Length;
          else
            num_lines_to_process = lines_received.Length - 1;

          // With zero or one unterminated piece, nothing is parsed and the buffer stays as it is
          // until more bytes arrive.
          if (num_lines_to_process >= 1)
          {
            int last_full_line_ptr = num_lines_to_process - 1;

            answer = new ReplyGetCalibrationData(lines_received[last_full_line_ptr]);
            
            // On a line with errors the buffer is left untouched, so older lines are not consumed
            // and are checked again on the next call.
            if (!answer.error_found)
            {
              new_answer_found = true;
              
              // There might be an incomplete calibration data line that needs to be saved to
              // the object's buffer                        
              var incomplete_line = new StringBuilder();
              for (int i = last_full_line_ptr + 1; i < lines_received.Length; i++)
              {
                if (i > last_full_line_ptr + 1)
                  incomplete_line.Append(line_sep);
                incomplete_line.Append(lines_received[i]);
              }
              if (ends_with_whole_line && incomplete_line.Length > 0)
                incomplete_line.Append(line_sep);

              var remaining_data = Encoding.ASCII.GetBytes(incomplete_line.ToString());
              // The kept tail is moved to the start of the buffer. It came from the buffer's own
              // bytes, so it always fits.
              Array.Copy(remaining_data, _received_data, remaining_data.Length);
              _received_data_ptr = remaining_data.Length;
            }
          }
        }
      }
      return new_answer_found;
    }
    
    protected override bool AnswersPing(SerialPortStream port, int timeout_ms)
    {
      // we simply check that we are receiving the uplink data
      // this is no real ping, but it does not interfere, and it
      // is enough to wait a couple of total ping cycles before
      // calling the operation done:
      return is_attached && _data_received &&
             _time_since_last_read.ElapsedMilliseconds < MS_WITHOUT_DATA_BEFORE_ERROR;
    }

    private bool ParseLastReceivedFullFrame(out Reply answer)
    {
      bool new_answer_found = false;

      String message_data = "";
      string line_sep = "\r\n";

      string[] sep_strings = { line_sep };
      int num_lines_to_process;
      answer = null;

      if (_received_data_ptr > 0)
      {
        lock (_received_data)
        {
          message_data = Encoding.ASCII.GetString(_received_data, 0, _received_data_ptr);
          bool ends_with_whole_line = message_data.EndsWith(line_sep);
          // The same line-splitting rule as GetLastCalibDataReply applies: only the last line
          // ending in "\r\n" is parsed, and any unterminated tail is kept.
          string[] lines_received = message_data.Split(sep_strings, StringSplitOptions.RemoveEmptyEntries);

          // The last line might be incomplete. We want to process the last received
          // full line. If we reveive a full line we have to process it. Otherwise
          // we process the second to last received line.
          if (ends_with_whole_line)
            num_lines_to_process = lines_received.Length;
          else
            num_lines_to_process = lines_received.Length - 1;

          if (num_lines_to_process >= 1)
          {
            int last_full_line_ptr = num_lines_to_process - 1;
            
            // The reply types are resolved from the WavemonCalibratorCommands assembly, which is
            // loaded by name on every call.
            if (ReplyRaw.Parse(Assembly.Load("WavemonCalibratorCommands"), new CommandGetCalibrationData(),
              Encoding.ASCII.GetBytes(lines_received[last_full_line_ptr]),  out answer))
            {
              // get the typed answer
              ReplyGetCalibrationData typed_answer;
              if (answer.GetTypedReply(out typed_answer))
              {
                // A frame that parses but reports an error is only traced. The buffer is kept and
                // the method returns false.
                if (!typed_answer.error_found)
                {
                  new_answer_found = true;
                  
                  // There might be an incomplete calibration data line that needs to be saved to
                  // the object's buffer                        
                  var incomplete_line = new StringBuilder();
                  for (int i = last_full_line_ptr + 1; i < lines_received.Length; i++)
                  {
                    if (i > last_full_line_ptr + 1)
                      incomplete_line.Append(line_sep);
                    incomplete_line.Append(lines_received[i]);
                  }
                  if (ends_with_whole_line && incomplete_line.Length > 0)
                    incomplete_line.Append(line_sep);

                  var remaining_data = Encoding.ASCII.GetBytes(incomplete_line.ToString());
                  Array.Copy(remaining_data, _received_data, remaining_data.Length);
                  _received_data_ptr = remaining_data.Length;
                }
                else
                {
                  DebugUtils.Trace("WavemonCalibrationListener: received malformed or inconsistent frame" + typed_answer.ToString());
                }
              }
            }
          }
        }
      }
      return new_answer_found;
    }
    
    private void HandleAttachment()
    {
      // This is reset so the ping check fails until real data arrives on the new connection.
      _data_received = false;

      // We subscribe to the serial port's incoming data event
      comms.serial_port.DataReceived += serial_port_DataReceived;
      // The silence window restarts at attachment, so the cleanup timer does not clear the buffer
      // at once.
      _time_since_last_read.Restart();
      _clean_up_timer.Enabled = true;
    }

    // Callback for the serial port events
    void serial_port_DataReceived(object sender, SerialDataReceivedEventArgs e)
    {
      GetNewData();
    }
    
    private void GetNewData()
    {
      // Read the new data:
      byte[] new_data;
      // This waits up to 50 ms for pending bytes inside the serial event handler.
      comms.PortReadPendingBytes(out new_data, 50);
      
      // We copy new data to the temporal buffer
      if (new_data.Length > 0)
      {
        // We have new data available
        _data_received = true;
        
        // Restart timer for error detection
        _time_since_last_read.Restart();

        // If the new data is too much at a time, we just drop some of the new
        // data to fit in the buffer
        if (new_data.Length > _received_data.Length)
        {
          new_data = Arrays.SubArray(new_data, new_data.Length - _received_data.Length);
        }
        
        lock (_received_data)
        {
          // When the new bytes do not fit, only half the space they leave free is refilled with
          // the newest old bytes, so some old data is always dropped. Example: with 5000 bytes of
          // room and 1000 new bytes, (5000 - 1000) / 2 = 2000 old bytes are kept, followed by the
          // 1000 new ones, leaving the pointer at 3000.
          if (_received_data_ptr + new_data.Length > _received_data.Length)
          {
            // We need to discard some old data before adding the new one
            byte[] new_recv_buffer = new byte[_received_data.Length];
            
            // We add the newly obtained data to the buffer, with the number
            // of characters that corresponds to the ratio of characters in the
            // received buffer before the new value was added
            int bytes_from_old_buffer = Math.Max(_received_data.Length - new_data.Length, 0) / 2;
            
            // The old data clipping the beginning
            Array.Copy(_received_data, _received_data_ptr - bytes_from_old_buffer,
              new_recv_buffer, 0, bytes_from_old_buffer);
            
            // Then the newly added message data
            Array.Copy(new_data, 0, new_recv_buffer, bytes_from_old_buffer,
              new_data.Length);
            
            // Then we copy the new contents into the existing buffer
            Array.Copy(new_recv_buffer, _received_data, new_recv_buffer.Length);
            
            // And finally we update the pointer
            _received_data_ptr = bytes_from_old_buffer + new_data.Length;
          }
          else
          {
            // We just append the new data to the old one
            Array.Copy(new_data, 0, _received_data,
              _received_data_ptr, new_data.Length);
            
            _received_data_ptr += new_data.Length;
          }
        }
      }
    }

    private void comms_OnDetached()
    {
      HandleDetachment();
    }

    private void HandleDetachment()
    {
      // Remove event handling of the serial port
      try {
        // The port object may already be gone when detachment is reported, so it is checked before
        // unsubscribing.
        if (comms.serial_port != null)
        comms.serial_port.DataReceived -= serial_port_DataReceived;
      } catch (Exception e) {
        ExceptionUtils.ReportProblem(e);
      }
      
      // Stop timers since they are suddenly no longer relevant
      _clean_up_timer.Enabled = false;

      // clean the data buffer and indicate that there is no longer new data:
      lock (_received_data) {
        // Resetting the pointer empties the buffer without reallocating it, so parsing after a
        // reattach never sees stale lines.
        _received_data_ptr = 0;
      }

      _data_received = false;
      // The stopwatch is stopped rather than restarted, so the elapsed silence stays fixed until
      // HandleAttachment restarts it.
      _time_since_last_read.Stop();

    }

    private void comms_OnAttached()
    {
      HandleAttachment();
    }

    // Timer for disconnection detection
    private void _clean_up_timer_Elapsed(object sender, ElapsedEventArgs e)
    {
      // Check if the last received data is too old
      if (_time_since_last_read.Elapsed.TotalMilliseconds > MS_WITHOUT_DATA_BEFORE_ERROR)
      {
        // Clean the last received data information
        lock(_received_data)
        {
          // This discards all buffered bytes, including any partial line, after more than 2000 ms
          // without data.
          _received_data_ptr = 0;
        }
      }
    }
  }
}
