using UnityEngine;
using System.Collections;

/**
 This is the first scene we use for ANYTHING. Entirely empty, loads the main menu 
 */
public class InitScene : MonoBehaviour {

	void Start () {
        StartCoroutine(LoadMenu());
    }

    IEnumerator LoadMenu()
    {
        yield return 1;
        Application.LoadLevel("Menu");
    }
}
