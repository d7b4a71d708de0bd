/*
 * Plays a 2.5 second transition. The TwirlEffect angle eases from 0 to 180 degrees over the first
 * 1.25 seconds and back to 0 over the next 1.25. Meanwhile OnPostRender draws a black full-screen
 * quad that fades in, holds, and fades out. Wake must run before either Begin, because it fetches
 * the TwirlEffect and sets the fade timings. Begin advances time from Update, while BeginManually
 * leaves bRunning false, so the caller has to feed time through ProcessUpdate.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraTransition : MonoBehaviour {

	#region Class Data
	public const float Duration = 2.5f;
	
	protected TwirlEffect Twirl;
	protected bool bRunning;
	protected bool bEnabled;
	protected float fTime;
	
	protected float FadeDuration;
	protected float FadeOutTime;
	#endregion
	#region Callbacks
	
	protected PublicConstants.SimpleCallback DoneCallback;
	protected PublicConstants.SimpleCallback MidCallback;
	#endregion
	#region Initializations
	
	public void Wake() {
		Twirl = GetComponent<TwirlEffect>();
		if( Twirl == null ) {
			// Without a TwirlEffect the component disables itself, so Update no longer runs.
			enabled = false;
		} else {
			Twirl.enabled = false;
		}
		
		FadeOutTime = 0.5f;
		// The fade in takes 1.0 second, twice FadeOutTime, and the quad then stays fully black
		// until 1.5 seconds.
		FadeDuration = FadeOutTime * 2f;
	}
	#endregion
	#region External Starting : Completion
	
	public void Begin() {
		Begin( null, null );
	}
		
	public void Begin( PublicConstants.SimpleCallback C, PublicConstants.SimpleCallback C2 ) {
		MidCallback = C;
		DoneCallback = C2;
				
		bRunning = true;
		bEnabled = true;
		
		fTime = 0f;
		
		Twirl.enabled = true;
		Twirl.angle = 0f;
	}
	
	public void BeginManually( PublicConstants.SimpleCallback C, PublicConstants.SimpleCallback C2 ) {
		MidCallback = C;
		DoneCallback = C2;
		
		bEnabled = true;
		
		fTime = 0f;
		
		Twirl.enabled = true;
		Twirl.angle = 0f;
	}
	
	public void End() {
		Twirl.enabled = false;
		Twirl.angle = 0f;
		
		bRunning = false;
		bEnabled = false;
	}
	#endregion
	#region Testing Input
	
	private void Do_Test_Input() {
		if( Application.isEditor && Input.GetKeyDown( KeyCode.A ) ) {
			Begin();
		}
	}
	#endregion
	#region Automatic Update
	
	void Update() {
		Do_Test_Input();
		
		if( bRunning ) {		
			ProcessUpdate( fTime + Time.deltaTime );
		}
	}
	public void ProcessUpdate( float NewTime ) {
	
		fTime = NewTime;
		// Before 1.25 seconds the method returns early, so neither callback can fire. Each
		// callback is cleared once called, so it runs at most once per transition.
		if( fTime <= 1.25f ) {
			Twirl.angle = EZAnimation.circInOut( fTime, 0f, 180f, 1.25f );
			return;
		} else if( MidCallback != null ) {
			MidCallback();
			MidCallback = null;
		}
		if ( fTime >= Duration ) {
			Twirl.enabled = false;
			Twirl.angle = 0f;
			bRunning = false;
			bEnabled = false;
			if( DoneCallback != null ) {
				DoneCallback();
				DoneCallback = null;
			}
		} else
			Twirl.angle = EZAnimation.circInOut( fTime - 1.25f, 180f, -180f, 1.25f );
	}
	#endregion
	#region Out Draw
	
	private Material mat;
	
	void OnPostRender() {
		
		if( bEnabled == true ) {
			if( !mat ) {
				// The material is created on first use and reused on later frames.
				mat = new Material( Shader.Find( "Ixsafen/CameraFade" ) );
			}
			
			// Create the color value
			if( fTime <= FadeDuration ) {

				mat.SetColor( "_MainColor", new Color( 0f, 0f, 0f, fTime / FadeDuration ) );
			} else if( fTime <= FadeDuration + FadeOutTime ) {
				mat.SetColor( "_MainColor", new Color( 0f, 0f, 0f, 1f ) );
			} else {
				// For example, at fTime 2.0 alpha is 1 - (2.0 - 1.0 - 0.5) = 0.5. It is 1 at 1.5
				// seconds and reaches 0 at 2.5 seconds, matching Duration.
				mat.SetColor( "_MainColor", new Color( 0f, 0f, 0f, 1 - ( fTime - FadeDuration - ( FadeOutTime / FadeDuration ) ) ) );
			}
			
			
			GL.PushMatrix();
			
			// Set new ortho coordinate system (0,0 -> lower left, 1,1 -> upper right)
			GL.LoadOrtho();
			
			for (int i = 0; i < mat.passCount; ++i)
			{
				mat.SetPass (i);				
				// Begin drawing of a quad (could be triangle or lines also)
				GL.Begin(GL.QUADS);
				
				GL.Vertex3(0f,0f,0.1f); // bottom left
				GL.Vertex3(1f,0f,0.1f); // bottom right
				GL.Vertex3(1f,1f,0.1f); // top right
				GL.Vertex3(0f,1f,0.1f); // top left
				
				// Done drawing geometry
				GL.End();
			}
			// Restore previously saved transformation matrix			
			GL.PopMatrix();
		}
	}
	#endregion
}
