// Example caller of the calibration listener (WavemonCalibrationListener in WavemonCalib), a library class that
// nothing in the project uses. It creates the listener, which finds the optical bridge through the
// USB layer and only listens, and prints each calibration frame that GetCalibrationData returns,
// until stopped. Start it with a socat pseudo-terminal pair standing for the bridge, as the README says.
using System;
using System.Threading;
using Wavemon;
using WavemonCalib;

namespace CalibrationExample
{
    static class Program
    {
        static void Main()
        {
            var listener = new WavemonCalibrationListener();
            Console.WriteLine("Listening for calibration frames (Ctrl+C stops)");
            while (true)
            {
                WavemonCalibrationData frame;
                if (listener.GetCalibrationData(out frame))
                    Console.WriteLine(frame);
                Thread.Sleep(200);
            }
        }
    }
}
