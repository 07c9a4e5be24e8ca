using System.Windows.Forms;

namespace CYTETEC
{
	/// <summary>
	/// Base form of the screens that work on property data.
	/// </summary>
	public class VastgoedForm : Form
	{
		public VastgoedData VastgoedDataObject { get; set; }

		protected void ShowErrorMessage(string message, string caption)
		{
			MessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
