/*
 * Abstract source of firmware versions and packages; subclasses fill the version list and fetch
 * single packages. RetrieveFwVersionList starts a thread that holds the monitor on this instance,
 * rebuilds both lists, sorts versions newest first and then raises OnFirmwareListUpdated.
 * RetrievePackage queues a request and starts a thread. Only the thread holding _retrieval_lock
 * drains the queue: it serves each request from the package cache or through DoRetrievePackage,
 * then invokes that request's callbacks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Firmware;
using Utils;
using System.Linq;

namespace Production
{
    public abstract class FirmwareProvider
    {
        // These lists are replaced with new ones always when thread operations start.
        // => When changing versions or packages, new locks must be done.
        protected List<VersionNumber> _versions_available;
        protected List<FirmwarePackage> _packages_available;

        /// <summary>
        /// FIFO queue of package requests, served in the order added. The list object itself is the
        /// lock for adding and removing items.
        /// </summary>
        protected List<PackageRetrievalArguments> _downloads_pending;
        /// <summary>
        /// Lets only one thread drain the queue at a time. A thread that fails to take it exits at
        /// once, leaving its request to the thread that holds it.
        /// </summary>
        private readonly object _retrieval_lock = new object();


        /// <summary>
        /// Raised after each list refresh, outside the monitor, with the version list sorted newest
        /// first.
        /// </summary>
        public event Action<List<VersionNumber>> OnFirmwareListUpdated;


        protected abstract void DoRetrieveFirmwareListThread();
        protected abstract bool DoRetrievePackage(PackageRetrievalArguments retrieval_info, out FirmwarePackage package);

        public abstract override bool Equals(object obj);
        public abstract override int GetHashCode();

        /// <summary>
        /// False while the list is empty, including right after a refresh has reset it.
        /// </summary>
        public bool version_list_available { get { return _versions_available.Count > 0; } }

        /// <summary>
        /// Returns the current list instance. A refresh assigns a new list to the field, so a
        /// caller holding an older reference keeps the older contents.
        /// </summary>
        public List<VersionNumber> versions_available { get { return _versions_available; } }

        public bool fw_source_available { get; protected set; }

        public abstract string location { get; }

        public FirmwareProvider()
        {
            this.fw_source_available = false;
            this._downloads_pending = new List<PackageRetrievalArguments>();
            // Creates empty lists so the properties work before any retrieval has run.
            this.ResetFwData();
        }



        public bool GetNewestFirmware(out VersionNumber newest)
        {
            newest = null;

            if (version_list_available)
            {
                // Max uses VersionNumber's own ordering; with an empty list the method returns
                // false and newest stays null.
                newest = this.versions_available.Max();
            }

            return newest != null;
        }

        public void RetrieveFwVersionList()
        {
            // The list thread replaces the lists under its lock, so readers briefly see an empty list
            // and version_list_available is false.
            Thread thread = new Thread(RetrieveFirmwareListThread);
            thread.Start();
        }

        /// <summary>
        /// Each call starts a thread. For example, three quick calls start three threads, but one
        /// drains all three requests while the others find the lock taken and return.
        /// </summary>
        public void RetrievePackage(
            VersionNumber version,
            Action<FirmwarePackage> OnRetrievalComplete,
            ProgressChangedEventHandler OnProgressChanged = null)
        {
            lock (_downloads_pending) _downloads_pending.Add(new PackageRetrievalArguments(
                version,
                FirmwarePackage.PACKAGES_FOLDER,
                OnRetrievalComplete,
                OnProgressChanged)
                );

            Thread thread = new Thread(RetrievePackagesThread);
            thread.Start();
        }


        /// <summary>
        /// Returns false without queueing anything when no version list is loaded; in that case the
        /// callbacks are never invoked.
        /// </summary>
        public bool RetrieveNewestPackage(
            Action<FirmwarePackage> OnRetrievalComplete,
            ProgressChangedEventHandler OnProgressChanged = null)
        {
            VersionNumber ver;
            bool ret = false;

            if (GetNewestFirmware(out ver))
            {
                this.RetrievePackage(ver, OnRetrievalComplete, OnProgressChanged);
                ret = true;
            }

            return ret;
        }



        private void RetrieveFirmwareListThread()
        {
            // TryEnter waits without a timeout for any running list load, so overlapping refreshes
            // run one after another.
            if (Monitor.TryEnter(this, Timeout.Infinite))
            {
                // Resetting also empties the package cache, so packages fetched before a refresh
                // are retrieved again through the subclass.
                ResetFwData();
                DoRetrieveFirmwareListThread();
                _versions_available.Sort();
                // Sort then Reverse gives descending order: [1.2, 1.0, 1.1] becomes [1.0, 1.1,
                // 1.2], then [1.2, 1.1, 1.0].
                _versions_available.Reverse();

                // The monitor is released before the event, so a refresh started on another thread
                // does not wait for the handlers.
                Monitor.Exit(this);

                OnFirmwareListUpdated.SafeInvoke<List<VersionNumber>>(this.versions_available);
            }
        }



        private void RetrievePackagesThread()
        {
            PackageRetrievalArguments new_env;
            FirmwarePackage new_pkg;
            bool pkg_found = false;

            // TryEnter without a timeout returns false at once. The outer loop re-checks the queue
            // after the lock is released, so requests added between the inner loop's last check
            // and Monitor.Exit are still served.
            while (_downloads_pending.Count > 0 && Monitor.TryEnter(_retrieval_lock))
            {
                while (_downloads_pending.Count > 0)
                {
                    lock (_downloads_pending)
                    {
                        new_env = _downloads_pending[0];
                        _downloads_pending.RemoveAt(0);
                    }

                    pkg_found = false;
                    new_pkg = null;
                    try
                    {
                        // The loop stops at the first package with a matching version; with no
                        // match, new_pkg stays null.
                        for (int i = 0; !pkg_found && (i < _packages_available.Count); i++)
                        {
                            pkg_found = (_packages_available[i].version == new_env.version);
                            if (pkg_found) new_pkg = _packages_available[i];
                        }

                        // Only versions in the current list are fetched; a request for an unlisted
                        // version ends with a null package.
                        if (!pkg_found
                            && _versions_available.Contains(new_env.version)
                            && DoRetrievePackage(new_env, out new_pkg)
                            )
                        {
                            _packages_available.Add(new_pkg);
                            pkg_found = true;
                        }

                        // Progress is reported as 100 percent and the completion callback runs
                        // whether or not a package was found. On failure the callback receives
                        // null.
                        if (new_env.OnProgressChanged != null) new_env.OnProgressChanged(this, new ProgressChangedEventArgs(100, this));
                        if (new_env.OnRetrievalComplete != null) new_env.OnRetrievalComplete.SafeInvoke<FirmwarePackage>(new_pkg);
                    }
                    catch (Exception ex)
                    {
                        // The exception is reported and the loop moves on to the next request. The
                        // failed request's callbacks may not have run.
                        ExceptionUtils.ReportProblem(ex);
                    }
                }

                Monitor.Exit(_retrieval_lock);
            }
        }


        private void ResetFwData()
        {
            // New instances are assigned instead of clearing the old ones, so references already
            // handed out keep their contents.
            _packages_available = new List<FirmwarePackage>();
            _versions_available = new List<VersionNumber>();
        }

    } // class
}
