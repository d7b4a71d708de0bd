/*
 * Animates a 3D item model whose renderer starts hidden, so Show must be called for it to be seen.
 * PickedUp scales it from unit size to its base scale, then chains a 180 degree and a 190 degree
 * turn about Y and a scale back to unit size through callbacks, and hides the renderer at the end.
 * Dropped only scales from base to unit size before hiding.
 */
using UnityEngine;

public class InventoryItem3D : MonoBehaviour 
{
	protected Transform BaseTransform ;
	protected Vector3 BaseScale ;
	
	// Use this for initialization
	void Awake() 
	{
		BaseTransform = transform;
		// Read in Awake, before any animation changes the scale.
		BaseScale = transform.localScale ;
		
		this.renderer.enabled = false ;
	}
	
	public void Show()
	{
		this.renderer.enabled = true ;
	}
	
	public void Hide()
	{
		this.renderer.enabled = false ;
	}
	
	public void Dropped()
	{
		AnimateScale.Do( gameObject, EZAnimation.ANIM_MODE.FromTo, BaseScale, Vector3.one, new EZAnimation.Interpolator( EZAnimation.cubicInOut ), 1f, 0f, null, EffectFinished );
	}
	
	public void PickedUp()
	{
		AnimateScale.Do( gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.one, BaseScale, new EZAnimation.Interpolator( EZAnimation.cubicInOut ), 1f, 0f, null, ZoomDone );
	}
	
	void ZoomDone( EZAnimation A )
	{
		AnimateRotation.Do( gameObject, EZAnimation.ANIM_MODE.By, new Vector3( 0, 180, 0 ), new EZAnimation.Interpolator( EZAnimation.cubicInOut ), 1f, 0f, null, RotateDone );
	}
	
	void RotateDone( EZAnimation A )
	{
		AnimateRotation.Do( gameObject, EZAnimation.ANIM_MODE.By, new Vector3( 0, 190, 0 ), new EZAnimation.Interpolator( EZAnimation.cubicInOut ), 2, 0f, null, Rotate2Done );
	}
	void Rotate2Done( EZAnimation A )
	{
		AnimateScale.Do( gameObject, EZAnimation.ANIM_MODE.FromTo, BaseScale, Vector3.one, new EZAnimation.Interpolator( EZAnimation.cubicInOut ), 1f, 0f, null, EffectFinished );
	}
	
	void EffectFinished( EZAnimation A )
	{
		Hide();
	}
}
