/*
 * Computes field-strength limits for a limit id and field (E or H) as piecewise functions of
 * frequency. Each concrete limit is a subclass named Limit_<id>_<field>; GetDefinition finds it by
 * reflection and creates it with its parameterless constructor. The subclass reports values only
 * inside its own frequency span and only in its native unit. The public methods then convert each
 * value, first to the default unit and then to the requested one. GetValues ties this together: it
 * derives the field from the requested unit, resolves the subclass, samples the clipped range and
 * converts every point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Reflection;
using Physics;

namespace ProbeSpecs
{

    /// <summary>
    /// Subclasses pass the field, native unit and supported frequency span once through the base
    /// constructor, and nothing in this class writes those fields afterwards.
    /// </summary>
    public abstract class LimitDefinition
    {
        protected EmData.Field _field;
        protected FieldUnits.Units _units;
        protected Limit.Id _id;
        protected double _f_min_hz;
        protected double _f_max_hz;

        /// <summary>
        /// Each subclass implements this with its own table: it returns false outside its span,
        /// otherwise it yields the value in _units, the definition's native unit, which callers
        /// here convert.
        /// </summary>
        protected abstract Boolean GetValueAtFreq(double f_hz, out double limit_value);

        /*
         * Public interface
         */

        public EmData.Field field {get {return _field;}}
        public FieldUnits.Units units {get {return _units;}}
        public Limit.Id id {get {return _id;}}     

        protected LimitDefinition(Limit.Id id_, 
                                  EmData.Field field_,
                                  FieldUnits.Units units_,
                                  double f_min_hz_,
                                  double f_max_hz_) {

            _id = id_;
            _field = field_;
            _units = units_;
            _f_min_hz = f_min_hz_;
            _f_max_hz = f_max_hz_;
        } 

        // Returns limit value at desired_frequency in desired_units. 
        // Returns TRUE if desired frequency is supported and unit is recognized and valid.
        public Boolean GetValueAtFreq(double f_hz, 
                                      Physics.FieldUnits.Units desired_units, 
                                      out double limit_value)
        {  
            // Every condition must hold before conversion, otherwise the result is false and
            // limit_value stays 0. The requested unit must map to a field, and that field must
            // equal this definition's field, so an H unit against an E definition fails. The unit
            // must also be absolute, and the subclass must cover f_hz.
            Boolean result = false;
            limit_value = 0;

            double tentative_limit_value;
            Physics.EmData.Field desired_fields;

            if (Physics.FieldUnits.GetFieldByUnit(desired_units, out desired_fields)
             && desired_fields == field
             && Physics.FieldUnits.IsAbsoluteUnit(desired_units)
             && GetValueAtFreq(f_hz, out tentative_limit_value))
            {
                // The conversion runs in two steps, native unit to default unit and then default
                // unit to the requested unit, so a subclass never needs to know the requested
                // unit.
                double tentative_value_as_unit = Physics.FieldUnits.convertFieldToVmorUt(tentative_limit_value, units);
                limit_value = Physics.FieldUnits.convertFieldFromDefaultUnit(tentative_value_as_unit, desired_units);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Returns true when the field matches and the closed range of interest overlaps
        /// [_f_min_hz, _f_max_hz] at all, not only when it is contained. For example, a 25 Hz to 6
        /// GHz definition with interest 10 Hz to 30 Hz gives true, and a reversed range such as 30
        /// to 10 gives false.
        /// </summary>
        public Boolean IsDefined(Physics.EmData.Field field_, double f_min_of_interest_hz, double f_max_of_interest_hz) 
        {
            return (field_ == field) && 
                (f_max_of_interest_hz >= f_min_of_interest_hz) &&
                (f_min_of_interest_hz <= _f_max_hz) &&
                (f_max_of_interest_hz >= _f_min_hz);
        }

        /*
         * Protected Interface
         */
        // Returns definitions composed of a frequency and a limit value pair
        // List is empty when response is false. Returns TRUE on success.
        protected bool GetValueRange(double from_hz,
                                     double to_hz,
                                     double interval_hz,
                                     out Dictionary<double, double> limit_values) { //Dictionary = freq, limit_value
            // The dictionary is created before any check, so a failed call hands back an empty
            // dictionary rather than null.
            limit_values = new Dictionary<double,double>();

            // Clip the requested range to the defined range
            from_hz = Math.Max(from_hz, _f_min_hz);
            to_hz = Math.Min(to_hz, _f_max_hz);

            // The positive interval keeps the loop from running forever. A clipped range that
            // comes out empty, because the request lies wholly outside the span, yields no
            // samples.
            if ((from_hz <= to_hz) && (from_hz >= 0) && (interval_hz > 0))
            {
                // Example with PSA_E and from 0, to 100, interval 10: from becomes 25 and to stays
                // 100, so samples fall at 25, 35 and on up to 95, and 105 ends the loop.
                for (double freq = from_hz; freq <= to_hz; freq += interval_hz)
                {
                    double tentative_limit_value;

                    // A frequency the subclass rejects inside the span is skipped, and sampling
                    // goes on.
                    if (GetValueAtFreq(freq, out tentative_limit_value))
                    {
                        limit_values.Add(freq, tentative_limit_value);
                    }
                }
            }
            return ((limit_values.Count > 0));
        }

        /*
         * Coordinator Interface
         */
        public static Boolean GetDefinition(Limit.Id limit, Physics.EmData.Field field_e_h, out LimitDefinition result)
        {
            result = null;
            
            // The combined EH field never resolves to a definition, so the method returns false
            // for it at once.
            if (field_e_h != Physics.EmData.Field.EH)
            {
                // Builds "<assembly name>.Limit_<id>_<field>", for example Limit_PSA_H for id PSA
                // and field H. Because the name is not assembly-qualified, the lookup finds a
                // subclass only when its namespace equals the assembly name.
                StringBuilder typename_builder = new StringBuilder();
                typename_builder.Append(Assembly.GetExecutingAssembly().GetName().Name);
                typename_builder.Append(".Limit_");
                typename_builder.Append(limit.ToString());
                typename_builder.Append("_");
                typename_builder.Append(field_e_h.ToString());

                Type limit_type = Type.GetType(typename_builder.ToString());

                if (limit_type != null) {                   
                    // Only a public parameterless constructor is accepted, and each subclass fixes
                    // its own unit and span inside one.
                    System.Reflection.ConstructorInfo c = limit_type.GetConstructor(Type.EmptyTypes);
                    if (c != null) {
                        result = (LimitDefinition) c.Invoke(null);
                    }
                }
            }

            return (result != null);
        }

        /// <summary>
        /// Derives the field from the unit, so asking for an H unit selects the H class for the id.
        /// </summary>
        private static Boolean GetDefinitionFromIdAndUnits(Limit.Id limit, Physics.FieldUnits.Units units, out LimitDefinition result) {
            Physics.EmData.Field field;
            Boolean return_status = false;
            result = null;

            if (Physics.FieldUnits.GetFieldByUnit(units, out field)) {
                return_status = GetDefinition(limit, field, out result);
            }

            return (return_status && (result != null));
        }

        public static Boolean GetValues(Limit.Id limit,
                                        Physics.FieldUnits.Units desired_units,
                                        double f_min, double f_max, double f_interval,
                                        out Dictionary<double, double> limit_values_in_requested_unit) {
            Boolean return_status = false;
            limit_values_in_requested_unit = null;

            LimitDefinition result;
            Dictionary<double, double> limit_values_in_limit_unit;

            // The order is required: the definition must resolve before its GetValueRange can run,
            // and short-circuiting leaves the out dictionary null whenever any step fails.
            if (GetDefinitionFromIdAndUnits(limit, desired_units, out result) 
             && Physics.FieldUnits.IsAbsoluteUnit(desired_units)
             && result.GetValueRange(f_min, f_max, f_interval, out limit_values_in_limit_unit)) {
                limit_values_in_requested_unit = new Dictionary<double,double>();

                foreach (KeyValuePair<double,double> pair in limit_values_in_limit_unit) {
                    // Each point gets the same two-step conversion as the single-frequency method,
                    // and the frequency keys are copied unchanged.
                    double tentative_value = Physics.FieldUnits.convertFieldFromDefaultUnit(
                        Physics.FieldUnits.convertFieldToVmorUt(pair.Value, result.units),
                        desired_units);
                    limit_values_in_requested_unit.Add(pair.Key, tentative_value);
                }

                return_status = (limit_values_in_requested_unit.Count > 0);
            }

            return return_status;
        }
    }
}
