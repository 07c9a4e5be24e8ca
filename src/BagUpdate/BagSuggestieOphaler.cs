/*
 * Fetches address suggestions for addresses without a BAG ID, querying one address per postcode
 * and house number combination without extension matching. VerwerkResult counts how many original
 * addresses each returned result covers and returns false once that total passes 10,000.
 */
using CYTETEC.BagUpdate.EnergieModel;
using CYTETEC.BagUpdate.GwbModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace CYTETEC.BagUpdate
{
    public class BagSuggestieOphaler : BagUpdaterBase
    {
        public ReadOnlyCollection<GwbQueryResult> Suggesties { get; private set; }
        private readonly List<Adres> _adressen;
        private readonly Dictionary<string, int> _dctKeyAantal;
        private int _aantalAdressen;

        public BagSuggestieOphaler(BagUpdateData bagUpdateData, ReadOnlyCollection<Adres> adressenZonderBagId) : base(bagUpdateData)
        {
            VoortgangsController.ToevoegenActieMetPercentage(Actie.Totaal, 1, "Suggesties ophalen");

            // Addresses that share postcode and number, e.g. three at "1234AB;5", become one query
            // address with a count of 3.
            var groepen = adressenZonderBagId.GroupBy(a => a.Postcode + ";" + a.Nummer).ToList();
            _dctKeyAantal = groepen.ToDictionary(x => x.Key, x => x.Count());
            _adressen = groepen.Select(g => g.First()).ToList();
        }

        protected override void Uitvoeren()
        {
            _aantalAdressen = 0;
            VoortgangsController.StartActie(Actie.Totaal);
            List<GwbQueryResult> gwbQueryResults = GetBagIdsFromService(_adressen.ToList(), ExtensieKoppelwijze.Geen);
            Suggesties = new ReadOnlyCollection<GwbQueryResult>(gwbQueryResults);
        }

        protected override bool VerwerkResult(List<GwbQueryResult> result)
        {
            // Result keys are built in the same postcode;number form as the group keys, so only
            // results for queried combinations add to the total.
            foreach (var keyDieVoorkomtInresult in result
                .Select(item => item.Address.ZipCode + ";" + item.Address.HouseNumber)
                .Where(key => _dctKeyAantal.ContainsKey(key))
                .Distinct().ToList()
                )
            {
                _aantalAdressen += _dctKeyAantal[keyDieVoorkomtInresult];
                // Removing the key means a combination is counted once, however many batches
                // return it.
                _ = _dctKeyAantal.Remove(keyDieVoorkomtInresult);
            }

            // Returns false once more than 10,000 addresses are covered.
            return _aantalAdressen <= 10000;
        }

        protected override string GetStatus(ExtensieKoppelwijze extensieKoppelwijze, int index, int aantal)
        {
            return $"Ophalen suggesties ({index}/{aantal})";
        }
    }
}
