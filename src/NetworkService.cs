using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Network access handed to every manager at startup.
/// </summary>
public class NetworkService
{
    /// <summary>
    /// Waits delay seconds. Its one caller passes an empty url, so nothing is read and callback is
    /// never called.
    /// </summary>
    public IEnumerator LogConi(string url, float delay, Action<string> callback)
    {
        yield return new WaitForSeconds(delay);
    }
}
