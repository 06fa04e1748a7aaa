using System;
//
namespace Utils.UI
{
    /// <summary>
    /// A display text attached to an enum member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class StringAttribute : Attribute
    {
        public readonly string text;
        //
        public StringAttribute(string text)
        {
            this.text = text;
        }
    }
}
