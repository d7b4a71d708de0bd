/*
 * Loads the assigned conversation text one frame after Awake, then opens it after a further
 * two-second wait.
 */
using UnityEngine;
using System.Collections;

public class TestConversation : MonoBehaviour
{
    public TextAsset Convo;

    void Awake()
    {
        StartCoroutine(OpenConvo());
    }

    IEnumerator OpenConvo()
    {
        yield return 1;
        
        Conversation C = GraphReader.GetInstance().LoadConversation(Convo);
        
        yield return new WaitForSeconds(2.0f);
        ConversationManager.GetInstance().Open(C);
    }
}
