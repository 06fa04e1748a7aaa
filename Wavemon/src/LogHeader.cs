using ProbeSpecs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Utils;
using WavemonModels;

namespace Wavemon
{
	/// <summary>
	/// Parses lines starting with "*" into log metadata; the record description determines how
	/// following record lines are split.
	/// </summary>
	public class LogHeader : LogParser
	{
		
		//************************************************************************
		//			PUBLIC STATIC MEMBERS
		//************************************************************************

		//************************************************************************
		//			PUBLIC MEMBERS
		//************************************************************************
		internal const int PARTS_GPS_COUNT = 3;

		public int log_version
		{
			get { return _log_version; }
		}

		/// <summary>
		/// Complete header text (as read from log file), for data showed to user.
		/// </summary>
		public string full_text
		{
			get { return _full_text.ToString(); }
		}

		public string device_serial
		{
			get { return _device_serial; }
			protected set
			{
				_device_serial = value;
				WavemonModel.GetFromDeviceInfo(new WavemonSerial(_device_serial).product, _device_serial, out _model);
			}
		}

		public string model_description_in_log
		{
			get { return _model_description_in_log; }
		}

		public List<Limit.Id> limits { get; protected set; }

		public LogHeaderRecordDescription record_description { get; protected set; }

		/// <summary>
		/// It is the model obtained from device serial. Use it with caution, since logs can be recorded by
		/// similar products whose serial are not recognized by wavemon firmware.
		/// </summary>
		public WavemonModel model_by_serial
		{
			get { return _model; }
		}

		//************************************************
		//			PRIVATE 
		//************************************************

		private StringBuilder _full_text = new StringBuilder();

		private int _log_version;
		private string _model_description_in_log = string.Empty;
		private string _device_serial = string.Empty;
		private WavemonModel _model = new WavemonModelUnknown(WavemonSpecs.WavemonProductSpecs.Product.Invalid);

		//************************************************************************
		//			CONSTRUCTORS
		//************************************************************************
		public LogHeader()
			: base()
		{
			record_description = new LogHeaderRecordDescription();
			limits = new List<Limit.Id>();
		}

		/// <summary>
		/// Parsea la línea y la guarda en variable (public por ahora) si ha podido parsearla.
		/// </summary>
		/// <param name="line_"></param>
		/// <returns></returns>
		public bool Parse(string line_)
		{
			bool parsed_ok = false;
			// Any line starting with "*" counts as a header line, even when its keyword is not
			// recognised.
			if ((false == string.IsNullOrEmpty(line_)) && line_.StartsWith(@"*"))
			{
				string line = line_.Replace("\r", "");
				try
				{
					//	LOG VERSION
					//	: version del log
					if (line.StartsWith(@"*LOG_VERSION;"))
					{
						string[] parts = line.Split(new char[] { ';' });
						// Keyword lines are expected as "*KEY;value;", which splits into exactly
						// three parts.
						if ((parts.Count() != 3) || (!int.TryParse(parts[1], out _log_version)))
						{
							parse_error = true;
						}
					}

					// MODEL
					// : modelo del analizador, puede no venir explicitado por version del firmware
					else if (line.StartsWith(@"*MODEL;"))
					{
						string[] parts = line.Split(new char[] { ';' });
						if (parts.Count() == 3)
						{
							_model_description_in_log = parts[1]; //	ahora es string, antes Models
						}
						else
						{
							parse_error = true;
						}
					}

					// SERIAL
					// : Número de serie del analizador
					else if (line.StartsWith(@"*SERIAL;"))
					{
						string[] parts = line.Split(new char[] { ';' });
						if (parts.Count() == 3)
						{
							// The setter also derives model_by_serial from the serial.
							device_serial = parts[1];
						}
						else
						{
							parse_error = true;
						}
					}

					// LIMIT
					// : Límites activados durante la grabación
					else if (line.StartsWith(@"*LIMIT;"))
					{
						//	parse limits
						string[] splt = line.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

						// Unknown limit names are silently ignored; matching is case-insensitive
						// and duplicates are added twice.
						for (int i = 1; i < splt.Length; i++)
						{
							foreach (Limit.Id limit_id in Enum.GetValues(typeof(Limit.Id)))
							{
								if (0 == string.Compare(limit_id.ToString(), splt[i], true))
								{
									limits.Add(limit_id);
								}
							}
						}
					}

					// RECORD_DESCRIPTION
					// : Campos de datos en cada registro de log.
					else if (line.StartsWith(@"*DATE;"))
					{
						// The record description is carried by the line starting with "*DATE;".
						parse_error = !record_description.Parse(line);
					}
				}
				catch (Exception e)
				{
					// Exceptions are only traced; the line is still reported as consumed.
					DebugUtils.Trace(e.Message);
				}
				parsed_ok = true;
			}
			return parsed_ok;
		}

		public void Parse(List<string> lines)
		{
			// Header lines are consumed from the front until the first non-header line, so later
			// lines are left for record parsing.
			while ((lines.Count > 0) && Parse(lines[0]))
			{
				// Lines arrive with a bare "\r" because splitting was done on "\n"; this restores
				// CRLF for display.
				_full_text.Append(lines[0].Replace("\r", "\r\n"));
				lines.RemoveAt(0);
			}
		}
	}
}
