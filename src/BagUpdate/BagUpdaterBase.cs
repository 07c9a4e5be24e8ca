/*
 * Serves as the background-worker base for BAG update jobs. A subclass implements Uitvoeren, which
 * runs on the worker thread. It can call GetBagIdsFromService to post addresses in batches to the
 * geo service with a bearer token, then KoppelBagIdsAanAdressen to copy the returned ids onto the
 * addresses, and UpdateBagIdsInXml to write them into the XML file. Progress goes from
 * VoortgangsController to ReportProgress, and that same handler turns a pending cancellation into
 * an OperationCanceledException. OnDoWork maps that exception to IsGeannuleerd, and it maps other
 * failures to IsAfgebroken after showing a message. The form reads both flags once the worker
 * completes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Windows.Forms;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using CYTETEC.BagUpdate.EnergieModel;
using CYTETEC.BagUpdate.GwbModel;
using Duende.IdentityModel.Client;

namespace CYTETEC.BagUpdate
{
    public abstract class BagUpdaterBase : BackgroundWorker
    {
        /// <summary>
        /// Example: 120 addresses are sent as three requests at offsets 0, 50 and 100, the last one
        /// holding 20.
        /// </summary>
        protected const int AdresOphaalBatchSize = 50;
        protected BagUpdateData BagUpdateData { get; }
        public bool IsGeannuleerd { get; private set; }
        public bool IsAfgebroken { get; private set; }
        protected VoortgangsController VoortgangsController { get; }

        /// <summary>
        /// Leaves BagUpdateData and VoortgangsController unset and progress and cancellation
        /// support off; only the other constructor wires these up.
        /// </summary>
        protected BagUpdaterBase()
        {
        }

        protected BagUpdaterBase(BagUpdateData bagUpdateData)
        {
            BagUpdateData = bagUpdateData;
            VoortgangsController = new VoortgangsController();
            // This subscription is what turns controller reports into ReportProgress calls and
            // cancellation checks.
            VoortgangsController.VoortgangGewijzigd += VoortgangsControllerVoortgangGewijzigd;

            WorkerReportsProgress = true;
            WorkerSupportsCancellation = true;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            base.OnDoWork(e);
            // A cancellation requested before start is recorded here; Uitvoeren still runs, and it
            // stops at its first progress report.
            IsGeannuleerd = CancellationPending;
            IsAfgebroken = false;
            try
            {
                Uitvoeren();
            }
            catch (System.IO.FileNotFoundException ex)
            {
                // Setting Cancel marks the run as cancelled in the completion arguments;
                // IsAfgebroken tells the form it was an error rather than a user cancel.
                e.Cancel = true;
                IsAfgebroken = true;
                MessageBox.Show(@"Er is een fout opgetreden! Het volgende bestand kan niet gevonden worden: " + ex.FileName, @"Bag updater", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (OperationCanceledException)
            {
                // Raised by the progress handler when cancellation is pending; the form closes on
                // IsGeannuleerd.
                e.Cancel = true;
                IsGeannuleerd = true;
            }
            catch (UriFormatException ex)
            {
                MessageBox.Show("Er is een fout geconstateerd in de URL van de geo2Dservice.\nControleer uw instellingen in Gardavik Assets Energie\n\n" + GetAllExceptionMessages(ex), "Fout in de Url van de geoservice", MessageBoxButtons.OK, MessageBoxIcon.Error);
                IsAfgebroken = true;
            }
            catch (Exception ex)
            {
                // The whole inner-exception chain is shown, so e.g. a TokenException displays its
                // own text followed by the token client's error.
                MessageBox.Show("De volgende fout heeft zich voorgedaan:\n\n" + GetAllExceptionMessages(ex), "Fout bij aanroep geo2D service", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
                IsAfgebroken = true;
            }
        }

        protected abstract void Uitvoeren();

        /// <summary>
        /// Complete mode keeps only addresses with both Extensie and Volgnummer, while HouseLetter
        /// mode keeps one-character extensions, and other modes send all of them. One token is
        /// fetched per call and reused for every batch. If filtering leaves nothing, no request is
        /// made, but a token is still fetched and 100% is reported.
        /// </summary>
        protected List<GwbQueryResult> GetBagIdsFromService(List<Adres> adressen, ExtensieKoppelwijze extensieKoppelwijze)
        {
            if (extensieKoppelwijze == ExtensieKoppelwijze.Complete)
            {
                adressen = adressen.Where(a => !string.IsNullOrEmpty(a.Extensie) && !string.IsNullOrEmpty(a.Volgnummer)).ToList();
            }
            else if (extensieKoppelwijze == ExtensieKoppelwijze.HouseLetter)
            {
                // Requires a non-null Extensie; exactly one character counts as a house letter.
                adressen = adressen.Where(IsExtensieHuisletter).ToList();
            }

            var results = new List<GwbQueryResult>();

            var client = new RestClient(BagUpdateData.GeoServiceUrl);
            var accessToken = GetAccessToken(BagUpdateData);
            client.AddDefaultHeader(@"Authorization", $@"Bearer {accessToken}");

            for (var offset = 0; offset < adressen.Count; offset += AdresOphaalBatchSize)
            {
                var status = GetStatus(extensieKoppelwijze, offset, adressen.Count);
                // Reports the fraction done before each batch, e.g. offset 50 of 120 gives 0.4167,
                // shown as 42%. Each report is also a cancellation point.
                VoortgangsController.DoorgevenVoortgang((float)offset / adressen.Count, status);

                var adressenBatch = adressen.Skip(offset).Take(AdresOphaalBatchSize);
                // An unusable response throws, which ends the whole run through OnDoWork's general
                // handler.
                var batchResults = DoRequest(BagUpdateData, client, adressenBatch, extensieKoppelwijze);
                results.AddRange(batchResults);
                // Subclasses can stop after any batch by returning false; results gathered so far
                // are still returned.
                var vervolg = VerwerkResult(batchResults);
                if (!vervolg)
                {
                    break;
                }
            }

            VoortgangsController.DoorgevenVoortgang(1, null);

            return results;
        }

        private static List<GwbQueryResult> DoRequest(
            BagUpdateData bagUpdateData, RestClient client, IEnumerable<Adres> adressen, ExtensieKoppelwijze extensieKoppelwijze)
        {
            var requestData = GetRequestData(adressen, extensieKoppelwijze);
            var request = GetRequest(requestData, extensieKoppelwijze);

            var response = client.Execute(request);
            if (IsResponseValid(response))
            {
                return GetListFromResponse(response);
            }

            // A status code of 0 means no HTTP status was received, so the transport error message
            // is used instead.
            var errorMessage = (int)response.StatusCode != 0
                ? $"{(int)response.StatusCode}: {response.StatusDescription}"
                : response.ErrorMessage;

            throw new RestClientResponseException(errorMessage);
        }

        /// <summary>
        /// Accepts a 200, or a 400 with a non-empty body. Either way, the content type must be
        /// exactly "application/json".
        /// </summary>
        private static bool IsResponseValid(RestResponse response)
        {
            if (response.StatusCode != HttpStatusCode.OK)
            {
                if (response.StatusCode != HttpStatusCode.BadRequest || response.Content.Length <= 0)
                {
                    return false;
                }
            }

            return response.ContentType == "application/json";
        }

        /// <summary>
        /// By default every batch is processed.
        /// </summary>
        protected virtual bool VerwerkResult(List<GwbQueryResult> result)
        {
            return true;
        }

        /// <summary>
        /// Subclasses can build a status text from the batch offset and the total count.
        /// </summary>
        protected virtual string GetStatus(ExtensieKoppelwijze extensieKoppelwijze, int index, int aantal)
        {
            return @"Bezig";
        }

        private static bool IsExtensieHuisletter(Adres adres)
        {
            return adres.Extensie.Length == 1;
        }

        /// <summary>
        /// The body is read first as a plain array of results. If that fails, it is read as an
        /// object whose Result holds the list, and a missing list becomes empty.
        /// </summary>
        private static List<GwbQueryResult> GetListFromResponse(RestResponse response)
        {
            try
            {
                return JsonConvert.DeserializeObject<List<GwbQueryResult>>(response.Content) ?? new List<GwbQueryResult>();
            }
            catch (JsonSerializationException)
            {
                return JsonConvert.DeserializeObject<GwbQueryResultWithErrors>(response.Content).Result ?? new List<GwbQueryResult>();
            }
        }

        /// <summary>
        /// The route is relative to GeoServiceUrl, e.g. "gwb-query/".
        /// </summary>
        private static RestRequest GetRequest(object requestData, ExtensieKoppelwijze extensieKoppelwijze)
        {
            // The Geen mode posts to gwb-suggestions/, all other modes post to gwb-query/.
            var path = extensieKoppelwijze == ExtensieKoppelwijze.Geen ? @"suggestions" : @"query";
            var request = new RestRequest(@"gwb-" + path + @"/", Method.Post);
            request.AddJsonBody(requestData);
            return request;
        }

        /// <summary>
        /// Builds a body of the form {data:[{postcode, huisnummer, huisletter,
        /// huisnummer_toevoeging}]}. The letter is sent in HouseLetter and Complete mode, the
        /// addition in HouseNumberAddition and Complete mode, and an empty string otherwise. E.g.
        /// Complete mode with Extensie "A" and Volgnummer "2" sends huisletter "A" and
        /// huisnummer_toevoeging "2".
        /// </summary>
        private static object GetRequestData(IEnumerable<Adres> adressen, ExtensieKoppelwijze extensieKoppelwijze)
        {
            var data = new List<object>();
            foreach (var adres in adressen)
            {
                data.Add(new
                {
                    postcode = adres.Postcode,
                    huisnummer = adres.Nummer,
                    huisletter = extensieKoppelwijze == ExtensieKoppelwijze.HouseLetter || extensieKoppelwijze == ExtensieKoppelwijze.Complete ? adres.Extensie : string.Empty,
                    huisnummer_toevoeging = extensieKoppelwijze == ExtensieKoppelwijze.HouseNumberAddition || extensieKoppelwijze == ExtensieKoppelwijze.Complete ? adres.Volgnummer : string.Empty,
                });
            }

            return new
            {
                data
            };
        }

        /// <summary>
        /// Each address takes the first matching result; addresses without a match are left
        /// unchanged.
        /// </summary>
        protected static void KoppelBagIdsAanAdressen(List<Adres> adressen, List<GwbQueryResult> results)
        {
            foreach (var adres in adressen)
            {
                var match = results.FirstOrDefault(result => Equals(result, adres));
                if (match != null)
                {
                    KoppelBagIdsAanAdres(adres, match);
                }
            }
        }

        /// <summary>
        /// Sets the residence id and the first pand id of the result on the address.
        /// </summary>
        internal static void KoppelBagIdsAanAdres(Adres adres, GwbQueryResult match)
        {
            adres.BagVerblijfsobjectId = match.BagResidenceId;
            // Without pand ids in the result, BagPandId keeps its previous value.
            if (match.BagHouseIds.Count > 0)
            {
                adres.BagPandId = match.BagHouseIds[0];
            }
        }

        /// <summary>
        /// Postcode and house number must be equal. Then either both letter and addition match,
        /// ignoring case, or the result has no letter and its addition equals the address's
        /// Extensie. E.g. a result with letter "" and addition "A" matches an address whose
        /// Extensie is "a".
        /// </summary>
        private static bool Equals(GwbQueryResult result, Adres adres)
        {
            if (result.Address.ZipCode != adres.Postcode ||
                result.Address.HouseNumber != adres.Nummer)
            {
                return false;
            }

            return result.Address.HouseLetter.Equals(adres.Extensie,
                       StringComparison.OrdinalIgnoreCase) &&
                   result.Address.HouseNumberAddition.Equals(adres.Volgnummer,
                       StringComparison.OrdinalIgnoreCase) ||
                   string.IsNullOrWhiteSpace(result.Address.HouseLetter) &&
                   !string.IsNullOrWhiteSpace(result.Address.HouseNumberAddition) &&
                   result.Address.HouseNumberAddition.Equals(adres.Extensie,
                       StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Only addresses with both ids are written, and with none the file is not touched. For
        /// each address, the Object under GardavikBagUpdate with a matching Id gets BagNrObject and
        /// BagNrPand children appended. Existing elements of that name are not removed. The file is
        /// then overwritten.
        /// </summary>
        public void UpdateBagIdsInXml(IEnumerable<Adres> adressen)
        {
            var adressenMetBagId = adressen.Where(HeeftBagIds).ToList();
            if (adressenMetBagId.Count == 0) return;
            var document = new XmlDocument();
            // The reader detects the encoding from a byte order mark.
            using (var sr = new System.IO.StreamReader(BagUpdateData.XmlPath, true))
            {
                document.Load(sr);
            }

            var energieObjecten = document.SelectSingleNode("GardavikBagUpdate");
            foreach (var adres in adressenMetBagId)
            {
                var energieObject =
                    energieObjecten.SelectSingleNode(string.Format("Object[Id = '{0}']", adres.Id));
                if (energieObject == null) continue;

                var bagNrObject = document.CreateElement("BagNrObject");
                bagNrObject.InnerText = adres.BagVerblijfsobjectId;
                energieObject.AppendChild(bagNrObject);

                var bagNrPand = document.CreateElement("BagNrPand");
                bagNrPand.InnerText = adres.BagPandId;
                energieObject.AppendChild(bagNrPand);
            }

            using (var sw = new System.IO.StreamWriter(BagUpdateData.XmlPath, false))
            {
                document.Save(sw);
            }
        }

        /// <summary>
        /// Both ids must be present and non-empty.
        /// </summary>
        protected static bool HeeftBagIds(Adres adres)
        {
            return !string.IsNullOrEmpty(adres.BagPandId) && !string.IsNullOrEmpty(adres.BagVerblijfsobjectId);
        }

        private void VoortgangsControllerVoortgangGewijzigd(object sender, VoortgangEventArguments e)
        {
            // Converts the controller's 0-to-1 fraction to a percentage, e.g. 0.4167 becomes 42.
            // The check comes after the report, so the final progress is still shown before
            // stopping.
            ReportProgress((int)Math.Round(100 * e.Percentage), e.Status);
            if (CancellationPending)
            {
                throw new OperationCanceledException();
            }
        }

        /// <summary>
        /// Uses the password grant with both client and user credentials and blocks on the result.
        /// A failure becomes a TokenException carrying the exception message, or else the error
        /// description.
        /// </summary>
        private static string GetAccessToken(BagUpdateData bagUpdateData)
        {
            using (var httpClient = new HttpClient())
            {
                var tokenResponse = httpClient.RequestPasswordTokenAsync(new PasswordTokenRequest
                {
                    Address = bagUpdateData.TokenServiceEndpoint,
                    ClientId = bagUpdateData.VastgoeddataId,
                    ClientSecret = bagUpdateData.VastgoeddataSecret,
                    Scope = bagUpdateData.VastgoeddataScopes,

                    UserName = bagUpdateData.VastgoeddataUser,
                    Password = bagUpdateData.VastgoeddataPassword
                }).Result;

                if (tokenResponse.Exception == null && tokenResponse.Error == null)
                {
                    return tokenResponse.AccessToken;
                }

                var errorMessage = tokenResponse.Exception?.Message ?? tokenResponse.ErrorDescription;

                throw new TokenException($"Er is een fout opgetreden bij het opvragen van het token.\nControleer uw gegevens in AssetsEnergie:\n\n{errorMessage}", tokenResponse.Exception);
            }
        }

        /// <summary>
        /// Example: an outer message "A" with an inner "B" gives "A" and "B" on separate lines.
        /// </summary>
        private static string GetAllExceptionMessages(Exception ex)
        {
            var exception = ex;
            var messages = new List<string>();
            while (exception != null)
            {
                messages.Add(exception.Message);
                exception = exception.InnerException;
            }

            return string.Join(Environment.NewLine, messages);
        }
    }
}
