/*
 * Converts a double between two units of the same family. It hands off to FieldValueH.Convert when
 * both ends are Units_H, and to FieldValueE.Convert when both are Units_E. SampleReportSpec builds
 * one of these for each value, using units it looks up while processing.
 */
using Physics;
using System;

namespace Report.Conversion
{
    public class PhysicsConverter : UnitsConverter<double>
    {
        public PhysicsConverter(Enum from, Enum to) : base(from, to)    {}

        public override double Convert(double val)
        {
            double convertedVal;

            if (From is FieldValueH.Units_H && To is FieldValueH.Units_H)
            {
                var from = (FieldValueH.Units_H)From;
                var to = (FieldValueH.Units_H)To;
                FieldValueH.Convert(val, from, to, out convertedVal);
            }
            else if (From is FieldValueE.Units_E && To is FieldValueE.Units_E)
            {
                var from = (FieldValueE.Units_E)From;
                var to = (FieldValueE.Units_E)To;
                FieldValueE.Convert(val, from, to, out convertedVal);
            }
            else
            {
                // A mixed pair or a null end lands here. DefaultReport.Make catches the exception
                // and writes "?" in that cell.
                throw new Report.ReportException("Units mismatch when converting from Physics");
            }

            return convertedVal;
        }
    }
}
