/*
 * A timed area attack. After damageDelay seconds it enables sphereCollider and GroundEmitter,
 * disables the collider at endDamage seconds, and destroys itself after LifeTime; while the
 * collider is on, layer-9 objects entering it take attackDamage.
 */
using UnityEngine;

public class MutantAttackBullet : MonoBehaviour
{
	public float LifeTime = 1f;
	public float endDamage = 1f;
	public SphereCollider sphereCollider;
	public ParticleEmitter GroundEmitter;
	private float AliveTime;
	public int attackDamage;
	public float damageDelay;
	private float damageDelayTimer;
	private bool isEndDamageDelay;
	private bool isEndDamage;

	void OnTriggerEnter(Collider other)
	{			
		if (other.gameObject.layer == 9)
		{
			other.gameObject.GetComponent<EnemyHealth>().TakeDamage(attackDamage);
		}
	}
		
	//жЪіСИђтЈЦ№╝їself destroy
	void Update()
	{
		damageDelayTimer += Time.deltaTime;
		//ТІЏТЅЊт░ЪтГљтњїтюЪуЪ│тЈЉтД?
		if (damageDelayTimer >= damageDelay && ! sphereCollider.enabled && !isEndDamageDelay)
		{
			// Both timers count from spawn, so damageDelay 0.3 with endDamage 1 gives a damage
			// window from 0.3 s to 1 s.
			sphereCollider.enabled = true;
			GroundEmitter.emit = true;
			isEndDamageDelay = true;
		} 
		//£гÊÍ·Ͻáú£

		if (damageDelayTimer >= endDamage && sphereCollider.enabled && !isEndDamage)
		{
			// The two flags make each switch happen once, so the collider is never re-enabled
			// after closing.
			isEndDamage = true;
			sphereCollider.enabled = false;
		}
		
		AliveTime += Time.deltaTime;
		if(AliveTime > LifeTime)
		{
			Dead();
		}
	}
	
	//УЄфТѕЉУцЄУБй
	void Dead()
	{
		Destroy(gameObject);
	}
}
