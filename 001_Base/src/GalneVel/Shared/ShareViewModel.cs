/*
 * Fetches share text and a link for an item from the API. The share kind and the target social
 * network are sent as their integer enum values. On any failure, or when the JSON parses to null,
 * a default model with empty text and a fixed fallback URL is returned instead, so callers always
 * get an object.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace GalneVel.Shared
{
    public class ShareViewModel
    {
        public string Text { get; set; }
        public string Url { get; set; }
        /// <summary>
        /// Not set by the default model, so it stays null unless the downloaded JSON supplies it.
        /// </summary>
        public byte[] ImageData { get; set; }
    }


    public class ShareRepository
    {
        private readonly IApplicationOptions appOptions;

        private readonly IConstants constants;

        /// <summary>
        /// Construction needs no I/O, so this factory wraps the instance in a completed task to
        /// keep the same async Create shape as the other repositories.
        /// </summary>
        public static Task<ShareRepository> Create(
            IApplicationOptions appOptions, IDevice device, IConstants constants)
        {
            return Task.FromResult(
                new ShareRepository(appOptions, device, constants));
        }

        private ShareRepository(IApplicationOptions appOptions, IDevice device, IConstants constants)
        {
            this.appOptions = appOptions;
            this.constants = constants;
        }

        /// <summary>
        /// pollAnswerId defaults to 0 and is always sent as answerId, even for shares that are not
        /// polls.
        /// </summary>
        public async Task<ShareViewModel> DownloadShareAsync(ShareType shareType, int itemId, ShareSocialNetwork socialNetwork, int pollAnswerId = 0)
        {
            // Built up front so that both the exception path and the null-result path return the
            // same fallback.
            var defaultModel = new ShareViewModel() { Text = string.Empty, Url = "http://fanportal.example" };

            try
            {
                using var webClient = new WebClient();
                var json = await webClient.DownloadStringTaskAsync($"{appOptions.ApiUrl}/share?payload={constants.GetRequestPayload()}&shareType={(int)shareType}&socialNetwork={(int)socialNetwork}&itemId={itemId}&answerId={pollAnswerId}");
                var result = await Task.Run(() => JsonConvert.DeserializeObject<ShareViewModel>(json));

                if (result != null)
                {
                    return result;
                }
            }
            catch (Exception exc)
            {
                ErrorLog.Log(exc);
            }

            return defaultModel;
        }

    }
}
