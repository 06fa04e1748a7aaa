/*
 * Runs a frequency sweep of the FPGA's digital synth on a background thread and records the RMS
 * and peak field measured by a high-speed E-field probe at each frequency. The constructor clamps
 * the requested range to the synth limits and ensures at least one point. Run only starts the
 * thread while the device is connected and the FPGA scratch check reads True. DoRun picks the test
 * frequencies, retunes the synth, waits for it to settle, samples the probe and publishes each
 * point through OnNewValue, whose own handler appends it to results. OnFinished is raised at the
 * end whether the sweep completed, stopped early or never started.
 */
using Physics;
using ProbeSpecs;
using System;
using System.Collections.Generic;
using System.Threading;
using Utils;

namespace Wavemon
{
    /// <summary>
    /// One sweep result; its setters are protected, so outside subclasses the values are fixed at
    /// construction.
    /// </summary>
    public class FpgaDigitalSynthSweeperPoint
    {
        public double f_hz          { get; protected set; }
        public FieldValueH rms      { get; protected set; }
        public FieldValueH peak     { get; protected set; }

        internal FpgaDigitalSynthSweeperPoint(double f_hz_, FieldValueH rms_, FieldValueH peak_)
        {
            this.f_hz = f_hz_;
            this.rms = rms_;
            this.peak = peak_;
        }

        ~FpgaDigitalSynthSweeperPoint() { }

    }

    public class FpgaDigitalSynthSweeper
    {
        public double f_start_hz { get; protected set; }
        public double f_end_hz { get; protected set; }

        public uint num_points { get; protected set; }

        /// <summary>
        /// Replaced with a new list at the start of each DoRun and filled from the sweep thread.
        /// </summary>
        public List<FpgaDigitalSynthSweeperPoint> results { get; protected set; }

        /// <summary>
        /// Applied before the first point and again after each retune, so a sweep of N points takes
        /// at least N + 1 seconds.
        /// </summary>
        private const int STABILIZATION_TIME_MS = 1000;

        public event Action<FpgaDigitalSynthSweeperPoint> OnNewValue;
        public event Action OnFinished;

        private FPGA _fpga;
        private WavemonDevice _wavemon;

        public FpgaDigitalSynthSweeper(WavemonDevice wavemon_, double hz_start, double hz_end, uint num_points_)
        {
            _wavemon = wavemon_;
            _fpga = _wavemon.fpga;
            this.f_start_hz = Math.Max(hz_start, FpgaDigitalSynth.F_MIN_HZ);
            // The end is raised to at least the start and then capped at F_MAX_HZ, so it can fall
            // below the start only when the start exceeds F_MAX_HZ.
            this.f_end_hz   = Math.Min(FpgaDigitalSynth.F_MAX_HZ,       Math.Max(hz_end, this.f_start_hz));
            this.num_points = Math.Max(1u, num_points_);
            results = new List<FpgaDigitalSynthSweeperPoint>();
            // This self-subscription is what makes every published point land in results.
            OnNewValue += FpgaDigitalSynthSweeper_OnNewValue;
        }

        private void FpgaDigitalSynthSweeper_OnNewValue(FpgaDigitalSynthSweeperPoint point)
        {
            results.Add(point);
        }

        ~FpgaDigitalSynthSweeper() { }

        public bool Run()
        {
            bool ret = false;

            if (_wavemon.comms.is_connected && _fpga.scratch_ok == DataUtils.TriStateBool.True)
            {
                // The sweep blocks for seconds, so it runs on its own thread; true means it
                // started, not that it finished.
                Thread thread = new Thread(DoRun);
                thread.Start();
                ret = true;
            }
            return ret;
        }

