/*
 * Plays sparks in random bursts: the system stays stopped for a random gap between MinGap and
 * MaxGap, then plays for a random time between MinFireTime and MaxFireTime. Stop then rolls both
 * values again.
 */
using UnityEngine;

public class BasementSparkEffects : MonoBehaviour {
	
	public AudioSource SoundEffect;
	
	public float MinGap;
	public float MaxGap;
	
	protected float CurrentGap;
	protected float Wait;
	
	protected bool bFiring;
	public float MinFireTime;
	public float MaxFireTime;
	protected float CurrentFireTime;
	protected float Process;
	protected ParticleSystem PS;
		
	void Awake () {
		PS = particleSystem;
		Stop();
	}
	
	void Update() {
		
		if( !bFiring ) {
			Wait += Time.deltaTime;
			if( Wait > CurrentGap ) Fire();
		} else {
			Process += Time.deltaTime;
			if( Process > CurrentFireTime ) Stop();
		}
	}
	
	void Stop() {
		PS.Stop( true );
		CurrentGap = Random.RandomRange( MinGap, MaxGap );
		CurrentFireTime = Random.RandomRange( MinFireTime, MaxFireTime );
		Wait = 0f;
		bFiring = false;
	}
	
	void Fire() {
		// The optional sound starts with each burst and is skipped when it is not assigned.
		if( SoundEffect != null ) { AudioManager.GetInstance().PlayEffect( SoundEffect, 1.0f ); }
		Process = 0f;
		bFiring = true;
		PS.Play( true );
	}
}
