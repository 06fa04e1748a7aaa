/*
 * Wraps a biquad coefficient editor and keeps a WavemonFpgaBiQuadFilterDTO whose coefficients are
 * copied from the editor by gatherFilterInfo. Clicking Update copies the edited values into the
 * DTO and then raises UpdateClick.
 */
using System;
using System.Windows.Forms;
using Wavemon;
using Dsp;

namespace WavemonControls
{
    public partial class wavemonFpgaBiQuadFilterControl : UserControl
    {
        protected string Title 
        {
            get 
            {
                return biQuadCoefficientsControl1.Title;
            }
            set 
            {
                biQuadCoefficientsControl1.Title = value;
            }
        } 

        public event UpdateClickEventHandler UpdateClick;
        public delegate void UpdateClickEventHandler(object sender, EventArgs e);

        /// <summary>
        /// The getter first copies the edited values into _dto. The setter only updates the editor,
        /// and _dto holds those values only after the next gather.
        /// </summary>
        public BiQuadCoefficientsDTO coefficients
        {
            get
            {
                gatherFilterInfo();
                return _dto.coefficients;
            }
            set
            {
                biQuadCoefficientsControl1.Coefficients = value;
            }
        }
        /// <summary>
        /// The getter returns _dto as it was last gathered. The setter replaces _dto and loads its
        /// coefficients into the editor.
        /// </summary>
        public WavemonFpgaBiQuadFilterDTO FilterInfo
        {
            get
            {
                return _dto;
            }
            set
            {
                _dto = value;
                coefficients = _dto.coefficients;
            }
        }
        /// <summary>
        /// Also sets the editor title to "Biquad " followed by the id.
        /// </summary>
        public string FilterId
        {
            get 
            { 
                return _filter_id; 
            }
            set 
            {
                Title = "Biquad " + value;
                _filter_id = value; 
            }
        }
        private WavemonFpgaBiQuadFilterDTO _dto = new WavemonFpgaBiQuadFilterDTO();
        private string _filter_id = "";

        /// <summary>
        /// Loads the coefficients of a new DTO into the editor, replacing those set in
        /// InitializeComponent.
        /// </summary>
        public wavemonFpgaBiQuadFilterControl()
        {
            InitializeComponent();
            FilterInfo = new WavemonFpgaBiQuadFilterDTO();

        }
        /// <summary>
        /// The edits are gathered before the event is raised, so handlers that read FilterInfo see
        /// the current coefficients.
        /// </summary>
        private void buttonUpdate_Click(object sender, EventArgs e)
        {
            gatherFilterInfo();
            if (UpdateClick != null)
            {
                UpdateClick(this, e);
            }
        }

        private void gatherFilterInfo()
        {
            _dto.coefficients = biQuadCoefficientsControl1.Coefficients;
        }
    }
}
