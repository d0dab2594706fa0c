/*
 * Starts the managers on this object, handing each one shared NetworkService, and then polls every
 * frame until each one's status reads Started. Only then does it broadcast MANAGERS_STARTED.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the data, player and mission managers on one object kept across scenes. Starts them in
/// that order and broadcasts MANAGERS_STARTED once every one reports Started.
/// </summary>
public class Managers : MonoBehaviour
{
    public static DataManager Data { get; private set; }
    public static PlayerManager Player { get; private set; }
    public static MissionManager Mission { get; private set; }

    private List<IGameManager> _startSequence;

    void Awake()
    {
        // Keeping this object alive across scene loads keeps the static manager references usable
        // after the Loading scene switches scenes.
        DontDestroyOnLoad(gameObject);

        // All three components must be on this object; a missing one gives null, and its Startup
        // call throws.
        Data = GetComponent<DataManager>();
        Player = GetComponent<PlayerManager>();
        Mission = GetComponent<MissionManager>();

        _startSequence = new List<IGameManager>();
        _startSequence.Add(Data);
        _startSequence.Add(Player);
        _startSequence.Add(Mission);

        StartCoroutine(StartupManagers());
    }

    private IEnumerator StartupManagers()
    {
        NetworkService network = new NetworkService();

        foreach (IGameManager manager in _startSequence)
        {
            manager.Startup(network);
        }

        yield return null;

        int numModules = _startSequence.Count;
        int numReady = 0;

        while (numReady < numModules)
        {
            // The count restarts at zero on every pass because each manager's status is read again
            // every frame.
            numReady = 0;
            foreach (IGameManager manager in _startSequence)
            {
                if (manager.status == ManagerStatus.Started)
                {
                    numReady++;
                }
            }
            // The wait happens only while some manager is unfinished, so the broadcast comes in
            // the same frame that the last one reports Started.
            if (numReady < numModules)
                yield return null;
        }

        Messenger.Broadcast("MANAGERS_STARTED");
    }
}
