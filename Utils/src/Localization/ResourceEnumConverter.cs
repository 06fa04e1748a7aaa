/*
 * ConvertTo and ConvertFrom share GetDisplayText, so a text shown for a member converts back to
 * that member.
 */
using System;
using System.Linq;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
//
namespace Utils.Localization
{
    /// <summary>
    /// Enum converter whose display texts come from a resource manager, under the key
    /// "{EnumType}_{Member}". A member without a text shows its own name.
    /// </summary>
    public class ResourceEnumConverter : EnumConverter
    {
        private readonly ResourceManager _resource_manager;
        //
        public ResourceEnumConverter(Type type, ResourceManager resource_manager)
            : base(type)
        {
            _resource_manager = resource_manager;
        }
        //
        private string GetDisplayText(object value, CultureInfo culture)
        {
            string text = null;
            try
            {
                // For AvgType.Sliding the key is "AvgType_Sliding"; a manager that finds no
                // resource set at all throws, and that is treated as no text.
                text = _resource_manager.GetString(EnumType.Name + "_" + value, culture);
            }
            catch (MissingManifestResourceException) { }
            // GetString gives null for an absent key, so a missing key and a missing resource set
            // end the same way.
            return text ?? value.ToString();
        }
        //
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only values of exactly this enum type are translated; anything else goes to
            // EnumConverter.
            if (destinationType == typeof(string) && value != null && value.GetType() == EnumType)
            {
                return GetDisplayText(value, culture);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
        //
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                // Each member's display text in the same culture is compared with the string; if
                // two members share a text, the first from Enum.GetValues wins.
                object match = Enum.GetValues(EnumType).Cast<object>().FirstOrDefault(v => GetDisplayText(v, culture) == text);
                if (match != null)
                {
                    return match;
                }
            }
            // Strings that match no display text, and all other values, go to EnumConverter.
            return base.ConvertFrom(context, culture, value);
        }
    }
}
