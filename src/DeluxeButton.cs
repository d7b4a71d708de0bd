/*
 * An empty MonoBehaviour component that declares no fields or behaviour.
 */
using static PublicConstants;
using UnityEngine;

public class DeluxeButton : MonoBehaviour
{
}
