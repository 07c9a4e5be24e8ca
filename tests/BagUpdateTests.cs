/*
 * Runs the BAG linking end to end against the local geo service of stubs/GeoService, on a fresh
 * copy of Data/bagupdate.xml for each test. One test drives the background linker directly and
 * pumps Windows messages until it completes. Others open the progress form as the program does and
 * answer the suggestion dialog through its named controls. The rest call non-public members by
 * reflection through TestUi.Call to check the address matching rule, a partial 400 answer and a
 * refused token, and results are read back as BagNrObject and BagNrPand from the file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using CYTETEC.BagUpdate;
using CYTETEC.BagUpdate.EnergieModel;
using CYTETEC.BagUpdate.GwbModel;
using Xunit;

namespace CYTETEC.Tests
{
    /// <summary>
    /// Needs the geo service stand-in of stubs/GeoService on the port that App.config names.
    /// </summary>
    public class BagUpdateTests : IDisposable
    {
        /// <summary>
        /// A random name per instance; xUnit makes a new instance for each test, so every test gets
        /// its own copy, which Dispose deletes.
        /// </summary>
        private readonly string _xml = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");

        public BagUpdateTests()
        {
            File.Copy(Path.Combine("Data", "bagupdate.xml"), _xml);
        }

        public void Dispose()
        {
            File.Delete(_xml);
        }

        private BagUpdateData Data()
        {
            // The same argument shape as the command line: selector first, then the file.
            return BagUpdateData.FromArguments(new[] { "2", _xml });
        }

        /// <summary>BagNrObject and BagNrPand of each Object that has them, by VHE.</summary>
        private Dictionary<string, string> BagIds()
        {
            // An Object without BagNrObject is left out, and the value is "object/pand". A VHE
            // that occurs twice would make ToDictionary throw.
            return XDocument.Load(_xml).Root.Elements("Object")
                .Where(o => o.Element("BagNrObject") != null)
                .ToDictionary(o => o.Element("VHE").Value, o => o.Element("BagNrObject").Value + "/" + o.Element("BagNrPand").Value);
        }

        /// <summary>
        /// What the first pass links: three of the five Objects, while VHE-004 and VHE-005 stay
        /// without ids.
        /// </summary>
        private static readonly Dictionary<string, string> Gekoppeld = new Dictionary<string, string>
        {
            ["VHE-001"] = "0363010000000001/0363100000000001",
            ["VHE-002"] = "0363010000000003/0363100000000003",
            ["VHE-003"] = "0363010000000004/0363100000000004",
        };

        [Fact]
        public void Links_the_objects_that_a_pass_finds_and_reports_progress_up_to_100()
        {
            // As under the form: progress arrives in order through the message loop.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            var koppelaar = new BagIdKoppelaar(Data());
            var voortgang = new List<int>();
            var klaar = false;
            koppelaar.ProgressChanged += (sender, e) => voortgang.Add(e.ProgressPercentage);
            koppelaar.RunWorkerCompleted += (sender, e) => klaar = true;

            koppelaar.RunWorkerAsync();
            // ProgressChanged and RunWorkerCompleted are posted to the Windows Forms context, so
            // they only run while messages are pumped here.
            TestUi.PumpUntil(() => klaar);

            Assert.False(koppelaar.IsAfgebroken);
            Assert.Equal(Gekoppeld, BagIds());
            Assert.Equal(5, koppelaar.AantalWoningen);
            Assert.Equal(new[] { "VHE-004", "VHE-005" }, koppelaar.AdressenZonderBagId.Select(a => a.Vhe));
            // Sorting leaves the list unchanged only if no report went down.
            Assert.Equal(voortgang.OrderBy(p => p), voortgang);
            Assert.Equal(100, voortgang.Last());
        }

        /// <summary>
        /// Runs the progress form as the program does, and then its suggestion lookup, with the
        /// suggestion dialog answered by <paramref name="kies"/>. Returns the file as it was after
        /// the linking and the VHEs that the dialog offered.
        /// </summary>
        private (string naKoppelen, List<string> aangeboden) KoppelenEnSuggesties(Action<Form> kies)
        {
            var aangeboden = new List<string>();
            using (var form = new BagUpdateVoortgangForm(Data()))
            using (new DialogAnswerer(dialog =>
            {
                // Records the first column, the VHE, of every row before kies acts on the dialog.
                aangeboden.AddRange(TestUi.Control<ListView>(dialog, "lvAdressen").Items.Cast<ListViewItem>().Select(i => i.Text));
                kies(dialog);
            }))
            {
                form.Show();
                // The status text "Voltooid" marks the end of the linking pass.
                TestUi.PumpUntil(() => TestUi.Control<Label>(form, "lblStatus").Text == "Voltooid");
                Assert.Equal("3 adressen zijn gekoppeld", TestUi.Control<Label>(form, "lblAdressenGekoppeld").Text);
                Assert.Equal("2 adressen zijn niet gevonden", TestUi.Control<Label>(form, "lblAdressenNietGevonden").Text);
                // Snapshot taken before the suggestion step, for the cancel test to compare with.
                var naKoppelen = File.ReadAllText(_xml);

                TestUi.Control<Button>(form, "btnSuggestiesOphalen").PerformClick();
                TestUi.PumpUntil(() => form.IsDisposed || !form.Visible);
                return (naKoppelen, aangeboden);
            }
        }

        private static void KiesSuggestie(Form dialog, string suggestie)
        {
            // Selecting the only offered row fills the combo. IndexOf gives -1 for a text that is
            // not in it, which selects nothing and records no choice.
            TestUi.Control<ListView>(dialog, "lvAdressen").Items[0].Selected = true;
            var keuze = TestUi.Control<ComboBox>(dialog, "cmbSuggesties");
            keuze.SelectedIndex = keuze.Items.IndexOf(suggestie);
        }

        [Fact]
        public void Writes_the_chosen_suggestion_of_an_unlinked_address_and_offers_only_addresses_with_suggestions()
        {
            var (_, aangeboden) = KoppelenEnSuggesties(dialog =>
            {
                KiesSuggestie(dialog, "16 D");
                TestUi.Control<Button>(dialog, "btnOk").PerformClick();
            });

            // VHE-005 has no suggestion for its postcode and number, so only VHE-004 is offered.
            Assert.Equal("VHE-004", aangeboden.Distinct().Single());
            Assert.Equal(new Dictionary<string, string>(Gekoppeld) { ["VHE-004"] = "0363010000000005/0363100000000006" }, BagIds());
        }

        [Fact]
        public void Cancelling_the_suggestions_leaves_the_file_as_it_was()
        {
            var (naKoppelen, _) = KoppelenEnSuggesties(dialog =>
            {
                KiesSuggestie(dialog, "16 1");
                TestUi.Control<Button>(dialog, "btnCancel").PerformClick();
            });

            // A choice was made, but Cancel skips the write, so the file text equals the snapshot.
            Assert.Equal(naKoppelen, File.ReadAllText(_xml));
        }

        [Fact]
        public void An_address_without_an_Object_in_the_file_does_not_keep_the_others_from_being_written()
        {
            // The first Adres matches no Object by its random Id; the second carries the Id of the
            // VHE-005 Object, whose ids must still be written.
            new BagIdKoppelaar(Data()).UpdateBagIdsInXml(new[]
            {
                new Adres { Id = Guid.NewGuid(), BagVerblijfsobjectId = "1", BagPandId = "2" },
                new Adres { Id = Guid.Parse("11111111-0000-0000-0000-000000000005"), BagVerblijfsobjectId = "3", BagPandId = "4" },
            });

            Assert.Equal(new Dictionary<string, string> { ["VHE-005"] = "3/4" }, BagIds());
        }

        /// <summary>
        /// The rows are: letter and addition equal apart from case; a different addition; no
        /// letter, with an addition equal to the extension; a letter that the address lacks; all
        /// empty.
        /// </summary>
        [Theory]
        [InlineData("A", "2", "a", "2", true)]
        [InlineData("A", "3", "A", "2", false)]
        [InlineData("", "bis", "BIS", "", true)]
        [InlineData("B", "bis", "bis", "", false)]
        [InlineData("", "", "", "", true)]
        public void A_result_matches_on_letter_and_addition_or_on_an_addition_equal_to_the_extension(
            string letter, string toevoeging, string extensie, string volgnummer, bool match)
        {
            var result = new GwbQueryResult { Address = new GwbAddress { ZipCode = "1234AB", HouseNumber = 10, HouseLetter = letter, HouseNumberAddition = toevoeging } };
            var adres = new Adres { Postcode = "1234AB", Nummer = 10, Extensie = extensie, Volgnummer = volgnummer };

            Assert.Equal(match, (bool)TestUi.Call(typeof(BagUpdaterBase), "Equals", result, adres));
            // Whatever the letter and addition, a different house number never matches.
            adres.Nummer = 11;
            Assert.False((bool)TestUi.Call(typeof(BagUpdaterBase), "Equals", result, adres));
        }

        [Fact]
        public void A_400_with_a_body_still_gives_the_results_for_the_valid_addresses()
        {
            // The geo service rejects "12AB" as a postcode and answers 400 with a body holding the
            // result for "5678CD", which must still come through as the one suggestion.
            var ophaler = new BagSuggestieOphaler(Data(), new ReadOnlyCollection<Adres>(new List<Adres>
            {
                new Adres { Postcode = "12AB", Nummer = 1 },
                new Adres { Postcode = "5678CD", Nummer = 1 },
            }));

            TestUi.Call(ophaler, "Uitvoeren");

            Assert.Equal("0363010000000008", ophaler.Suggesties.Single().BagResidenceId);
        }

        [Fact]
        public void A_refused_token_throws_TokenException()
        {
            var data = Data();
            // Set by reflection; the token endpoint then answers 400 invalid_grant, and the
            // exception must carry its description.
            typeof(BagUpdateData).GetField(nameof(BagUpdateData.VastgoeddataPassword)).SetValue(data, "fout");

            var ex = Assert.Throws<TokenException>(() => TestUi.Call(typeof(BagUpdaterBase), "GetAccessToken", data));
            Assert.Contains("Ongeldige gebruikersnaam", ex.Message);
        }
    }
}
