/*
 * A component with one settable Transform, TargetPoint, and no behaviour.
 */
using UnityEngine;

public class EnemyTarget : MonoBehaviour
{
    public Transform TargetPoint;
}
