/*
 * Defines the contracts that probe command classes in a separately loaded commands assembly
 * implement, and the contracts their replies expose. Each command interface has a SetParams
 * overload for that command's arguments. Get commands that need only a probe number extend
 * ISerialProbeApiCmdOnlyProbeNum, so one generic path can set their parameters. Set commands
 * declare their own SetParams, and their caller fills them. Replies either report plain success
 * through result_ok or expose the value that was read back.
 */
using System;
using Utils;
using System.Xml.Serialization;
using ProbeSpecs;

namespace SerialDeviceProbe {
    // Interfaces relares to serial probe commands requests and replies

    public interface ISerialProbeApiCmdOnlyProbeNum {
        /// <summary>
        /// Called through the base interface right after construction, so every get command that
        /// extends this needs no factory code of its own.
        /// </summary>
        bool SetParams(int probe_num);
    }

    /// <summary>
    /// Shared by the adjustment, class, date and version set replies, which add no members and
    /// differ only in type.
    /// </summary>
    public interface ISerialProbeApiReplyBool {
        bool result_ok { get; }
    }

    public interface ISerialProbeApiAdjustmentSetReply : ISerialProbeApiReplyBool {
    }

    public interface ISerialProbeApiClassSetReply : ISerialProbeApiReplyBool {
    }

    public interface ISerialProbeApiDateSetReply : ISerialProbeApiReplyBool {
    }

    public interface ISerialProbeApiVersionSetReply : ISerialProbeApiReplyBool {
    }

    public interface ISerialProbeApiAdjustmentGetCmd : ISerialProbeApiCmdOnlyProbeNum {
    }

    public interface ISerialProbeApiAdjustmentGetReply {
        ProbeAdjustment adjustment { get; }
    }

    /// <summary>
    /// Not derived from ISerialProbeApiCmdOnlyProbeNum, so SerialProbeApi creates it with GetCmd
    /// and passes probe number and adjustments in one SetParams call.
    /// </summary>
    public interface ISerialProbeApiAdjustmentSetCmd  {
        bool SetParams(int probe_num, ProbeAdjustment adjustments);
    }

    public interface ISerialProbeApiCorrectionFactorsGetReply {
        ProbeCorrectionFactors correction_factors_get { get; }
    }

    public interface ISerialProbeApiCorrectionFactorsGet : ISerialProbeApiCmdOnlyProbeNum {
    }

    public interface ISerialProbeApiCorrectionFactorsSetReply {
        ProbeCorrectionFactors correction_factors_set { get; }
    }

    public interface ISerialProbeApiCorrectionFactorsSet {
        bool SetParams(int probe_num, ProbeCorrectionFactors correction_factors);
    }

    public interface ISerialProbeApiSerialSetCmd {
        bool SetParams(int probe_num, string serial);
    }

    public interface ISerialProbeApiSerialSetReply {
        string serial { get; }
    }

    public interface ISerialProbeApiDateSetCmd {
         bool SetParams(int probe_num, string date);
     }

    public interface ISerialProbeApiClassSetCmd {
        bool SetParams(int probe_num, uint probe_class);
    }

    public interface ISerialProbeApiVersionSetCmd {
        bool SetParams(int probe_num, uint version);
    }

    public interface ISerialProbeApiOffsetGetCmd : ISerialProbeApiCmdOnlyProbeNum {}

    public interface ISerialProbeApiOffsetGetReply {
        ProbeOffset offsets { get; }
        string ToString();
    }

    public interface ISerialProbeApiInfoGetCmd : ISerialProbeApiCmdOnlyProbeNum {	}

    /// <summary>
    /// Read-back of the identity fields, which the set commands write one at a time.
    /// </summary>
    public interface ISerialProbeApiInfoGetReply {
        uint version { get; }
        uint probe_class { get; }
        DateTime date { get; }
        string serial { get; }
    }

}
