/*
 * Manages a folder of files as a dossier. It lists the files with their large icons, previews the
 * selected one, opens it with its associated program, copies files or whole folders into it and
 * deletes files from it. Each list item's Name holds the file's full path, which the selection
 * properties read and the add, open and remove paths use. After every change, ShowDossierContent
 * rebuilds the list and the icon images from disk. A two-character rights string gates adding and
 * removing, and the preview image is disposed before the list is rebuilt and when the form is
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CYTETEC.Common;
using CYTETEC.Utility;

namespace CYTETEC
{
	internal class WoningDossierForm : VastgoedForm
	{
		/// <summary>
		/// Edge length of the preview; CreateThumbnail fits the longer side of an image to it.
		/// </summary>
		private const Int32 PreviewImageSizeInPixels = 100;

		private String dossierPath;
		private Boolean allowAddItems;
		private Boolean allowDeleteItems;

		/// <summary>
		/// Applied only to the extension returned by Path.GetExtension, case-insensitively; jp(e)?g
		/// covers both .jpg and .jpeg. The pattern is not anchored, so it matches wherever it
		/// occurs in the extension.
		/// </summary>
		private static readonly Regex ImageExtensionExpression =
			new Regex(".(bmp|gif|jp(e)?g|png|tiff)", RegexOptions.IgnoreCase | RegexOptions.Compiled);

		private readonly IconExtractor iconExtractor = new IconExtractor();

		/// <summary>
		/// Full path of the selected file, taken from the item's Name, or null unless exactly one
		/// item is selected.
		/// </summary>
		private String PathOfSelectedFile
		{
			get
			{
				if (1 != this.fileListView.SelectedItems.Count)
				{
					return null;
				}
				return this.fileListView.SelectedItems[0].Name;
			}
		}

		/// <summary>
		/// Gets the index of the selected file.
		/// </summary>
		/// <value>The index.</value>
		private Int32? IndexOfSelectedFile
		{
			get
			{
				if (1 != this.fileListView.SelectedIndices.Count)
				{
					return null;
				}
				return this.fileListView.SelectedIndices[0];
			}
		}

		private ListViewItem SelectedItem
		{
			get
			{
				if (1 != this.fileListView.SelectedItems.Count)
				{
					return null;
				}
				return this.fileListView.SelectedItems[0];
			}
		}

		/// <summary>
		/// Looks up the icon by the item's ImageIndex, which ShowDossierContent keeps equal to the
		/// item's position in fileIconImageList.
		/// </summary>
		private Image IconOfSelectedFile
		{
			get
			{
				if (1 != this.fileListView.SelectedItems.Count)
				{
					return null;
				}
				return this.fileIconImageList.Images[this.fileListView.SelectedItems[0].ImageIndex];
			}
		}

		/// <summary>
		/// Folder chosen in the previous add-folder dialog, reused as that dialog's starting folder
		/// for the rest of this form's life.
		/// </summary>
		private String AddFolderBrowserDialogLastSelectedPath
		{
			get;
			set;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="WoningDossierForm"/> class.
		/// </summary>
		public WoningDossierForm(String mainFolder, String rights)
		{
			// The dossier folder is created, if needed, before rights are read; if creation fails,
			// the constructor throws and no form is returned.
			this.InitializeComponent();
			this.CreateOrOpenDossier(mainFolder);

			// Character 0 of rights grants adding and character 1 grants deleting, each only when
			// it is '1'; a shorter string denies the missing right. For example, "10" allows
			// adding but not deleting.
			this.allowAddItems = 0 < rights.Length && '1' == rights[0];
			this.allowDeleteItems = 1 < rights.Length && '1' == rights[1];

			this.addFileButton.Enabled = this.allowAddItems;
			this.addFolderButton.Enabled = this.allowAddItems;
			this.removeButton.Enabled = this.allowDeleteItems;
		}

		private static Image CreateThumbnail(Image source)
		{
			Image result = null;
			if (source != null)
			{
				Int32 width = WoningDossierForm.PreviewImageSizeInPixels;
				Int32 height = WoningDossierForm.PreviewImageSizeInPixels;
				if (source.Width > source.Height)
				{
					// Integer math keeps the aspect ratio: a 400 by 200 image gives 100 by 50, a
					// 300 by 600 image gives 50 by 100, and a square stays 100 by 100.
					height = width * source.Height / source.Width;
				}
				else if (source.Width < source.Height)
				{
					width = height * source.Width / source.Height;
				}

				result = source.GetThumbnailImage(width, height, null, IntPtr.Zero);
			}
			return result;
		}

		private static String GetPathOfItem(ListViewItem item)
		{
			if (null != item)
			{
				return item.Name;
			}
			return null;
		}

		/// <summary>
		/// Handles the Load event of the form.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnFormLoad(Object sender, EventArgs e)
		{
			this.Initialize();
		}

		private void OnOpenButtonClick(object sender, EventArgs e)
		{
			// Remember item index
			Int32? itemIndex;
			if (0 >= this.fileListView.SelectedIndices.Count)
			{
				itemIndex = null;
			}
			else
			{
				itemIndex = this.fileListView.SelectedIndices[0];
			}

			// The index is read before opening and reselected afterwards through SelectItem, which
			// also focuses the list and ignores an index that is no longer in range.
			this.OpenDossierItem(this.SelectedItem);

			// Restore item index
			if (itemIndex.HasValue)
			{
				this.SelectItem(itemIndex.Value);
			}
		}

		private void OnRemoveButtonClick(object sender, EventArgs e)
		{
			this.RemoveDossierItem();
		}

		private void OnAddFileButtonClick(object sender, EventArgs e)
		{
			this.SelectAndAddDossierItem();
		}

		private void OnAddFolderButtonClick(object sender, EventArgs e)
		{
			this.SelectAndAddDossierItems();
		}

		private void OnCloseButtonClick(object sender, EventArgs e)
		{
			this.Close();
		}

		private void OnFileListViewKeyDown(object sender, KeyEventArgs e)
		{
			if (Keys.Delete == e.KeyCode)
			{
				this.RemoveDossierItem();
			}
		}

		/// <summary>
		/// Handles the SelectedIndexChanged event of the fileListView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnFileListViewSelectedIndexChanged(object sender, EventArgs e)
		{
			this.UpdatePreview();
		}

		/// <summary>
		/// Handles the MouseDoubleClick event of the fileListView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnFileListViewMouseDoubleClick(object sender, MouseEventArgs e)
		{
			// HitTest yields a null item when the double click is not on an item, and
			// OpenDossierItem then does nothing.
			ListViewItem item = this.fileListView.HitTest(e.Location).Item;
			this.OpenDossierItem(item);
		}

		private void Initialize()
		{
			// Show the contents of the dossier and enable/disable the appropriate controls
			this.ShowDossierContent();
			this.EnableDisableDossierButtons();
		}

		private void EnableDisableDossierButtons()
		{
			DirectoryInfo di = new DirectoryInfo(this.dossierPath);

			// enable/disable Remove file button
			Boolean isItemSelected = (0 < this.fileListView.SelectedItems.Count);
			// Remove needs the delete right, a selection and at least one file in the dossier
			// folder on disk; Open needs only a selection.
			this.removeButton.Enabled = (this.allowDeleteItems && isItemSelected && 0 != di.GetFiles().Length);

			// enable/disable Open file button
			this.openButton.Enabled = isItemSelected;
		}

		private void ShowDossierContent()
		{
			// Old icons are disposed before the image list is emptied, since the list is rebuilt
			// from scratch on every refresh.
			this.fileListView.Items.Clear();
			foreach (Image image in this.fileIconImageList.Images)
			{
				image.Dispose();
			}
			this.fileIconImageList.Images.Clear();

			DirectoryInfo dossierDirectory = new DirectoryInfo(this.dossierPath);

			// Check if dossier directory exists
			if (!dossierDirectory.Exists)
			{
				// A missing folder closes the form here instead of being created again as in the
				// constructor.
				MessageBox.Show("Map " + this.dossierPath + " bestaat niet. Het programma wordt afgesloten.", string.Empty, MessageBoxButtons.OK);
				this.Close();
				return;
			}

			// Make sure no pictures are in memory, otherwise files cannot be deleted
			this.ClearPreview();

			// Show files of the dossier directory
			FileInfo[] files = dossierDirectory.GetFiles();
			// Only files are listed, not subfolders. imageIndex grows with each Images.Add, so
			// item i shows icon i. The item key is the full path and its text is the bare file
			// name.
			Int32 imageIndex = 0;
			foreach (FileInfo file in files)
			{
				// File
				Icon icon = this.iconExtractor.GetLargeIconFromFile(file.FullName);
				this.fileIconImageList.Images.Add(icon);
				this.fileListView.Items.Add(file.FullName, file.Name, imageIndex++);
			}
		}

		private void ShowPreview(String path)
		{
			this.ClearPreview();

			// Check if file exists
			if (File.Exists(path))
			{
				// Set when the file has no image extension or fails to load; the fallback then
				// stretches the selected item's icon to 100 by 100 without keeping its
				// proportions.
				Boolean showIconPreview = false;

				// Check if image
				if (WoningDossierForm.ImageExtensionExpression.IsMatch(Path.GetExtension(path)))
				{
					// Load image from file
					try
					{
						// The thumbnail from CreateThumbnail is a separate image, so disposing the
						// loaded file image here releases the file while the preview stays.
						using (Image image = Image.FromFile(path))
						{
							if (null != image)
							{
								this.previewPictureBox.Image = WoningDossierForm.CreateThumbnail(image);
							}
						}
					}
					catch (Exception)
					{
						showIconPreview = true;
					}
				}
				else
				{
					showIconPreview = true;
				}

				// Check if we need to show the file icon instead of a file preview
				if (showIconPreview && null != this.IconOfSelectedFile)
				{
					// Show associated file icon
					this.previewPictureBox.Image = this.IconOfSelectedFile.GetThumbnailImage(
						WoningDossierForm.PreviewImageSizeInPixels, WoningDossierForm.PreviewImageSizeInPixels, null, IntPtr.Zero);
				}
			}
		}

		private void UpdatePreview()
		{
			// Runs on each selection change, so the preview and the button states follow the
			// current selection.
			if (String.IsNullOrEmpty(this.PathOfSelectedFile))
			{
				this.ClearPreview();
			}
			else
			{
				this.ShowPreview(this.PathOfSelectedFile);
			}
			this.EnableDisableDossierButtons();
		}

		private void ClearPreview()
		{
			if (null != this.previewPictureBox.Image)
			{
				this.previewPictureBox.Image.Dispose();
				this.previewPictureBox.Image = null;
			}
		}

		private void SelectItem(Int32 selectedIndex)
		{
			// Indexes outside the current item list are ignored, for example a remembered index
			// after the list has shrunk.
			if (0 <= selectedIndex && this.fileListView.Items.Count > selectedIndex)
			{
				// Select item
				this.fileListView.Focus();
				this.fileListView.Items[selectedIndex].Selected = true;
			}
		}

		private void CreateOrOpenDossier(String mainFolder)
		{
			// Only trailing double quotes are stripped; a leading quote stays in the path.
			this.dossierPath = mainFolder.TrimEnd('"');
			DirectoryInfo dossierDirectory = new DirectoryInfo(this.dossierPath);
			if (!dossierDirectory.Exists)
			{
				// Create non-existing dossier
				try
				{
					dossierDirectory.Create();
				}
				catch (Exception exception)
				{
					// Close dossier and inform user
					this.Close();
					// Thrown after the form is closed; the original error is kept as the inner
					// exception and its message is included in the text.
					throw new WoningDossierException(
						String.Format("Er is een fout opgetreden bij het maken van een map voor het woningdossier:\n{0}", exception.Message), exception);
				}
			}
		}

		private void OpenDossierItem(ListViewItem item)
		{
			// Check if a file or directory is selected
			if (null != item)
			{
				String pathOfItem = WoningDossierForm.GetPathOfItem(item);
				if (!String.IsNullOrEmpty(pathOfItem))
				{
					// If item selected is a file
					if (File.Exists(pathOfItem))
					{
						// Process.Start hands the path to the shell, which opens the file with its
						// associated program; paths that are not existing files are ignored.
						Process.Start(pathOfItem);
					}
				}
			}
		}

		#region AddFile
		private void SelectAndAddDossierItem()
		{
			// Check if file selection is allowed
			if (!this.allowAddItems)
			{
				return;
			}

			// Remember item index
			Int32? itemIndex;
			if (0 >= this.fileListView.SelectedIndices.Count)
			{
				itemIndex = null;
			}
			else
			{
				itemIndex = this.fileListView.SelectedIndices[0];
			}

			if (DialogResult.OK == this.addFileDialog.ShowDialog(this))
			{
				// Copy selected file to dossier directory
				if (!String.IsNullOrEmpty(this.addFileDialog.FileName))
				{
					FileInfo file = new FileInfo(this.addFileDialog.FileName);
					// A file picked from the dossier folder itself is refused, since it would be
					// copied onto itself.
					if (IOHelper.ArePathsEqual(file.Directory.FullName, dossierPath))
					{
						MessageBox.Show("Het geselecteerde bestand is reeds in het woning dossier aanwezig en zal niet opnieuw worden toegevoegd.",
							String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return;
					}

					try
					{
						// The list is rebuilt only when the copy happened; a cancelled duplicate
						// dialog or a failed copy leaves it as it is.
						if (this.AddDossierItem(file))
						{
							// Refresh file listing
							this.ShowDossierContent();
						}
					}
					catch (Exception exception)
					{
						this.ShowErrorMessage(exception.Message, String.Empty);
					}
				}
			}
			else if (itemIndex.HasValue)
			{
				// The earlier selection is restored only when the file dialog is cancelled.
				this.SelectItem(itemIndex.Value);
			}
		}

		private void SelectAndAddDossierItems()
		{
			// Check if Folder selection is enabled
			if (!this.allowAddItems)
			{
				return;
			}

			// Remember item index
			Int32? itemIndex;
			if (0 >= this.fileListView.SelectedIndices.Count)
			{
				itemIndex = null;
			}
			else
			{
				itemIndex = this.fileListView.SelectedIndices[0];
			}

			// Preselect last selected item
			if (!String.IsNullOrEmpty(this.AddFolderBrowserDialogLastSelectedPath))
			{
				this.addFolderBrowserDialog.SelectedPath = this.AddFolderBrowserDialogLastSelectedPath;
			}

			if (DialogResult.OK == this.addFolderBrowserDialog.ShowDialog(this))
			{
				// Remembered even when nothing is added, so the next dialog starts in this folder.
				this.AddFolderBrowserDialogLastSelectedPath = this.addFolderBrowserDialog.SelectedPath;

				if (!String.IsNullOrEmpty(this.addFolderBrowserDialog.SelectedPath))
				{
					// Copy selected folder contents to dossier directory
					DirectoryInfo directory = new DirectoryInfo(this.addFolderBrowserDialog.SelectedPath);
					if (IOHelper.ArePathsEqual(directory.FullName, this.dossierPath))
					{
						MessageBox.Show("De geselecteerde map is dezelfde als het woning dossier en zal niet opnieuw worden toegevoegd.",
										String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return;
					}

					Boolean addSubFolderContent = false;
					// The subfolder question is asked only when the folder has subfolders;
					// otherwise only its own files are copied.
					if (0 != directory.GetDirectories().Length)
					{
						addSubFolderContent =
							(DialogResult.Yes == MessageBox.Show("De geselecteerde map bevat submappen. Wilt u de inhoud hiervan ook toevoegen aan het woning dossier?",
								String.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question));
					}

					try
					{
						if (this.AddFolderContent(directory, addSubFolderContent))
						{
							// Refresh file listing
							this.ShowDossierContent();
						}
					}
					catch (Exception exception)
					{
						this.ShowErrorMessage(exception.Message, String.Empty);
					}
				}
			}
			else if (itemIndex.HasValue)
			{
				this.SelectItem(itemIndex.Value);
			}
		}

		/// <summary>
		/// Copies the files of directory and, when asked, of all its subfolders depth first, into
		/// the dossier root by file name alone, so equal names from different subfolders go through
		/// the duplicate handling. Returns true if at least one file was copied at any depth.
		/// </summary>
		private Boolean AddFolderContent(DirectoryInfo directory, Boolean addSubFolderContent)
		{
			Boolean result = false;
			FileInfo[] files = directory.GetFiles();
			foreach (FileInfo file in files)
			{
				// Copy selected file to dossier directory
				if (this.AddDossierItem(file))
				{
					result = true;
				}
			}

			if (addSubFolderContent)
			{
				DirectoryInfo[] subDirectories = directory.GetDirectories();
				foreach (DirectoryInfo subDirectory in subDirectories)
				{
					if (this.AddFolderContent(subDirectory, addSubFolderContent))
					{
						result = true;
					}
				}
			}
			return result;
		}

		private Boolean AddDossierItem(FileInfo fileInfo)
		{
			Boolean result = false;
			// The default destination keeps the file name in the dossier root;
			// GetFileDestinationPath may replace it with a generated name.
			String destinationPath = Path.Combine(this.dossierPath, fileInfo.Name);
			try
			{
				if (this.GetFileDestinationPath(fileInfo, ref destinationPath))
				{
					// Overwriting is allowed so that the Overwrite choice of the duplicate dialog
					// takes effect.
					fileInfo.CopyTo(destinationPath, true);
					result = true;
				}
			}
			catch (Exception exception)
			{
				// Errors are reported per file and return false, so adding a folder goes on with
				// the next file.
				this.ShowErrorMessage(String.Format("Het bestand {0} kon niet worden toegevoegd:\n{1}", fileInfo.Name, exception.Message), String.Empty);
			}
			return result;
		}

		/// <summary>
		/// Leaves destinationPath as it is and returns true when nothing exists there. Otherwise a
		/// new name must be generated first, or a WoningDossierException is thrown, which
		/// AddDossierItem shows to the user. OK with Rename switches to the generated path; OK with
		/// any other option keeps the existing path, so the copy overwrites it. Any other dialog
		/// result returns false and skips the file.
		/// </summary>
		private Boolean GetFileDestinationPath(FileInfo fileInfo, ref String destinationPath)
		{
			if (File.Exists(destinationPath))
			{
				String newFilename;
				if (IOHelper.TryGenerateNewFilename(fileInfo, this.dossierPath, out newFilename))
				{
					using (DuplicateFileForm dlg = new DuplicateFileForm(this.VastgoedDataObject, fileInfo.Name, newFilename))
					{
						DialogResult dialogResult = dlg.ShowDialog(this);
						if (DialogResult.OK == dialogResult)
						{
							switch (dlg.SelectedOption)
							{
								case DuplicateFileOptions.Overwrite:
									break;
								case DuplicateFileOptions.Rename:
									destinationPath = newFilename;
									break;
							}
						}
						else
						{
							return false;
						}
					}
				}
				else
				{
					throw new WoningDossierException(
						String.Format("Er is al een bestand met de naam \"{0}\" in het woning dossier aanwezig en er kon geen vervangende naam worden gegenereerd", fileInfo.Name));
				}
			}
			return true;
		}
		#endregion
		#region RemoveFile
		/// <summary>
		/// Deleting needs the delete right, a single selection, a Yes to the confirmation and the
		/// file still existing on disk; the list is rebuilt only after a successful delete.
		/// </summary>
		private void RemoveDossierItem()
		{
			// Check if removal is allowed
			if (!this.allowDeleteItems)
			{
				return;
			}

			if (!String.IsNullOrEmpty(this.PathOfSelectedFile))
			{
				DialogResult dialogResult = MessageBox.Show(
					String.Format("Weet u zeker dat u \"{0}\" wilt verwijderen?", Path.GetFileName(this.PathOfSelectedFile)), String.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (DialogResult.Yes == dialogResult)
				{
					FileInfo fileInfo = new FileInfo(this.PathOfSelectedFile);
					if (fileInfo.Exists)
					{
						try
						{
							fileInfo.Delete();

							// Refresh file listing
							this.ShowDossierContent();
						}
						catch (Exception exception)
						{
							// A failed delete leaves the list unchanged and reports the file name
							// with the error.
							this.ShowErrorMessage(String.Format("Fout opgetreden bij het verwijderen van het bestand {0}:\n{1}", fileInfo.Name, exception.Message), String.Empty);
						}
					}
				}
			}
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);

			// We need to do this here, because otherwise a file is locked and cannot be deleted
			this.ClearPreview();
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WoningDossierForm));
			this.fileListView = new System.Windows.Forms.ListView();
			this.fileIconImageList = new System.Windows.Forms.ImageList(this.components);
			this.addFileButton = new System.Windows.Forms.Button();
			this.openButton = new System.Windows.Forms.Button();
			this.removeButton = new System.Windows.Forms.Button();
			this.closeButton = new System.Windows.Forms.Button();
			this.previewPictureBox = new System.Windows.Forms.PictureBox();
			this.addFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.addFolderButton = new System.Windows.Forms.Button();
			this.addFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			((System.ComponentModel.ISupportInitialize)(this.previewPictureBox)).BeginInit();
			this.SuspendLayout();
			//
			// fileListView
			//
			this.fileListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.fileListView.HideSelection = false;
			this.fileListView.LargeImageList = this.fileIconImageList;
			this.fileListView.Location = new System.Drawing.Point(13, 13);
			this.fileListView.MultiSelect = false;
			this.fileListView.Name = "fileListView";
			this.fileListView.Size = new System.Drawing.Size(427, 337);
			this.fileListView.TabIndex = 0;
			this.fileListView.UseCompatibleStateImageBehavior = false;
			this.fileListView.SelectedIndexChanged += new System.EventHandler(this.OnFileListViewSelectedIndexChanged);
			this.fileListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnFileListViewKeyDown);
			this.fileListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnFileListViewMouseDoubleClick);
			//
			// fileIconImageList
			//
			this.fileIconImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.fileIconImageList.ImageSize = new System.Drawing.Size(32, 32);
			this.fileIconImageList.TransparentColor = System.Drawing.Color.Transparent;
			//
			// addFileButton
			//
			this.addFileButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.addFileButton.Location = new System.Drawing.Point(13, 368);
			this.addFileButton.Name = "addFileButton";
			this.addFileButton.Size = new System.Drawing.Size(120, 32);
			this.addFileButton.TabIndex = 1;
			this.addFileButton.Text = "Bestand toevoegen";
			this.addFileButton.UseVisualStyleBackColor = true;
			this.addFileButton.Click += new System.EventHandler(this.OnAddFileButtonClick);
			//
			// openButton
			//
			this.openButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.openButton.Location = new System.Drawing.Point(291, 368);
			this.openButton.Name = "openButton";
			this.openButton.Size = new System.Drawing.Size(120, 32);
			this.openButton.TabIndex = 2;
			this.openButton.Text = "Openen";
			this.openButton.UseVisualStyleBackColor = true;
			this.openButton.Click += new System.EventHandler(this.OnOpenButtonClick);
			//
			// removeButton
			//
			this.removeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.removeButton.Location = new System.Drawing.Point(430, 368);
			this.removeButton.Name = "removeButton";
			this.removeButton.Size = new System.Drawing.Size(120, 32);
			this.removeButton.TabIndex = 3;
			this.removeButton.Text = "Verwijderen";
			this.removeButton.UseVisualStyleBackColor = true;
			this.removeButton.Click += new System.EventHandler(this.OnRemoveButtonClick);
			//
			// closeButton
			//
			this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.closeButton.Location = new System.Drawing.Point(569, 368);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(120, 32);
			this.closeButton.TabIndex = 4;
			this.closeButton.Text = "Sluiten";
			this.closeButton.UseVisualStyleBackColor = true;
			this.closeButton.Click += new System.EventHandler(this.OnCloseButtonClick);
			//
			// previewPictureBox
			//
			this.previewPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.previewPictureBox.Location = new System.Drawing.Point(520, 120);
			this.previewPictureBox.Name = "previewPictureBox";
			this.previewPictureBox.Size = new System.Drawing.Size(110, 110);
			this.previewPictureBox.TabIndex = 5;
			this.previewPictureBox.TabStop = false;
			//
			// addFileDialog
			//
			this.addFileDialog.Title = "Selecteer een bestand om toe te voegen";
			//
			// addFolderButton
			//
			this.addFolderButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.addFolderButton.Location = new System.Drawing.Point(152, 368);
			this.addFolderButton.Name = "addFolderButton";
			this.addFolderButton.Size = new System.Drawing.Size(120, 32);
			this.addFolderButton.TabIndex = 6;
			this.addFolderButton.Text = "Map toevoegen";
			this.addFolderButton.UseVisualStyleBackColor = true;
			this.addFolderButton.Click += new System.EventHandler(this.OnAddFolderButtonClick);
			//
			// WoningDossierForm
			//
			this.addFolderBrowserDialog.RootFolder = System.Environment.SpecialFolder.MyComputer;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(706, 412);
			this.Controls.Add(this.addFolderButton);
			this.Controls.Add(this.previewPictureBox);
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.removeButton);
			this.Controls.Add(this.openButton);
			this.Controls.Add(this.addFileButton);
			this.Controls.Add(this.fileListView);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(722, 450);
			this.Name = "WoningDossierForm";
			this.Text = "Object dossier";
			this.Load += new System.EventHandler(this.OnFormLoad);
			((System.ComponentModel.ISupportInitialize)(this.previewPictureBox)).EndInit();
			this.ResumeLayout(false);
		}

		private IContainer components;
		private System.Windows.Forms.ListView fileListView;
		private System.Windows.Forms.Button addFileButton;
		private System.Windows.Forms.Button openButton;
		private System.Windows.Forms.Button removeButton;
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.PictureBox previewPictureBox;
		/// <summary>
		/// Holds one 32 by 32, 32-bit icon per listed file, in the same order as the list items.
		/// </summary>
		private System.Windows.Forms.ImageList fileIconImageList;
		private System.Windows.Forms.OpenFileDialog addFileDialog;
		private System.Windows.Forms.Button addFolderButton;
		private System.Windows.Forms.FolderBrowserDialog addFolderBrowserDialog;
		#endregion
	}
}
