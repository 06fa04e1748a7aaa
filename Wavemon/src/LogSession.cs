using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Utils;

namespace Wavemon
{
	/// <summary>
	/// Accumulates streamed log text and parses it into a header and records; partial lines are
	/// carried over between chunks.
	/// </summary>
	public class LogSession : LogParser
	{
		//************************************************************************
		//			PUBLIC MEMBER VARIABLES
		//************************************************************************
		private LogHeader _header;

		private List<LogRecord> _records;

		private ArrayList _records_graphic_data;

		private string _unparsed_bytes = "";

		private System.DateTime _date = DateTime.MinValue;

		//************************************************************************
		//			PUBLIC MEMBER VARIABLES PROPERTIES
		//************************************************************************
		/// <summary>
		/// This is the parsed record data, showable in graphs.
		/// </summary>
		public List<LogRecord> records
		{
			get { return _records; }
		}

		/// <summary>
		/// This is the graphic data set obtained from each parsed record.
		/// </summary>
		public ArrayList records_graphic_data
		{
			get { return _records_graphic_data; }
		}

		public LogHeader header
		{
			get { return _header; }
		}
		//************************************************************************
		//			CONSTRUCTORS
		//************************************************************************
		public LogSession()
			: this(DateTime.MinValue)
		{
		}

		public LogSession(DateTime date)
		{
			_date = date;
			_header = new LogHeader();
			// Header parse errors are propagated to the session's parse_error.
			_header.OnParseError += new Action(_header_OnParseError);
			_records = new List<LogRecord>();
			_records_graphic_data = new ArrayList();
		}

		public DateTime GetDateTime()
		{
			return _date;
		}

		public bool GraphicDataLock()
		{
			// Waits until the lock is held; GraphicDataRelease calls Exit unconditionally,
			// so lock and release must be paired on the same thread.
			System.Threading.Monitor.Enter(_records_graphic_data);
			return true;
		}

		public bool GraphicDataRelease()
		{
			System.Threading.Monitor.Exit(_records_graphic_data);
			return true;
		}

		public string GetDate()
		{
			return _date.ToString(@"yyyy-MM-dd");
		}

		public void AddAndParseString(string new_data)
		{
			bool lock_fue_tomado = false;
			if (!string.IsNullOrEmpty(new_data))
			{
				char[] splitter = new char[] { '\n' };
				try
				{
					System.Threading.Monitor.Enter(this);
					lock_fue_tomado = true;
					// A line fragment left over from the previous chunk is prepended, so records
					// split across chunks are reassembled.
					new_data = _unparsed_bytes + new_data;
					List<string> log_lines = new_data.Split(splitter, StringSplitOptions.RemoveEmptyEntries).ToList();
					// The header consumes its lines from the front first; the remaining lines are
					// treated as records.
					_header.Parse(log_lines);
					ParseRecords(log_lines);
				}
				catch (Exception e)
				{
					DebugUtils.Trace("LogSession - Exception while parsing new data in AddAndParseString");
					e.ReportProblem();
				}
				finally
				{
					if (lock_fue_tomado)
					{
						System.Threading.Monitor.Exit(this);
					}
				}
			}
		}

		private void ParseRecords(List<string> log_lines)
		{
			bool lock_fue_tomado = false;
			foreach (string log_line in log_lines)
			{
				// Only lines ending in "\r" are complete; a line without it is kept as the
				// unparsed fragment.
				if (log_line.EndsWith("\r"))
				{
					try
					{
						LogRecord line = LogRecord.FromString(_header, log_line.Replace("\r", ""));
						if (true == line.parse_error)
						{
							DebugUtils.Trace("LogSession - Failed to parse one log record: " + log_line.Replace("\r", ""));
							parse_error = true;
						}
						else
						{
							//	The record is added to the full logo for showing it on UI
							_records.Add(line);
							//	And also it is obtained the graphic data, a subset of the same information
							System.Threading.Monitor.Enter(_records_graphic_data);
							lock_fue_tomado = true;
							_records_graphic_data.Add(line.GetGraphicData());
						}
					}
					catch (Exception e)
					{
						// This includes the exception thrown for an unknown log version; the line
						// is then dropped.
						DebugUtils.Trace("LogSession - Error while parsing log data: " + e.Data.ToString());
					}
					finally
					{
						if (true == lock_fue_tomado)
						{
							System.Threading.Monitor.Exit(_records_graphic_data);
							lock_fue_tomado = false;
						}
					}
					_unparsed_bytes = string.Empty;
				}
				else
				{
					// Any earlier unfinished fragment is overwritten, so only the last incomplete
					// line is carried over.
					_unparsed_bytes = log_line;
				}
			}
		}

		private void _header_OnParseError()
		{
			DebugUtils.Trace("LogSession - Error while parsing log header");
			parse_error = true;
		}
	}
}
