using static Physics.EmData;
using System;
using System.Collections.Generic;

namespace Report.Spec.Key
{
    // The key which describes fields in this project (sample eddy current method)
    public class SampleReportKey : ReportKey
    {
        // Extension
        public DetectorType Detector { get; }
        public Field Field { get; }

        // First, follow the general content, then specific one.
        public SampleReportKey(ReportField key, DetectorType detector, Field field) : base(key)
        {
            Detector = detector;
            Field = field;
        }

        /// <summary>
        /// The copy constructor is called through reflection in DefaultReport.Make; dropping it
        /// makes every row fail.
        /// </summary>
        public SampleReportKey(SampleReportKey other) : base(other.Key)
        {
            Detector = other.Detector;
            Field = other.Field;
        }

        public override bool Equals(object obj)
        {
            var key = obj as SampleReportKey;

            // Only another SampleReportKey can be equal, so a plain ReportKey never equals a
            // SampleReportKey, even though the reverse call can return true.
            return key != null &&
                   base.Equals(obj) &&
                   EqualityComparer<Enum>.Default.Equals(Key, key.Key) &&
                   Detector == key.Detector &&
                   Field == key.Field;
        }

        public override int GetHashCode()
        {
            int hashCode = 740683952;
            hashCode = (((hashCode * -1521134295 + base.GetHashCode()) * -1521134295 + EqualityComparer<Enum>.Default.GetHashCode(Key)) * -1521134295 + Detector.GetHashCode()) * -1521134295 + Field.GetHashCode();

            return hashCode;
        }

        /// <summary>
        /// This text becomes the CSV column header. For example, a Field value of E with Detector Dc
        /// and key AVG gives "E_DC_AVG"; with Detector Rms, "E_AC_RMS_AVG".
        /// </summary>
        public override string ToString()
        {
            string retVal = "";            

            if (Key is ReportField)
            {
                switch ((ReportField)Key)
                {
                    case ReportField.INST:
                    case ReportField.AVG:
                    case ReportField.MAX:
                    case ReportField.MAX_AVG:
                    case ReportField.LIMIT_PERCENTAGE:
                        {
                            string acStr;

                            // Non-DC detectors get an "AC_" prefix on measured values, while UNITS
                            // and ALARM use a plain "AC".
                            if (Detector != DetectorType.Dc)
                            {
                                acStr = string.Format("AC_{0}", Detector).ToUpper();
                            }
                            else
                            {
                                acStr = string.Format("{0}", Detector).ToUpper();
                            }

                            retVal = string.Format("{0}_{1}_{2}", Field, acStr, Key);
                        }
                        break;

                    case ReportField.UNITS:
                    case ReportField.ALARM:
                        {
                            string acStr;

                            if (Detector != DetectorType.Dc)
                            {
                                acStr = "AC";
                            }
                            else
                            {
                                acStr = string.Format("{0}", Detector).ToUpper();
                            }

                            retVal = string.Format("{0}_{1}_{2}", Field, acStr, Key);
                        }
                        break;
                }                
            }

            // Other ReportField values give an empty header.
            return retVal;
        }
    }

}
