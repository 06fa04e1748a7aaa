/*
 * Base for converters whose source and target units are fixed at construction, so subclasses only
 * implement Convert.
 */
using System;

namespace Report.Conversion
{
    public abstract class UnitsConverter<T> : IUnitConverter<T>
    {
        public Enum From { get; set; }
        public Enum To { get; set; }

        public UnitsConverter(Enum from, Enum to)
        {
            From = from;
            To = to;
        }

        public abstract T Convert(T val);
    }
}
