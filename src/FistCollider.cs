/*
 * A one-frame melee hitbox: on touching an object on layer 9 it spawns FistHitFX at the first
 * contact, damages that object's EnemyHealth and destroys itself.
 */
using UnityEngine;

public class FistCollider : MonoBehaviour
{
	public PlayerController playerController;
	/// <summary>
	/// At 0.001 s, almost any frame's deltaTime exceeds this, so the fist is destroyed after about
	/// one Update.
	/// </summary>
	private float LifeTime = 0.001f;
	private float AliveTime;
	public int attackDamage;
	public GameObject FistHitFX;

	void OnCollisionEnter(Collision other)
	{			
		if (other.gameObject.layer == 9)
		{
			Instantiate(FistHitFX, other.contacts[0].point, Quaternion.identity);

			other.gameObject.GetComponent<EnemyHealth>().TakeDamage(attackDamage);
			Dead();
		}
	}
		
	//жЪіСИђтЈЦ№╝їself destroy
	void Update()
	{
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
