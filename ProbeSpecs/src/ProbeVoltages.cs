using Physics;

namespace ProbeSpecs
{
    /// <summary>
    /// The three axis voltages of a probe, in one shared unit.
    /// </summary>
    public class ProbeVoltages
    {
        private Voltage _x;
        private Voltage _y;
        private Voltage _z;

        public Voltage x { get { return _x; } }
        public Voltage y { get { return _y; } }
        public Voltage z { get { return _z; } }
        public Voltage.Unit unit { get { return _x.unit; } }

        public ProbeVoltages(double x_, double y_, double z_, Voltage.Unit unit_)
        {
            _x = new Voltage(x_, unit_);
            _y = new Voltage(y_, unit_);
            _z = new Voltage(z_, unit_);
        }

        /// <summary>
        /// Converts all three axes; false if any fails.
        /// </summary>
        public bool ConvertToUnit(Voltage.Unit new_unit)
        {
            bool ok_x = _x.ConvertToUnit(new_unit);
            bool ok_y = _y.ConvertToUnit(new_unit);
            bool ok_z = _z.ConvertToUnit(new_unit);
            return ok_x && ok_y && ok_z;
        }

        public override string ToString()
        {
            return string.Format("{0} {1} {2}", _x, _y, _z);
        }
    }
}
