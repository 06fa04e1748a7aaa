using System;
using System.Text;
using System.Reflection;
using System.Windows.Forms;

namespace Corporate
{
	/// <summary>
	/// Class InternalProgramVersionMarker. 
	/// </summary>
	public class InternalProgramVersionMarker
	{
		Form _form;
		string _app_name = string.Empty;

		/// <summary>
		/// Initializes a new instance of the <see cref="InternalProgramVersionMarker"/> class.
		/// </summary>
		/// <param name="form">The form.</param>
		/// <param name="app_name">Name of the app.</param>
		public InternalProgramVersionMarker(Form form, string app_name)
		{
			_form = form;
			_app_name = app_name;
			form.Shown += new EventHandler(form_Shown);
		}

		private void form_Shown(object sender, EventArgs e)
		{
			// Detaches itself before doing anything, so the title is stamped once even if the form
			// raises Shown again.
			_form.Shown -= new EventHandler(form_Shown);

			StringBuilder title = new StringBuilder();

			title.Append(_app_name);
			title.Append(" ");
			title.Append(System.Windows.Forms.Application.ProductVersion);
			title.Append(" ");
			title.Append("[Built ");
			// GetExecutingAssembly is the assembly holding this class, so the build time shown is
			// when that assembly was linked, in 24-hour format.
			title.Append(Utils.OsUtils.GetLinkerTime(Assembly.GetExecutingAssembly(), null).ToString("yyyy-MM-dd HH:mm:ss"));
			title.Append("]");

			Utils.GuiUtils.SetText(_form, title.ToString());
		}
	}
}
