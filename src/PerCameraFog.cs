using UnityEngine;

public class PerCameraFog : MonoBehaviour
{
    void Awake()
    {
        if (!gameObject.camera)
        {
            enabled = false;
            return;
        }
    }

    public void SetParameters(float FogNear, float FogFar)
    {
        RenderSettings.fogColor = Color.black;
        RenderSettings.fogMode = FogMode.Linear;
        RenderSettings.fogStartDistance = FogNear;
        RenderSettings.fogEndDistance = FogFar;
    }

    // If you set up your own rendering order (executionOrder)
    // manually you can turn this off.
    void OnPreRender()
    {
        RenderSettings.fog = true;
    }

    // Ditto - OnPostRender is used to disable fog for every
    // camera that has this script attached to it.
    void OnPostRender()
    {
        RenderSettings.fog = false;
    }
}
