using UnityEngine;

/// <summary>A guard's aim: it shoots while an enemy is within range and turns to face it.</summary>
public class GuardAttack : MonoBehaviour
{
    public float range = 20f;
    public bool isShooting;

    void Update ()
    {
        Transform t = EnemyManager.GetClosestEnemy(transform, range);
        isShooting = t != null;
        if (isShooting)
        {
            transform.LookAt(new Vector3(t.position.x, transform.position.y, t.position.z));
        }
    }
}
