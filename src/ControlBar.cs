/*
 * Hides or shows a bar's label and sprite together. WideAwake must be called before Hide or Show,
 * since it alone looks up the two components in this object and its children.
 */
using UnityEngine;

public class ControlBar : MonoBehaviour
{
    protected UILabel Label;
    protected UISprite Sprite;

    public void WideAwake()
    {
        Label = gameObject.GetComponentInChildren<UILabel>();
        Sprite = gameObject.GetComponentInChildren<UISprite>();
    }

    public void Hide()
    {
        NGUITools.SetActive(Label.gameObject, false);
        NGUITools.SetActive(Sprite.gameObject, false);
    }

    public void Show()
    {
        NGUITools.SetActive(Label.gameObject, true);
        NGUITools.SetActive(Sprite.gameObject, true);
    }
}
