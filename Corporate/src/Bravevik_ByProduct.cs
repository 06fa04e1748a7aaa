/*
 * Groups fixed web addresses per product in nested classes: registration form templates, ticket
 * tracker pages, public product pages and a control server address. The registration templates are
 * format strings with {0} and {1} placeholders, which a caller fills in with a formatting call.
 */
namespace Corporate
{
	public partial class Bravevik
    { 
        /// <summary>
		/// Class ByProduct - definition of product specific code and data
		/// </summary>
		public class ByProduct
        {
            /// <summary>
            /// Class WaveMon
            /// </summary>
            public class WaveMon
            {
                /// <summary>
                /// {1} appears twice, so one formatting argument fills both serial number fields.
                /// "%20" is an encoded space after the model name.
                /// </summary>
                public const string URL_REGISTRATION = "http://www.bravevik.example/rfsafety/{0}/?option=com_rsform&formId=4&form[Control]=wc2G0A1M6&form[Product_model][]=WaveMon%20&Itemid=662&form[Serial_number]={1}&form[Serial_number_cb]={1}";
                public const string URL_TICKETS = "https://tickets.bravevik.example/projects/ppe";
                public const string URL_PUBLIC_WEBSITE = "https://www.bravevik.example/rfsafety/en/products/personal-safety/wavemon";
            }
            /// <summary>
            /// Class SMP2
            /// </summary>
            public class SMP2
            {
                /// <summary>
                /// Holds the codes "en" and "es". It is a mutable static array, so any code that
                /// changes an element changes it for every reader.
                /// </summary>
                public static string[] REGISTRATION_VALID_LANGUAGES = new string[]{ "en", "es" };
                /// <summary>
                /// The trailing slash lets a relative path be appended directly.
                /// </summary>
                public const string URL_CONTROL_SERVER = "http://monitoring.bravevik.example/comm/smp/";
                public const string URL_TICKETS = "https://tickets.bravevik.example/projects/smp2";
                public const string URL_REGISTRATION = "http://www.bravevik.example/rfsafety/{0}/?option=com_rsform&formId=4&form[Control]=wc2G0A1M6&form[Product_model][]=SMP2%20&Itemid=662&form[Serial_number]={1}&form[Serial_number_cb]={1}";
                public const string URL_PUBLIC_WEBSITE = "https://www.bravevik.example/rfsafety/en/products/emf-meter/smp2";
            }
            /// <summary>
            /// Class Oniris
            /// </summary>
            public class Oniris
            {
                public const string URL_TICKETS = "https://tickets.bravevik.example/projects/septrum";
            }
        }
	}
}
