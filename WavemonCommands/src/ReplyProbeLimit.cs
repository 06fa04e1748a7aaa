/*
 * Probe limit replies. ReplyProbeLimitAvailableGet splits its text into a probe number and a
 * semicolon-separated list of limit ids. ReplyProbeLimitReply splits its text into a probe number
 * and a single limit id, and ReplyProbeLimitGet supplies the command identifier for it. Values are
 * stored as tagged strings at construction and converted on every property read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProbeSpecs;
 
namespace WavemonCommands
{
  public class ReplyProbeLimitAvailableGet : ReplyWavemon
  {
    /// <summary>
    /// This separator splits the limits field into individual ids.
    /// </summary>
    private static readonly char[]  limits_separator = new char[] { ';' };
    private const string TAG_PROBE_NUM = "probe_num";
    private const string TAG_LIMITS = "limits";

    public int probe_num 
    { 
      get 
      { 
        int probe_num;
        this.GetParam(TAG_PROBE_NUM, out probe_num);
        return probe_num;
      }
    }
    public List<Limit.Id> limits
    {
      get 
      {
        var available_limits = new List<Limit.Id>();
        string limits_str;
        // When GetParam fails, the property returns an empty list rather than null.
        if (GetParam(TAG_LIMITS, out limits_str))
        {
          // Empty entries are dropped and entries that are not integers are skipped, so "1;;3;x"
          // yields ids 1 and 3.
          foreach (string limit_str in limits_str.Split(limits_separator, StringSplitOptions.RemoveEmptyEntries).ToList())
          {
            int next_limit_id;
            if (Int32.TryParse(limit_str, out next_limit_id))
            { 
              // The cast accepts any int, including values that match no named Limit.Id member.
              available_limits.Add((Limit.Id)next_limit_id);
            }
          }
        }
        return available_limits;
      } 
    }

    public ReplyProbeLimitAvailableGet(string text)
      : base(CommandProbeLimitGet.CMD_ID)
    {
      string[] parameters;
      // The first field is the probe number and the second is the whole semicolon-separated list.
      // Nothing is stored unless the split succeeds.
      if (this.SplitParametersIfEnough(text, 2, out parameters))
      {
        this.EncodeAndAddParam(TAG_PROBE_NUM, parameters[0]);
        this.EncodeAndAddParam(TAG_LIMITS, parameters[1]);
      }
    }
  }
  /// <summary>
  /// Abstract base for replies made of a probe number and one limit id. Subclasses only supply the
  /// command identifier.
  /// </summary>
  public abstract class ReplyProbeLimitReply : ReplyWavemon
  {
    private const string TAG_PROBE_NUM = "probe_num";
    private const string TAG_LIMIT = "limit";

    public int probe_num
    {
      get
      {
        int probe_num;
        this.GetParam(TAG_PROBE_NUM, out probe_num);
        return probe_num;
      }
    }
    public Limit.Id limit 
    {
      get 
      {
        int limit_num;
        this.GetParam(TAG_LIMIT, out limit_num);
        // The stored int is cast straight to Limit.Id, with no range check.
        return (Limit.Id)limit_num;
      } 
    }

    public ReplyProbeLimitReply(string cmd_id, string text)
      : base(cmd_id)
    {
      string[] parameters;
      if (this.SplitParametersIfEnough(text, 2, out parameters))
      {
        this.EncodeAndAddParam(TAG_PROBE_NUM, parameters[0]);
        this.EncodeAndAddParam(TAG_LIMIT, parameters[1]);
      }
    }
  }
  public class ReplyProbeLimitGet : ReplyProbeLimitReply
  {
    public ReplyProbeLimitGet(string text)
      : base(CommandProbeLimitGet.CMD_ID, text)
    {
    }
  }
}
