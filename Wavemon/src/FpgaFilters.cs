/*
 * Groups the three per-axis gain registers and three biquad sections, with ids "1" to "3", into
 * one filter chain on the FPGA. It offers blocking writes for the gains and the coefficients, and
 * a blocking read of all of them. Change notifications from the six sources are merged into one
 * OnNewValue event, which is subscribed only after every register and biquad has been obtained.
 */
using System;
using Dsp;
using Utils;

namespace Wavemon
{
    public class FpgaFilters
    {
        public static UInt16 GAIN_ONE = 0x8000;

        private FPGA _fpga;

        private FpgaRegister _gain_x;
        private FpgaRegister _gain_y;
        private FpgaRegister _gain_z;

        private FpgaBiquad _biquad_1;
        private FpgaBiquad _biquad_2;
        private FpgaBiquad _biquad_3;

        //--------------------------------------------------------------------------
        // Events that are raised when the corresponding value has changed on the device
        //--------------------------------------------------------------------------
        public event Action OnNewValue;

        //-------------------------------------------------
        // Properties to access the FPGA registers
        //-------------------------------------------------
        public FpgaRegister gain_x { get { return _gain_x; } }
        public FpgaRegister gain_y  { get { return _gain_y; } }
        public FpgaRegister gain_z  { get { return _gain_z; } }

        public FpgaBiquad biquad_1 { get { return _biquad_1; } }
        public FpgaBiquad biquad_2 { get { return _biquad_2; } }
        public FpgaBiquad biquad_3 { get { return _biquad_3; } }

        internal FpgaFilters( FPGA fpga_ )
        {
            _fpga = fpga_;

            // Get the FPGA register representations
            if ( !fpga_.GetRegisterByAddress( FpgaRegister.Address.GAIN_X, out _gain_x ) ||
                !fpga_.GetRegisterByAddress( FpgaRegister.Address.GAIN_Y, out _gain_y ) ||
                !fpga_.GetRegisterByAddress( FpgaRegister.Address.GAIN_Z, out _gain_z ) )
            {
                // The || chain stops at the first missing gain register, and this exception leaves
                // the object unbuilt.
                throw new Exception( "Could not find the required registers" );
            }

            // Each FpgaBiquad constructor throws if any of its ten named MSB and LSB coefficient
            // registers is missing.
            _biquad_1 = new FpgaBiquad( _fpga, "1" );
            _biquad_2 = new FpgaBiquad( _fpga, "2" );
            _biquad_3 = new FpgaBiquad( _fpga, "3" );

            SubscribeToRegisterChanges();
        }
        ~FpgaFilters()
        {
            UnsubscribeFromRegisterChanges();
        }

        public Boolean SetGain( UInt16 x, UInt16 y, UInt16 z )
        {
            // The && operator stops at the first failed write, so a failure on X leaves Y and Z
            // unwritten, unlike the &= chain inside FpgaBiquad.
            return _gain_x.WriteBlocking( x ) &&
                    _gain_y.WriteBlocking( y ) &&
                    _gain_z.WriteBlocking( z );
        }
        public Boolean SetFiltersBlocking( UInt16 axis, BiQuadCoefficientsDTO coeffs_1, BiQuadCoefficientsDTO coeffs_2, BiQuadCoefficientsDTO coeffs_3 )
        {
            // The same axis goes to every section, and each section's WriteBlocking rewrites the
            // axis register before writing its own coefficients. A failure in one section skips
            // the later sections.
            return _biquad_1.WriteBlocking( axis, coeffs_1 ) && 
                    _biquad_2.WriteBlocking( axis, coeffs_2 ) &&
                    _biquad_3.WriteBlocking( axis, coeffs_3 );
        }

        public void UpdateBlocking()
        {
            // Gains are read before the biquads, and any OnNewValue these registers raise is
            // forwarded as this object's own OnNewValue.
            _gain_x.ReadBlocking();
            _gain_y.ReadBlocking(); 
            _gain_z.ReadBlocking();

            _biquad_1.ReadBlocking();
            _biquad_2.ReadBlocking(); 
            _biquad_3.ReadBlocking();
        }

        private void SubscribeToRegisterChanges()
        {
            _gain_x.OnNewValue += registers_OnNewValue;
            _gain_y.OnNewValue += registers_OnNewValue;
            _gain_z.OnNewValue += registers_OnNewValue;

            _biquad_1.OnNewValue += registers_OnNewValue;
            _biquad_2.OnNewValue += registers_OnNewValue;
            _biquad_3.OnNewValue += registers_OnNewValue;
        }

        private void registers_OnNewValue()
        {
            OnNewValue.SafeInvoke();
        }

        private void UnsubscribeFromRegisterChanges()
        {
            _gain_x.OnNewValue -= registers_OnNewValue;
            _gain_y.OnNewValue -= registers_OnNewValue;
            _gain_z.OnNewValue -= registers_OnNewValue;

            _biquad_1.OnNewValue -= registers_OnNewValue;
            _biquad_2.OnNewValue -= registers_OnNewValue;
            _biquad_3.OnNewValue -= registers_OnNewValue;
        }
    }
}
