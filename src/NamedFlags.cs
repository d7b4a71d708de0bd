/*
 * Holds a static reference to the most recently awakened instance and calls LoadFlags during
 * Awake.
 */
using UnityEngine;

public class NamedFlags : MonoBehaviour {
	
    
    private static NamedFlags Instance;
    static public NamedFlags GetInstance()
    {
        return Instance;
    }
    
    
    void Awake()
	{
		Instance = this;
		LoadFlags();
	}
	
	protected void LoadFlags()
	{
		
	}
	
	protected void SaveFlags()
	{
	}
}
