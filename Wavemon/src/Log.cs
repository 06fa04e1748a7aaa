/*
 * Builds a list of the log sessions stored on a Wavemon device by walking its remote log tree
 * (year, then month, then day folders) on a background worker and wrapping each .LOG file in a
 * LogSessionUploader. A load starts when the component is created with the device connected and
 * again on each connect. On disconnect the list is discarded and any running walk is asked to
 * cancel. The walk never edits a published list: it copies the list under a lock, appends to the
 * copy and swaps it in. It raises the data-updated event after each day folder and reports percent
 * progress through ListLogProgressReported.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Utils;

namespace Wavemon
{
	public class Log : SerialDev.DeviceLogicalComponent
	{
		public event Action<ProgressChangedEventArgs> ListLogProgressReported;
		/// <summary>
		/// Root of the remote log tree: year folders sit directly under it, and RemoveLogDirectory
		/// empties it.
		/// </summary>
		private const string LOG_BASE_REMOTE_PATH = "A:\\LOG";
		private const string LOG_FILE_EXTENSION = ".LOG";
		private WavemonDevice _wavemon;
		private List<LogSessionUploader> _sessions;
		private readonly object _sessions_lock = new object();
		private bool _session_list_loaded;
		private BackgroundWorker _bck_worker;
		private LogConf _log_conf;

		public bool session_list_loaded { get { return _session_list_loaded; } }
		public List<LogSessionUploader> sessions { get { return _sessions; } }
		public LogConf conf { get { return _log_conf; } }
		public Log(WavemonDevice device)
			: base(device)
		{
			_wavemon = device;
			_sessions = new List<LogSessionUploader>();
			_log_conf = new LogConf(device);
			_bck_worker = new BackgroundWorker();
			// Handlers are attached before the connection check below, so a connect that arrives
			// just after the check still starts a load; a walk that is already running turns any
			// later call into a no-op.
			_wavemon.comms.OnConnected += new Action(comms_OnConnected);
			_wavemon.comms.OnDisconnected += new Action(comms_OnDisconnected);
			// if the device is already connected, load the session list
			if (_wavemon.comms.is_connected)
				LoadSessionList();
		}

		~Log()
		{
		}

		public void LoadSessionList()
		{
			// While a walk is running the call does nothing and the caller is not told that the
			// load was skipped.
			if (_wavemon.comms.is_connected && !_bck_worker.IsBusy)
			{
				// The old list is cleared first, so listeners see an empty list before entries
				// from the new walk arrive.
				DiscardLoadedData();

				// A fresh worker is created for each load, so the DoWork handler is attached
				// exactly once instead of piling up on a reused instance and running once per
				// earlier load.
				_bck_worker = new BackgroundWorker();
				_bck_worker.WorkerSupportsCancellation = true;
				_bck_worker.WorkerReportsProgress = true;
				_bck_worker.DoWork += new DoWorkEventHandler(BckWorkerGetSessionList);
				_bck_worker.RunWorkerAsync();
			}
		}

		public void RemoveLogDirectory(EventHandler<SerialDev.DeviceTransactionEventArgs> on_complete_user_delegate)
		{
			// The session list is neither cleared nor reloaded here.
			_wavemon.disk.DeleteDirectoryContentsNonBlocking(LOG_BASE_REMOTE_PATH, on_complete_user_delegate);
		}

		public void DiscardLoadedData()
		{
			// A new list replaces the old one, so readers still holding the old list are unaffected.
			lock (_sessions_lock)
				_sessions = new List<LogSessionUploader>();
			// BckWorkerGetSessionList sets this back to true as soon as the year folders are read,
			// before any session has been added.
			_session_list_loaded = false;
			RaiseDataUpdatedEvent();
		}

		private void comms_OnConnected()
		{
			LoadSessionList();
		}

		private void comms_OnDisconnected()
		{
			// if coming back from a long absence, do not retain any previously retrieved data
			// (and if retrieval is ongoing, cancel it)
			if (_bck_worker.IsBusy)
				_bck_worker.CancelAsync();
			// Clears the list and raises the update event so views drop the old sessions as soon
			// as the link goes.
			DiscardLoadedData();
		}

		// this function can take a long time to execute, particularly if there are a lot of
		// log files to go through, so it runs in a background worker
		protected void BckWorkerGetSessionList(object sender, DoWorkEventArgs e)
		{
			List<string> folders_years, folders_months, folders_days, session_files;
			int progress = 0;
			bool abort;
			if (RetrieveFoldersForYears(out folders_years))
			{
				// Set once the year listing succeeds, so the flag means the walk has begun, not
				// that it has finished.
				_session_list_loaded = true;
				// Abort is checked only here, after each day folder and after each year, so a walk
				// never stops in the middle of a folder read.
				abort = e.Cancel || !_wavemon.comms.is_connected;
				// Each year gets an equal share of 0-100, months split their year's share and days
				// split their month's share. Example: with 4 years, 3 months and 5 days the shares
				// are 25, about 8.33 and about 1.67, so year 1, month 2, day 3 reports (int)(25 +
				// 16.67 + 5) = 46. An empty level keeps the whole share, so there is no division
				// by zero.
				float prog_incr = (folders_years.Count > 0) ? 100.0f / folders_years.Count : 100.0f;
				for (int i = 0; !abort && i < folders_years.Count; i++)
				{
					progress = (int)(i * prog_incr);
					ListLogProgressReported.SafeInvoke(new ProgressChangedEventArgs(progress, this));
					if (RetrieveFoldersForDaysOrMonths(folders_years[i], out folders_months))
					{
						float prog_incr_months = (folders_months.Count > 0) ? prog_incr / folders_months.Count : prog_incr;
						for (int j = 0; !abort && j < folders_months.Count; j++)
						{
							progress = (int)(i * prog_incr + j * prog_incr_months);
							ListLogProgressReported.SafeInvoke(new ProgressChangedEventArgs(progress, this));
							if (RetrieveFoldersForDaysOrMonths(folders_months[j], out folders_days))
							{
								float prog_incr_days = (folders_days.Count > 0) ? prog_incr_months / folders_days.Count : prog_incr_months;
								for (int k = 0; !abort && k < folders_days.Count; k++)
								{
									progress = (int)(i * prog_incr + j * prog_incr_months + k * prog_incr_days);
									ListLogProgressReported.SafeInvoke(new ProgressChangedEventArgs(progress, this));
									// retrieve log files for this day
									if (RetrieveSessionFiles(folders_days[k], out session_files))
									{
										// create indirect references to log sessions
										lock (_sessions_lock)
										{
											// Builds on the current list, so each day folder
											// publishes a list holding every session found so far.
											// Because every level is sorted descending, the newest
											// sessions come first.
											var updated_sessions = new List<LogSessionUploader>(_sessions);
											foreach (var file in session_files)
											{
												var remote_session = new LogSessionUploader(_wavemon, file);
												updated_sessions.Add(remote_session);
											}
											_sessions = updated_sessions;
										}
									}
									abort = e.Cancel || !_wavemon.comms.is_connected;
									// Raised after every day folder, even one whose listing
									// failed, so views refresh as the walk progresses.
									RaiseDataUpdatedEvent();
								}
							}
						}
					}
					abort = e.Cancel || !_wavemon.comms.is_connected;
				}
			}
			// Reported on completion, on abort and when the year listing fails, so a progress
			// display always reaches 100.
			ListLogProgressReported.SafeInvoke(new ProgressChangedEventArgs(100, this));
		}

		private bool RetrieveFoldersForYears(out List<string> remote_folder_years)
		{
			FileSystem.DiskFolderContent folder_content;
			bool success = false;
			remote_folder_years = new List<string>();
			if (_wavemon.disk.FolderGetContentBlocking(LOG_BASE_REMOTE_PATH, out folder_content))
			{
				int dummy;
				// select folders for the years only
				for (int i = 0; i < folder_content.subfolders.Count && _wavemon.is_connected; i++)
				{
					var fold = folder_content.subfolders[i];
					// Keeps only four-character names that parse as integers; for example 1234 is
					// kept, while ABCD and 12 are dropped.
					if (fold.Length == 4 && int.TryParse(fold, out dummy))
						remote_folder_years.Add(LOG_BASE_REMOTE_PATH + _wavemon.disk.remote_path_separator + fold);
				}
				// sort from most recent to least recent
				remote_folder_years.Sort(delegate(string a, string b) { return -1 * a.CompareTo(b); });
				success = true;
			}
			// Returns false if the link dropped during the read, even when the listing succeeded,
			// so the caller treats a partial list as a failure.
			return success && _wavemon.is_connected;
		}

		private bool RetrieveFoldersForDaysOrMonths(string base_path, out List<string> remote_folders)
		{
			FileSystem.DiskFolderContent folder_content;
			bool success = false;
			remote_folders = new List<string>();
			if (_wavemon.disk.FolderGetContentBlocking(base_path, out folder_content))
			{
				int dummy;
				for (int i = 0; i < folder_content.subfolders.Count && _wavemon.is_connected; i++)
				{
					var sub_fold = folder_content.subfolders[i];
					// Accepts only two-character numeric names such as 07, so this one helper
					// serves both the month and the day levels.
					if (sub_fold.Length == 2 && int.TryParse(sub_fold, out dummy))
						remote_folders.Add(base_path + _wavemon.disk.remote_path_separator + sub_fold);
				}
				// sort from most recent to least recent
				remote_folders.Sort(delegate(string a, string b) { return -1 * a.CompareTo(b); });
				success = true;
			}
			return success && _wavemon.is_connected;
		}

		private bool RetrieveSessionFiles(string base_path, out List<string> session_files)
		{
			FileSystem.DiskFolderContent folder_content;
			bool success = false;
			session_files = new List<string>();
			if (_wavemon.disk.FolderGetContentBlocking(base_path, out folder_content))
			{
				// select files with the log file extension
				for (int i = 0; i < folder_content.files.Count && _wavemon.comms.is_connected; i++)
				{
					var file = folder_content.files[i];
					// The match ignores case, so .log and .LOG both count. Path.GetExtension takes
					// the part from the last dot, so a.b.LOG is kept and a.LOG.bak is not.
					if (string.Compare(Path.GetExtension(file), LOG_FILE_EXTENSION, ignoreCase: true) == 0)
						session_files.Add(base_path + _wavemon.disk.remote_path_separator + file);
				}
				// sort from most recent to least recent
				session_files.Sort(delegate(string a, string b) { return -1 * a.CompareTo(b); });
				success = true;
			}
			return success && _wavemon.is_connected;
		}
	}
}
