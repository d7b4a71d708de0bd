using PublicConstants;
using UnityEngine;

public class DeluxeButton : MonoBehaviour
{
}
