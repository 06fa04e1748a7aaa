/*
 * Keeps a sliding window of recent, mutually compatible spectra and derives a per-bin quadratic
 * average, a maximum envelope and a minimum envelope from them. AddSpectrum checks each new
 * spectrum only against the oldest one stored. This keeps all stored spectra the same shape, which
 * lets the aggregates index bins across the whole window and copy their metadata from the first
 * entry. Adding past the limit drops the oldest entries, and OnnewSpectrumAdded receives each
 * accepted spectrum. period_between_fft_ms is only stored and returned here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Utils;

/********************************************************
* Spectra averager
* Provides services to store several spectra and average
* them in different ways.
********************************************************/

namespace Physics
{
    public class SpectrumAverager
    {
        public int spectrum_count { get { return _spectra.Count; } }
        public uint period_between_fft_ms { get { return _period_between_fft_ms; } }
        public uint max_spectra_to_average { get { return _max_spectra_to_average; } }

        /// <summary>
        /// A new limit set with SetAvgCount takes effect at the next AddSpectrum, which is where
        /// trimming happens.
        /// </summary>
        private uint _max_spectra_to_average;
        private uint _period_between_fft_ms;
        private List<Spectrum> _spectra = new List<Spectrum>();

        // Indicates that new data has arrived
        //and is ready for being retrieved
        public event Action<Spectrum> OnnewSpectrumAdded;

        public SpectrumAverager(uint max_spectra_to_average)
        {
            _max_spectra_to_average = max_spectra_to_average;
        }

        public bool AddSpectrum(Spectrum new_spectrum)
        {
            bool success = false;

            // An empty list accepts any spectrum. After that, AreCompatible also requires both
            // spectra to be valid, so an invalid first spectrum blocks every later addition until
            // Clear.
            if (_spectra.Count == 0 || Spectrum.AreCompatible(_spectra[0], new_spectrum))
            {
                _spectra.Add(new_spectrum);

                // Remove too old spectra
                while (_spectra.Count > _max_spectra_to_average)
                {
                    _spectra.RemoveAt(0);
                }

                OnnewSpectrumAdded.SafeInvoke(new_spectrum);
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Returns the most recently added spectrum; an empty window gives false and null.
        /// </summary>
        public bool GetLastSpectrum(out Spectrum result)
        {
            bool success = false;
            result = null;

            if (_spectra.Count > 0)
            {
                result = _spectra.Last();
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Compute quadratic average
        /// </summary>
        public bool GetQuadraticAvg(out Spectrum result)
        {
            // Computes the root mean square per bin: values 3 and 4 in two spectra give (9 + 16) /
            // 2 = 12.5, whose square root is about 3.536. The result copies field, unit, range and
            // axis from the oldest spectrum.
            bool success = false;
            result = null;

            if (_spectra.Count > 0)
            {
                // Init to the samples of the first fft
                List<double> fft_list_squared_avg = _spectra[0].bins.SquareItems();

                // Iterate through the rest of ffts
                bool error = false;
                // Stops at the first AddItems that fails, and the method then returns false with a
                // null result.
                for (int it = 1; !error && it < _spectra.Count; it++)
                {
                    // Iterate through all the samples
                    error = !fft_list_squared_avg.AddItems(_spectra[it].bins.SquareItems());
                }

                if (!error)
                {
                    // Divide by number of ffts
                    fft_list_squared_avg = fft_list_squared_avg.MultiplyItems(1.0 / (_spectra.Count));

                    // Square root
                    List<double> fft_list_avg = fft_list_squared_avg.SquareRootItems();

                    result = new Spectrum(_spectra[0].field, _spectra[0].unit, _spectra[0].f_start_hz, _spectra[0].f_end_hz, fft_list_avg, _spectra[0].axis);
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// Generate envelope max
        /// </summary>
        public bool GetEnvelopeMax(out Spectrum result)
        {
            // Takes the per-bin maximum, starting from a copy so the stored bins are not changed.
            // For example, [1, 5] and [3, 2] give [3, 5].
            bool success = false;
            result = null;

            if (_spectra.Count > 0)
            {
                // Init to the samples of the first fft
                List<double> fft_list_max = new List<double>(_spectra[0].bins);

                // Iterate through the rest of ffts
                bool error = false;
                for (int it = 1; !error && it < _spectra.Count; it++)
                {
                    // Iterate through all the samples
                    for (int sample = 0; sample < fft_list_max.Count; sample++)
                        fft_list_max[sample] = Math.Max(fft_list_max[sample], _spectra[it].bins[sample]);
                }

                if (!error)
                {
                    result = new Spectrum(_spectra[0].field, _spectra[0].unit, _spectra[0].f_start_hz, _spectra[0].f_end_hz, fft_list_max, _spectra[0].axis);
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// Generate envelope min
        /// </summary>
        public bool GetEnvelopeMin(out Spectrum result)
        {
            // Takes the per-bin minimum in the same way; [1, 5] and [3, 2] give [1, 2].
            bool success = false;
            result = null;

            if (_spectra.Count > 0)
            {
                // Init to the samples of the first fft
                List<double> fft_list_min = new List<double>(_spectra[0].bins);

                // Iterate through the rest of ffts
                bool error = false;
                for (int it = 1; !error && it < _spectra.Count; it++)
                {
                    // Iterate through all the samples
                    for (int sample = 0; sample < fft_list_min.Count; sample++)
                        fft_list_min[sample] = Math.Min(fft_list_min[sample], _spectra[it].bins[sample]);
                }

                if (!error)
                {
                    result = new Spectrum(_spectra[0].field, _spectra[0].unit, _spectra[0].f_start_hz, _spectra[0].f_end_hz, fft_list_min, _spectra[0].axis);
                    success = true;
                }
            }

            return success;
        }

        public void Clear()
        {
            // Removes only the stored spectra; the limit and the period stay.
            _spectra.Clear();
        }

        /// <summary>
        /// Applies the same test AddSpectrum uses, without storing anything.
        /// </summary>
        public bool DataIsCompatible(Spectrum new_spectrum)
        {
            bool is_compatible = false;

            if (_spectra.Count == 0)
            {
                is_compatible = true;
            }
            else if (Spectrum.AreCompatible(_spectra[0], new_spectrum))
            {
                is_compatible = true;
            }

            return is_compatible;
        }

        public void SetAvgCount(uint max_ffts)
        {
            _max_spectra_to_average = max_ffts;
        }

        public void SetPeriodBetweenFftMs(uint ms)
        {
            _period_between_fft_ms = ms;
        }
        

    } // SpectrumAverager

} // Physics
