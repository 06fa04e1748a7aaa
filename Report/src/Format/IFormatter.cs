/*
 * Contract for turning an IFormattable value into report text.
 */
using System;

namespace Report.Format
{
    public interface IFormatter
    {
        string Format<T>(T o) where T : IFormattable;
    }
}
