using static Physics.EmData;
using Report.Conversion;
using Report.Format;
using Report.Spec.Key;
using System;
using System.Collections.Generic;

namespace Report.Spec
{
    // A class which specifies how to process a value from the log session.
    //  > Defines a type used when processing a report - e.g. for a key ReportField.DATE it should be DateTime,
    //    and for a key ReportField.INST it should be double.
    //  > T is there to make input/output units convertion and data processing a type-safe operations (e.g. no string conversion required)
    //    and also to exclude the need for the fancy black-magic/reflections which are slow and inefficient.
    public class ReportSpec<T> : IReportSpec
        where T : IFormattable
    {
        // Error string shown in a report when data can't be prepared for some reasons.
        public const string ERROR_VALUE = "?";

        /// <summary>
        /// A null converter falls back to pass-through; a null key is accepted here but fails later
        /// in GetData.
        /// </summary>
        public ReportSpec(ReportKey key, IUnitConverter<T> unitConverter, IFormatter formatter)
        {
            Key = key;

            // Use nop converter when not specified.
            UnitConverter = unitConverter ?? new NopUnitsConverter<T>();
            Formatter = formatter ?? throw new ArgumentNullException("formatter");
        }

        public ReportKey Key { get; }

        // Override in child classes to specify how units should be converted.
        // It is defined here because converters might change inside the Process override, as it's run-time specified (depends on which unit type we are processing).
        protected IUnitConverter<T> UnitConverter { get; set; }

        // A formatting is a constant.
        protected IFormatter Formatter { get; }

        /// <summary>
        /// Throws KeyNotFoundException when Key is missing from dict. A value of any type other
        /// than T gives default(T), for example 0 for double, instead of an error.
        /// </summary>
        protected void GetData(IDictionary<ReportKey, object> dict, out T data)
        {
            // Initialize with a default value.
            data = default(T);

            var val = dict[Key];

            if (val is T)
            {
                data = (T)val;
            }
        }

        // Override in child classes if specialized processing required. Generalized one won't know how to process many report specs (e.g. alarm, GPS etc)
        public virtual string Process(IDictionary<ReportKey, object> dict)
        {            
            T value;
            // Reads the value, converts it, then formats it. A key with a wrong type therefore
            // prints the default of T rather than "?".
            GetData(dict, out value);

            // Convert
            var converted = UnitConverter.Convert(value);

            // Format
            var formatted = Formatter.Format(converted);

            return formatted;
        }
    }
}
