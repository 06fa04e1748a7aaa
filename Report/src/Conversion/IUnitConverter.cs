using System;

namespace Report.Conversion
{
    // Specifies how the unit conversion should be performed.
    public interface IUnitConverter<T>
    {
        // Generic functions (Unit conversion)
        Enum From { get; set; }
        Enum To { get; set; }
        /// <summary>
        /// Maps a value in From units to To units.
        /// </summary>
        T Convert(T val);
    }
}
