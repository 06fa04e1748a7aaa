/*
 * Fetches one log file from the device disk to a local path and parses it into a LogSession while
 * the data arrives. The session date comes from fixed positions in the remote path. Each progress
 * chunk is fed to the session as ASCII. On completion, the session is rebuilt from the local file
 * if streaming left no header or hit a parse error.
 */
using System;
using System.Globalization;
using System.IO;
using SerialDeviceDisk;
using Utils;

namespace Wavemon
{
    public class LogSessionUploader : SerialDiskFileOperator
    {
		//************************************************************************

		public string file_remote_path
		{
			get { return _file_comparer.device.path; }
		}

		public string file_local_path
		{
			get { return _local_path; }
		}

		public bool is_uploaded
		{
			get { return (_file_comparer.are_synchronized == DataUtils.TriStateBool.True); }
		}

		public LogSession parsed_data
		{
			get { return _session; }
		}

		//************************************************************************		
		//			MEMBER VARIABLES
		//************************************************************************
		private WavemonDevice				_wavemon;
		private SerialDiskFileComparer		_file_comparer;
		private string						_local_path;
		private LogSession					_session;

		//************************************************************************
		//			CONSTRUCTORS
		//************************************************************************
		public LogSessionUploader(WavemonDevice device, string remote_path)
			: base(device.disk)
		{
			_wavemon = device;
			// Falls back to the disk's local folder plus the remote file name when the disk has no
			// mapping for this path.
			if (false == _wavemon.disk.GetLocalPathFromRemote(remote_path, out _local_path))
			{
				_local_path = Path.Combine(_wavemon.disk.local_folder_path, Path.GetFileName(remote_path));
			}

			_file_comparer = new SerialDiskFileComparer(_wavemon.disk, remote_path, _local_path);

			// Characters 18–23 of the remote path give HHmmss, and characters 7–16 give the date
			// with '\' turned into '-'. ParseExact throws if the path does not have this layout.
			string date_time = file_remote_path.Remove(0, 18).Remove(6);
			date_time = file_remote_path.Remove(0, 7).Remove(10).Replace("\\", "-") + " " 
				+ date_time.Substring(0, 2) + ":" 
				+ date_time.Substring(2, 2) + ":" 
				+ date_time.Substring(4, 2);

			DateTime file_date = DateTime.ParseExact(date_time, @"yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
			
			_session = new LogSession(file_date);
		}

		public void Upload()
		{
			// An already synchronized file is not fetched again; completion is reported at once
			// with -1 as the second argument.
			if (is_uploaded)
			{
				RaiseOperationCompletedEvent(new SerialDiskOpCompleteEventArgs(_file_comparer, -1));
				return;
			}
			_wavemon.disk.GetFile(_file_comparer.pc.path, _file_comparer.device.path, OnUploadFinished, OnProgressReported);
		}

		public override string ToString()
		{
			return file_remote_path;
		}

		private void OnUploadFinished(object sender, SerialDiskOpCompleteEventArgs event_args)
		{
			// Completion callbacks for other files are ignored; paths are compared without regard
			// to case.
			if (0 == string.Compare(event_args.file_comparer.device.path, _file_comparer.device.path, true))
			{
				//	event args file info returns an	updated instance of the fi
				//	that reads the file if it is present. 
				_file_comparer = event_args.file_comparer;
				// Streaming parse can miss data, so an empty header or a parse error triggers a
				// full reparse of the downloaded file.
				if (string.IsNullOrEmpty(_session.header.full_text) || _session.parse_error)
				{
					ReloadAllDataFromDisk();
				}
				RaiseOperationCompletedEvent(event_args);
			}
		}

		private void ReloadAllDataFromDisk()
		{
			if (File.Exists(_file_comparer.pc.path))
			{
				StreamReader log_file_reader = new StreamReader(_file_comparer.pc.path, System.Text.Encoding.ASCII);
				// A fresh session drops the partial records but keeps the date taken from the
				// path.
				_session = new LogSession(_session.GetDateTime());
				_session.AddAndParseString(log_file_reader.ReadToEnd());
				log_file_reader.Close();
				log_file_reader.Dispose();
			}
		}

		private void OnProgressReported(object sender, System.ComponentModel.ProgressChangedEventArgs event_args)
		{
			bool lock_fue_tomado = false;
			try
			{
				SerialDiskTransferredDataUserState disk_user_state = event_args.UserState as SerialDiskTransferredDataUserState;
				if (null != disk_user_state)
				{
					if (disk_user_state.GetAsAsciiString(out string data_ascii))
					{
						// TryEnter does not wait: the chunk is parsed only if the lock is free,
						// but progress is forwarded either way.
						if (System.Threading.Monitor.TryEnter(this))
						{
							lock_fue_tomado = true;
							_session.AddAndParseString(data_ascii);
						}
					}
				}
			}
			catch (Exception e)
			{
				e.ReportProblem();
			}
			finally
			{
				if (lock_fue_tomado)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
			// Progress is always forwarded, even when the chunk was not parsed or parsing threw.
			RaiseProgressChangedEvent(event_args);
			return;
		}
    }
}
