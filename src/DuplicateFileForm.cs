/*
 * Dialog that names the file already in the dossier and offers either overwriting it or adding it
 * under the new name; the caller reads SelectedOption after OK.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using CYTETEC.Common;

namespace CYTETEC
{
	/// <summary>
	/// Asks what to do with a file whose name is already in the dossier: overwrite it, or add it
	/// under the free name that was generated for it.
	/// </summary>
	internal class DuplicateFileForm : VastgoedForm
	{
		/// <summary>
		/// Rename is checked from the start, and the two radio buttons share a container, so one of
		/// them is normally checked; None is the fallback when neither is.
		/// </summary>
		public DuplicateFileOptions SelectedOption
		{
			get
			{
				if (this.overwriteRadioButton.Checked)
				{
					return DuplicateFileOptions.Overwrite;
				}
				if (this.renameRadioButton.Checked)
				{
					return DuplicateFileOptions.Rename;
				}
				return DuplicateFileOptions.None;
			}
		}

		public DuplicateFileForm(VastgoedData vastgoedData, String fileName, String newFilename)
		{
			this.InitializeComponent();
			this.VastgoedDataObject = vastgoedData;
			this.messageLabel.Text = String.Format("Er is al een bestand met de naam \"{0}\" in het woning dossier aanwezig.", fileName);
			// Only the file name of the new path is shown, not its folder.
			this.renameRadioButton.Text = String.Format("Toevoegen als \"{0}\"", Path.GetFileName(newFilename));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.messageLabel = new System.Windows.Forms.Label();
			this.overwriteRadioButton = new System.Windows.Forms.RadioButton();
			this.renameRadioButton = new System.Windows.Forms.RadioButton();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// messageLabel
			//
			this.messageLabel.Location = new System.Drawing.Point(12, 12);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new System.Drawing.Size(360, 32);
			this.messageLabel.TabIndex = 0;
			//
			// overwriteRadioButton
			//
			this.overwriteRadioButton.AutoSize = true;
			this.overwriteRadioButton.Location = new System.Drawing.Point(15, 52);
			this.overwriteRadioButton.Name = "overwriteRadioButton";
			this.overwriteRadioButton.Size = new System.Drawing.Size(132, 17);
			this.overwriteRadioButton.TabIndex = 1;
			this.overwriteRadioButton.Text = "Bestaand bestand overschrijven";
			this.overwriteRadioButton.UseVisualStyleBackColor = true;
			//
			// renameRadioButton
			//
			this.renameRadioButton.AutoSize = true;
			this.renameRadioButton.Checked = true;
			this.renameRadioButton.Location = new System.Drawing.Point(15, 75);
			this.renameRadioButton.Name = "renameRadioButton";
			this.renameRadioButton.Size = new System.Drawing.Size(132, 17);
			this.renameRadioButton.TabIndex = 2;
			this.renameRadioButton.TabStop = true;
			this.renameRadioButton.UseVisualStyleBackColor = true;
			//
			// okButton
			//
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(216, 108);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 3;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			//
			// cancelButton
			//
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(297, 108);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "Annuleren";
			this.cancelButton.UseVisualStyleBackColor = true;
			//
			// DuplicateFileForm
			//
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(384, 143);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.renameRadioButton);
			this.Controls.Add(this.overwriteRadioButton);
			this.Controls.Add(this.messageLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DuplicateFileForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Bestand bestaat al";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private IContainer components = null;
		private System.Windows.Forms.Label messageLabel;
		private System.Windows.Forms.RadioButton overwriteRadioButton;
		private System.Windows.Forms.RadioButton renameRadioButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		#endregion
	}
}
