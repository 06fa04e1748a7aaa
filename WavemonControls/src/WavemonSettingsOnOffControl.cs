/*
 * Binds an on/off toggle and its description label to an IConfigurableFeatureOnOff, showing the
 * feature's current state and writing the user's choice back. SetFeature subscribes to the
 * feature's OnDataUpdated, which goes through GuiUtils to GUI_SetData, and both feature updates
 * and user toggles raise OnStateChanged. A caller checks IsEdited and then calls SaveConfig, which
 * sends the switch state only when it differs from the feature.
 */
using System;

using System.ComponentModel;
using System.Windows.Forms;

using Wavemon;
using Utils;
using GuiControls;


using SerialDev;

using TriStateBool = Utils.DataUtils.TriStateBool;

namespace WavemonControls
{
	public partial class WavemonSettingsOnOffControl: UserControl, IEditionSignaler
	{
		private IConfigurableFeatureOnOff _feature = null;
		private EditionSignaler _edition_signaler;


		public event Action OnStateChanged;

		/// <summary>
		/// The setter keeps the value in _text because GUI_SetData rewrites the label from _text on
		/// every refresh, so setting only the label would be overwritten.
		/// </summary>
		public string Text
        {
            get { return labelDescription.Text; }
            set { _text=value; GuiUtils.SetText(labelDescription, _text); }
        }

		public EditionSignaler edition_signaler
		{
			get { return _edition_signaler; }
		}

		string _text = "On/off setting description"; 

		public WavemonSettingsOnOffControl()
		{
			InitializeComponent();

			this.VisibleChanged += WavemonSettingsOnOffControl_VisibleChanged;

			// Component used for sake of factorisation
			_edition_signaler = EditionSignaler.CreateFromControl(this);

			GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetData);
		}

		/// <summary>
		/// Reports an edit only for a checked, available feature in a visible, enabled control, and
		/// only when the switch disagrees with a definite is_on. If is_on is neither True nor
		/// False, nothing counts as edited. The ctrl argument is not read.
		/// </summary>
		public bool IsEdited(Control ctrl)
		{
			bool is_edited = false;

			if (_feature!=null && 
				_feature.is_available == TriStateBool.True &&
				_feature.has_been_checked == true && 
				this.Visible && 
				this.Enabled
				)
			{
				if  ((toggleSwitchOnOff.Checked == true  && _feature.is_on == TriStateBool.False) ||
					 (toggleSwitchOnOff.Checked == false && _feature.is_on == TriStateBool.True)
					)
				{
					// Config changed
					is_edited = true;
				}
            }

			return is_edited;
		}

		public bool SaveConfig()
		{
			bool b = false;

			// An unchanged state counts as success without contacting the feature.
			if (IsEdited(this) == false)
			{
				// Nothing to do
				b= true;
			}
			else
			{
				b = _feature.SetNonBlocking(toggleSwitchOnOff.Checked);
			}
			return b;
		}

		protected bool SetFeature(IConfigurableFeatureOnOff feature)
		{
			// Detach from the previous feature so that its updates no longer refresh this control.
			if (_feature != null)
			{
				_feature.OnDataUpdated -= feature_OnDataUpdated;
			}

			_feature = feature;
			_feature.OnDataUpdated += feature_OnDataUpdated;

			GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetData);
			OnStateChanged.SafeInvoke();;
			return true;
		}

		private void feature_OnDataUpdated(Object obj)
		{
			// The refresh is handed to GuiUtils.CallMethodThatUpdatesControlUI instead of updating
			// the controls directly from the feature's event.
			GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_process_new_feature_data);
		}

		private void GUI_process_new_feature_data()
		{
			GUI_SetData();
			OnStateChanged.SafeInvoke();;
		}

		private void GUI_SetData()
		{
			lock (this)
			{
				// Enabled if feature available
				bool enable_control = this.Visible && _feature != null && _feature.has_been_checked && _feature.is_available == TriStateBool.True;

				labelDescription.Text = _text;
				this.Enabled = enable_control;
				labelDescription.Enabled = enable_control;
				toggleSwitchOnOff.Enabled = enable_control;
				// The handler is detached while Checked is set, so this programmatic update is not
				// reported through OnStateChanged as a user change.
				toggleSwitchOnOff.CheckedChanged -= toggleSwitch_on_off_CheckedChanged;
				toggleSwitchOnOff.Checked = (enable_control && _feature.is_on == TriStateBool.True);
				toggleSwitchOnOff.CheckedChanged += toggleSwitch_on_off_CheckedChanged;
			}
		}

		private void WavemonSettingsOnOffControl_VisibleChanged(object sender, EventArgs e)
		{
			GuiUtils.CallMethodThatUpdatesControlUI(this, GUI_SetData);
		}

		private void toggleSwitch_on_off_CheckedChanged(object sender, EventArgs e)
		{
			// Something changed by user !
			OnStateChanged.SafeInvoke();;
		}

		/// <summary>
		/// Wired to both the label and the control's own Click, so clicking the text flips the
		/// switch just as clicking the switch does. It is ignored while the control is hidden or
		/// disabled.
		/// </summary>
		private void OnControl_Click(object sender, EventArgs e)
		{
			if (this.Visible && this.Enabled)
			{

				GuiUtils.SetControlCheckedState(toggleSwitchOnOff, !toggleSwitchOnOff.Checked);
			}
		}
	}
}
