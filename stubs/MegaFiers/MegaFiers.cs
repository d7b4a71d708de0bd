// Stand-in for MegaFiers' modifier classes: plain, written from this project's callers (values only, no mesh deforming).
// src/MegaModifiers.cs holds the Mega enums and MegaModContext.
using UnityEngine;

public class MegaModifier : MonoBehaviour
{
    public Vector3 gizmoPos;
}

public class MegaBend : MegaModifier { }

public class MegaModifiers : MonoBehaviour { }

public class MegaBox3 { }