        private void DoRun()
        {
            // Clear previous results
            results = new List<FpgaDigitalSynthSweeperPoint>();

            // Get the sequence of points to test
            List<double> test_points;
            
            // The same conditions are rechecked on the new thread before any tuning starts.
            if (_wavemon.comms.is_connected && 
                _fpga.scratch_ok == DataUtils.TriStateBool.True &&
                ChooseTestsPoints(out test_points))
            {
                // Find a suitable probe
                Probe probe = null;
                bool found_probe = false;
                // Takes the first probe slot whose type is HIGH_SPEED_E_FIELD; without one,
                // nothing is measured.
                for (int i = 0; !found_probe && i < _wavemon.measurement_devices.max_num_probes; i++)
                {
                    if (_wavemon.measurement_devices.GetProbe(i, out probe) && probe.definition.p_type == Probes.ProbeType.HIGH_SPEED_E_FIELD)
                        found_probe = true;
                }
                if (found_probe && test_points.Count > 0)
                {
                    // Set the start frequency
                    _fpga.digital_synth.SetSingleTone(test_points[0]);

                    // Let the output stabilize
                    Waiter waiter = new Waiter(STABILIZATION_TIME_MS);
                    waiter.WaitUntilCompletionBlocking();

                    // Go through the sequence and measure the E field
                    bool failure = false;
                    // Stops at the first failed retune or sample; points already published stay in
                    // results.
                    for (int i = 0; !failure && i < test_points.Count; i++)
                    {
                        // Set the frequency and wait
                        if (!_fpga.digital_synth.SetSingleTone(test_points[i]))
                            failure = true;
                        else
                        {
                            waiter = new Waiter(STABILIZATION_TIME_MS);
                            waiter.WaitUntilCompletionBlocking();

                            // We assume one probe broadcasts on all fields —make sure there is data
                            ProbeSampleSet sample_set;
                            ProbeSample rms_sample = null, peak_sample = null;
                            // Each point needs exactly one RMS and one peak sample in the set, or
                            // the sweep stops.
                            if (!probe.GetSampleBlocking(out sample_set) ||
                                 !sample_set.GetIfUnique(Physics.EmData.DetectorType.Rms, out rms_sample) ||
                                 !sample_set.GetIfUnique(Physics.EmData.DetectorType.Peak, out peak_sample))
                                failure = true;
                            else
                            {
                                // One point sampled in all fields — report it
                                FpgaDigitalSynthSweeperPoint pt = new FpgaDigitalSynthSweeperPoint(_fpga.digital_synth.f_start_hz, (Physics.FieldValueH)rms_sample.field, (Physics.FieldValueH)peak_sample.field);
                                OnNewValue.SafeInvoke(pt);
                            }
                        }
                    }
                }
            }
            // Report completion
            OnFinished.SafeInvoke();
        }

        /// <summary>
        /// Builds decade-aligned linear steps. Example: start 250, end 30000, num_points 10 gives
        /// bounds 100 and 100000, 3 decades and 3 points each with steps of 300, 3000 and 30000:
        /// 100, 400, 700, 1000, 4000, 7000, 10000, 40000, 70000, then 100000 appended. If
        /// num_points is below the decade count, the step becomes infinite and each decade yields
        /// only its start.
        /// </summary>
        private bool ChooseTestsPoints(out List<double> test_points)
        {
            test_points = new List<double>();
            // Equal bounds give a single point, with no clamping or decade rounding.
            if(f_start_hz == f_end_hz)
                test_points.Add(f_start_hz);
            else
            {
                // Clamp range
                f_start_hz = Math.Max(f_start_hz, 0.001);
                f_end_hz = Math.Min(f_end_hz, 1e6);

                // We want full decade steps
                f_start_hz = Math.Pow(10, Math.Floor(Math.Log10(f_start_hz)));
                f_end_hz = Math.Pow(10, Math.Ceiling(Math.Log10(f_end_hz)));

                int num_decades = Math.Max(1, (int)Math.Round(Math.Log10(f_end_hz / f_start_hz), 0));
                int num_points_per_decade = (int)(num_points / num_decades);
                for (int i = 0; i < num_decades; i++)
                {
                    double start_decade = f_start_hz * Math.Pow(10, i);
                    double end_decade = start_decade * 10;
                    double step = (end_decade - start_decade) / num_points_per_decade;
                    double x = start_decade;
                    while(x < end_decade && x <= f_end_hz)
                    {
                        DebugUtils.Trace($"FPGA sweeper - Added {StringUtils.FormatFrequency(x, 2u)}");
                        test_points.Add(x);
                        x += step;
                    }
                }
                // The loop stops before each decade's end, so the upper power of ten is normally
                // missing and gets appended here.
                if (!test_points.Contains(f_end_hz))
                    test_points.Add(f_end_hz);
            }
            return test_points.Count > 0;
        }
    }
}
