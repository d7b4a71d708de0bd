/*
 * Holds one task's title button and its bullet and label widgets.
 */
using UnityEngine;


public class TaskListItem
{
	public TaskListTitleButton Button;
	public UISprite[] Bullets;
	public UILabel[] Labels;
}
