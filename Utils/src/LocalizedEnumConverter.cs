/*
 * Enum converter that gets text for the given enum type from the project's
 * Resources.ResourceManager, through ResourceEnumConverter.
 */
using System;
using Utils.Localization;
using Utils.Properties;
//
namespace Utils
{
    public class LocalizedEnumConverter : ResourceEnumConverter
    {
        public LocalizedEnumConverter(Type type)
            : base(type, Resources.ResourceManager)
        {
        }
    }
}
