/*
 * Outcomes a device transaction can report, from Ok through specific failures to UndefinedError.
 */
namespace SerialDev
{
    public enum TransactionResult
    {
        Ok,
        PortError,
        DeviceNotConnected,
        NoResponse,
        FailedToCreateCommand,
        MismatchedResponse,
        ErrorReponseFromDevice,
        ChannelBusy,
        UndefinedError,
    }
}
