/*
 * Holds a conversation asset plus trigger conditions. It loads the conversation graph one frame
 * after Awake, and reports whether each named episode flag in the current save matches its paired
 * value.
 */
using UnityEngine;
using System.Collections;

public class ConversationInfo : MonoBehaviour
{
    public TextAsset ConversationText;
    public Conversation Conversation;

    public string[] TriggerConditions;
    public bool[] TriggerValues;

    void Awake()
    {
        StartCoroutine(ReadGraph());
    }

    IEnumerator ReadGraph()
    {
        yield return 1;
        Conversation = GraphReader.GetInstance().LoadConversation(ConversationText);
    }

    public bool MeetsConditions()
    {
        // TriggerValues is read in step with TriggerConditions, so it needs at least as many
        // entries; no conditions returns true.
        for (int i = 0; i < TriggerConditions.Length; i++)
        {
            PublicConstants.EpisodeFlag F = PublicConstants.GetEpisodeFlag(TriggerConditions[i]);
            if (SaveGameManager.GetInstance().GetCurrentData().GetFlag(F) != TriggerValues[i])
            {
                return false;
            }
        }
        return true;
    }
}
