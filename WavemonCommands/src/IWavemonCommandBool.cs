/*
 * Defines a one-method contract that takes a boolean value and returns a boolean result.
 */
using CommProtocol;
using SerialDeviceDisk;


namespace WavemonCommands
{
    public interface IWavemonCommandBool
    {
        bool SetParam(bool value);
    }
}
