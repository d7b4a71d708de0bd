/*
 * Makes a UILabel act as one entry of a conversation menu. It turns purple while hovered and blue
 * otherwise, and a click reports its index to the owning MenuNode. SetMenuInfo must run before any
 * click.
 */
using UnityEngine;
using System;

public class ConversationMenuItem : MonoBehaviour
{
    protected UILabel MyLabel;
    protected MenuNode Menu;
    protected Color Blue = new Color(0.196f, 0.392f, 0.784f, 1.0f);
    protected Color Purple = new Color(1.0f, 0.1f, 1.0f, 1.0f);
    protected int ItemIndex;

    void Awake()
    {
        MyLabel = GetComponent<UILabel>();
    }

    void OnHover(bool IsOver)
    {
        if (IsOver)
        {
            MyLabel.color = Purple;
        }
        else
        {
            MyLabel.color = Blue;
        }
    }

    void OnClick()
    {
        Menu.SelectItem(ItemIndex);
    }

    public void SetMenuInfo(MenuNode M, int Index)
    {
        Menu = M;
        ItemIndex = Index;
    }
}
