/*
 * Turns a saved node-graph asset into a runtime Conversation tree of ConversationNode objects.
 * LoadConversation loads the asset, finds the "Start" panel and follows its "Next" connection into
 * ProcessNode. ProcessNode switches on the panel type string to a per-type handler. Each handler
 * reads its slot values through the Get...FromPanel helpers, builds a node, records it in a shared
 * panel-to-node map and then recurses into the connected panels. A static visited list and that
 * map let panels that merge or loop back resolve to one node instead of recursing forever. Both
 * collections are cleared once a load finishes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Scene component that reads conversation graphs, reachable through a static instance. The panel
/// graph it walks is the one its own LoadFromTextAsset and FindPanelByType calls have just filled.
/// </summary>
public class GraphReader : Spaghetti.SpaghettiMachine {

	/// <summary>
	/// Set only in Start, so if several readers exist the one whose Start ran last is the one
	/// GetInstance returns.
	/// </summary>
	protected static GraphReader Instance;
	/// <summary>
	/// Every panel ProcessNode has entered during the current load, in order of first visit,
	/// including panels whose type is unknown and never get a node.
	/// </summary>
	protected static List<Spaghetti.Panel> ProcessedPanelList;
	/// <summary>
	/// Panel-to-node results for the current load. Handlers add their entry before they recurse, so
	/// a connection that leads back to a panel still being built returns the node already created
	/// for it.
	/// </summary>
	protected static Dictionary<Spaghetti.Panel,ConversationNode> ProcessedPanelMap;

	/// <summary>
	/// Returns the registered reader. When no reader's Start has run it logs a warning and still
	/// returns null, so callers must check the result.
	/// </summary>
	public static GraphReader GetInstance() {
		if (Instance==null) {
			Debug.Log("**WARNING** No GraphReader present in the scene!");
		}//if
		return Instance;
	}//GetInstance


	// Use this for initialization
	void Start () {
		// Registration happens in Start, not on construction, so GetInstance returns null for any
		// call made before this component's first frame.
		Instance=this;
		// Both static collections are recreated on every Start. A second reader starting later
		// discards whatever the first one had recorded.
		ProcessedPanelList=new List<Spaghetti.Panel>();
		ProcessedPanelMap=new Dictionary<Spaghetti.Panel, ConversationNode>();

	}//Start

	/// <summary>
	/// Convenience overload that loads with flag fixing off, the same as passing false to the
	/// two-argument version.
	/// </summary>
	public Conversation LoadConversation(TextAsset A) {
		return LoadConversation(A,false);
	}//LoadConversation


	/// <summary>
	/// Builds a whole conversation from one asset. The asset must contain a panel of type "Start"
	/// whose "Next" output is connected, because the lookups below are used without null checks.
	/// </summary>
	public Conversation LoadConversation(TextAsset A,bool FixFlags) {
		// Replaces the machine's current panels with the ones described by the asset.
		// FindPanelByType below searches that set.
		LoadFromTextAsset(A);
		Spaghetti.Panel panel=FindPanelByType("Start");
		Spaghetti.Slot outputSlot=panel.FindOutputSlot("Next");
		// The Start panel itself produces no node. The conversation begins at whatever panel its
		// "Next" output points to.
		panel=outputSlot.GetConnectedPanel();
		Conversation c=new Conversation();
		// The caller's flag is stored on the conversation before any node is built.
		c.bFlagsFixed=FixFlags;
		// One call builds everything reachable from the first panel, because every handler
		// recurses into its own outgoing connections before returning.
		ConversationNode cn=ProcessNode(panel);
		// A null first node happens when the first panel's type is unknown or it is a broadcast
		// with an unrecognised message type. The null is still set as the first node after the
		// log.
		if (cn==null) {
			Debug.Log("FirstNode Is Null!");
		}
		c.SetFirstNode(cn);
		// Both collections are static and shared, so clearing them here keeps one load's panels
		// from being reused by the next load. This only runs when the build above returns
		// normally.
		ProcessedPanelList.Clear();
		ProcessedPanelMap.Clear();
		return c;

	}//LoadConversation


	/// <summary>
	/// Central dispatcher: converts one panel into its node, but only on the first visit during a
	/// load. Later visits return the node already mapped for that panel, or null if none was
	/// mapped.
	/// </summary>
	protected ConversationNode ProcessNode(Spaghetti.Panel Current) {
		ConversationNode p=null;

		// The visited test is a linear List.Contains. Its job is to stop endless recursion when
		// the graph contains a cycle.
		if (!ProcessedPanelList.Contains(Current)) {
			// Marked as visited before dispatching, so if the handler's recursion reaches this
			// same panel again it takes the else branch instead of building a second node.
			ProcessedPanelList.Add(Current);
			// The panel type string is matched exactly and case-sensitively against the cases
			// below. Any spelling difference falls through to the default warning.
			string S=Current.GetPanelType();
			switch(S){
			case "BlankDialogue":
				p=ProcessBlankDialogueNode(Current);
				break;
			case "Dialogue":
				p=ProcessDialogueNode(Current);
				break;
			case "InvisibleDialogue":
				p=ProcessInvisibleDialogueNode(Current);
				break;
			case "CharacterMusic":
				p=ProcessCharacterMusicNode(Current);
				break;
			case "LockdownCharacter":
				p=ProcessLockdownCharacterNode(Current);
				break;
			case "RemoveLockdownCharacter":
				p=ProcessRemoveLockdownCharacterNode(Current);
				break;
			case "BypassLockdownCharacter":
				p=ProcessBypassLockdownCharacterNode(Current);
				break;
			case "Menu":
				p=ProcessMenuNode(Current);
				break;
			case "ConditionalMenuItem":
				p=ProcessConditionalMenuItemNode(Current);
				break;
			case "MenuItem":
				p=ProcessMenuItemNode(Current);
				break;
			case "QuickMenuItem":
				p=ProcessQuickMenuItemNode(Current);
				break;
			case "Condition":
				p=ProcessConditionNode(Current);
				break;
			case "TaskCondition":
				p=ProcessTaskConditionNode(Current);
				break;
			case "HaveItemCondition":
				p=ProcessHaveItemConditionNode(Current);
				break;
			case "SubTaskCondition":
				p=ProcessSubTaskConditionNode(Current);
				break;
			case "AdvisorHelpEnabledCondition":
				p=ProcessAdvisorHelpEnabledConditionNode(Current);
				break;
			case "CharacterPresentCondition":
				p=ProcessCharacterPresentConditionNode(Current);
				break;
			case "WarpCharacter":
				p=ProcessWarpCharacterNode(Current);
				break;
			case "TurnCharacter":
				p=ProcessTurnCharacterNode(Current);
				break;
			case "WalkToPointCharacter":
				p=ProcessWalkToPointCharacterNode(Current);
				break;
			case "WalkCharacter":
				p=ProcessWalkCharacterNode(Current);
				break;
			case "HaveItem":
				p=ProcessHaveItemNode(Current);
				break;
			case "IsInLocation":
				p=ProcessIsInLocationNode(Current);
				break;
			case "GetFlag":
				p=ProcessGetFlagNode(Current);
				break;
			case "SetFlag":
				p=ProcessSetFlagNode(Current);
				break;
			case "UnlockAchievement":
				p=ProcessUnlockAchievementNode(Current);
				break;
			case "TaskResolved":
				p=ProcessTaskResolvedNode(Current);
				break;
			case "SubTaskActive":
				p=ProcessSubTaskActiveNode(Current);
				break;
			case "SubTaskResolved":
				p=ProcessSubTaskResolvedNode(Current);
				break;
			case "TaskActive":
				p=ProcessTaskActiveNode(Current);
				break;
			case "LockLocation":
				p=ProcessLockLocationNode(Current);
				break;
			case "UnlockLocation":
				p=ProcessUnlockLocationNode(Current);
				break;
			case "IsLocationUnlocked":
				p=ProcessIsLocationUnlockedNode(Current);
				break;
			case "AddTask":
				p=ProcessAddTaskNode(Current);
				break;
			case "ResolveTask":
				p=ProcessResolveTaskNode(Current);
				break;
			case "AddSubTask":
				p=ProcessAddSubTaskNode(Current);
				break;
			case "ResolveSubTask":
				p=ProcessResolveSubTaskNode(Current);
				break;
			case "Delay":
				p=ProcessDelayNode(Current);
				break;
			case "EnableAgent":
				p=ProcessEnableAgentNode(Current);
				break;
			case "DisableAgent":
				p=ProcessDisableAgentNode(Current);
				break;
			case "EnableObject":
				p=ProcessEnableObjectNode(Current);
				break;
			case "DisableObject":
				p=ProcessDisableObjectNode(Current);
				break;
			case "EnableHotspot":
				p=ProcessEnableHotspotNode(Current);
				break;
			case "DisableHotspot":
				p=ProcessDisableHotspotNode(Current);
				break;
			case "SetParent":
				p=ProcessSetParentNode(Current);
				break;
			case "EnableHotspotAction":
				p=ProcessEnableHotspotActionNode(Current);
				break;
			case "DisableHotspotAction":
				p=ProcessDisableHotspotActionNode(Current);
				break;
			case "BroadcastMessage":
				p=ProcessBroadcastMessageNode(Current);
				break;
			case "SwitchCamera":
				p=ProcessSwitchCameraNode(Current);
				break;
			case "BlinkCamera":
				p=ProcessBlinkCameraNode(Current);
				break;
			case "CameraTransitionIn":
				p=ProcessCameraTransitionInNode(Current);
				break;
			case "CameraTransitionOut":
				p=ProcessCameraTransitionOutNode(Current);
				break;
			case "TriggerMapScreen":
				p=ProcessTriggerMapScreenNode(Current);
				break;
			case "TriggerExit":
				p=ProcessTriggerExitNode(Current);
				break;
			case "PlaySound":
				p=ProcessPlaySoundNode(Current);
				break;
			case "StopSound":
				p=ProcessStopSoundNode(Current);
				break;
			case "PlayAnimation":
				p=ProcessPlayAnimationNode(Current);
				break;
			case "StartAnimation":
				p=ProcessStartAnimationNode(Current);
				break;
			case "Transition":
				p=ProcessTransitionNode(Current);
				break;
			case "SitDown":
				p=ProcessSitDownNode(Current);
				break;
			case "StandUp":
				p=ProcessStandUpNode(Current);
				break;
			case "SetDefaultIdle":
				p=ProcessSetDefaultIdleNode(Current);
				break;
			case "SetWalkAnim":
				p=ProcessSetWalkAnimNode(Current);
				break;
			case "AddItem":
				p=ProcessAddItemNode(Current);
				break;
			case "AddItemSilent":
				p=ProcessAddItemSilentNode(Current);
				break;
			case "RemoveItem":
				p=ProcessRemoveItemNode(Current);
				break;
			case "RemoveItemSilent":
				p=ProcessRemoveItemSilentNode(Current);
				break;
			case "TakeItem":
				p=ProcessTakeItemNode(Current);
				break;
			case "PutItem":
				p=ProcessPutItemNode(Current);
				break;
			case "ReceiveItem":
				p=ProcessReceiveItemNode(Current);
				break;
			case "PlayCutscene":
				p=ProcessPlayCutsceneNode(Current);
				break;
			// Unknown types leave p null. The panel is already in the visited list but never in
			// the map, so every later reference to it also resolves to null.
			default:
				Debug.Log ("**WARNING** Unknown ConversationNode Type: "+S);
				break;
			}//switch
		
			// The handler's node is returned as built. Each handler has already added it to the
			// map itself.
			return p;
		}//if
		else {
			// Reached for an already-visited panel. For example, when A's Next is B and B's Next
			// is A, A is mapped before recursing, so B links back to A's node. A visited panel
			// with no map entry yields null.
			return ProcessedPanelMap.ContainsKey(Current) ? ProcessedPanelMap[Current] : null;
		}//else
		
	}//ProcessNode


	/// <summary>
	/// Builds an invisible dialogue line. It differs from ordinary dialogue by reading the
	/// "Character" slot as a string rather than the character enum, and by having no lip-sync, head
	/// camera or show-head data. The Character, Dialogue and Voice slots must exist because their
	/// getters do not check for null.
	/// </summary>
	protected ConversationNode ProcessInvisibleDialogueNode(Spaghetti.Panel P) {
		// Gather Data
		string C = GetCharacterStringFromPanel(P);
		float D = GetDelayFromPanel(P);
		string S = GetDialogueFromPanel(P);
		string E = GetVoiceFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
        
		// Create Node
		ConversationNode node=new InvisibleDialogueNode(D, C, S, E);
		
		
		// Map it
		ProcessedPanelMap.Add(P,node);
		
		
		// Process Peers
		if (next!=null) {
			// Mapping above happens before this recursion. That ordering lets a chain that loops
			// back to this panel close onto this node.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		// Return
		return node;
	}//ProcessInvisibleDialogueNode
	
	
	/// <summary>
	/// Same data as the Dialogue handler except that no Voice slot is read: string.Empty is passed
	/// in the voice position. HeadCamera defaults to 0, ShowHead to true and NegativeTime to 0 when
	/// those slots are absent.
	/// </summary>
	protected ConversationNode ProcessBlankDialogueNode(Spaghetti.Panel P) {
		// Gather Data
		PublicConstants.Character C=GetCharacterFromPanel(P);
		float D=GetDelayFromPanel(P);
		string S=GetDialogueFromPanel(P);
		string L=GetLipSyncAnimFromPanel(P);
		float T=GetNegativeTimeFromPanel(P);
		int H=GetHeadCameraFromPanel(P);
		bool SH=GetShowHeadFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		// Create Node
		ConversationNode node=new BlankDialogueNode(D,C,S,string.Empty, L, H, SH, T);
		
		
		// Map it
		ProcessedPanelMap.Add(P,node);
		
		
		// Process Peers
		if (next!=null) {
			// A missing or unconnected "Next" output leaves this node without a successor. The
			// lookup returns null in both cases.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		// Return
		return node;
	}//ProcessBlankDialogueNode
	
	/// <summary>
	/// Full spoken line: character enum, delay, text, voice, lip-sync animation, head camera index,
	/// show-head flag and negative time. Character, Dialogue, Voice and LipSyncAnim slots are
	/// required, because their getters call into the slot without a null check.
	/// </summary>
	protected ConversationNode ProcessDialogueNode(Spaghetti.Panel P) {
		// Gather Data
		PublicConstants.Character C=GetCharacterFromPanel(P);
		float D=GetDelayFromPanel(P);
		string S=GetDialogueFromPanel(P);
		string V=GetVoiceFromPanel(P);
		string L=GetLipSyncAnimFromPanel(P);
		float T=GetNegativeTimeFromPanel(P);
		int H=GetHeadCameraFromPanel(P);
		bool SH=GetShowHeadFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		// Create Node
		ConversationNode node=new DialogueNode(D,C,S,V, L, H, SH, T);
		
		
		// Map it
		ProcessedPanelMap.Add(P,node);
		
		
		// Process Peers
		if (next!=null) {
			// The successor is built depth-first, so a long chain of dialogue panels nests one
			// ProcessNode call per panel.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		// Return
		return node;
	}//ProcessDialogueNode
	
	/// <summary>
	/// Character music node carrying only a delay and a character enum. Delay falls back to 0 when
	/// the panel has no "Delay" slot.
	/// </summary>
	protected ConversationNode ProcessCharacterMusicNode(Spaghetti.Panel P) {
		// Gather Data	
		float D=GetDelayFromPanel(P);
		PublicConstants.Character C=GetCharacterFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		// Create Node
		ConversationNode node=new CharacterMusicNode(D,C);
		
		
		// Map it
		ProcessedPanelMap.Add(P,node);
		
		
		// Process Peers
		if (next!=null) {
			// Follows the single "Next" output like every linear handler in this class.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		// Return
		return node;
	}//ProcessCharacterMusicNode
	
	
	/// <summary>
	/// Lockdown node for one character. The panel needs a "Character" slot; the delay defaults to
	/// 0.
	/// </summary>
	protected ConversationNode ProcessLockdownCharacterNode(Spaghetti.Panel P) {
		// Gather Data	
		float D=GetDelayFromPanel(P);
		PublicConstants.Character C=GetCharacterFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		// Create Node
		ConversationNode node=new LockdownCharacterNode(D,C);

		// Map it
		ProcessedPanelMap.Add(P,node);
		
		
		// Process Peers
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		// Return
		return node;
	}//ProcessLockdownCharacterNode
	
	/// <summary>
	/// Removes a lockdown for one character, built from the same two values as the lockdown
	/// handler.
	/// </summary>
	protected ConversationNode ProcessRemoveLockdownCharacterNode(Spaghetti.Panel P) {
		// Gather Data	
		float D=GetDelayFromPanel(P);
		PublicConstants.Character C=GetCharacterFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		// Create Node
		ConversationNode node= new RemoveLockdownCharacterNode(D,C);
		
		
		// Map it
		ProcessedPanelMap.Add(P,node);
		
		
		// Process Peers
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		// Return
		return node;
	}//ProcessRemoveLockdownCharacterNode
	
	/// <summary>
	/// Bypass-lockdown node with the same delay-and-character shape as the two handlers above.
	/// </summary>
	protected ConversationNode ProcessBypassLockdownCharacterNode(Spaghetti.Panel P) {
		// Gather Data	
		float D=GetDelayFromPanel(P);
		PublicConstants.Character C=GetCharacterFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		// Create Node
		ConversationNode node= new BypassLockdownCharacterNode(D,C);

		
		// Map it
		ProcessedPanelMap.Add(P,node);
		
		
		// Process Peers
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		// Return
		return node;
	}//ProcessBypassLockdownCharacterNode
	
	
	/// <summary>
	/// Builds a menu whose children are the panels connected to its "Items" output. The children
	/// are then ordered by their horizontal position in the editor, right to left. A menu has no
	/// "Next" link; flow continues only through its items.
	/// </summary>
	protected ConversationNode ProcessMenuNode(Spaghetti.Panel P) {
		// Gather Data	
		float D=GetDelayFromPanel(P);

		// The "Items" output slot must exist on the panel. The number of connections fixes the
		// size of the child array.
		Spaghetti.Slot outputSlot=P.FindOutputSlot("Items");
		int c=outputSlot.GetNumberOfConnectedSlots();
		ConversationNode[] children=new ConversationNode[c];
		
		// Mapped before any child is processed, so an item chain that leads back to this menu
		// reuses this node.
		MenuNode node=new MenuNode();
		
		// Map it
		ProcessedPanelMap.Add(P, node);
		
		
		for (int i=0;i<c;++i) {
			// Connections are fetched by index, in whatever order the slot stores them. That order
			// does not matter because of the sort below.
			Spaghetti.Panel childN=outputSlot.GetConnectedPanel(i);
			children[i]=ProcessNode(childN);
			// Priority is the left edge of the child panel's window rectangle. A child node shared
			// by several menus keeps the priority from the last menu that processed it.
			children[i].SetPriority(childN.mWindowRect.xMin);
		}//for


		// Sorts descending by priority, because node2 is compared with node1. For example, xMin
		// values 100, 300 and 200 give the order 300, 200, 100, so the right-most panel comes
		// first.
		System.Array.Sort(children,delegate (ConversationNode node1, ConversationNode node2) {
			return (node2.GetPriority().CompareTo(node1.GetPriority()));
		});

		// The sorted array becomes the menu's child list. The menu node is then returned.
		node.SetChildren(children);

		// Return
		return node;
	}//ProcessMenuNode


	/// <summary>
	/// Menu item whose branch depends on a named flag. It is built as a ConditionalMenuItemNode but
	/// held through its GetFlagNode base so SetTrueFalseNodes is available. It carries a heading
	/// and the flag name, and uses "True" and "False" outputs instead of "Next".
	/// </summary>
	protected ConversationNode ProcessConditionalMenuItemNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string Heading=GetHeadingFromPanel(P);
		string Flag=GetFlagNameFromPanel(P);
		Spaghetti.Panel True=GetTrueNodeFromPanel(P);
		Spaghetti.Panel False=GetFalseNodeFromPanel(P);
		
		GetFlagNode node=new ConditionalMenuItemNode(D,Flag,Heading);
		
		// Map it
		ProcessedPanelMap.Add(P, node);

		
		// Process Children
		if (True!=null && False!=null) {
			// Branches are attached only when both outputs are connected. With just one connected,
			// neither target panel is processed through this node.
			node.SetTrueFalseNodes(ProcessNode(True),ProcessNode(False));
		}//if
		
		return node;
	}//ProcessConditionalMenuItemNode


	/// <summary>
	/// Menu item with a heading, an optional set of condition panels from its "Conditions" output,
	/// and a "Next" chain. The panel must have "Heading" and "Conditions" slots, since those
	/// lookups are not null-checked.
	/// </summary>
	protected ConversationNode ProcessQuickMenuItemNode(Spaghetti.Panel P) {
		// Gather Data
		float D=GetDelayFromPanel(P);
		string S=GetHeadingFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		// Create Node
		ConversationNode node=new QuickMenuItemNode(D,S);
		
		// The node was created as a QuickMenuItemNode on the line above, so this cast gives a
		// typed reference to the same object for SetConditions.
		QuickMenuItemNode qNode=node as QuickMenuItemNode;
		
		// Get Conditions
		Spaghetti.Slot conditionSlot=P.FindOutputSlot("Conditions");
		// Every panel connected to "Conditions" is counted, whatever its type, so the array has
		// one entry per connection.
		int c=conditionSlot.GetNumberOfConnectedSlots();
		// With no connected conditions, SetConditions is never called and the node keeps whatever
		// default its constructor set.
		if (c>0) {
			BaseConditionNode [] conditions=new BaseConditionNode [c];
			for (int i=0;i<c;++i) {
				Spaghetti.Panel conditionN=conditionSlot.GetConnectedPanel(i);
				// Only the six condition panel types are built. A connection to any other panel
				// type leaves its array entry null and the panel is not visited here.
				switch(conditionN.GetPanelType()) {
				case "Condition":
					// Condition handlers map their node but do not recurse. A condition panel
					// shared by several items resolves to the same node through ProcessNode's map.
					conditions[i]=ProcessNode(conditionN) as BaseConditionNode;
					break;
				case "TaskCondition":
					conditions[i]=ProcessNode(conditionN) as BaseConditionNode;
					break;
				case "HaveItemCondition":
					conditions[i]=ProcessNode(conditionN) as BaseConditionNode;
					break;
				case "SubTaskCondition":
					conditions[i]=ProcessNode(conditionN) as BaseConditionNode;
					break;
				case "AdvisorHelpEnabledCondition":
					conditions[i]=ProcessNode(conditionN) as BaseConditionNode;
					break;
				case "CharacterPresentCondition":
					conditions[i]=ProcessNode(conditionN) as BaseConditionNode;
					break;
				}//switch
			}//for
			// The array, including any null entries, is handed to the node in connection order.
			qNode.SetConditions(conditions);
		}//if
		
		
		// Map it
		ProcessedPanelMap.Add(P, node);
		
		// Process Peers
		if (next!=null) {
			// This item is mapped only after its conditions are built, but before its "Next"
			// chain. A loop from that chain back here therefore finds this node.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		// Return
		return node;
	}//ProcessQuickMenuItemNode

	/// <summary>
	/// Menu item that also speaks a line. It reads the same dialogue data as the Dialogue handler
	/// plus a heading, then collects conditions exactly like the quick menu item. The Character,
	/// Dialogue, Voice, LipSyncAnim, Heading and Conditions slots must exist.
	/// </summary>
	protected ConversationNode ProcessMenuItemNode(Spaghetti.Panel P) {
		// Gather Data
		float D=GetDelayFromPanel(P);
		PublicConstants.Character C=GetCharacterFromPanel(P);
		string S=GetDialogueFromPanel(P);
		string V=GetVoiceFromPanel(P);
		string L=GetLipSyncAnimFromPanel(P);
		float T=GetNegativeTimeFromPanel(P);
		int H= GetHeadCameraFromPanel(P);
		bool SH= GetShowHeadFromPanel(P);
		string Heading=GetHeadingFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		// Create Node
		ConversationNode node=new MenuItemNode(D,Heading,C,S,V, L, H, SH, T);
		
		// Typed reference to the node created just above, needed for SetConditions.
		MenuItemNode mNode=node as MenuItemNode;
		
		// Get Conditions
		Spaghetti.Slot conditionSlot=P.FindOutputSlot("Conditions");
		// The count comes from all connections on "Conditions", not only those of condition types.
		int c=conditionSlot.GetNumberOfConnectedSlots();
		if (c>0) {
			BaseConditionNode [] conditions=new BaseConditionNode [c];
			for (int i=0;i<c;++i) {
				Spaghetti.Panel conditionN=conditionSlot.GetConnectedPanel(i);
				// Same six accepted types as the quick menu item. Other panel types leave a null
				// slot in the array.
				switch(conditionN.GetPanelType()) {
				case "Condition":
					conditions[i]=ProcessNode(conditionN) as BaseConditionNode;
					break;
				case "TaskCondition":
					conditions[i]=ProcessNode(conditionN) as BaseConditionNode;
					break;
				case "HaveItemCondition":
					conditions[i]=ProcessNode(conditionN) as BaseConditionNode;
					break;
				case "SubTaskCondition":
					conditions[i]=ProcessNode(conditionN) as BaseConditionNode;
					break;
				case "AdvisorHelpEnabledCondition":
					conditions[i]=ProcessNode(conditionN) as BaseConditionNode;
					break;
				case "CharacterPresentCondition":
					conditions[i]=ProcessNode(conditionN) as BaseConditionNode;
					break;
				}//switch
			}//for
			// Conditions are attached in connection order; there is no sort here, unlike menu
			// children.
			mNode.SetConditions(conditions);
		}//if
		
		// Map it
		ProcessedPanelMap.Add(P,node);
		
		// Process Peers
		if (next!=null) {
			// The chain after the item is built last. The item was mapped just before, so loops
			// close on it.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		// Return
		return node;
	}//ProcessMenuItemNode
	
	/// <summary>
	/// Leaf condition comparing a named flag with a wanted value. A missing "Value" slot logs a
	/// warning and wants false. It has no outgoing connection, so nothing is recursed into.
	/// </summary>
	protected ConversationNode ProcessConditionNode(Spaghetti.Panel P) {
		string S=GetFlagNameFromPanel(P);
		bool V=GetFlagValueFromPanel(P);
		ConversationNode node=new ConditionNode(S,V);

		if (node==null) {
			Debug.LogError("Failed to find Condition:"+S);
		}//if
		
	
		// Mapping lets several menu items that share this condition panel receive the same node.
		ProcessedPanelMap.Add(P, node);
	
		return node;
	}//ProcessConditionNode


	/// <summary>
	/// Leaf condition on a character enum. The "Character" slot is required.
	/// </summary>
	protected ConversationNode ProcessCharacterPresentConditionNode(Spaghetti.Panel P) {
		PublicConstants.Character C=GetCharacterFromPanel(P);
		ConversationNode node=new CharacterPresentConditionNode(C);
		
		if (node==null) {
			Debug.LogError("Failed to find CharacterPresent:"+C);
		}//if
		
		
		// Mapped so the same panel reused under another item resolves to this node.
		ProcessedPanelMap.Add(P, node);
		
		return node;
	}//ProcessCharacterPresentConditionNode

	/// <summary>
	/// Leaf condition on a task, a sub-task and a task state. The state is the "TaskState" slot's
	/// integer cast to the enum, and that slot must exist.
	/// </summary>
	protected ConversationNode ProcessSubTaskConditionNode(Spaghetti.Panel P) {
		string S=GetTaskNameFromPanel(P);
		string ST=GetSubTaskNameFromPanel(P);
		PublicConstants.TaskState TS=GetTaskStateFromPanel(P);
		ConversationNode node=new SubTaskConditionNode(S,ST,TS);
		
		if (node==null) {
			Debug.LogError("Failed to find TaskCondition:"+S);
		}//if
		
		
		// Mapped; no outgoing links to follow.
		ProcessedPanelMap.Add(P, node);
		
		return node;
	}//ProcessSubTaskConditionNode

	/// <summary>
	/// Leaf condition that takes no slot data at all, so the panel only contributes its type.
	/// </summary>
	protected ConversationNode ProcessAdvisorHelpEnabledConditionNode(Spaghetti.Panel P) {
		ConversationNode node=new AdvisorHelpEnabledConditionNode();
		
		
		// Mapped for reuse like the other condition handlers.
		ProcessedPanelMap.Add(P, node);
		
		return node;
	}//ProcessAdvisorHelpEnabledConditionNode

	/// <summary>
	/// Leaf condition on an item name with a wanted result. The result falls back to false and the
	/// item name to an empty string when their slots are missing.
	/// </summary>
	protected ConversationNode ProcessHaveItemConditionNode(Spaghetti.Panel P) {
		string S=GetItemNameFromPanel(P);
		bool V=GetDesiredResultFromPanel(P);
		ConversationNode node=new HaveItemConditionNode(S,V);
		
		if (node==null) {
			Debug.LogError("Failed to find Item:"+S);
		}//if
		
		
		// Mapped; conditions never recurse.
		ProcessedPanelMap.Add(P, node);
		
		return node;
	}//ProcessHaveItemConditionNode

	/// <summary>
	/// Leaf condition on one task's state, read as the "TaskState" slot's integer cast to the enum.
	/// </summary>
	protected ConversationNode ProcessTaskConditionNode(Spaghetti.Panel P) {
		string S=GetTaskNameFromPanel(P);
		PublicConstants.TaskState V=GetTaskStateFromPanel(P);
		ConversationNode node=new TaskConditionNode(S,V);
		
		if (node==null) {
			Debug.LogError("Failed to find TaskCondition:"+S);
		}//if
		
		
		// Mapped; no outgoing links to follow.
		ProcessedPanelMap.Add(P, node);
		
		return node;
	}//ProcessTaskConditionNode


	/// <summary>
	/// Turn node built from the character and the required "PointName" slot. The node constructor
	/// receives only those two values.
	/// </summary>
	protected ConversationNode ProcessTurnCharacterNode(Spaghetti.Panel P) {
		// Gather Data	
		float D=GetDelayFromPanel(P);
		PublicConstants.Character C=GetCharacterFromPanel(P);
		string S=GetPointNameFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		// Create Node
		ConversationNode node=new TurnCharacterNode(C,S);
		
		
		// Map it
		ProcessedPanelMap.Add(P,node);
		
		
		// Process Peers
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		// Return
		return node;
	}//ProcessTurnCharacterNode

	/// <summary>
	/// Warp node built from a character, a point name and the integer "NodeIndex". Both the point
	/// and index slots must exist because their getters do not check for null.
	/// </summary>
	protected ConversationNode ProcessWarpCharacterNode(Spaghetti.Panel P) {
		// Gather Data	
		float D=GetDelayFromPanel(P);
		PublicConstants.Character C=GetCharacterFromPanel(P);
		string S=GetPointNameFromPanel(P);
		int I=GetNodeIndexFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		// Create Node
		ConversationNode node=new WarpCharacterNode(C,S,I);
		
		
		// Map it
		ProcessedPanelMap.Add(P,node);
		
		
		// Process Peers
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		// Return
		return node;
	}//ProcessWarpCharacterNode
	
	/// <summary>
	/// Walk-to-point node built from the character and the "PointName" slot.
	/// </summary>
	protected ConversationNode ProcessWalkToPointCharacterNode(Spaghetti.Panel P) {
		// Gather Data	
		float D=GetDelayFromPanel(P);
		PublicConstants.Character C=GetCharacterFromPanel(P);
		string S=GetPointNameFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		// Create Node
		ConversationNode node=new WalkToPointCharacterNode(C,S);
		
		
		// Map it
		ProcessedPanelMap.Add(P,node);
		
		
		// Process Peers
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		// Return
		return node;
	}//ProcessWalkToPointCharacterNode

	/// <summary>
	/// Walk node that follows a named spline. The "SplineName" slot is required.
	/// </summary>
	protected ConversationNode ProcessWalkCharacterNode(Spaghetti.Panel P) {
		// Gather Data	
		float D=GetDelayFromPanel(P);
		PublicConstants.Character C=GetCharacterFromPanel(P);
		string S=GetSplineNameFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		// Create Node
		ConversationNode node=new WalkCharacterNode(C,S);
		
		
		// Map it
		ProcessedPanelMap.Add(P,node);
		
		
		// Process Peers
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		// Return
		return node;
	}//ProcessWalkCharacterNode


	/// <summary>
	/// Branching node on a task and sub-task. It has no "Next"; flow continues through its "True"
	/// and "False" outputs. A missing Task or SubTask slot logs a warning and uses an empty name.
	/// </summary>
	protected ConversationNode ProcessSubTaskActiveNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetTaskNameFromPanel(P);
		string ST=GetSubTaskNameFromPanel(P);
		Spaghetti.Panel True=GetTrueNodeFromPanel(P);
		Spaghetti.Panel False=GetFalseNodeFromPanel(P);
		
		SubTaskActiveNode node=new SubTaskActiveNode(D,S,ST);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		
		// Process Children
		if (True!=null && False!=null) {
			// Both branch targets are built here, true first. Either may resolve to an existing
			// node if it was visited earlier.
			node.SetTrueFalseNodes(ProcessNode(True),ProcessNode(False));
		}//if
		
		return node;
	}//ProcessSubTaskActiveNode

	/// <summary>
	/// Branching node on whether a sub-task is resolved, with the same slots and branch rules as
	/// the active-sub-task handler.
	/// </summary>
	protected ConversationNode ProcessSubTaskResolvedNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetTaskNameFromPanel(P);
		string ST=GetSubTaskNameFromPanel(P);
		Spaghetti.Panel True=GetTrueNodeFromPanel(P);
		Spaghetti.Panel False=GetFalseNodeFromPanel(P);
		
		SubTaskResolvedNode node=new SubTaskResolvedNode(D,S,ST);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (True!=null && False!=null) {
			// Both branches must be connected for either to be attached.
			node.SetTrueFalseNodes(ProcessNode(True),ProcessNode(False));
		}//if
		
		return node;
	}//ProcessSubTaskResolvedNode

	/// <summary>
	/// Branching node on a single task name.
	/// </summary>
	protected ConversationNode ProcessTaskActiveNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetTaskNameFromPanel(P);
		Spaghetti.Panel True=GetTrueNodeFromPanel(P);
		Spaghetti.Panel False=GetFalseNodeFromPanel(P);
		
		TaskActiveNode node=new TaskActiveNode(D,S);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (True!=null && False!=null) {
			// True branch is processed before false, which sets the visiting order of the
			// subgraphs.
			node.SetTrueFalseNodes(ProcessNode(True),ProcessNode(False));
		}//if
		
		return node;
	}//ProcessTaskActiveNode


	/// <summary>
	/// Branching node on a task name, shaped like the task-active handler.
	/// </summary>
	protected ConversationNode ProcessTaskResolvedNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetTaskNameFromPanel(P);
		Spaghetti.Panel True=GetTrueNodeFromPanel(P);
		Spaghetti.Panel False=GetFalseNodeFromPanel(P);
		
		TaskResolvedNode node=new TaskResolvedNode(D,S);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (True!=null && False!=null) {
			// Both branches must be connected for either to be attached.
			node.SetTrueFalseNodes(ProcessNode(True),ProcessNode(False));
		}//if
		
		return node;
	}//ProcessTaskResolvedNode
	
	/// <summary>
	/// Branching node on a scene name taken from the "Scene" slot. A missing slot logs a warning
	/// and uses an empty name.
	/// </summary>
	protected ConversationNode ProcessIsInLocationNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetSceneNameFromPanel(P);
		Spaghetti.Panel True=GetTrueNodeFromPanel(P);
		Spaghetti.Panel False=GetFalseNodeFromPanel(P);
		
		IsInLocationNode node=new IsInLocationNode(D,S);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (True!=null && False!=null) {
			// Both branches must be connected for either to be attached.
			node.SetTrueFalseNodes(ProcessNode(True),ProcessNode(False));
		}//if
		
		return node;
	}//ProcessIsInLocationNode

	/// <summary>
	/// Branching node on an item name. Unlike the item condition above, it has no wanted-result
	/// value; the outcome picks the branch.
	/// </summary>
	protected ConversationNode ProcessHaveItemNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetItemNameFromPanel(P);
		Spaghetti.Panel True=GetTrueNodeFromPanel(P);
		Spaghetti.Panel False=GetFalseNodeFromPanel(P);
		
		HaveItemNode node=new HaveItemNode(D,S);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (True!=null && False!=null) {
			// Both branches must be connected for either to be attached.
			node.SetTrueFalseNodes(ProcessNode(True),ProcessNode(False));
		}//if
		
		return node;
	}//ProcessHaveItemNode

	/// <summary>
	/// Branching node on a location name from the "Location" slot.
	/// </summary>
	protected ConversationNode ProcessIsLocationUnlockedNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetLocationNameFromPanel(P);
		Spaghetti.Panel True=GetTrueNodeFromPanel(P);
		Spaghetti.Panel False=GetFalseNodeFromPanel(P);
		
		IsLocationUnlockedNode node=new IsLocationUnlockedNode(D,S);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (True!=null && False!=null) {
			// Both branches must be connected for either to be attached.
			node.SetTrueFalseNodes(ProcessNode(True),ProcessNode(False));
		}//if
		
		return node;
	}//ProcessIsLocationUnlockedNode

	
	/// <summary>
	/// Branching node on a flag name. Compare it with SetFlag, which writes a flag and continues
	/// linearly.
	/// </summary>
	protected ConversationNode ProcessGetFlagNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetFlagNameFromPanel(P);
		Spaghetti.Panel True=GetTrueNodeFromPanel(P);
		Spaghetti.Panel False=GetFalseNodeFromPanel(P);
		
		GetFlagNode node=new GetFlagNode(D,S);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (True!=null && False!=null) {
			// Both branches must be connected for either to be attached.
			node.SetTrueFalseNodes(ProcessNode(True),ProcessNode(False));
		}//if
		
		return node;
	}//ProcessGetFlagNode

	/// <summary>
	/// Pure wait node built from the "Delay" slot alone, 0 when the slot is absent.
	/// </summary>
	protected ConversationNode ProcessDelayNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new DelayConversationNode(D);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessDelayNode
	
	
	/// <summary>
	/// Writes a flag. A missing "Flag" or "Value" slot logs a warning and falls back to an empty
	/// name or false.
	/// </summary>
	protected ConversationNode ProcessSetFlagNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetFlagNameFromPanel(P);
		bool V=GetFlagValueFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);

		ConversationNode node=new SetFlagNode(D, S, V);

		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if

		return node;
	}//ProcessSetFlagNode

	/// <summary>
	/// Achievement node carrying a name from the "Achievement" slot. A missing slot logs a warning
	/// and gives an empty name.
	/// </summary>
	protected ConversationNode ProcessUnlockAchievementNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetAchievementNameFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new UnlockAchievementNode(D, S);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessUnlockAchievementNode

	/// <summary>
	/// Location unlock node named from the "Location" slot.
	/// </summary>
	protected ConversationNode ProcessUnlockLocationNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetLocationNameFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new UnlockLocationNode(D, S);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessUnlockLocationNode

	/// <summary>
	/// Location lock node, the counterpart of the unlock handler with the same slots.
	/// </summary>
	protected ConversationNode ProcessLockLocationNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetLocationNameFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new LockLocationNode(D, S);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessLockLocationNode

	/// <summary>
	/// Adds a sub-task under a task. Both names come from their own slots and default to empty
	/// after a warning.
	/// </summary>
	protected ConversationNode ProcessAddSubTaskNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetTaskNameFromPanel(P);
		string ST=GetSubTaskNameFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new AddSubTaskNode(D, S, ST);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessAddSubTaskNode

	/// <summary>
	/// Adds a task by name.
	/// </summary>
	protected ConversationNode ProcessAddTaskNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetTaskNameFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new AddTaskNode(D, S);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessAddTaskNode

	/// <summary>
	/// Resolves a sub-task of a task, using the same slots as the add-sub-task handler.
	/// </summary>
	protected ConversationNode ProcessResolveSubTaskNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetTaskNameFromPanel(P);
		string ST=GetSubTaskNameFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new ResolveSubTaskNode(D, S, ST);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessResolveSubTaskNode

	/// <summary>
	/// Resolves a task by name.
	/// </summary>
	protected ConversationNode ProcessResolveTaskNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetTaskNameFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new ResolveTaskNode(D, S);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessResolveTaskNode

	
	/// <summary>
	/// Enables a character's agent. The "FirstTime" flag defaults to false when its slot is absent.
	/// </summary>
	protected ConversationNode ProcessEnableAgentNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		PublicConstants.Character C=GetCharacterFromPanel(P);
		bool B=GetFirstTimeFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new EnableAgentNode(D,C,B);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessEnableAgentNode

	/// <summary>
	/// Disables a character's agent. It takes only the delay and the character.
	/// </summary>
	protected ConversationNode ProcessDisableAgentNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		PublicConstants.Character C=GetCharacterFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node= new DisableAgentNode(D,C);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessDisableAgentNode

	/// <summary>
	/// Re-parenting node naming a child object and a parent object. Either name becomes empty when
	/// its slot is missing, without a warning.
	/// </summary>
	protected ConversationNode ProcessSetParentNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string C=GetChildNameFromPanel(P);
		string Pa=GetParentNameFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new SetParentNode(D,C,Pa);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessSetParentNode

	/// <summary>
	/// Enables a named object. The "Recursive" flag defaults to false.
	/// </summary>
	protected ConversationNode ProcessEnableObjectNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string O=GetObjectNameFromPanel(P);
		bool R=GetRecursiveFlagFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new EnableObjectNode(D,O,R);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessEnableObjectNode

	/// <summary>
	/// Disables a named object, with the same slots and defaults as the enable handler.
	/// </summary>
	protected ConversationNode ProcessDisableObjectNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string O=GetObjectNameFromPanel(P);
		bool R=GetRecursiveFlagFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new DisableObjectNode(D,O,R);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessDisableObjectNode

	/// <summary>
	/// Enables a hotspot by name, empty when the "Hotspot" slot is missing.
	/// </summary>
	protected ConversationNode ProcessEnableHotspotNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetHotspotNameFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new EnableHotspotNode(D,S);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessEnableHotspotNode

	/// <summary>
	/// Disables a hotspot by name.
	/// </summary>
	protected ConversationNode ProcessDisableHotspotNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetHotspotNameFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new DisableHotspotNode(D,S);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessDisableHotspotNode
	
	
	/// <summary>
	/// Enables one action on a hotspot. The action is the "Action" slot's integer cast to
	/// HotspotAction.ActionType, and that slot must exist.
	/// </summary>
	protected ConversationNode ProcessEnableHotspotActionNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetHotspotNameFromPanel(P);
		HotspotAction.ActionType A=GetHotspotActionFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new EnableHotspotActionNode(D,S,A);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessEnableHotspotActionNode

	/// <summary>
	/// Disables one action on a hotspot, reading the same two slots as the enable handler.
	/// </summary>
	protected ConversationNode ProcessDisableHotspotActionNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetHotspotNameFromPanel(P);
		HotspotAction.ActionType A=GetHotspotActionFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new DisableHotspotActionNode(D,S,A);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessDisableHotspotActionNode


	/// <summary>
	/// Cutscene node named from the "Cutscene" slot, empty when absent.
	/// </summary>
	protected ConversationNode ProcessPlayCutsceneNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetCutsceneNameFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node= new PlayCutsceneNode(D,S);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessPlayCutsceneNode
	

	/// <summary>
	/// Builds a message broadcast whose payload type is chosen by the "MessageType" slot. Only the
	/// matching payload slot is read, and the BroadcastMessageNode constructor overload for that
	/// type is used.
	/// </summary>
	protected ConversationNode ProcessBroadcastMessageNode(Spaghetti.Panel P) {
		
		
		// Defaults for all four payload kinds; only the one picked by the switch is overwritten
		// and passed on.
		string S = string.Empty;
		float F = 0.0f;
		int I = 0;
		bool B = false;
		
		
		float D=GetDelayFromPanel(P);
		string N=GetMessageNameFromPanel(P);
		
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		// A panel without a "MessageType" slot is treated as Bool.
		PublicConstants.MessageType V=GetMessageTypeFromPanel(P);
		
		// Each case maps and recurses itself and then returns, so the code after the switch is
		// never reached.
		switch(V) {
		case PublicConstants.MessageType.Float:
			F=GetMessageFloatFromPanel(P);
			// Float payload from "MessageFloat", 0 with a warning when the slot is missing.
			ConversationNode cnf=new BroadcastMessageNode(D, N, F);
			// Map it
			ProcessedPanelMap.Add(P,cnf);
			
			// Process Children
			if (next!=null) {
				cnf.SetNextNode(ProcessNode(next));
			}//if
			return cnf;
		case PublicConstants.MessageType.Int:
			I=GetMessageIntFromPanel(P);	
			// Int payload from "MessageInt", 0 with a warning when the slot is missing.
			ConversationNode cni=new BroadcastMessageNode(D, N, I);
			// Map it
			ProcessedPanelMap.Add(P,cni);
			
			// Process Children
			if (next!=null) {
				cni.SetNextNode(ProcessNode(next));
			}//if
			return cni;
		case PublicConstants.MessageType.String:
			S=GetMessageStringFromPanel(P);
			// String payload from "MessageString", empty with a warning when the slot is missing.
			ConversationNode cns=new BroadcastMessageNode(D, N, S);
			// Map it
			ProcessedPanelMap.Add(P,cns);
			
			// Process Children
			if (next!=null) {
				cns.SetNextNode(ProcessNode(next));
			}//if
			return cns;
		case PublicConstants.MessageType.Bool:
			B=GetMessageBoolFromPanel(P);
			// Bool payload from "MessageBool", false with a warning when the slot is missing.
			ConversationNode cnb=new BroadcastMessageNode(D, N, B);
			// Map it
			ProcessedPanelMap.Add(P,cnb);
			
			// Process Children
			if (next!=null) {
				cnb.SetNextNode(ProcessNode(next));
			}//if
			return cnb;
		default:
			// An integer that matches none of the four types returns null without mapping, so
			// later references to this panel also get null.
			return null;
		}//switch

		
		
	}//ProcessBroadcastMessageNode

	/// <summary>
	/// Camera transition-in node carrying only a delay.
	/// </summary>
	protected ConversationNode ProcessCameraTransitionInNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new CameraTransitionInNode(D);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if

		return node;
	}//ProcessCameraTransitionInNode

	/// <summary>
	/// Camera transition-out node carrying only a delay.
	/// </summary>
	protected ConversationNode ProcessCameraTransitionOutNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new CameraTransitionOutNode(D);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if

		return node;
	}//ProcessCameraTransitionOutNode

	/// <summary>
	/// Camera blink node naming a camera. A missing "Camera" slot logs a warning and gives an empty
	/// name.
	/// </summary>
	protected ConversationNode ProcessBlinkCameraNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetCameraNameFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new BlinkCameraNode(D,S);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if

		return node;
	}//ProcessBlinkCameraNode

	/// <summary>
	/// Camera switch node, reading the same "Camera" slot as the blink handler.
	/// </summary>
	protected ConversationNode ProcessSwitchCameraNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetCameraNameFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new SwitchCameraNode(D,S);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if

		return node;
	}//ProcessSwitchCameraNode

	/// <summary>
	/// Map-screen trigger. "ForceLocation" defaults to false.
	/// </summary>
	protected ConversationNode ProcessTriggerMapScreenNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		bool F=GetForceLocationFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node= new TriggerMapScreenNode(D,F);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessTriggerMapScreenNode
	
	/// <summary>
	/// Exit trigger naming an exit from the "Exit" slot, empty when absent.
	/// </summary>
	protected ConversationNode ProcessTriggerExitNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetExitNameFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new TriggerExitNode(D,S);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessTriggerExitNode
	
	/// <summary>
	/// Stops a sound named by the "Sound" slot.
	/// </summary>
	protected ConversationNode ProcessStopSoundNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetSoundNameFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new StopSoundNode(D,S);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if

		return node;
	}//ProcessStopSoundNode
	
	/// <summary>
	/// Plays a sound. The volume falls back to 1.0 and the wait flag to false when their slots are
	/// missing.
	/// </summary>
	protected ConversationNode ProcessPlaySoundNode(Spaghetti.Panel P) {
		float D=GetDelayFromPanel(P);
		string S=GetSoundNameFromPanel(P);
		float V=GetVolumeFromPanel(P);
		bool W=GetWaitFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new PlaySoundNode(D,S,V,W);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if

		return node;
	}//ProcessPlaySoundNode
	
	/// <summary>
	/// Starts a character animation. Speed defaults to 1.0, blend time to 0.25 and wrap mode to
	/// ClampForever. The constructor takes blend time before wrap mode, the reverse of the order in
	/// which they are read here.
	/// </summary>
	protected ConversationNode ProcessStartAnimationNode(Spaghetti.Panel P) {
		PublicConstants.Character C=GetCharacterFromPanel(P);
		float D=GetDelayFromPanel(P);
		string S=GetAnimFromPanel(P);
		float V=GetAnimSpeedFromPanel(P);
		WrapMode A=GetAnimWrapModeFromPanel(P);
		float B=GetAnimBlendTimeFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new StartAnimationNode(D,C,S,V,B,A);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if

		return node;
	}//ProcessStartAnimationNode
	
	/// <summary>
	/// Like StartAnimation but can also carry a sound, its volume and a trigger time. The "Anim"
	/// and "Character" slots are required.
	/// </summary>
	protected ConversationNode ProcessPlayAnimationNode(Spaghetti.Panel P){
		PublicConstants.Character C=GetCharacterFromPanel(P);
		float D=GetDelayFromPanel(P);
		string S=GetAnimFromPanel(P);
		float V=GetAnimSpeedFromPanel(P);
		WrapMode A=GetAnimWrapModeFromPanel(P);
		float B=GetAnimBlendTimeFromPanel(P);
		string SN=GetSoundNameFromPanel(P);
		float VO=GetVolumeFromPanel(P);
		float TT=GetTriggerTimeFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node;
		// The sound-carrying overload is used whenever the sound name is not null. A missing
		// "Sound" slot yields string.Empty, which still takes this first branch.
		if (SN!=null) {
			node=new PlayAnimationNode(D,C,S,V,B,A,SN,VO,TT);
		}//if
		else {
			node=new PlayAnimationNode(D,C,S,V,B,A);
		}//else
		
		// Map it
		ProcessedPanelMap.Add(P,node);


		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if

		return node;
	}//ProcessPlayAnimationNode
	
	/// <summary>
	/// Hand-over node: the giving character and its animation, the receiving character and its
	/// animation, an item name, and a take time defaulting to 0.5. "Anim", "Character",
	/// "ReceivingCharacter" and "ReceivingAnim" must exist.
	/// </summary>
	protected ConversationNode ProcessReceiveItemNode(Spaghetti.Panel P){
		float D=GetDelayFromPanel(P);
		PublicConstants.Character V=GetCharacterFromPanel(P);
		string I=GetItemNameFromPanel(P);
		string A=GetAnimFromPanel(P);
		float T=GetTakeTimeFromPanel(P);
		PublicConstants.Character RC=GetReceivingCharacterFromPanel(P);
		string RA=GetReceivingAnimFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		
		// Argument order differs from the read order: the giver's animation and the receiver come
		// before the item and the time.
		ConversationNode node=new ReceiveItemNode(D, V, A, RC, RA, I, T);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessReceiveItemNode
	
	
	/// <summary>
	/// Puts an item onto a named object, reading the same slots as TakeItem.
	/// </summary>
	protected ConversationNode ProcessPutItemNode(Spaghetti.Panel P){
		float D=GetDelayFromPanel(P);
		PublicConstants.Character V=GetCharacterFromPanel(P);
		string O=GetObjectNameFromPanel(P);
		string I=GetItemNameFromPanel(P);
		string A=GetAnimFromPanel(P);
		float T=GetTakeTimeFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		
		// Arguments go in as delay, character, animation, object, item, time.
		ConversationNode node=new PutItemNode(D, V, A, O, I, T);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessPutItemNode

	/// <summary>
	/// Replaces a character's walk animation with the required "NewWalkAnim" value.
	/// </summary>
	protected ConversationNode ProcessSetWalkAnimNode(Spaghetti.Panel P){
		float D=GetDelayFromPanel(P);
		PublicConstants.Character C=GetCharacterFromPanel(P);
		string S=GetNewWalkAnimFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new SetWalkAnimNode(D,C,S);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessSetWalkAnimNode


	/// <summary>
	/// Sets a character's default idle from the required "NewIdleAnim". "IdleWhenDone" and
	/// "IdleImmediately" both default to false.
	/// </summary>
	protected ConversationNode ProcessSetDefaultIdleNode(Spaghetti.Panel P){
		float D=GetDelayFromPanel(P);
		PublicConstants.Character C=GetCharacterFromPanel(P);
		string S=GetNewIdleAnimFromPanel(P);
		bool B=GetIdleWhenDoneFromPanel(P);
		bool W=GetIdleImmediatelyFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new SetDefaultIdleNode(D,C,S,B,W);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessSetDefaultIdleNode


	/// <summary>
	/// Transition node combining an animation, a new idle, a point, idle/walk/rotation flags and an
	/// optional sound. Of the flags, only DeltaRotation defaults to true; Walk and IdleWhenDone
	/// default to false. "Anim", "NewIdleAnim" and "PointName" are required.
	/// </summary>
	protected ConversationNode ProcessTransitionNode(Spaghetti.Panel P){
		float D=GetDelayFromPanel(P);
		PublicConstants.Character C=GetCharacterFromPanel(P);
		string S=GetAnimFromPanel(P);
		string I=GetNewIdleAnimFromPanel(P);
		string Pt=GetPointNameFromPanel(P);
		bool B=GetIdleWhenDoneFromPanel(P);
		bool W=GetWalkBoolFromPanel(P);
		bool R=GetDeltaRotationFromPanel(P);
		string SN=GetSoundNameFromPanel(P);
		float V=GetVolumeFromPanel(P);
		float T=GetTriggerTimeFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new TransitionNode(D,C,S,I,Pt,B,W,R,SN,V,T);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessTransitionNode

	/// <summary>
	/// Stand-up node built from the required "StandUpAnim", "NewIdleAnim" and "StandPoint" slots
	/// plus the optional idle, sound, volume and trigger-time values.
	/// </summary>
	protected ConversationNode ProcessStandUpNode(Spaghetti.Panel P){
		float D=GetDelayFromPanel(P);
		PublicConstants.Character C=GetCharacterFromPanel(P);
		string S=GetStandUpAnimFromPanel(P);
		string I=GetNewIdleAnimFromPanel(P);
		string Pt=GetStandPositionFromPanel(P);
		bool B=GetIdleWhenDoneFromPanel(P);
		string SN=GetSoundNameFromPanel(P);
		float V=GetVolumeFromPanel(P);
		float T=GetTriggerTimeFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new StandUpNode(D,C,S,I,Pt,B,SN,V,T);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessStandUpNode
	
	/// <summary>
	/// Sit-down node, the mirror of StandUp, using the "SitDownAnim" and "SitPoint" slots instead.
	/// </summary>
	protected ConversationNode ProcessSitDownNode(Spaghetti.Panel P){
		float D=GetDelayFromPanel(P);
		PublicConstants.Character C=GetCharacterFromPanel(P);
		string S=GetSitDownAnimFromPanel(P);
		string I=GetNewIdleAnimFromPanel(P);
		string Pt=GetSitPositionFromPanel(P);
		bool B=GetIdleWhenDoneFromPanel(P);
		string SN=GetSoundNameFromPanel(P);
		float V=GetVolumeFromPanel(P);
		float T=GetTriggerTimeFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new SitDownNode(D,C,S,I,Pt,B,SN,V,T);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessSitDownNode
	
	
	/// <summary>
	/// Same as RemoveItem but passes true as the extra constructor argument. That is the only
	/// difference between the two panel types.
	/// </summary>
	protected ConversationNode ProcessRemoveItemSilentNode(Spaghetti.Panel P){
		float D=GetDelayFromPanel(P);
		string I=GetItemNameFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new RemoveItemNode(D,I,true);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessRemoveItemSilentNode

	
	/// <summary>
	/// Removes an item using the two-argument constructor, without the extra true flag.
	/// </summary>
	protected ConversationNode ProcessRemoveItemNode(Spaghetti.Panel P){
		float D=GetDelayFromPanel(P);
		string I=GetItemNameFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new RemoveItemNode(D,I);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessRemoveItemNode
	
	/// <summary>
	/// Adds an item, passing true as the extra argument just as RemoveItemSilent does.
	/// </summary>
	protected ConversationNode ProcessAddItemSilentNode(Spaghetti.Panel P){
		float D=GetDelayFromPanel(P);
		string I=GetItemNameFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new AddItemNode(D,I,true);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessAddItemSilentNode

	
	/// <summary>
	/// Adds an item using the two-argument constructor.
	/// </summary>
	protected ConversationNode ProcessAddItemNode(Spaghetti.Panel P){
		float D=GetDelayFromPanel(P);
		string I=GetItemNameFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		ConversationNode node=new AddItemNode(D,I);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessAddItemNode
	
	/// <summary>
	/// Takes an item from a named object with a character animation. Take time defaults to 0.5;
	/// "Anim" and "Character" must exist.
	/// </summary>
	protected ConversationNode ProcessTakeItemNode(Spaghetti.Panel P){
		float D=GetDelayFromPanel(P);
		PublicConstants.Character V=GetCharacterFromPanel(P);
		string O=GetObjectNameFromPanel(P);
		string I=GetItemNameFromPanel(P);
		string A=GetAnimFromPanel(P);
		float T=GetTakeTimeFromPanel(P);
		Spaghetti.Panel next=GetNextNodeFromPanel(P);
		
		
		ConversationNode node=new TakeItemNode(D, V, A, O, I, T);
		
		// Map it
		ProcessedPanelMap.Add(P,node);

		// Process Children
		if (next!=null) {
			// Chain continues through "Next", if connected.
			node.SetNextNode(ProcessNode(next));
		}//if
		
		return node;
	}//ProcessTakeItemNode

	/// <summary>
	/// Like most optional string getters below, this returns string.Empty rather than null when the
	/// slot is missing, and logs nothing.
	/// </summary>
	protected string GetExitNameFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot Ex=P.FindSlot("Exit");
		if (Ex!=null) {
			return Ex.GetDataString();
		} else {	
			return string.Empty;
		}//else
	}//GetExitNameFromPanel

	protected string GetSoundNameFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot Sn=P.FindSlot("Sound");
		if (Sn!=null) {
			return Sn.GetDataString();
		} else {	
			return string.Empty;
		}//else
	}//GetSoundNameFromPanel
	
	/// <summary>
	/// Trigger time defaults to 0 when the panel has no "TriggerTime" slot.
	/// </summary>
	protected float GetTriggerTimeFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot Tt=P.FindSlot("TriggerTime");
		if (Tt!=null) {
			return Tt.GetDataFloat();
		} else {	
			return 0.0f;
		}//else
	}//GetTriggerTimeFromPanel
	
	/// <summary>
	/// Volume defaults to full, 1.0, rather than 0, so a panel with no "Volume" slot still plays
	/// audibly.
	/// </summary>
	protected float GetVolumeFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot Vo=P.FindSlot("Volume");
		if (Vo!=null) {
			return Vo.GetDataFloat();
		} else {	
			return 1.0f;
		}//else
	}//GetVolumeFromPanel
	
	/// <summary>
	/// Defaults to true, the only one of these boolean slot getters besides ShowHead whose fallback
	/// is not false.
	/// </summary>
	protected bool GetDeltaRotationFromPanel(Spaghetti.Panel P){
		Spaghetti.Slot Dr=P.FindSlot("DeltaRotation");
		if (Dr!=null){
			return Dr.GetDataBool();}//if
		else {
			return true;
		}//else
		
	}//GetDeltaRotationFromPanel

	protected bool GetWalkBoolFromPanel(Spaghetti.Panel P){
		Spaghetti.Slot W=P.FindSlot("Walk");
		if (W!=null){
			return W.GetDataBool();}//if
		else {
			return false;
		}//else
		
	}//GetWalkBool

	protected bool GetIdleImmediatelyFromPanel(Spaghetti.Panel P){
		Spaghetti.Slot B=P.FindSlot("IdleImmediately");
		if (B!=null){
			return B.GetDataBool();}//if
		else {
			return false;
		}//else
		
	}//GetIdleImmediatelyFromPanel	
	
	protected bool GetIdleWhenDoneFromPanel(Spaghetti.Panel P){
		Spaghetti.Slot B=P.FindSlot("IdleWhenDone");
		if (B!=null){
			return B.GetDataBool();}//if
		else {
			return false;
		}//else

	}//GetIdleWhenDone

	protected bool GetWaitFromPanel(Spaghetti.Panel P){
		Spaghetti.Slot W=P.FindSlot("Wait");
		if (W!=null){
			return W.GetDataBool();}//if
		else {
			return false;
		}//else
	}//GetWaitFromPanel
	
	/// <summary>
	/// Converts the stored integer into Unity's WrapMode. Once maps to Clamp, which Unity treats as
	/// the same mode. Any unlisted value, or a missing slot, gives ClampForever.
	/// </summary>
	protected WrapMode GetAnimWrapModeFromPanel(Spaghetti.Panel P){
		Spaghetti.Slot A=P.FindSlot("AnimationWrapMode");
		if (A!=null){
			PublicConstants.CustomWrapMode V=(PublicConstants.CustomWrapMode) A.GetDataInt();
			switch (V){
			case PublicConstants.CustomWrapMode.Clamp:
				return WrapMode.Clamp;
			case PublicConstants.CustomWrapMode.ClampForever:
				return WrapMode.ClampForever;
			case PublicConstants.CustomWrapMode.Default:
				return WrapMode.Default;
			case PublicConstants.CustomWrapMode.Loop:
				return WrapMode.Loop;
			case PublicConstants.CustomWrapMode.Once:
				return WrapMode.Clamp;
			case PublicConstants.CustomWrapMode.PingPong:
				return WrapMode.PingPong;
			default:
				return WrapMode.ClampForever;
			}//switch
			
		} else {
			return WrapMode.ClampForever;
		}//else
	}//GetAnimWrapModeFromPanel
	
	/// <summary>
	/// Blend time falls back to 0.25 seconds when the "AnimationBlendTime" slot is absent.
	/// </summary>
	protected float GetAnimBlendTimeFromPanel(Spaghetti.Panel P){
		Spaghetti.Slot A=P.FindSlot("AnimationBlendTime");
		if (A!=null){
			return A.GetDataFloat();}//if
		else {
			return 0.25f;
		}//else

	}//GetAnimBlendTime

	/// <summary>
	/// Animation speed falls back to 1.0, normal speed.
	/// </summary>
	protected float GetAnimSpeedFromPanel(Spaghetti.Panel P){
		Spaghetti.Slot A=P.FindSlot("AnimationSpeed");
		if (A!=null){
			return A.GetDataFloat();}//if
		else {
			return 1.0f;
		}//else
	}//GetAnimSpeed

	/// <summary>
	/// Finds a slot by scanning every slot on the panel and comparing labels with ==. It returns
	/// the first match or null, without going through FindSlot. Only the ShowHead and HeadCamera
	/// getters use it.
	/// </summary>
	private Spaghetti.Slot FindSlotSafely(Spaghetti.Panel P, String SlotLabel){
		Spaghetti.Slot [] slots=P.GetSlots();
		foreach (Spaghetti.Slot testSlot in slots) {
			if (testSlot.GetLabel()==SlotLabel){
				return testSlot;
			}//if
		}//foreach
		return null;
		
	}//FindSlotSafely

	/// <summary>
	/// A missing "ShowHead" slot means the head is shown.
	/// </summary>
	protected bool GetShowHeadFromPanel(Spaghetti.Panel P){
		Spaghetti.Slot Sh=FindSlotSafely(P, "ShowHead");
		if (Sh!=null){
			return Sh.GetDataBool();}//if
		else {
			return true;
		}//else
		
	}//GetShowHeadFromPanel

	/// <summary>
	/// A missing "HeadCamera" slot gives camera index 0.
	/// </summary>
	protected int GetHeadCameraFromPanel(Spaghetti.Panel P){
		Spaghetti.Slot Hc=FindSlotSafely(P, "HeadCamera");
		if (Hc!=null){
			return Hc.GetDataInt();}//if
		else {
			return 0;
		}//else
		
	}//GetHeadCameraFromPanel

	/// <summary>
	/// This getter and the ones down to GetStandPositionFromPanel call into the slot directly. Each
	/// panel type that uses them must have the named slot.
	/// </summary>
	protected string GetReceivingAnimFromPanel(Spaghetti.Panel P){
		Spaghetti.Slot Ra=P.FindSlot("ReceivingAnim");
		return Ra.GetDataString();
	}//GetReceivingAnimFromPanel
	
	protected string GetAnimFromPanel(Spaghetti.Panel P){
		Spaghetti.Slot An=P.FindSlot("Anim");
		return An.GetDataString();
	}//GetAnimFromPanel
	
	protected string GetStandUpAnimFromPanel(Spaghetti.Panel P){
		Spaghetti.Slot SA=P.FindSlot("StandUpAnim");
		return SA.GetDataString();
	}//GetStandUpAnimFromPanel
	
	protected string GetSitDownAnimFromPanel(Spaghetti.Panel P){
		Spaghetti.Slot SDA=P.FindSlot("SitDownAnim");
		return SDA.GetDataString();
	}//GetSitDownAnimFromPanel
	
	protected string GetNewIdleAnimFromPanel(Spaghetti.Panel P){
		Spaghetti.Slot NIA=P.FindSlot("NewIdleAnim");
		return NIA.GetDataString();
	}//GetNewIdleAnimFromPanel

	protected string GetNewWalkAnimFromPanel(Spaghetti.Panel P){
		Spaghetti.Slot NWA=P.FindSlot("NewWalkAnim");
		return NWA.GetDataString();
	}//GetNewWalkAnimFromPanel
	
	
	protected string GetSitPositionFromPanel(Spaghetti.Panel P){
		Spaghetti.Slot SP=P.FindSlot("SitPoint");
		return SP.GetDataString();
	}//GetSitPositionFromPanel
	
	protected string GetStandPositionFromPanel(Spaghetti.Panel P){
		Spaghetti.Slot SP=P.FindSlot("StandPoint");
		return SP.GetDataString();
	}//GetStandPositionFromPanel

	/// <summary>
	/// Missing "Camera" slot logs a generic warning and yields an empty name.
	/// </summary>
	protected string GetCameraNameFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot cn=P.FindSlot("Camera");

		if (cn!=null) {
			return cn.GetDataString();
		} else {
			Debug.Log ("**WARNING** No Slot Value on Panel");
			return string.Empty;
		}//else

	}//GetCameraNameFromPanel
	
	/// <summary>
	/// The message getters share one warning text, so the log does not say which slot was missing.
	/// </summary>
	protected string GetMessageNameFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot mn=P.FindSlot("MessageName");
		
		if (mn!=null) {
			return mn.GetDataString();
		} else {
			Debug.Log ("**WARNING** No Slot Value on Panel");
			return string.Empty;
		}//else
		
	}//GetMessageNameFromPanel

	protected string GetMessageStringFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot ms=P.FindSlot("MessageString");
		
		if (ms!=null) {
			return ms.GetDataString();
		} else {
			Debug.Log ("**WARNING** No Slot Value on Panel");
			return string.Empty;
		}//else
		
	}//GetMessageStringFromPanel
	
	protected float GetMessageFloatFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot mf=P.FindSlot("MessageFloat");
		
		if (mf!=null) {
			return mf.GetDataFloat();
		} else {
			Debug.Log ("**WARNING** No Slot Value on Panel");
			return 0.0f;
		}//else
		
	}//GetMessageFloatFromPanel
	
	protected int GetMessageIntFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot mi=P.FindSlot("MessageInt");
		
		if (mi!=null) {
			return mi.GetDataInt();
		} else {
			Debug.Log ("**WARNING** No Slot Value on Panel");
			return 0;
		}//else
		
	}//GetMessageIntFromPanel
	
	protected bool GetMessageBoolFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot mb=P.FindSlot("MessageBool");
		
		if (mb!=null) {
			return mb.GetDataBool();
		} else {
			Debug.Log ("**WARNING** No Slot Value on Panel");
			return false;
		}//else
		
	}//GetMessageBoolFromPanel

	/// <summary>
	/// The stored integer is cast straight to the enum. A value outside the enum reaches the
	/// broadcast handler's default case and produces no node.
	/// </summary>
	protected PublicConstants.MessageType GetMessageTypeFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot mt=P.FindSlot("MessageType");
		
		if (mt!=null) {
			return (PublicConstants.MessageType) mt.GetDataInt();
		} else {
			return PublicConstants.MessageType.Bool;
		}//else
		
	}//GetMessageTypeFromPanel
	
	/// <summary>
	/// Missing "Value" slot logs a warning and reads as false.
	/// </summary>
	protected bool GetFlagValueFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot v=P.FindSlot("Value");
		
		if (v!=null) {
			return v.GetDataBool();
		} else {
			Debug.Log ("**WARNING** No Slot Value on Panel");
			return false;
		}//else
		
	}//GetFlagValueFromPanel

	protected string GetCutsceneNameFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot ch=P.FindSlot("Cutscene");
		if (ch!=null) {
			return ch.GetDataString();
		} else {
			return string.Empty;
		}//else
	}//GetCutsceneNameFromPanel

	protected string GetChildNameFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot ch=P.FindSlot("Child");
		if (ch!=null) {
			return ch.GetDataString();
		} else {
			return string.Empty;
		}//else
	}//GetChildNameFromPanel

	protected string GetParentNameFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot ch=P.FindSlot("Parent");
		if (ch!=null) {
			return ch.GetDataString();
		} else {
			return string.Empty;
		}//else
	}//GetParentNameFromPanel

	protected string GetObjectNameFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot ch=P.FindSlot("Object");
		if (ch!=null) {
			return ch.GetDataString();
		} else {
			return string.Empty;
		}//else
	}//GetObjectNameFromPanel

	protected string GetHotspotNameFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot ch=P.FindSlot("Hotspot");
		if (ch!=null) {
			return ch.GetDataString();
		} else {
			return string.Empty;
		}//else
	}//GetHotspotNameFromPanel

	/// <summary>
	/// Take time falls back to 0.5 seconds when the "TakeTime" slot is absent.
	/// </summary>
	protected float GetTakeTimeFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot tt=P.FindSlot("TakeTime");
		if (tt!=null) {
			return tt.GetDataFloat();
		} else {
			return 0.5f;
		}//else
	}//GetTakeTimeFromPanel
	
	/// <summary>
	/// Reads the "Result" slot, the wanted outcome of the have-item condition. It falls back to
	/// false.
	/// </summary>
	protected bool GetDesiredResultFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot r=P.FindSlot("Result");
		if (r!=null) {
			return r.GetDataBool();
		} else {
			return false;
		}//else
	}//GetDesiredResultFromPanel
	
	
	protected string GetItemNameFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot i=P.FindSlot("Item");
		
		if (i!=null) {
			return i.GetDataString();
		} else {
			return string.Empty;
		}//else
	}//GetItemNameFromPanel
	
	protected bool GetRecursiveFlagFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot r=P.FindSlot("Recursive");
		
		if (r!=null) {
			return r.GetDataBool();
		} else {
			return false;
		}//else
		
	}//GetRecursiveFlagFromPanel

	/// <summary>
	/// Returns the panel on the "True" output. A missing slot gives null, and callers attach
	/// branches only when both this and the false lookup are non-null.
	/// </summary>
	protected Spaghetti.Panel GetTrueNodeFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot T=P.FindOutputSlot("True");
		if (T!=null) {
			return T.GetConnectedPanel();
		} else {
			return null;
		}//if
	}//GetTrueNodeFromPanel
	
	/// <summary>
	/// Counterpart of the true lookup for the "False" output, also null when the slot is absent.
	/// </summary>
	protected Spaghetti.Panel GetFalseNodeFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot F=P.FindOutputSlot("False");
		if (F!=null) {
			return F.GetConnectedPanel();
		} else {
			return null;
		}//if
		
	}//GetFalseNodeFromPanel

	/// <summary>
	/// This warning and the sub-task one both mention a Flag slot, though they report on the
	/// Location and SubTask slots.
	/// </summary>
	protected string GetLocationNameFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot l=P.FindSlot("Location");

		if (l!=null) {
			return l.GetDataString();
		} else {
			Debug.Log ("**Warning** found no Flag slot");
			return string.Empty;
		}//else
	}//GetLocationNameFromPanel

	protected string GetSubTaskNameFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot t=P.FindSlot("SubTask");
		
		if (t!=null) {
			return t.GetDataString();
		} else {
			Debug.Log ("**Warning** found no Flag slot");
			return string.Empty;
		}//else
	}//GetSubTaskNameFromPanel

	/// <summary>
	/// Missing "Task" slot logs a warning and yields an empty task name.
	/// </summary>
	protected string GetTaskNameFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot t=P.FindSlot("Task");
		
		if (t!=null) {
			return t.GetDataString();
		} else {
			Debug.Log ("**Warning** found no Task slot");
			return string.Empty;
		}//else
	}//GetTaskNameFromPanel

	protected string GetSceneNameFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot l=P.FindSlot("Scene");
		
		if (l!=null) {
			return l.GetDataString();
		} else {
			Debug.Log ("**Warning** found no Scene slot");
			return string.Empty;
		}//else
	}//GetSceneNameFromPanel
	
	protected string GetFlagNameFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot f=P.FindSlot("Flag");
		
		if (f!=null) {
			return f.GetDataString();
		} else {
			Debug.Log ("**Warning** found no Flag slot");
			return string.Empty;
		}//else
	}//GetFlagNameFromPanel
	
	/// <summary>
	/// Missing "Achievement" slot logs a warning and yields an empty name.
	/// </summary>
	protected string GetAchievementNameFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot a=P.FindSlot("Achievement");
		
		if (a!=null) {
			return a.GetDataString();
		} else {
			Debug.Log ("**Warning** found no Achivement slot");
			return string.Empty;
		}//else
	}//GetAchievementNameFromPanel

	/// <summary>
	/// Negative time falls back to 0 when the "NegativeTime" slot is absent.
	/// </summary>
	protected float GetNegativeTimeFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot dl=P.FindSlot("NegativeTime");
		if (dl!=null) {
			return dl.GetDataFloat();
		} else {
			return 0.0f;
		}//else
	}//GetNegativeTimeFromPanel

	
	/// <summary>
	/// Almost every handler reads this slot. Panels without it get no delay.
	/// </summary>
	protected float GetDelayFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot dl=P.FindSlot("Delay");
		if (dl!=null) {
			return dl.GetDataFloat();
		} else {
			return 0.0f;
		}//else
	}//GetDelayFromPanel

	/// <summary>
	/// From here the getters have no null check, except the two boolean ones near the end. The
	/// "NodeIndex", "PointName", "SplineName", "ReceivingCharacter", "TaskState", "Action" and
	/// "Character" slots must exist.
	/// </summary>
	protected int GetNodeIndexFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot ni=P.FindSlot("NodeIndex");
		
		return ni.GetDataInt();
	}//GetNodeIndexFromPanel
	
	protected string GetPointNameFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot pn=P.FindSlot("PointName");
		
		return pn.GetDataString();
	}//GetPointNameFromPanel
	
	protected string GetSplineNameFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot sn=P.FindSlot("SplineName");
		
		return sn.GetDataString();
	}//GetSplineNameFromPanel

	protected PublicConstants.Character GetReceivingCharacterFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot rc=P.FindSlot("ReceivingCharacter");

		return (PublicConstants.Character)rc.GetDataInt();
	}//GetReceivingCharacterFromPanel

	protected PublicConstants.TaskState GetTaskStateFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot ts=P.FindSlot("TaskState");
		
		return (PublicConstants.TaskState)ts.GetDataInt();
	}//GetTaskStateFromPanel

	protected HotspotAction.ActionType GetHotspotActionFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot a=P.FindSlot("Action");
		
		return (HotspotAction.ActionType)a.GetDataInt();
	}//GetHotspotActionFromPanel
	
	/// <summary>
	/// Enum characters are stored as integers and cast here. The value is not range-checked.
	/// </summary>
	protected PublicConstants.Character GetCharacterFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot ch=P.FindSlot("Character");
		return (PublicConstants.Character)ch.GetDataInt();
		
	}//GetCharacterFromPanel
	
	/// <summary>
	/// Reads the same "Character" slot as text instead of an integer, which the invisible dialogue
	/// handler uses.
	/// </summary>
	protected string GetCharacterStringFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot ch=P.FindSlot("Character");
		return ch.GetDataString();

	}//GetCharacterStringFromPanel
	
	protected string GetDialogueFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot S=P.FindSlot("Dialogue");
		return S.GetDataString();
		
	}//GetDialogueFromPanel

	protected string GetHeadingFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot S=P.FindSlot("Heading");
		return S.GetDataString();
		
	}//GetHeadingFromPanel
	
	protected string GetVoiceFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot V=P.FindSlot("Voice");
		return V.GetDataString();
	}//GetVoiceFromPanel
	
	protected string GetLipSyncAnimFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot LSA=P.FindSlot("LipSyncAnim");
		return LSA.GetDataString();
	}//GetLipSyncAnimFromPanel

	/// <summary>
	/// "ForceLocation" defaults to false when the slot is absent.
	/// </summary>
	protected bool GetForceLocationFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot ForceLocation=P.FindSlot("ForceLocation");
		if (ForceLocation!=null){
			return ForceLocation.GetDataBool();}//if
		else {
			return false;
		}//else
		
	}//GetForceLocationFromPanel

	/// <summary>
	/// "FirstTime" defaults to false when the slot is absent.
	/// </summary>
	protected bool GetFirstTimeFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot F=P.FindSlot("FirstTime");
		if (F!=null){
			return F.GetDataBool();}//if
		else {
			return false;
		}//else
		
	}//GetFirstTimeFromPanel

	/// <summary>
	/// Used by every linear handler. A missing "Next" slot and an unconnected one both end the
	/// chain with null.
	/// </summary>
	protected Spaghetti.Panel GetNextNodeFromPanel(Spaghetti.Panel P) {
		Spaghetti.Slot outputSlot=P.FindOutputSlot("Next");
		if (outputSlot!=null) {
			return outputSlot.GetConnectedPanel();
		} else {
			return null;
		}//if
	}//GetNextNodeFromPanel
}
