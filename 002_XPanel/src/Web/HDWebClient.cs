/*
 * Shared client for the remote library. It is created lazily and keeps one HttpClient for every
 * request. SendRequest serializes a Request to JSON, POSTs it, waits synchronously for the reply,
 * and parses the body as a RespondBody wrapped in a Respond. SendRequestAsync does the same with
 * await. DownloadGrasshopperFileAsync uses a new WebClient for each call. It saves the file to the
 * given path and then hands that path to the callback, and it shows failures as a message box
 * instead of throwing them.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Json.Net;
using Rhino;
using Rhino.UI;
using XPanel.Resources.Langs;
using XPanel.Web.Data;

namespace XPanel.Web
{
    public class HDWebClient
    {
        private HttpClient _httpClient;

        public static HDWebClient Instance
        {
            get
            {
                // The instance is created on first access and reused afterwards.
                if (_instance == null) _instance = new HDWebClient();
                return _instance;
            }
        }

        private static HDWebClient _instance;

        private HDWebClient()
        {
            _httpClient = new HttpClient();
        }

        public Respond SendRequest(Request info, Uri url)
        {
            try
            {
                string jsonString = JsonNet.Serialize(info);
                var stringContent = new StringContent(jsonString, Encoding.UTF8, "application/json");
                // Blocks the calling thread until the response and its body arrive.
                // GHLibraryDialogViewModel calls this from both a thread-pool task and the search
                // command.
                var response = _httpClient.PostAsync(url, stringContent).Result;
                string responseString = response.Content.ReadAsStringAsync().Result;
                // The reply is parsed straight into RespondBody, so the paging fields and Items
                // must sit at the top level of the JSON.
                var respond = JsonNet.Deserialize<RespondBody>(responseString);
                return new Respond()
                {
                    Body = respond
                };
            } catch(Exception ex)
            {
                throw ex;
            }
        }

        public async void DownloadGrasshopperFileAsync(string url, string savePath, Action<string> ProcessFile = null)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    await client.DownloadFileTaskAsync(new Uri(url), savePath);
                    // The callback runs only after the file has been fully written, and it is
                    // skipped if the download throws.
                    ProcessFile?.Invoke(savePath);
                }
            }
            catch (Exception ex)
            {
                Dialogs.ShowMessage(ex.Message, Language.Message);
            }
        }

        public async Task<Respond> SendRequestAsync(Request info, Uri url)
        {
            try
            {
                string json = JsonNet.Serialize(info);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                var response = await _httpClient.PostAsync(url, content);

                return new Respond()
                {
                    Body = JsonNet.Deserialize<RespondBody>(await response.Content.ReadAsStringAsync())
                };

            }
            catch (Exception ex)
            {
                throw ex;
            }


        }
    }
}
