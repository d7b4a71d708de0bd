/*
 * Moves one scene object under another, or back to the scene root when there is no parent. Both
 * objects are found by name in the constructor, so they must exist when the node is built. Preload
 * only logs the missing ones and still reports completion.
 */
using UnityEngine;

/*makes us attach one object to another
*/
public class SetParentNode : ConversationNode
{
	public string ChildName;
	public string ParentName;
	
	protected GameObject Child;
	protected GameObject Parent;
	
	/// <summary>
	/// This constructor searches even for empty names. The four-argument one treats an empty name
	/// as no object.
	/// </summary>
	public SetParentNode(float D,string CN,string PN)
	{
		Delay = D;
		ChildName = CN;
		ParentName = PN;
		Child = GameObject.Find(ChildName);
		Parent = GameObject.Find(ParentName);
	}
	
	public SetParentNode(float D,string CN,string PN,ConversationNode N)
	{
		Delay = D;
		ChildName = CN;
		ParentName = PN;
		NextNode = N;
		if(ChildName == string.Empty)
		{
			Child = null;
		}
		else
		{
			Child = GameObject.Find(ChildName);
		}
		if(ParentName == string.Empty)
		{
			Parent = null;
		}
		else
		{
			Parent = GameObject.Find(ParentName);
		}
	}
	
	public override void SetNextNode(ConversationNode N)
	{
		NextNode=N;
	}
	
	public override void Unload()
	{
		bPreloaded = false;
	}
	
	protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
	{
		// Missing objects are only logged here; Preload does not stop completion.
		if(Child == null)
		{
			Debug.LogError("Could not find GameObject:" + ChildName);
		}

		if(Parent == null)
		{
			Debug.LogError("Could not find GameObject:" + ParentName);
		}
		PreloadingCompletes(bFF);
	}
	
	public override void Begin()
	{
		//MakeConnection
		if(Parent != null)
		{
				Child.transform.parent = Parent.transform;
		}
		else
		{
			Child.transform.parent = null;
		}
	}

	public override bool CanFinishInstantly()
	{
		return true;
	}

	public override bool IsFinishedPreloading()
	{
		return (true);
	}
	
	public override void Finish()
	{
	}
	
	public override bool Update()
	{
		return false;
	}
	
	public override ConversationNode GetNextNode()
	{
		return NextNode;
	}
}
