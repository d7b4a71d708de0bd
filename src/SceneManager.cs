/*
 * Drives a scene's setup as frame-spaced broadcasts, first restoring any save game stored with
 * SetSaveGameToLoad. The data sits in a static field, so it survives until the next SceneManager's
 * setup. Setup waits for the chosen opening conversation to preload before announcing the end,
 * then queues that conversation to play at once.
 */
using UnityEngine;
using System.Collections;

public class SceneManager : MonoBehaviour {

    protected static SceneManager Instance;
    protected static SaveGameData DataToLoad;
    public ConversationInfo[] OpeningConversations;

    public static SceneManager GetInstance()
    {
        return Instance;
    }

    public void SetSaveGameToLoad(SaveGameData D)
    {
        DataToLoad = D;
    }

    void OnLevelWasLoaded(int Level)
    {
    }

    void Awake () {
        Instance = this;
        StartCoroutine(InitialSetup());
	}

	IEnumerator InitialSetup()
	{
		yield return 1;

        Messenger<bool>.Broadcast(MessengerMessageType.PreSavedGameData, true);

        if(DataToLoad != null)
        {
            Messenger<SaveGameData>.Broadcast(MessengerMessageType.LoadSavedGameData, DataToLoad);
            // Clearing the data applies a save to only one scene load, so later scenes start
            // without it.
            DataToLoad = null;
        }
		
		yield return 1;
		
		Messenger<bool>.Broadcast(MessengerMessageType.InitialSceneSetupLoadSavedGame, true);
		yield return 1;
	
		Messenger<bool>.Broadcast(MessengerMessageType.InitialSceneSetupBegin, true);

        Conversation Convo = GetOpeningConversation();
        if (Convo != null)
        {
            Convo.Preload();
            while (!Convo.IsPreloaded())
            {
                yield return 1;
            }
        }
        else
        {
    		yield return 1;
        }
    	
		Messenger<bool>.Broadcast(MessengerMessageType.InitialSceneSetupEnd, true);
		
		// Fully Finished - Start Conversation Delayed
		Messenger<bool>.Broadcast(MessengerMessageType.SceneSetupFullyFinished, true);

        if(Convo != null)
        {
            ActionQueue C = new ActionQueue();
            C.AddEvent(new ConversationActionEvent(Convo));
            ActionQueueManager.GetInstance().BeginInstantly(C);
        }
	}

    Conversation GetOpeningConversation()
    {
        // The first entry whose conditions pass wins, so array order sets priority. If no entry
        // matches, null is returned and no conversation starts.
        foreach (ConversationInfo Info in OpeningConversations)
        {
            if (Info.MeetsConditions())
                return Info.Conversation;
        }
        return null;
    }
}
