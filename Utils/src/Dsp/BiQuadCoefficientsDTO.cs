namespace Dsp
{
    /// <summary>
    /// The coefficients of one biquad (second-order IIR) section:
    /// H(z) = (b0 + b1 z^-1 + b2 z^-2) / (a0 + a1 z^-1 + a2 z^-2), as the raw register words the
    /// FPGA takes. A new instance has a0 = 1 and all the others 0.
    /// </summary>
    public class BiQuadCoefficientsDTO
    {
        public uint a0 { get; set; }
        public uint a1 { get; set; }
        public uint a2 { get; set; }
        public uint b0 { get; set; }
        public uint b1 { get; set; }
        public uint b2 { get; set; }

        public BiQuadCoefficientsDTO() : this(1, 0, 0, 0, 0, 0)
        {
        }

        public BiQuadCoefficientsDTO(uint a0_, uint a1_, uint a2_, uint b0_, uint b1_, uint b2_)
        {
            a0 = a0_;
            a1 = a1_;
            a2 = a2_;
            b0 = b0_;
            b1 = b1_;
            b2 = b2_;
        }
    }
}
