/*
 * Tags a portrait object with the character it shows and lets callers hide or show it by toggling
 * its game object; its sprite is looked up once on Awake.
 */
using UnityEngine;

/// <summary>
/// So we're able to dynamically turn them on or off, allowing for a fluid conversation experience.
/// Should contain the character enum type, so we can track back to the codename in the node class.
/// </summary>
public class ConversationPanelPortrait : MonoBehaviour 
{
	private UISprite MySprite;
	public PublicConstants.Character MyCharacter;


	public void Awake ()
	{
		MySprite = GetComponent<UISprite>();
	}

	public void Hide ()
	{
		NGUITools.SetActiveSelf( gameObject, false );
	}

	public void Show ()
	{
		NGUITools.SetActiveSelf( gameObject, true );
	}
}
