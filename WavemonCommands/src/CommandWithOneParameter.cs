/*
 * Base for commands with one tagged value, given either directly or as the first element of an
 * array. A null or empty array, an empty tag or an empty value adds nothing.
 */
namespace WavemonCommands
{
    public class CommandWithOneParameter : CommandWavemon
    {
        public CommandWithOneParameter(string cmd_id, string param_tag, string param_value) : base(cmd_id)
        {
            SetParameter(param_tag, param_value);
        }
        public CommandWithOneParameter(string cmd_id, string param_tag, string[] parameters) : base(cmd_id)
        {
            if (parameters != null && parameters.Length >= 1 && !string.IsNullOrEmpty(param_tag))
            {
                SetParameter(param_tag, parameters[0]);
            }
        }
    }
}
