/*
 * Each frame it moves toward the player's position plus offset, at up to speed units per second;
 * with no player it stays still.
 */
using UnityEngine;

public class Fairy : MonoBehaviour
{
    public Transform player;
    public float speed = 5f;
    public Vector3 offset = new Vector3(1f, 1f, 0f);

    void Update ()
    {
        if (player != null)
        {
            transform.position = Vector3.MoveTowards(transform.position, player.position + offset, speed * Time.deltaTime);
        }
    }
}
