/*
 * Component with empty Start and Update, holding no behaviour.
 */
using UnityEngine;

public class LoadSaveGameUpButton : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
