/*
 * Declares, within the partial WavemonReaderForm, a value type that pairs a culture identifier
 * with a display name, and a private enum for choosing the alarm signal reference: instantaneous,
 * average or both.
 */
using GuiControls;
using UnitsNet;
using Utils;
using Wavemon;

using WavemonCommands;
using WaveMon_Reader.Properties;
using Firmware;
using SerialDeviceDisk;
using Corporate;
using System.Windows.Forms;

namespace WaveMon_Reader {
    public partial class WavemonReaderForm : Form {

        #region LanguageSelection
        public struct LanguageSelection {
            private string cultureID;
            private string cultureName;

            public string CultureID { get => cultureID; set => cultureID = value; }
            public string CultureName { get => cultureName; set => cultureName = value; }

            /// <summary>
            /// Sets both fields; a default-constructed instance leaves both strings null.
            /// </summary>
            public LanguageSelection(
                    string cultureID_,
                    string cultureName_
                ) {
                this.cultureID = cultureID_;
                this.cultureName = cultureName_;
            }
        }
        #endregion

        /// <summary>
        /// Members carry explicit values 0 to 2.
        /// </summary>
        private enum AlarmSignalsReference {
            Instantaneous = 0,
            Average = 1,
            Both = 2,
        }

    }

}
