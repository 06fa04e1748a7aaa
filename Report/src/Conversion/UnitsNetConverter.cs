using System;
using UnitsNet;

namespace Report.Conversion
{
    // Input type is double (the only type that UnitsNet Quantity would accept).
    public class UnitsNetConverter<T> : UnitsConverter<double> where T : IQuantity
    {
        public UnitsNetConverter(System.Enum from, System.Enum to) : base(from, to)
        {

        }

        /// <summary>
        /// From and To must be UnitsNet unit enums of the same quantity, or UnitsNet throws.
        /// </summary>
        public override double Convert(double val)
        {
            return (double)Quantity.From(val, From).ToUnit(To).Value;
        }
    }
}
