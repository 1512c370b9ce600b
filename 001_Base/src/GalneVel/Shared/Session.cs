/*
 * Calls the web API's user session and logout endpoints and turns each JSON reply into a
 * ResponseData. Both methods follow the same path: build a GET URL from the configured API base,
 * download the body as a string, deserialize it on a thread-pool thread, and return the result.
 * They return null, after logging through ErrorLog, when the reply has Error status or when
 * anything throws.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace GalneVel.Shared
{
    public class Session
    {
        private readonly IApplicationOptions appOptions;

        public Session(IApplicationOptions appOptions)
        {
            this.appOptions = appOptions;
        }

        public async Task<ResponseData> GetSessionTokenAsync(AccountProvider provider, string token, string deviceId, string deviceId2)
        {
            try
            {
                using var client = new WebClient();
                // Arguments are URL-encoded into the query string (a null one as empty);
                // the provider is sent as its integer value.
                var data = await client.DownloadStringTaskAsync(string.Format("{0}/user/session?provider={1}&token={2}&deviceId={3}&deviceId2={4}", appOptions.ApiUrl, (int) provider, WebUtility.UrlEncode(token), WebUtility.UrlEncode(deviceId), WebUtility.UrlEncode(deviceId2)));
                var responseData = await Task.Run(() => JsonConvert.DeserializeObject<ResponseData>(data));
                // A body that deserializes to null makes this access throw, which the catch below
                // logs before returning null.
                if (responseData.Status == ResponseStatus.Error)
                {
                    // Only the error code goes into the log; ErrorMessage from the reply is
                    // dropped.
                    ErrorLog.Log(new Exception(string.Format("Session token response error: {0}", responseData.ErrorCode)));
                    return null;
                }

                // Any non-error status is returned whole, so callers read Token and UserId from
                // it.
                return responseData;
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return null;
        }

        public async Task<ResponseData> LogoutUserAsync(string sessionId, string deviceId, string deviceId2)
        {
            try
            {
                using var client = new WebClient();
                // Unlike the session request, no provider is sent; the session id and both device
                // ids are URL-encoded.
                var data = await client.DownloadStringTaskAsync(string.Format("{0}/user/logout?sessionId={1}&deviceId={2}&deviceId2={3}", appOptions.ApiUrl, WebUtility.UrlEncode(sessionId), WebUtility.UrlEncode(deviceId), WebUtility.UrlEncode(deviceId2)));
                var responseData = await Task.Run(() => JsonConvert.DeserializeObject<ResponseData>(data));
                if (responseData.Status == ResponseStatus.Error)
                {
                    ErrorLog.Log(new Exception(string.Format("User logout response error: {0}", responseData.ErrorCode)));
                    return null;
                }

                return responseData;
            }
            catch (Exception e)
            {
                ErrorLog.Log(e);
            }

            return null;
        }
    }
}
