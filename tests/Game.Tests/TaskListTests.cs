/*
 * Writes tasks straight into the new game's save data, opens the task list with F7 and reads back
 * the labels that are active and non-empty. The setup leaves two tasks open. E1_StrengthTest is
 * resolved, so it is left out. Of E1_ProcessInterviews' three sub-tasks, SDCard2 is resolved.
 * Before any title is clicked, the description shown is Find Theatre Address's own.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Task = PublicConstants.EpisodeTask;
using SubTask = PublicConstants.EpisodeSubTask;

// The task list: the open tasks of the save, each title showing its open sub-tasks (or its description).
public class TaskListTests
{
	/// <summary>
	/// Matches labels by object name, keeps only active ones with text, and returns them in
	/// FindObjectsOfType order, which the exact-order asserts depend on.
	/// </summary>
	static List<string> Shown(string Name)
	{
		List<string> Texts = new List<string>();
		foreach (UILabel L in Object.FindObjectsOfType(typeof(UILabel)))
			if (L.name == Name && L.gameObject.activeInHierarchy && L.text != "") Texts.Add(L.text);
		return Texts;
	}

	[Fact]
	public void ListsTheOpenTasksAndTheChosenOnesOpenSubTasks()
	{
		StartTests.NewGame();
		SaveGameData Data = SaveGameManager.GetInstance().GetCurrentData();
		Data.AddTask(Task.E1_FindTheatreAddress);
		Data.AddTask(Task.E1_StrengthTest);
		Data.ResolveTask(Task.E1_StrengthTest);
		Data.AddTask(Task.E1_ProcessInterviews);
		Data.AddSubTask(Task.E1_ProcessInterviews, SubTask.E1_ProcessSDCards12);
		Data.AddSubTask(Task.E1_ProcessInterviews, SubTask.E1_ProcessSDCard2);
		Data.AddSubTask(Task.E1_ProcessInterviews, SubTask.E1_ProcessSDCard3);
		Data.ResolveSubTask(Task.E1_ProcessInterviews, SubTask.E1_ProcessSDCard2);
		Program.Command("mouse 640 360");
		Program.Frames(0.5f);
		Program.Command("key F7");
		Assert.Equal(new[] { "Find Theatre Address", "Process NYPD Interviews" }, Shown("Button"));
		Assert.Equal(new[] { PublicConstants.GetEpisodeTaskDescription(Task.E1_FindTheatreAddress) }, Shown("DescriptionLabel(Clone)"));

		List<TaskListTitleButton> Titles = new List<TaskListTitleButton>((TaskListTitleButton[])Object.FindObjectsOfType(typeof(TaskListTitleButton)));
		// OnClick is broadcast to the title button's object, selecting that task.
		Titles.Find(T => T.Button.GetComponent<UILabel>().text == "Process NYPD Interviews").BroadcastMessage("OnClick");
		// Only the two open sub-tasks appear, in the order they were added.
		Assert.Equal(new[] { PublicConstants.GetEpisodeSubTaskDescription(SubTask.E1_ProcessSDCards12),
			PublicConstants.GetEpisodeSubTaskDescription(SubTask.E1_ProcessSDCard3) }, Shown("DescriptionLabel(Clone)"));

		Program.Command("send CloseButton OnClick");
		Assert.False(TaskListPanel.GetInstance().IsOpen());
		// After closing, no active non-empty Button label remains.
		Assert.Empty(Shown("Button"));
	}
}
