using System;
using System.Collections.Generic;

namespace ProbeSpecs
{
    /// <summary>
    /// Probe kinds and the modes a probe is driven with. A ProbeType's number is the "WPnn"
    /// number in the probe serial ("AB" + "WP" + nn + production info, 10 characters), so it is
    /// what the device reports and what the calibrator prints.
    /// </summary>
    public class Probes
    {
        public enum ProbeType
        {
            NOT_DEFINED = 0,
            ELECTRIC_8 = 1,
            MAGNETIC_8 = 2,
            MAGNETIC_DC = 3,
            MAGNETIC_400kHz = 4,
            ELECTRIC_60 = 5,
            HIGH_SPEED_E_FIELD = 6,
            PB_FL_TF2_300k = 7,
            PB_FL_S3D_9k = 8,
            PB_FL_S3DL_27k = 9,
            PB_FL_P3D_27k = 10,
            PB_FL_H3D_3k = 11,
            PB_FL_DC_27k = 12
        }

        /// <summary>
        /// Sent and read as its number. The device's own modes are numbered from 0; the two
        /// negative values are this side's "never set" markers.
        /// </summary>
        public enum GainMode
        {
            NOT_SET = -2,
            Invalid = -1
        }

        /// <summary>
        /// Sent by name (PROBE_AVG_CFG_SET).
        /// </summary>
        public enum AvgType
        {
            Unknown,
            OverSampling,
            Arithmetic,
            Sliding,
            INTERVAL
        }

        public enum DataType
        {
            Error,
            Time,
            Frequency,
            FrequencyLogarithmic
        }

        /// <summary>
        /// Shape of a broadband probe's frequency response; its number is the probe class.
        /// </summary>
        public enum BroadbandShapeClass
        {
            ICNIRP_1998 = 0,
            FCC = 1,
            SC6Health2015 = 2,
            EU_2013_35 = 3,
            NATO = 4
        }

        private const int SERIAL_LENGTH = 10;
        private const int SERIAL_TYPE_INDEX = 2;

        /// <summary>
        /// A serial has 10 characters, with "WP" and two digits from index 2 on.
        /// </summary>
        public static bool serialIsValid(string serial)
        {
            return serial != null
                && serial.Length >= SERIAL_LENGTH
                && string.CompareOrdinal(serial, SERIAL_TYPE_INDEX, "WP", 0, 2) == 0
                && Char.IsDigit(serial[SERIAL_TYPE_INDEX + 2])
                && Char.IsDigit(serial[SERIAL_TYPE_INDEX + 3]);
        }

        /// <summary>
        /// The "WPnn" number of a valid serial; NOT_DEFINED for an invalid one.
        /// </summary>
        public static ProbeType getTypeFromSerial(string serial)
        {
            ProbeType type = ProbeType.NOT_DEFINED;
            if (serialIsValid(serial))
            {
                type = (ProbeType)int.Parse(serial.Substring(SERIAL_TYPE_INDEX + 2, 2));
            }
            return type;
        }

        /// <summary>
        /// No probe type carries default adjustment factors, so the default is the empty list.
        /// </summary>
        public static string getProbeDefaultAdjustmentString(ProbeDefinition definition)
        {
            return new ProbeAdjustment(new List<float>()).ToString();
        }
    }
}
