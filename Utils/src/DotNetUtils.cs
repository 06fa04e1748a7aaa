using System;
using System.Linq;

namespace Utils
{
    /// <summary>
    /// Functions for .Net classes
    /// </summary>
    public class DotNetUtils
    {

        /// <summary>
        /// Returns if the decendant is derived from the given ancestor class.
        /// </summary>
        /// <param name="ancestor"></param>
        /// <param name="descendant"></param>
        /// <returns></returns>
        public static bool IsDerivedClass(Type ancestor, Type descendant)
        {
            // A type is not its own subclass, so equal types give false, and interface ancestors
            // are never found. The recursion ends at object, whose BaseType is null.
            bool result = descendant.IsSubclassOf(ancestor);

            if (!result)
            {
                /* By default, the .NET method above does not recursively search the base type
                 * of the descendant. That's why this check is here. */
                Type next_base_type = descendant.BaseType;
                if (next_base_type != null)
                {
                    result = IsDerivedClass(ancestor, next_base_type);
                }
            }

            return result;
        }
    }
}
