using System;
using System.Collections;
using System.Net.Http;
using UnityEngine;

/// <summary>
/// Network access handed to every manager at startup.
/// </summary>
public class NetworkService
{
    /// <summary>
    /// Waits delay seconds, then reads url and hands its text to callback. An empty url reads
    /// nothing and never calls back.
    /// </summary>
    public IEnumerator LogConi(string url, float delay, Action<string> callback)
    {
        yield return new WaitForSeconds(delay);
        if (string.IsNullOrEmpty(url))
            yield break;

        var request = new HttpClient().GetStringAsync(url);
        while (!request.IsCompleted)
            yield return null;

        if (request.IsFaulted)
            Debug.LogError("network error: " + request.Exception.GetBaseException().Message);
        else
            callback(request.Result);
    }
}
