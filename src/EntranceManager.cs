/*
 * Chooses where a player enters a scene from the scene name that was recorded last. Each
 * LoadingLevel message stores the current level name. GetMostRecentlyUsedExit then matches that
 * name against each EntrancePoint's FromScene and falls back to one flagged AllOthers.
 */
using UnityEngine;

public class EntrancePoint : MonoBehaviour
{
    public string FromScene;
    public bool AllOthers;
}

public class EntrancePointManager : MonoBehaviour
{
    protected static EntrancePointManager Instance;
    public EntrancePoint[] Entrances;
    protected static string LastLoadedLevelName;

    public static EntrancePointManager GetInstance()
    {
        if(Instance == null)
            Debug.Log("**WARNING** EntrancePointManager Instance does not exist!");
        return Instance;
    }

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        Messenger<string>.AddListener(MessengerMessageType.LoadingLevel, OnLevelLoad);
    }

    void OnDisable()
    {
        Messenger<string>.RemoveListener(MessengerMessageType.LoadingLevel, OnLevelLoad);
    }

    void OnLevelLoad(string L)
    {
        // Stores Application.loadedLevelName at the moment the message is handled. The L argument
        // is not used.
        LastLoadedLevelName = Application.loadedLevelName;
    }

    public EntrancePoint GetMostRecentlyUsedExit()
    {
        EntrancePoint AllOthersExit = null;
        
        foreach(EntrancePoint Exit in Entrances)
        {
            // An exact match returns at once. With several AllOthers points the last one in the
            // array wins, and the result is null when none match.
            if(Exit.FromScene == LastLoadedLevelName)
            {
                return Exit;
            }
            if(Exit.AllOthers)
            {
                AllOthersExit = Exit;
            }
        }

        return AllOthersExit;
    }
}
