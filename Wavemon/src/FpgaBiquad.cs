/*
 * Drives one second-order filter section on the FPGA. It holds five coefficients, and each
 * coefficient is split across an MSB and an LSB register that are looked up by name and wrapped in
 * an FpgaDualRegister. A write first selects the target axis through the shared SOS
 * coefficient-axis register and then writes the five coefficients. A read refreshes each register
 * in turn. Change notifications from the coefficient registers are merged into a single OnNewValue
 * event, so the constructor must finish building the register list before it subscribes.
 */
using System;
using System.Collections.Generic;
using Dsp;
using Utils;

namespace Wavemon
{
    public class FpgaBiquad
    {
        /// <summary>
        /// Only DTOs whose a0 equals this value are written, and the coefficients getter always
        /// reports this value as a0 because no register is kept for it here.
        /// </summary>
        private const uint A0_FIXED_VALUE = 1;

        private FPGA _fpga;
        private String _id;

        private FpgaDualRegister _b0;
        private FpgaDualRegister _b1;
        private FpgaDualRegister _b2;
        private FpgaDualRegister _a1;
        private FpgaDualRegister _a2;

        /// <summary>
        /// CreateRegisterObject fills this list in B0, B1, B2, A1, A2 order, and ReadBlocking and
        /// the subscribe and unsubscribe loops walk it in that order.
        /// </summary>
        private List<FpgaDualRegister> _coefficients;

        public event Action OnNewValue;

        public String id { get { return _id; } }
        public BiQuadCoefficientsDTO coefficients
        {
            get { return new BiQuadCoefficientsDTO(
                A0_FIXED_VALUE,
                _a1.merged_value, 
                _a2.merged_value,
                _b0.merged_value,
                _b1.merged_value,
                _b2.merged_value );  } 
        }

        internal FpgaBiquad( FPGA fpga_, String filter_id )
        {
            _fpga = fpga_;
            _id = filter_id;

            _coefficients = new List<FpgaDualRegister>();

            // Each call throws if either half of the pair is missing, so a partly built object
            // never leaves the constructor.
            CreateRegisterObject( "B0", ref _b0 );
            CreateRegisterObject( "B1", ref _b1 );
            CreateRegisterObject( "B2", ref _b2 );
            CreateRegisterObject( "A1", ref _a1 );
            CreateRegisterObject( "A2", ref _a2 );

            SubscribeToRegisterChanges();
        }
        ~FpgaBiquad()
        {
            UnsubscribeFromRegisterChanges();
        }

        public void ReadBlocking()
        {
            foreach ( FpgaDualRegister cf in _coefficients )
            {
                cf.ReadBlocking();
            }
        }
        public Boolean WriteBlocking( ushort axis, BiQuadCoefficientsDTO coefficients )
        {
            Boolean success = false;

            // Get the SOS_COEF_AXIS FPGA register
            FpgaRegister axis_reg;
            // Only axis values 0 to 2 are accepted. Any other value, or a missing axis register,
            // returns false with nothing written. If the axis write fails, the coefficients are
            // left untouched.
            if( axis < 3 &&
                _fpga.GetRegisterByAddress( FpgaRegister.Address.SOSCoefficientAxis, out axis_reg ) )
            {
                if( axis_reg.WriteBlocking( axis ) )
                {
                    if ( SetCoefficientsBlocking( coefficients ) )
                    {
                        success = true;
                    }
                }
            }

            return success;
        }
        private Boolean SetCoefficientsBlocking( BiQuadCoefficientsDTO coefficients )
        {
            Boolean success = true;

            // When a0 differs from the fixed value, nothing is written and success keeps its
            // initial true. The &= form evaluates every write even after one fails, so all five
            // writes are attempted, and the result is true only if each of them succeeded.
            if ( coefficients.a0 == A0_FIXED_VALUE )
            {
                success &= _b0.WriteBlocking( coefficients.b0 );
                success &= _b1.WriteBlocking( coefficients.b1 );
                success &= _b2.WriteBlocking( coefficients.b2 );
                success &= _a1.WriteBlocking( coefficients.a1 );
                success &= _a2.WriteBlocking( coefficients.a2 );
            }

            return success;
        }

        private void CreateRegisterObject( String reg_name, ref FpgaDualRegister register )
        {
            // For id "2" and name "B1" this gives SOS2_B1_MSB_COEF and SOS2_B1_LSB_COEF.
            String msb_reg_name = String.Format( "SOS{0}_{1}_MSB_COEF", _id, reg_name );
            String lsb_reg_name = String.Format( "SOS{0}_{1}_LSB_COEF", _id, reg_name );

            FpgaRegister msb_reg;
            FpgaRegister lsb_reg;

            if ( _fpga.GetRegisterByName( msb_reg_name, out msb_reg ) &&
                _fpga.GetRegisterByName( lsb_reg_name, out lsb_reg ) )
            {
                register = new FpgaDualRegister( msb_reg, lsb_reg );
                _coefficients.Add( register );
            }
            else
            {
                throw new Exception( String.Format( "Failed to create FPGA register classes for SOS{0}_{1}", _id, reg_name ) );
            }
        }
        private void SubscribeToRegisterChanges()
        {
            foreach ( FpgaDualRegister cf in _coefficients )
            {
                cf.OnNewValue += coefficient_OnNewValue;
            }
        }
        private void UnsubscribeFromRegisterChanges()
        {
            foreach ( FpgaDualRegister cf in _coefficients )
            {
                cf.OnNewValue -= coefficient_OnNewValue;
            }
        }

        private void coefficient_OnNewValue()
        {
            OnNewValue.SafeInvoke();
        }
    }
}
