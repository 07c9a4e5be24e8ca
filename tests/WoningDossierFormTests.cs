/*
 * Tests for WoningDossierForm on a throwaway directory tree. Every test gets a new root holding a
 * "dossier" folder with two files and an empty "bron" source folder, and Dispose deletes the whole
 * tree afterwards. Private form methods are reached through TestUi.Call by name and argument
 * types, so renaming them or changing their signatures breaks these tests. Where a dialog opens, a
 * DialogAnswerer closes it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CYTETEC.Tests
{
    public class WoningDossierFormTests : IDisposable
    {
        /// <summary>
        /// The field initializer runs before the constructor body, so _root exists when the
        /// subfolders are made.
        /// </summary>
        private readonly string _root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        private readonly string _dossier;
        private readonly string _bron;

        public WoningDossierFormTests()
        {
            _dossier = Directory.CreateDirectory(Path.Combine(_root, "dossier")).FullName;
            _bron = Directory.CreateDirectory(Path.Combine(_root, "bron")).FullName;
            // The content "oud" lets the rename test prove that the existing file was left
            // untouched.
            File.WriteAllText(Path.Combine(_dossier, "rapport.txt"), "oud");
            File.WriteAllText(Path.Combine(_dossier, "tekening.pdf"), "pdf");
        }

        public void Dispose()
        {
            // A recursive delete also removes everything the form copied in.
            Directory.Delete(_root, true);
        }

        /// <summary>
        /// Show and DoEvents let the form's load handling fill the list, whereas the rights test
        /// builds the form without showing it.
        /// </summary>
        private WoningDossierForm Open(string folder, string rights)
        {
            var form = new WoningDossierForm(folder, rights);
            form.Show();
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void Lists_the_files_with_an_icon_each_and_copies_an_added_file_in()
        {
            var bestand = Path.Combine(_bron, "foto.png");
            File.WriteAllText(bestand, "png");
            using (var form = Open(_dossier, "11"))
            {
                var list = TestUi.Control<ListView>(form, "fileListView");
                // The listing order is not fixed, so names are sorted before the comparison.
                Assert.Equal(new[] { "rapport.txt", "tekening.pdf" }, list.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(n => n));
                // One large image per listed file.
                Assert.Equal(2, list.LargeImageList.Images.Count);

                // The test refreshes the list itself with ShowDossierContent before counting items
                // and images.
                Assert.True((bool)TestUi.Call(form, "AddDossierItem", new FileInfo(bestand)));
                TestUi.Call(form, "ShowDossierContent");

                Assert.Equal("png", File.ReadAllText(Path.Combine(_dossier, "foto.png")));
                Assert.Equal(3, list.Items.Count);
                Assert.Equal(3, list.LargeImageList.Images.Count);
            }
        }

        /// <summary>
        /// "10" enables both add buttons but not remove, "01" the reverse, and an empty string
        /// disables all three rather than failing.
        /// </summary>
        [Theory]
        [InlineData("10", true, false)]
        [InlineData("01", false, true)]
        [InlineData("", false, false)]
        public void Rights_allow_adding_by_the_first_character_and_deleting_by_the_second(string rights, bool add, bool delete)
        {
            using (var form = new WoningDossierForm(_dossier, rights))
            {
                Assert.Equal(add, TestUi.Control<Button>(form, "addFileButton").Enabled);
                Assert.Equal(add, TestUi.Control<Button>(form, "addFolderButton").Enabled);
                Assert.Equal(delete, TestUi.Control<Button>(form, "removeButton").Enabled);
            }
        }

        [Fact]
        public void A_missing_folder_is_created()
        {
            // Two levels are missing, so the parent folder has to be created as well.
            var nieuw = Path.Combine(_root, "nieuw", "dossier");
            using (Open(nieuw, "11"))
            {
                Assert.True(Directory.Exists(nieuw));
            }
        }

        [Fact]
        public void A_duplicate_name_is_added_under_the_next_free_name_on_Rename()
        {
            // With "(1)" already taken, the next free name for the duplicate is "rapport (2).txt".
            File.WriteAllText(Path.Combine(_dossier, "rapport (1).txt"), "eerder");
            var bestand = Path.Combine(_bron, "rapport.txt");
            File.WriteAllText(bestand, "nieuw");
            using (var form = Open(_dossier, "11"))
            using (var answerer = new DialogAnswerer(dialog =>
            {
                // In the conflict dialog the answerer chooses rename and confirms with OK.
                TestUi.Control<RadioButton>(dialog, "renameRadioButton").Checked = true;
                dialog.DialogResult = DialogResult.OK;
            }))
            {
                Assert.True((bool)TestUi.Call(form, "AddDossierItem", new FileInfo(bestand)));

                // Exactly one modal window, the conflict prompt, was answered.
                Assert.Single(answerer.Captions);
                Assert.Equal("oud", File.ReadAllText(Path.Combine(_dossier, "rapport.txt")));
                Assert.Equal("nieuw", File.ReadAllText(Path.Combine(_dossier, "rapport (2).txt")));
            }
        }

        /// <summary>
        /// Without subfolders only a.txt is added; with them, b.txt from "sub" also lands at the
        /// top level of the dossier, because GetFiles reads only that level.
        /// </summary>
        [Theory]
        [InlineData(false, new[] { "a.txt", "rapport.txt", "tekening.pdf" })]
        [InlineData(true, new[] { "a.txt", "b.txt", "rapport.txt", "tekening.pdf" })]
        public void Folder_content_is_copied_into_the_dossier_with_subfolders_only_when_asked(bool subfolders, string[] expected)
        {
            File.WriteAllText(Path.Combine(_bron, "a.txt"), "a");
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(_bron, "sub")).FullName, "b.txt"), "b");
            using (var form = Open(_dossier, "11"))
            {
                Assert.True((bool)TestUi.Call(form, "AddFolderContent", new DirectoryInfo(_bron), subfolders));

                // An ordinal sort makes the order match the expected arrays.
                Assert.Equal(expected, Directory.GetFiles(_dossier).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            }
        }
    }
}
