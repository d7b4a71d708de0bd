/*
 * When bLoadAtRuntime is set, loads two prefabs from Resources and takes one named clip from each.
 * Each clip is added to Mel's animation under its own name, and then assets no longer referenced
 * are released.
 */
using UnityEngine;

public class TestAnim : MonoBehaviour
{
    public AnimationClip[] Clips;
    public bool bLoadAtRuntime = false;
    public GameObject Mel;

    void Awake()
    {
        if (bLoadAtRuntime)
        {
            GameObject O = Resources.Load("Animations/Dave_Scene2Alley_ExamineCar_Line2") as GameObject;
            AnimationClip C = O.animation["Line2"].clip;
            Mel.animation.AddClip(C, C.name);
            if (C == null)
                Debug.Log("C is null!");

            O = Resources.Load("Animations/Dave_Scene2Alley_ExamineCar_Line4") as GameObject;
            C = O.animation["Line4"].clip;
            Mel.animation.AddClip(C, C.name);
            
            Resources.UnloadUnusedAssets();
        }
    }
}
