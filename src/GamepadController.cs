/*
 * Turns gamepad stick input into the start of walking for the Character on the same object, and
 * supplies the stick direction in camera space. A counter starting at 1 gates input. Each
 * disabling message (action queue, conversation, radial menu, inventory, pause) lowers it, and
 * each matching enable message carrying true raises it. The transform camera comes from the camera
 * manager one frame after Awake and is replaced when a new game camera is announced. The static
 * instance is whichever component ran Awake last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamepadController : MonoBehaviour
{
	private void Awake()
	{
		GamepadController.Instance = this;
		this.Char = base.GetComponent<Character>();
		base.StartCoroutine(this.GetTransformCamera());
	}

	private IEnumerator GetTransformCamera()
	{
		// Waits one frame before asking for the camera. GetVelocity needs TransformCamera set, so
		// it cannot be used before then.
		yield return 1;
		this.TransformCamera = CameraManager.GetInstance().GetCurrentCamera();
	}

	public static GamepadController GetInstance()
	{
		return GamepadController.Instance;
	}

	public void Activate()
	{
		this.Activated = true;
	}

	public void Deactivate()
	{
		this.Activated = false;
	}

	private void OnEnable()
	{
		Messenger<bool>.AddListener(MessengerMessageType.ActionQueueBegins, new Callback<bool>(this.Disable));
		Messenger<bool>.AddListener(MessengerMessageType.ActionQueueEnds, new Callback<bool>(this.Enable));
		Messenger<bool>.AddListener(MessengerMessageType.OpenConversation, new Callback<bool>(this.Disable));
		Messenger<bool>.AddListener(MessengerMessageType.EndConversation, new Callback<bool>(this.Enable));
		Messenger<bool>.AddListener(MessengerMessageType.RadialMenuOpens, new Callback<bool>(this.Disable));
		Messenger<bool>.AddListener(MessengerMessageType.RadialMenuCloses, new Callback<bool>(this.Enable));
		Messenger<bool>.AddListener(MessengerMessageType.InventoryOpens, new Callback<bool>(this.Disable));
		Messenger<bool>.AddListener(MessengerMessageType.InventoryCloses, new Callback<bool>(this.Enable));
		Messenger<bool>.AddListener(MessengerMessageType.PauseGame, new Callback<bool>(this.Disable));
		Messenger<bool>.AddListener(MessengerMessageType.ResumeGame, new Callback<bool>(this.Enable));
		Messenger<GameCamera>.AddListener(MessengerMessageType.NewGameCameraSet, new Callback<GameCamera>(this.NewCameraSet));
		Messenger<ProfileManager.ControlType>.AddListener(MessengerMessageType.NewControlMethodSet, new Callback<ProfileManager.ControlType>(this.NewControlMethodSet));
	}

	private void OnDisable()
	{
		Messenger<bool>.RemoveListener(MessengerMessageType.ActionQueueBegins, new Callback<bool>(this.Disable));
		Messenger<bool>.RemoveListener(MessengerMessageType.ActionQueueEnds, new Callback<bool>(this.Enable));
		Messenger<bool>.RemoveListener(MessengerMessageType.OpenConversation, new Callback<bool>(this.Disable));
		Messenger<bool>.RemoveListener(MessengerMessageType.EndConversation, new Callback<bool>(this.Enable));
		Messenger<bool>.RemoveListener(MessengerMessageType.RadialMenuOpens, new Callback<bool>(this.Disable));
		Messenger<bool>.RemoveListener(MessengerMessageType.RadialMenuCloses, new Callback<bool>(this.Enable));
		Messenger<bool>.RemoveListener(MessengerMessageType.InventoryOpens, new Callback<bool>(this.Disable));
		Messenger<bool>.RemoveListener(MessengerMessageType.InventoryCloses, new Callback<bool>(this.Enable));
		Messenger<bool>.RemoveListener(MessengerMessageType.PauseGame, new Callback<bool>(this.Disable));
		Messenger<bool>.RemoveListener(MessengerMessageType.ResumeGame, new Callback<bool>(this.Enable));
		Messenger<GameCamera>.RemoveListener(MessengerMessageType.NewGameCameraSet, new Callback<GameCamera>(this.NewCameraSet));
		Messenger<ProfileManager.ControlType>.RemoveListener(MessengerMessageType.NewControlMethodSet, new Callback<ProfileManager.ControlType>(this.NewControlMethodSet));
	}

	private void NewControlMethodSet(ProfileManager.ControlType C)
	{
		this.Controls = C;
	}

	private void NewCameraSet(GameCamera C)
	{
		this.TransformCamera = C;
	}

	/// <summary>
	/// Only a true argument counts up, while Disable always counts down. Example: a conversation
	/// opens (0), the inventory opens (-1), the inventory closes (0) and the conversation ends (1),
	/// after which input works again.
	/// </summary>
	private void Enable(bool b)
	{
		if (b)
		{
			this.Enabled++;
		}
	}

	private void Disable(bool b)
	{
		this.Enabled--;
	}

	private void Update()
	{
		// Needs controller input selected, the controller activated, and the counter at exactly 1.
		// A counter above 1 also blocks input.
		if (this.Controls == ProfileManager.ControlType.Controller && this.Activated && this.Enabled == 1)
		{
			Vector3 vector = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
			// Walking starts only from Idle, and only once the stick vector's length exceeds
			// 0.001. BeginWalking is given this controller.
			if (vector.magnitude > MinWalkingSpeed && this.Char.GetCurrentState() == CharacterState.State.Idle)
			{
				this.Char.BeginWalking(this);
			}
		}
	}

	public Vector3 GetVelocity()
	{
		Vector3 vector = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
		// TransformDirection rotates the stick vector by the camera's orientation. Pushing
		// straight up, (0, 0, 1), yields the camera's forward direction.
		return this.TransformCamera.transform.TransformDirection(vector);
	}

	public const float MovementScale = 0.025f;

	public const float MinWalkingSpeed = 0.001f;

	protected static GamepadController Instance;

	private GameCamera TransformCamera;

	protected Character Char;

	protected ProfileManager.ControlType Controls;

	private int Enabled = 1;

	private bool Activated = true;
}
