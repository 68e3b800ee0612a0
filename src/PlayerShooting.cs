/*
 * Fires for either a player, when playerController is set, or a guard, when guardAttack is set.
 * While the owner is shooting, timer grows each frame: muzzle effects switch off partway through
 * each interval, and Shoot fires and resets timer once the interval ends. Moving bullets are
 * spawned and pushed. A static bullet is never spawned; its collider is switched on and off with
 * the fire emitter, so it hurts only while the effect shows. Only player shots use up
 * CurAmmoCount.
 */
using UnityEngine;
using UnityEngine.UI;


public class PlayerShooting : MonoBehaviour
{
	public Transform bullet;
	public int BulletForce = 5000;
	public float timeBetweenBullets = 0.15f;
	public float range = 200f;
	public int CurAmmoCount = 10;
	public GameObject FXFire;
	private float effectsDisplayTime = 0.2f;
	public PlayerController playerController;
	public GuardAttack guardAttack;
	private bool isBulletStatic;
	public Text ammoAmountUI;

	Ray shootRay;                                   // A ray from the gun end forwards.
	RaycastHit shootHit;                            // A raycast hit to get information about what was hit.
	int shootableMask;                              // A layer mask so the raycast only hits things on the shootable layer.
	AudioSource gunAudio;                           // Reference to the audio source.
	Light gunLight;                                 // Reference to the light component.
	ParticleSystem gunfireEffect;					
	ParticleEmitter gunFireEmitter;					
	/// <summary>
	/// Time since the last shot, shared by PlayerShoot and GuardShoot.
	/// </summary>
	float timer;                                    // A timer to determine when to fire.

	/// <summary>
	/// Set once effects are turned off and cleared by Shoot, so the idle branches call
	/// DisableEffects only once after each burst.
	/// </summary>
	private bool shootDisabled;

	void Awake ()
	{
		gunAudio = GetComponent<AudioSource> ();
		if(FXFire.GetComponent<ParticleSystem>() != null)
		{
			gunLight = FXFire.GetComponent<Light> ();
			gunfireEffect = FXFire.GetComponent<ParticleSystem>();
		}
		if(FXFire.GetComponent<ParticleEmitter>() != null)
		{
			gunFireEmitter = FXFire.GetComponent<ParticleEmitter>();
		}
		// Read once from the prefab; the bullet prefab must have a Bullet component.
		isBulletStatic = bullet.GetComponent<Bullet>().isStatic;
	}
	void Update ()
	{
		if(playerController != null)
		{
			PlayerShoot();
		}
		if(guardAttack != null)
		{
			GuardShoot();
		}
	}

	public void PlayerShoot()
	{
		if(CurAmmoCount > 0)
		{
			if(playerController.isShooting)
			{
				timer += Time.deltaTime;
				// With the defaults of 0.15 and 0.2, effects switch off 0.03 s after each shot and
				// the next shot comes at 0.15 s.
				if(timer >= timeBetweenBullets * effectsDisplayTime)
				{
					shootDisabled = true;
					DisableEffects ();
				}
				
				if(timer >= timeBetweenBullets)
				{
					Shoot();
				}
			}
			
			if(! playerController.isShooting && ! shootDisabled)
			{
				DisableEffects();
				shootDisabled = true;
			}
		}

		// With no ammo left, effects are turned off once and no shot fires until CurAmmoCount is
		// raised above zero.
		if(CurAmmoCount <= 0 && ! shootDisabled)
		{
			DisableEffects();
			shootDisabled = true;
		}
	}
	public void GuardShoot()
	{
			if(guardAttack.isShooting)
			{
				timer += Time.deltaTime;
				if(timer >= timeBetweenBullets * effectsDisplayTime)
				{
					shootDisabled = true;
					DisableEffects ();
				}
				
				if(timer >= timeBetweenBullets)
				{
					Shoot();
				}
			}
			
			if(! guardAttack.isShooting && ! shootDisabled)
			{
				DisableEffects();
				shootDisabled = true;
			}
	}
	public void DisableEffects ()
	{	
		// Disable the light.
		if(gunfireEffect != null)
		{
			gunLight.enabled = false;
			gunfireEffect.Stop();
		}
		if(gunFireEmitter != null)
		{
			gunFireEmitter.emit = false;
			// For static bullets this switches off the referenced bullet's own collider, which
			// ends its damage between shots.
			bullet.collider.enabled = false;
			gunFireEmitter.gameObject.SetActive(false);
		}
	}
	void Shoot()
	{
		if(shootDisabled)
		{
			shootDisabled = false;
		}

		if(playerController != null)
		{	
			// Guard shots skip this step and never use ammo.
			CurAmmoCount -= 1;
			ammoAmountUI.text = CurAmmoCount.ToString();
		}

		if(! isBulletStatic)
		{
			// Each clone starts at FXFire with its rotation and is pushed along this object's
			// forward axis by BulletForce.
			Transform cloneBullet = Instantiate(bullet, FXFire.transform.position, Quaternion.identity) as Transform;
			cloneBullet.transform.rotation = FXFire.transform.rotation;
			cloneBullet.rigidbody.AddForce(transform.forward * BulletForce);
		}
		timer = 0f;

		// A static bullet's sound restarts only after it stops, so held fire plays without cutting
		// off. Moving bullets replay the sound on every shot.
		if(! gunAudio.isPlaying && isBulletStatic)
		{
			gunAudio.Play();	
		}
		if(! isBulletStatic)
		{
			gunAudio.Play();
		}

		if(gunfireEffect != null)
		{
			gunfireEffect.Play ();
			gunLight.enabled = true;
		}
		if(gunFireEmitter != null)
		{
			gunFireEmitter.gameObject.SetActive(true);
			gunFireEmitter.emit = true;
			bullet.collider.enabled = true;
		}
	}
}
