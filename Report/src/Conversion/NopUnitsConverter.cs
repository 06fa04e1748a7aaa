using System;

namespace Report.Conversion
{
    // NOP - No operation unit conversion for different value types.
    // Little patch (does not work for user-defined types).
    class NopUnitsConverter<T> : IUnitConverter<T>
    {
        public Enum From { get; set; }
        public Enum To { get; set; }
        public T Convert(T val)
        {
            return val;
        }
    }
}
