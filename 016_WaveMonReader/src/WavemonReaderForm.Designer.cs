namespace WaveMon_Reader
{
    partial class WavemonReaderForm
    {
        private void checkBoxBlackInterface_CheckedChanged(object sender, System.EventArgs e)
        {
            if (checkBoxBlackInterface.Checked)
                GUI_UI_Black();
            else
                GUI_UI_White();
            WaveMon_Reader.Properties.Settings.Default.UI_Black = checkBoxBlackInterface.Checked;
            WaveMon_Reader.Properties.Settings.Default.Save();
            if (treeViewMeasurementList.Nodes.Count > 0)
            {
                treeViewMeasurementList.Nodes.Clear();
                GUI_UpdateSessionList();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
