using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Talks to the licence server: status 200 accepts a key and its body is the licence's expiry date;
/// any other status refuses it and its body says why.
/// </summary>
public class LicenseController : MonoBehaviour
{
    public delegate void Action();
    public delegate void MessageAction(string message);

    /// <summary>
    /// Base address of the licence server, ending in '/'.
    /// </summary>
    public string serverUrl;

    private static readonly HttpClient client = new HttpClient();

    public IEnumerator ActivateRequest(string key, Action onActivated, MessageAction onError)
    {
        return Request("activate", key, onActivated, onError, onError);
    }

    public IEnumerator CheckRequest(string key, Action onOk, MessageAction onError, MessageAction onConnectionError)
    {
        return Request("check", key, onOk, onError, onConnectionError);
    }

    private IEnumerator Request(string path, string key, Action onAccepted, MessageAction onRefused,
        MessageAction onConnectionError)
    {
        var form = new FormUrlEncodedContent(new Dictionary<string, string> { { "key", key } });
        Task<HttpResponseMessage> post = client.PostAsync(serverUrl + path, form);
        while (!post.IsCompleted)
        {
            yield return null;
        }
        if (!post.IsCompletedSuccessfully)
        {
            onConnectionError(post.Exception?.GetBaseException().Message ?? "The licence server did not answer in time");
            yield break;
        }

        Task<string> answer = post.Result.Content.ReadAsStringAsync();
        while (!answer.IsCompleted)
        {
            yield return null;
        }
        if (post.Result.StatusCode == HttpStatusCode.OK)
        {
            LicenseInfo.SetLicense(key, answer.Result);
            onAccepted();
        }
        else
        {
            onRefused(answer.Result);
        }
    }
}
