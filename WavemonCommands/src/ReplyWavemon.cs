/*
 * Serves as the common base of the reply types here, passing the command id to ReplyRaw.
 */
using CommProtocol;
using ProbeSpecs;
using WavemonSpecs;


namespace WavemonCommands
{
    public class ReplyWavemon : ReplyRaw
    {
        public ReplyWavemon(string id) : base(id)
        {}
    }
}
