/*
 * Base for the log parsers: setting parse_error to true raises OnParseError every time it is set,
 * while setting false raises nothing.
 */
using System;
using Utils;

namespace Wavemon
{
	public class LogParser
    {
        private bool _parse_error;

        public event Action OnParseError;

		public bool parse_error
		{
			get { return _parse_error; }
			protected set
			{
				_parse_error = value;
				if (true == value)
				{
					RaiseParseErrorEvent();
				}
			}
		}

		protected void RaiseParseErrorEvent()
        {
			OnParseError.SafeInvoke();
        }
    }
}
