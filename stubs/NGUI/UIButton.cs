// Stand-in for NGUI's UIButton and UIImageButton: plain, written from this project's callers.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

public class UIImageButton : MonoBehaviour
{
	public bool isEnabled = true;
}
