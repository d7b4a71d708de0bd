/*
 * Starts the movie texture on this object's material when it wakes, and makes it loop.
 */
using UnityEngine;

/// <summary>
/// Plays the renderer's movie texture in a loop.
/// </summary>
public class Movie : MonoBehaviour
{
    private MovieTexture Texture;

	private void Awake()
	{
        Texture = renderer.material.mainTexture as MovieTexture;
		Texture.Play();
		Texture.loop = true;
	}
}
