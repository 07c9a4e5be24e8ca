/*
 * Integration tests that open LogboekForm against a live database over ODBC and read its grid.
 * xUnit runs the constructor before every test, so each test starts from freshly loaded seed rows.
 * A helper shows the form and pumps messages so the grid is filled, then finds the grid by name.
 * The failure test lets a DialogAnswerer close the error box the form raises.
 */
using System;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CYTETEC.Tests
{
    /// <summary>
    /// Needs the MariaDB database of the README with the schema loaded; the seed data is loaded here.
    /// </summary>
    public class LogboekFormTests
    {
        /// <summary>
        /// Internal, so that other test classes in this assembly can reach the same database.
        /// </summary>
        internal const string ConnectionString = "Driver={MariaDB Unicode};Server=localhost;Database=cytetec;User=cytetec;Password=cytetec;";
        /// <summary>
        /// The assertions expect exactly three log rows for this object id.
        /// </summary>
        private const string ObjectId = "bbbbbbbb-0000-0000-0000-000000000001";

        /// <summary>
        /// Both tests compare the full header sequence, so adding, removing or reordering a column
        /// in the form breaks them.
        /// </summary>
        private static readonly string[] Captions =
        {
            "Datum", "Gebruiker", "Actie", "Opmerking", "Deelvoorraad", "Eenheid", "Object", "Straat", "Huisnr",
            "Toev.", "Volgnr.", "Postcode", "Plaats", "Complex", "Wijk", "Vestiging"
        };

        public LogboekFormTests()
        {
            using (var connection = new OdbcConnection(ConnectionString))
            {
                connection.Open();
                // The script is split on every ';', so a statement may not hold a semicolon of its
                // own; blank pieces, such as the one after the last ';', are skipped.
                foreach (var statement in File.ReadAllText(Path.Combine("Data", "logboek.sql")).Split(';').Where(s => s.Trim().Length > 0))
                {
                    new OdbcCommand(statement, connection).ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Show followed by DoEvents lets the form's load handling run before the grid is read.
        /// </summary>
        private static DataGridView OpenGrid(LogboekForm form)
        {
            form.Show();
            Application.DoEvents();
            return TestUi.Control<DataGridView>(form, "dataGridView1");
        }

        [Fact]
        public void Shows_the_log_of_the_object_newest_first_under_the_captions()
        {
            using (var form = new LogboekForm(ConnectionString, ObjectId))
            {
                var grid = OpenGrid(form);

                Assert.Equal(Captions, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                // Cell 2 is the Actie column and cell 0 the Datum column, so the rows must come
                // newest first.
                Assert.Equal(new[] { "Label berekend", "Opname gewijzigd", "Object aangemaakt" },
                    grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[2].Value));
                // Datum cells hold DateTime values, not formatted text.
                Assert.Equal(new object[] { new DateTime(2026, 3, 12, 14, 30, 0), new DateTime(2026, 2, 20, 11, 15, 0), new DateTime(2026, 1, 5, 9, 0, 0) },
                    grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
                // Cell 5 is Eenheid, and every row carries the same unit.
                Assert.All(grid.Rows.Cast<DataGridViewRow>(), r => Assert.Equal("VHE-001", r.Cells[5].Value));
            }
        }

        [Fact]
        public void A_failing_connection_says_so_and_an_id_that_is_no_guid_shows_an_empty_list()
        {
            // The answerer exists before the form is built, because the connection error dialog
            // already opens inside the constructor, which is why the captions are checked before
            // Show.
            using (var answerer = new DialogAnswerer(dialog => dialog.DialogResult = DialogResult.OK))
            using (var form = new LogboekForm("Driver={MariaDB Unicode};Server=localhost;Database=bestaatniet;User=niemand;Password=fout;", ObjectId))
            {
                Assert.Equal(new[] { "OpenConnection" }, answerer.Captions);
                Assert.Empty(OpenGrid(form).Rows);
            }

            // No answerer is active here, so any modal dialog would block the test; a non-guid id
            // must give the headers but no rows.
            using (var form = new LogboekForm(ConnectionString, "geen-guid"))
            {
                var grid = OpenGrid(form);
                Assert.Equal(Captions, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                Assert.Empty(grid.Rows);
            }
        }
    }
}
