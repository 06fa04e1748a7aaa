/*
 * Holds one Keys value and reports whether a given KeyPressData's key equals it.
 */
using System.Windows.Forms;

namespace Utils
{
    class KeySearch
    {
        private Keys _k;
        public KeySearch(Keys k)
        {
            _k = k;
        }

        public bool IsSameKey(KeyPressData e)
        {
            return (e.key == _k);
        }
    }
}
