using System.Resources;
//
namespace Utils.Properties
{
    /// <summary>
    /// This library's resources. It ships no localized texts, so lookups find none and callers
    /// fall back to their own names.
    /// </summary>
    public class Resources
    {
        private static ResourceManager _resource_manager;
        //
        public static ResourceManager ResourceManager
        {
            get
            {
                if (_resource_manager == null)
                {
                    _resource_manager = new ResourceManager("Utils.Properties.Resources", typeof(Resources).Assembly);
                }
                return _resource_manager;
            }
        }
    }
}
