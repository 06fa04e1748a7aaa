/*
 * Describes a spectrum as evenly spaced bins between a start and an end frequency, tagged with one
 * field, unit and axis, and decides whether that description is consistent. Bin j sits at
 * f_start_hz + j × span / (count − 1); both resolution_hz and GetFreqValuePairs use this spacing.
 * AreCompatible compares only shape (axis, range, field, unit and bin count), while == also
 * compares the bin values in order. Geometry only supplies the Axis enum.
 */
using System.Collections.Generic;

using Utils;

namespace Physics
{
    public class Geometry
    {
        public enum Axis { Total, x, y, z, Invalid };
    }

    /*
     * Holds data capable of representing an FFT spectrum
     */
    public class Spectrum
    {
        public Geometry.Axis axis { get { return _axis; } }
        public EmData.Field field { get { return _field; } }
        public FieldUnits.Units unit { get { return _unit; } }
        /// <summary>
        /// Returns the stored list itself, so changes made through it alter this spectrum.
        /// </summary>
        public List<double> bins {  get { return _bins; } }
        public double f_start_hz { get { return _f_start_hz; } }
        public double f_end_hz { get { return _f_end_hz; } }
        public double span_hz { get { return f_end_hz - f_start_hz; } }
        /// <summary>
        /// Gives 0 when there are fewer than two bins. For example, 0 to 1000 Hz with 11 bins gives
        /// 100 Hz.
        /// </summary>
        public double resolution_hz { get { double f = 0;  if (_bins.Count > 1) f = span_hz / (_bins.Count - 1);  return f; } }

        /// <summary>
        /// A single bin requires start == end, and several bins require end &gt; start. The start
        /// must be at least 0, the axis and field must be set, and GetFieldByUnit must map the unit
        /// to the same field, so uT with field E fails.
        /// </summary>
        public bool is_valid
        {
            get
            {
                if (_bins != null && _bins.Count > 0)
                    if (f_start_hz >= 0)
                        if (f_end_hz > f_start_hz || bins.Count == 1)
                            if (f_end_hz == f_start_hz || bins.Count > 1)
                                if (axis != Geometry.Axis.Invalid && field != EmData.Field.Invalid && FieldUnits.GetFieldByUnit(_unit, out EmData.Field _field_tmp))
                                    if (_field_tmp == _field)
                                        return true;

                return false;
            }
        }

        private Geometry.Axis _axis = Geometry.Axis.Invalid;
        private EmData.Field _field = EmData.Field.Invalid;
        private FieldUnits.Units _unit;
        private double _f_start_hz = -1;
        private double _f_end_hz = -1;
        private List<double> _bins = new List<double>();

        public Spectrum(EmData.Field field_, FieldUnits.Units units_, double f_start_hz_, double f_end_hz_, List<double> bins_, Geometry.Axis axis_)
        {
            _field = field_;
            _unit = units_;
            _f_start_hz = f_start_hz_;
            _f_end_hz = f_end_hz_;
            
            // Copies the list, so later changes to the caller's list do not reach this spectrum. A
            // null or empty argument keeps the default empty list, which makes is_valid false.
            if (bins_ != null && bins_.Count > 0)
                _bins = new List<double>(bins_);

            _axis = axis_;
        }


        /// <summary>
        /// Converts custom format into dictionary of frequency-value pairs
        /// </summary>
        /// <param name="fft"> dictionary of pairs frequency - value</param>
        /// <returns>True if the pairs could be generated</returns>
        public bool GetFreqValuePairs(out Dictionary<double, double> fft)
        {
            bool success = false;
            fft = null;

            if (is_valid)
            {
                // Keys follow the bin spacing: start 100 Hz, end 300 Hz and 3 bins give keys 100,
                // 200 and 300.
                fft = new Dictionary<double, double>();

                // First point
                fft.Add(_f_start_hz, bins[0]);

                // Rest of samples
                for (int j = 1; j < bins.Count; j++)
                    fft.Add(_f_start_hz + j * (f_end_hz - f_start_hz) / (bins.Count - 1), bins[j]);

                success = fft.Count > 0;
            }

            return success;
        }

        /// <summary>
        /// Returns false when either side is null or invalid. Bin values are not compared.
        /// </summary>
        public static bool AreCompatible(Spectrum s1, Spectrum s2)
        {
            bool shapes_are_compatible = false;

            if (s1 != null && s2 != null)
                if (s1.is_valid && s2.is_valid)
                    shapes_are_compatible = s1.axis==s2.axis && s1.f_end_hz == s2.f_end_hz && s1.f_start_hz == s2.f_start_hz && s1.field == s2.field && s1.unit == s2.unit && s1.bins.Count == s2.bins.Count;

            return shapes_are_compatible;
        }

        public static bool operator ==(Spectrum v1, Spectrum v2)
        {
            bool equal;

            // Two nulls compare equal, and one null compares unequal.
            if (v1 is null && v2 is null)
            {
                equal = true;
            }
            else if (v1 is null || v2 is null)
            {
                equal = false;
            }
            else
            {
                equal = v1.axis == v2.axis && v1.field == v2.field && v1.unit == v2.unit && v1.f_start_hz == v2.f_start_hz && v1.f_end_hz == v2.f_end_hz && v1.bins.ContentMatchesInOrder(v2.bins);                
            }

            return equal;
        }

        public static bool operator !=(Spectrum v1, Spectrum v2)
        {
            return !(v1 == v2);
        }

        public override bool Equals(object obj)
        {
            bool result = false;
            Spectrum spectrum_obj = obj as Spectrum;

            // The is-object pattern checks for null without going through the overloaded ==
            // operator.
            if (spectrum_obj is object)
                result = spectrum_obj == this;

            return result;
        }

        public override int GetHashCode()
        {
            // Built from the bin count rather than the list reference, so two spectra that compare
            // equal give the same hash code.
            return _axis.GetHashCode() + _field.GetHashCode() + _unit.GetHashCode() + _f_start_hz.GetHashCode() + _f_end_hz.GetHashCode() + _bins.Count.GetHashCode();
        }

    }
}
