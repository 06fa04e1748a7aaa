/*
 * Parses the semicolon-separated header line of a device log into column positions. The header
 * must start with the date column and, if the three GPS columns are present, end with them; the
 * columns in between are read one probe group at a time. Each probe group starts with an E_ or H_
 * column and ends at its ALARM column, with UNITS directly before it. The columns ahead of UNITS
 * are split into runs by detector type, and each run records where its instant, max, average and
 * max-average columns sit. Breaking any of these rules makes the whole parse return false.
 */
using Physics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Wavemon
{
    /// <summary>
    /// Column indexes for one detector type within a probe group; an index stays -1 when that kind
    /// of column was absent.
    /// </summary>
    public class LogHeaderDataPerDataType
    {
        public EmData.DetectorType detector { get; protected set; }

        public int index_inst { get; protected set; }
        public int index_max { get; protected set; }
        public int index_avg { get; protected set; }
        public int index_avg_max { get; protected set; }

        protected LogHeaderDataPerDataType(EmData.DetectorType detector_, int index_inst_, int index_max_, int index_avg_, int index_avg_max_)
        {
            detector = detector_;
            index_inst = index_inst_;
            index_max = index_max_;
            index_avg = index_avg_;
            index_avg_max = index_avg_max_;
        }

        /// <summary>
        /// Parses the group of columns related to the same detector type
        /// </summary>
        public static Boolean Parse(List<String> column_names, int start, int end, out List<LogHeaderDataPerDataType> data_per_probe)
        {
            Boolean error = false;
            EmData.DetectorType dtype;

            data_per_probe = new List<LogHeaderDataPerDataType>();

            // A start past the list end yields an empty list and error = true, but the method returns
            // !error, so callers see false.
            if (start >= column_names.Count)
                error = true;
            else
            {
                int inst = -1, max = -1, avg = -1, avg_max = -1;
                dtype = EmData.DetectorType.Invalid;

                // The detector type comes from a _DC or _PEAK substring; every other column is
                // taken as RMS.
                for (int i = start; i <= end; i++)
                {
                    EmData.DetectorType new_dtype;

                    if (column_names[i].LastIndexOf("_DC") >= 0)
                        new_dtype = EmData.DetectorType.Dc;
                    else if (column_names[i].LastIndexOf("_PEAK") >= 0)
                        new_dtype = EmData.DetectorType.Peak;
                    else // _RMS
                        new_dtype = EmData.DetectorType.Rms;

                    // Consecutive columns of the same type form one run, and a change of type
                    // closes the previous run; a type seen again later gets a separate entry.
                    if (dtype != new_dtype) // change of group
                    {
                        if (dtype != EmData.DetectorType.Invalid)
                            data_per_probe.Add(new LogHeaderDataPerDataType(dtype, inst, max, avg, avg_max));
                        inst = -1;
                        max = -1;
                        avg = -1;
                        avg_max = -1;
                        dtype = new_dtype;
                    }

                    // _MAX_AVG is tested before _AVG and _MAX because it contains both; otherwise
                    // E_DC_MAX_AVG would be filed as an average. A column with none of these
                    // suffixes is the instant value.
                    if (column_names[i].LastIndexOf("_MAX_AVG") >= 0)
                        avg_max = i;
                    else if (column_names[i].LastIndexOf("_AVG") >= 0)
                        avg = i;
                    else if (column_names[i].LastIndexOf("_MAX") >= 0)
                        max = i;
                    else
                        inst = i;
                }

                if (dtype != EmData.DetectorType.Invalid)
                    data_per_probe.Add(new LogHeaderDataPerDataType(dtype, inst, max, avg, avg_max));
            }

            return !error;
        }
    }

    public class LogHeaderRecordDescription
    {
        // -- header columns names patterns --
        private const String STR_COL_DATE = "*DATE";
        // one probe data
        //   ex: E_DC; E_DC_MAX; E_DC_AVG; E_DC_MAX_AVG; E_DC_UNITS; E_DC_ALARM; 
        //     : E_RMS; E_RMS_MAX; E_RMS_AVG; E_RMS_MAX_AVG; E_RMS_UNITS; E_RMS_ALARM; 
        //     : E_PEAK; E_PEAK_MAX; E_PEAK_AVG; E_PEAK_MAX_AVG; E_PEAK_UNITS; E_PEAK_ALARM;
        //     : H_DC; H_DC_MAX; H_DC_AVG; H_DC_MAX_AVG; H_DC_UNITS; HDC_ALARM; 
        //     : H_RMS; H_RMS_MAX; H_RMS_AVG; H_RMS_MAX_AVG; H_RMS_UNITS; HRMS_ALARM; 
        //     : H_PEAK; H_PEAK_MAX; H_PEAK_AVG; H_PEAK_MAX_AVG; H_PEAK_UNITS; HPEAK_ALARM;
        private const int POSITION_COLS_COUNT = 3;
        private const String STR_COL_GPS_LAT = "GPS_LAT";
        private const String STR_COL_GPS_LONG = "GPS_LONG";
        private const String STR_COL_HEIGHT = "HEIGHT";

        public List<LogHeaderDataPerProbe> probe { get; protected set; }
        /// <summary>
        /// True only when all three positioning columns were found.
        /// </summary>
        public Boolean gps_enabled
        {
            get
            {
                Boolean enabled = false;

                if (_col_index_gps_long >= 0 && _col_index_gps_lat >= 0 && _col_index_height >= 0)
                    enabled = true;

                return enabled;
            }
        }

        public Int32 col_index_date { get { return _col_index_date; } }
        public Int32 col_index_gps_long { get { return _col_index_gps_long; } }
        public Int32 col_index_gps_lat { get { return _col_index_gps_lat; } }
        public Int32 col_index_height { get { return _col_index_height; } }

        public List<String> column_names { get { return _data_column_names; } }

        // -- helpers --
        private List<String> _data_column_names;
        private Int32 _col_index_date = -1;
        private Int32 _col_index_gps_long = -1;
        private Int32 _col_index_gps_lat = -1;
        private Int32 _col_index_height = -1;

        public LogHeaderRecordDescription()
        {
            _data_column_names = new List<String>();
            probe = new List<LogHeaderDataPerProbe>();
        }

        /// <summary>
        /// Parses the header line
        /// </summary>
        public Boolean Parse(String line)
        {
            Boolean error = false;
            Char[] separators = { ';' };

            // Empty entries from repeated or trailing separators are dropped, so a header ending
            // in ';' has no blank last column.
            _data_column_names = line.Split(separators, StringSplitOptions.RemoveEmptyEntries).ToList();

            // find needed indexes
            if (!FindDateIndex() || !FindGpsIndexes())
                error = true;
            else
            {
                // parse groups of columns for each probe
                int used_positions;
                LogHeaderDataPerProbe data_per_probe;
                int col_pos = 1;
                // Trace:
                // *DATE;E_DC;E_DC_MAX;E_DC_AVG;E_DC_MAX_AVG;E_DC_UNITS;E_DC_ALARM;GPS_LAT;GPS_LONG;HEIGHT
                // has 10 columns, so col_end is 7. One probe parse from column 1 uses 6 columns,
                // col_pos becomes 7 and the loop ends.
                int col_end = _data_column_names.Count - (gps_enabled ? POSITION_COLS_COUNT : 0); // remove from analysis positioning columns at end of header line

                while (!error && col_pos < col_end)
                {
                    // Each successful probe parse moves col_pos past its ALARM column; the first
                    // failure ends the loop and the whole parse.
                    if (LogHeaderDataPerProbe.Parse(_data_column_names, col_pos, out used_positions, out data_per_probe))
                    {
                        probe.Add(data_per_probe);
                        col_pos += used_positions;
                    }
                    else
                        error = true;
                }
            }

            return !error;
        }

        private Boolean FindGpsIndexes()
        {
            Boolean error = false;

            // List.LastIndexOf matches whole column names exactly, not substrings.
            _col_index_gps_long = _data_column_names.LastIndexOf(STR_COL_GPS_LONG);
            _col_index_gps_lat = _data_column_names.LastIndexOf(STR_COL_GPS_LAT);
            _col_index_height = _data_column_names.LastIndexOf(STR_COL_HEIGHT);

            // The three positioning columns must be present together or absent together.
            if ((_col_index_gps_lat >= 0) != (_col_index_gps_long >= 0) || (_col_index_gps_lat >= 0) != (_col_index_height >= 0))
                error = true;

            // When present they must be the last three columns in the order LAT, LONG, HEIGHT;
            // with 10 columns that means indexes 7, 8 and 9.
            if (gps_enabled)
                if (_col_index_height != _data_column_names.Count - 1 || _col_index_gps_long != _data_column_names.Count - 2 || _col_index_gps_lat != _data_column_names.Count - 3)
                    error = true;

            return !error;
        }
        private bool FindDateIndex()
        {
            Boolean error = false;

            _col_index_date = _data_column_names.LastIndexOf(STR_COL_DATE);

            // Fails when *DATE is absent, giving -1, or when its last occurrence is not the first
            // column.
            if (_col_index_date != 0)
                error = true;

            return !error;
        }
    }

    /// <summary>
    /// Column positions for one probe group: its field, its units and alarm columns, and the
    /// detector-type runs before the units column.
    /// </summary>
    public class LogHeaderDataPerProbe
    {
        public Physics.EmData.Field field { get; protected set; }

        public int column_index_units { get; protected set; }
        public int column_index_alarm { get; protected set; }

        public List<LogHeaderDataPerDataType> per_data_type { get; protected set; }

        protected LogHeaderDataPerProbe(Physics.EmData.Field field_, int col_index_units_, int col_index_alarm_, List<LogHeaderDataPerDataType> per_data_type_)
        {
            field = field_;
            column_index_units = col_index_units_;
            column_index_alarm = col_index_alarm_;
            per_data_type = per_data_type_;
        }

        /// <summary>
        /// Parses the group of columns related to the same probe
        /// </summary>
        public static Boolean Parse(List<String> column_names, int start, out int used_columns, out LogHeaderDataPerProbe data_per_probe)
        {
            Boolean cont = false, error = false;
            used_columns = 0;
            data_per_probe = null;

            if (start >= column_names.Count)
                error = true;
            else
            {
                int index_units = -1, index_alarm = -1;
                EmData.Field field = EmData.Field.Invalid;

                // A group must begin with E_ or H_; otherwise error is set, though the column scan
                // below still runs.
                if (column_names[start].StartsWith("E_"))
                    field = EmData.Field.E;
                else if (column_names[start].StartsWith("H_"))
                    field = EmData.Field.H;
                else 
                    error = true;

                cont = false;
                // Scans from start up to the first ALARM column, and UNITS ends up as the last
                // UNITS column seen before it. With no ALARM column, cont stays false and the
                // method returns false.
                for (int i = start; !cont && i < column_names.Count; i++)
                {
                    if (column_names[i].LastIndexOf("UNITS") >= 0)
                        index_units = i;

                    if (column_names[i].LastIndexOf("ALARM") >= 0)
                    {
                        index_alarm = i;

                        cont = true; // define new group
                    }
                }

                // The ALARM column must directly follow UNITS.
                if (index_alarm < -1 || index_units < -1)
                    error = true;
                else if (index_alarm != index_units + 1)
                    error = true;
                else
                {
                    List<LogHeaderDataPerDataType> per_data_type;
                    // The data columns run from start through index_units - 1; for example, start
                    // 1 with UNITS at 5 hands columns 1 to 4 to the detector-type parser.
                    if (!error && LogHeaderDataPerDataType.Parse(column_names, start, index_units - 1, out per_data_type))
                    {
                        data_per_probe = new LogHeaderDataPerProbe(field, index_units, index_alarm, per_data_type);
                        // Counts every column from start through ALARM, so the caller resumes
                        // right after it; for start 1 and ALARM at 6 this gives 6.
                        used_columns = index_alarm - start + 1;
                    }
                    else
                        error = true;
                }
            }

            return cont && !error;
        }
    }
}
