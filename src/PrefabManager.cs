/*
 * Static UI-loading hooks; IsUILoaded reports true regardless of UILoaded, and LoadUI does
 * nothing.
 */
using UnityEngine;

public class PrefabManager : MonoBehaviour {

    protected static bool UILoaded = false;

    public static bool IsUILoaded()
    {
        return true;
    }

    public static void LoadUI()
    {
    }

    void Awake()
    {
    }
}
