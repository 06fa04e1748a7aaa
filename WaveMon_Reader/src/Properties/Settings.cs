namespace WaveMon_Reader.Properties {
    
    internal sealed partial class Settings {
        
        public Settings() {
            this.SettingsSaving += this.SettingsSavingEventHandler;
        }
        
        // Mono writes a setting that was not assigned in this run as an empty value; each one is
        // assigned its current value, so that every setting is saved as it is.
        private void SettingsSavingEventHandler(object sender, System.ComponentModel.CancelEventArgs e) {
            foreach (global::System.Configuration.SettingsProperty property in this.Properties) {
                this[property.Name] = this[property.Name];
            }
        }
    }
}
