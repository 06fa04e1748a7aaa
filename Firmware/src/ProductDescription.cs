using System;

namespace Firmware {
    public class ProductDescription {

        #region property
        protected string _hw_v_str = String.Empty;     //! версия аппаратного обеспечения устройства (в виде строки)
        protected string _fw_v_str = String.Empty;     //! версия микропрограммы устройства (в виде строки)

        private VersionNumber _hw_v = null; //! версия аппаратного обеспечения устройства (в виде числа)
        private VersionNumber _fw_v = null; //! версия микропрограммы устройства (в виде числа)
        public string   name                    { get { return _name;  } }       //! название изделия
        public VersionNumber hw                 { get { return _hw_v; } }        //! версия аппаратного обеспечения устройства (в виде числа)
        public string   hw_str                  { get { return _hw_v_str; } }    //! версия аппаратного обеспечения устройства (в виде строки)
        public VersionNumber fw                 { get { return _fw_v; } }        //! версия микропрограммы устройства (в виде числа)
        public string   fw_str                  { get { return _fw_v_str; } }    //! версия микропрограммы устройства (в виде строки)

        private string _name = String.Empty;       //! название устройства
        #endregion

        #region ctor
        public ProductDescription(string name_, string hw_v_, string fw_v_) {
            this._name = name_;
            this._hw_v_str = hw_v_;
            this._fw_v_str = fw_v_;

            //! попробуем инициализировать версии, отталкиваясь от строки
            try { this._hw_v = new VersionNumber(hw_v_); } catch { this._hw_v = new VersionNumber(0, 0, 0, ' '); };
            try { this._fw_v = new VersionNumber(fw_v_); } catch { this._fw_v = new VersionNumber(0, 0, 0, ' '); };
        }

        /// <summary>
        /// This overload leaves hw_str and fw_str as empty strings; only the numeric versions are
        /// set.
        /// </summary>
        public ProductDescription(string name_, VersionNumber hw_v_, VersionNumber fw_v_) {
            this._name = name_;
            this._hw_v = hw_v_;
            this._fw_v = fw_v_;
        }
        #endregion

        #region base overrided
        public override string ToString() {
            return String.Format("{0} -> hw_{1}; fw_{2}", this.name, this.hw, this.fw);
        }
        #endregion

        #region compare
        /// <summary>
        /// Two nulls are equal; exactly one null is unequal.
        /// </summary>
        public static bool operator ==(ProductDescription v1, ProductDescription v2) {
            if (object.ReferenceEquals(v1, null) && (object.ReferenceEquals(v2, null))) return true;
            else if (object.ReferenceEquals(v1, null) || (object.ReferenceEquals(v2, null))) return false;

            // Names match ignoring case; versions are compared through VersionNumber's own
            // operator, and the string forms play no part.
            return (String.Compare(v1.name, v2.name, true) == 0) &&
                    (v1.hw == v2.hw) && (v1.fw == v2.fw);
        }
        public static bool operator !=(ProductDescription v1, ProductDescription v2) {
            return !(v1 == v2);
        }

        public override bool Equals(object obj) {
            return (this == (obj as ProductDescription));
        }
        public override int GetHashCode() {
            // Addition runs unchecked by default, so an overflowing sum wraps around instead of
            // throwing.
            return this.name.GetHashCode() + this._hw_v.GetHashCode() + this._fw_v.GetHashCode();
        }
        #endregion
    }
}
