// Stand-in for NGUI's UIPanel: plain, written from this project's callers.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
