/*
 * Two formatter types that add no behaviour; both format exactly like DefaultFormatter, with the
 * same null defaults.
 */
using System;

namespace Report.Format
{
    public class Physics_E_UnitsFormatter : DefaultFormatter
    {
        public Physics_E_UnitsFormatter(string formatStr = null, IFormatProvider formatProvider = null) : base(formatStr, formatProvider)
        {
        }
    }

    public class Physics_H_UnitsFormatter : DefaultFormatter
    {
        public Physics_H_UnitsFormatter(string formatStr = null, IFormatProvider formatProvider = null) : base(formatStr, formatProvider)
        {
        }
    }
}
