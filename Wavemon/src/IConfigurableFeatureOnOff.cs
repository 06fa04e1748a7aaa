/*
 * Contract for a switchable feature: tri-state availability and on state, a checked flag, an
 * update event, and blocking or non-blocking setters.
 */
using System;
using Utils;

namespace Wavemon
{
    public interface IConfigurableFeatureOnOff
    {
        event Action<object> OnDataUpdated;

        DataUtils.TriStateBool is_available { get; }
        DataUtils.TriStateBool is_on { get; }
        bool has_been_checked { get; }

        bool SetBlocking(bool enabled);
        bool SetNonBlocking(bool enabled);
    }
}
