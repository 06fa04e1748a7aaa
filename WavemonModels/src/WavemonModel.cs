/*
 * Turns a product and a serial into a concrete model object. It builds a class name from them and
 * creates that class by reflection, falling back to WavemonModelUnknown. The three public
 * GetFromDeviceInfo overloads all end in Get: a product name becomes a product, a serial string
 * becomes a WavemonSerial, and Get then picks the product part plus, for broadband, a frequency
 * and version suffix from the serial's checks. The base constructor creates the empty probe and
 * limit lists first, so each concrete subclass constructor can then append its own probes and
 * limits.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace WavemonModels
{
    using ProbeSpecs;
    using WavemonSpecs;

    public abstract class WavemonModel
    {
        /// <summary>
        /// The letter is read from the serial's fifth character and becomes part of the reflected
        /// class name through ToString. Invalid is the value when parsing fails, and
        /// WavemonModelUnknown also uses it.
        /// </summary>
        public enum Id
        {
            A,
            B,
            C,
            D,
            E,
            F,
            G,
            H,
            I,
            Invalid
        }

        public WavemonProductSpecs product_specs { get; protected set; }
        public Id model_id { get; protected set; }
        public string description { get; protected set; }
        public List<WavemonProbeConf> probes { get; protected set; }
        public List<Limit.Id> availableLimits { get; protected set; }

        /// <summary>
        /// Example: Broadband with a model E serial that passes Is40GHzSerial gives
        /// "WavemonModels.WavemonModelBroadband_E_40GHz". LF with model A gives
        /// "WavemonModels.WavemonModelLF_A". Returns false and leaves model_out null when no such
        /// type or no public parameterless constructor exists.
        /// </summary>
        private static bool Get(WavemonProductSpecs.Product product, WavemonSerial serial, out WavemonModel model_out)
        {
            model_out = null;

            string class_name, product_part;
            string postfix1 = string.Empty;
            string postfix2 = string.Empty;
            switch (product)
            {
                case WavemonProductSpecs.Product.Broadband:
                    product_part = "Broadband";
                    // 40 GHz is tested first. Broadband letters A to D fail every check here, so
                    // they get no suffix and resolve to classes such as WavemonModelBroadband_A.
                    if (serial.Is40GHzSerial())
                        postfix1 = "40GHz";
                    else if (serial.Is60GHzSerial_v0())
                    {
                        postfix1 = "60GHz";
                        postfix2 = "v0";
                    }
                    else if (serial.Is60GHzSerial_v1())
                    {
                        postfix1 = "60GHz";
                        postfix2 = "v1";
                    }
                    else if (serial.Is60GHzSerial_v2())
                    {
                        postfix1 = "60GHz";
                        postfix2 = "v2";
                    }
                    break;
                case WavemonProductSpecs.Product.LF:
                    product_part = "LF";
                    break;
                // With an empty product part the name becomes "WavemonModels.WavemonModel_" plus
                // the letter.
                default:
                    product_part = string.Empty;
                    break;
            }

            class_name = MethodBase.GetCurrentMethod().DeclaringType.Namespace + ".WavemonModel" + product_part + "_" + serial.model.ToString();
            if (!string.IsNullOrEmpty(postfix1))
                class_name += "_" + postfix1;
            if (!string.IsNullOrEmpty(postfix2))
                class_name += "_" + postfix2;

            // With a namespace-qualified name but no assembly name, Type.GetType searches only the
            // calling assembly and mscorlib, and returns null when nothing matches.
            var type = Type.GetType(class_name);
            if (type != null)
            {
                // Only a public instance constructor with no parameters is accepted; the concrete
                // model classes in these files all have one.
                var constructor = type.GetConstructor(
                        BindingFlags.Instance | BindingFlags.Public, null,
                        new Type[0],
                        null);
                if (constructor != null)
                    model_out = (WavemonModel)constructor.Invoke(new object[0]);
            }

            return model_out != null;
        }
        /// <summary>
        /// On failure this still hands back a WavemonModelUnknown for the same product, so
        /// model_out is not null here even when the result is false.
        /// </summary>
        public static bool GetFromDeviceInfo(WavemonProductSpecs.Product product, WavemonSerial serial, out WavemonModel model_out)
        {
            model_out = null;
            bool ret = Get(product, serial, out model_out);
            if (!ret)
                model_out = new WavemonModelUnknown(product);
            return ret;
        }

        public static bool GetFromDeviceInfo(string product_name, string serial_str, out WavemonModel model_out)
        {
            return GetFromDeviceInfo(WavemonProductSpecs.GetProductByName(product_name), serial_str, out model_out);
        }

        public static bool GetFromDeviceInfo(WavemonProductSpecs.Product product, string serial_str, out WavemonModel model_out)
        {
            WavemonSerial serial = new WavemonSerial(serial_str);
            return GetFromDeviceInfo(product, serial, out model_out);
        }

        /// <summary>
        /// Runs before any subclass constructor body, which is why subclasses can Add to probes and
        /// availableLimits directly.
        /// </summary>
        protected WavemonModel(WavemonProductSpecs.Product product_, Id model_id_, string description_)
        {
            model_id = model_id_;
            description = description_;
            probes = new List<WavemonProbeConf>();
            availableLimits = new List<Limit.Id>();

            product_specs = WavemonProductSpecs.FromProduct(product_);
        }
    }
}
