/*
 * Damages any layer 9 object it collides with; a non-static bullet destroys itself on that hit or
 * once lifeTime seconds have passed.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public bool isStatic;
    public float damage = 1f;
    public float lifeTime = 2f;
    float timer;

    void OnCollisionEnter (Collision other)
    {
        if (other.gameObject.layer == 9)
        {
            other.gameObject.GetComponent<EnemyHealth>().TakeDamage(damage);
            if (!isStatic) Destroy(gameObject);
        }
    }

    void Update ()
    {
        timer += Time.deltaTime;
        if (!isStatic && timer >= lifeTime) Destroy(gameObject);
    }
}
