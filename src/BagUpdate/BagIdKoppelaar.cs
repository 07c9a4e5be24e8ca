/*
 * Reads address objects from the XML file named in BagUpdateData and looks up BAG IDs for them
 * through the base class's service calls in three successive matching passes. It then writes the
 * IDs back to the XML. Progress is reported per action registered in the constructor, and the
 * actions are started in that same order. After a run, AantalWoningen holds the number of objects
 * read and AdressenZonderBagId holds the addresses that still lack BAG IDs.
 */
using CYTETEC.BagUpdate.EnergieModel;
using CYTETEC.BagUpdate.GwbModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace CYTETEC.BagUpdate
{
    public class BagIdKoppelaar : BagUpdaterBase
    {
        public int AantalWoningen { get; private set; }
        public ReadOnlyCollection<Adres> AdressenZonderBagId { get; private set; } = new ReadOnlyCollection<Adres>(new List<Adres>());

        public BagIdKoppelaar(BagUpdateData bagUpdateData) : base(bagUpdateData)
        {
            // The weights 0.1, 0.3, 0.3, 0.2 and 0.1 add up to 1, so each action's share of
            // overall progress follows from its weight.
            VoortgangsController.ToevoegenActieMetPercentage(Actie.AdressenOphalenUitXml, 0.1f, "Objecten ophalen uit de XML");
            VoortgangsController.ToevoegenActieMetPercentage(Actie.UpdateBagIdsComplete, 0.3f, "Ophalen adressen o.b.v. toevoeging en volgnummer");
            VoortgangsController.ToevoegenActieMetPercentage(Actie.UpdateBagIdsHouseLetter, 0.3f, "Ophalen adressen o.b.v. huisletter");
            VoortgangsController.ToevoegenActieMetPercentage(Actie.UpdateBagIdsHouseNumberAddition, 0.2f, "Ophalen adressen o.b.v. toevoeging");
            VoortgangsController.ToevoegenActieMetPercentage(Actie.UpdateBagIdsInXml, 0.1f, "Bag ID's bijwerken in de XML");
        }

        protected override void Uitvoeren()
        {
            VoortgangsController.StartActie(Actie.AdressenOphalenUitXml);
            var addresses = GetAdressenVanXml();
            AantalWoningen = addresses.Count;
            UpdateBagIdsVanAdressen(addresses);

            // Marks the last action, updating the XML, as complete; a failure there is only shown
            // in a message box, so this line still runs.
            VoortgangsController.DoorgevenVoortgang(1);

            AdressenZonderBagId =
                new ReadOnlyCollection<Adres>(addresses.Where(a => !HeeftBagIds(a)).ToList());
        }

        private List<Adres> GetAdressenVanXml()
        {
            XmlDocument doc = new XmlDocument();
            // The reader detects the encoding from a byte order mark, and the document is fully
            // loaded before the reader is disposed.
            using (var reader = new System.IO.StreamReader(BagUpdateData.XmlPath, true))
            {
                doc.Load(reader);
            }

            List<Adres> adressen = new List<Adres>();
            // Every Object element under the root must contain all the child elements read below;
            // a missing one throws NullReferenceException, and an Id that isn't a GUID or a Nummer
            // that isn't an integer throws FormatException.
            XmlNodeList nl = doc.SelectSingleNode("GardavikBagUpdate").SelectNodes("Object");
            var aantal = nl.Count;
            var teller = 0;
            foreach (XmlNode node in nl)
            {
                adressen.Add(new Adres
                {
                    Id = System.Guid.Parse(node.SelectSingleNode("Id").InnerText),
                    Vhe = node.SelectSingleNode("VHE").InnerText,
                    Postcode = node.SelectSingleNode("Postcode").InnerText,
                    Straat = node.SelectSingleNode("Straat").InnerText,
                    Plaats = node.SelectSingleNode("Plaats").InnerText,
                    Nummer = int.Parse(node.SelectSingleNode("Nummer").InnerText),
                    Extensie = node.SelectSingleNode("Extensie").InnerText,
                    Volgnummer = node.SelectSingleNode("Volgnummer").InnerText
                });
                // Progress within this action is the fraction of nodes read, e.g. with 4 nodes
                // 0.25, 0.5, 0.75, 1; with no nodes the loop is skipped and the next line still
                // reports 1.
                VoortgangsController.DoorgevenVoortgang(++teller / (float)aantal);
            }
            VoortgangsController.DoorgevenVoortgang(1);
            return adressen;
        }

        private void UpdateBagIdsVanAdressen(List<Adres> adressen)
        {
            VoortgangsController.StartActie(Actie.UpdateBagIdsComplete);
            // The first pass queries every address, matching on both extension and sequence
            // number.
            List<GwbQueryResult> gwbQueryResults = GetBagIdsFromService(adressen, ExtensieKoppelwijze.Complete);
            BagUpdaterBase.KoppelBagIdsAanAdressen(adressen, gwbQueryResults);

            VoortgangsController.StartActie(Actie.UpdateBagIdsHouseLetter);
            gwbQueryResults = GetBagIdsFromService(adressen, ExtensieKoppelwijze.HouseLetter);
            BagUpdaterBase.KoppelBagIdsAanAdressen(adressen, gwbQueryResults);

            VoortgangsController.StartActie(Actie.UpdateBagIdsHouseNumberAddition);
            // The third pass queries only the addresses the first two passes left without BAG IDs,
            // and it is skipped when none remain.
            var nog = adressen.Where(a => !HeeftBagIds(a)).ToList();
            if (nog.Count > 0)
            {
                gwbQueryResults = GetBagIdsFromService(nog, ExtensieKoppelwijze.HouseNumberAddition);
                BagUpdaterBase.KoppelBagIdsAanAdressen(nog, gwbQueryResults);
            }

            VoortgangsController.StartActie(Actie.UpdateBagIdsInXml);
            // Errors while writing the XML are shown to the user and not rethrown, so the run
            // continues and AdressenZonderBagId is still filled.
            try
            {
                UpdateBagIdsInXml(adressen);
            }
            catch (System.Exception ex)
            {
                _ = MessageBox.Show(ex.Message);
            }
        }

        protected override string GetStatus(ExtensieKoppelwijze extensieKoppelwijze, int index, int aantal)
        {
            // Only HouseLetter yields "huisletter"; every other mode, including Complete, is
            // reported as "toevoeging", e.g. index 3 of 10 gives "... toevoeging (3/10)".
            var tekst = extensieKoppelwijze == ExtensieKoppelwijze.HouseLetter ? "huisletter" : "toevoeging";
            return $"Ophalen adressen o.b.v. {tekst} ({index}/{aantal})";
        }
    }
}
