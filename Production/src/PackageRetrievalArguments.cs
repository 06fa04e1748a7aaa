/*
 * Bundles the inputs for a background firmware package retrieval: which version to fetch, the
 * folder to place it in, a callback that receives the resulting package, and an optional progress
 * handler. All four values are set in the constructor, and their setters are protected, so only
 * this class or a derived one can change them afterwards.
 */
using System;
using System.ComponentModel;
using Utils;

namespace Production
{
    /// <summary>
    /// Represent the arguments for background worker thread
    /// </summary>
    public class PackageRetrievalArguments
    {
        public Firmware.VersionNumber                   version { get; protected set; }
        public Action<Firmware.FirmwarePackage>         OnRetrievalComplete { get; protected set; }
        public ProgressChangedEventHandler              OnProgressChanged { get; protected set; }
        public String                                   destination_folder { get; protected set; }

        public PackageRetrievalArguments(Firmware.VersionNumber version_, String destination_folder_, Action<Firmware.FirmwarePackage> OnRetrievalComplete_, ProgressChangedEventHandler OnProgressChanged_ = null )
        {
            this.version                = version_;
            this.OnRetrievalComplete    = OnRetrievalComplete_;
            // When the caller omits it, the progress handler is left null.
            this.OnProgressChanged      = OnProgressChanged_;
            this.destination_folder     = destination_folder_;
        }
    }
}
