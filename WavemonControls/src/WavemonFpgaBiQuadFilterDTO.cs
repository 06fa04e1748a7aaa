/*
 * Holds one biquad coefficients object. The constructor creates an empty one so the property
 * starts non-null, and the setter accepts any value.
 */
using Dsp;

namespace WavemonControls
{
    public class WavemonFpgaBiQuadFilterDTO
    {
        private BiQuadCoefficientsDTO _coefficients;

        public BiQuadCoefficientsDTO coefficients
        {
            get { return _coefficients; }
            set { _coefficients = value; }
        }

        public WavemonFpgaBiQuadFilterDTO()
        {
            _coefficients = new BiQuadCoefficientsDTO();
        }
    }
}
