/*
 * Persists across scene loads and loads Scene1 as soon as it wakes. Keypad Enter toggles an
 * on-screen text field and button. Pressing the button loads the typed scene name through
 * LoadingScreen, then clears the field and hides the controls.
 */
using UnityEngine;

public class SceneSelector : MonoBehaviour
{
    string SceneName = string.Empty;
    bool bEnabled = false;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Application.LoadLevel("Scene1");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            Debug.Log("Toggle");
            bEnabled = !bEnabled;
        }
    }

    void OnGUI()
    {
        if (bEnabled)
        {
            SceneName = GUI.TextField(new Rect(Screen.width * 0.25f, Screen.height * 0.4f, Screen.width * 0.5f, Screen.height * 0.2f), SceneName);
            if (GUI.Button(new Rect(Screen.width * 0.25f, Screen.height * 0.7f, Screen.width * 0.5f, Screen.height * 0.2f), "Load Scene"))
            {
                LoadingScreen.GetInstance().LoadLevel(SceneName);
                SceneName = string.Empty;
                bEnabled = !bEnabled;
            }


        }

    }
}
