/*
 * Each frame, Fire1 sets isShooting. A fist spawns attackDistance ahead when
 * fistButton.isFistAttack turns on. While mutant, a mutant attack spawns only when the previous
 * one is gone. Each instance adds its PlayerHealth to the static playerList on Awake.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>The player's input: shooting, the fist and the mutant attack.</summary>
public class PlayerController : MonoBehaviour
{
    public static List<PlayerHealth> playerList = new List<PlayerHealth>();
    public bool isShooting;
    public bool isMutant;
    public FistButton fistButton;
    public GameObject fistPrefab;
    public MutantAttack mutantAttack;
    public GameObject mutantAttackPrefab;
    public float attackDistance = 1.5f;
    bool wasFist;
    GameObject mutantBullet;

    void Awake ()
    {
        playerList.Add(GetComponent<PlayerHealth>());
    }

    void Update ()
    {
        isShooting = Input.GetButton("Fire1");
        Vector3 front = transform.position + transform.forward * attackDistance;
        if (fistButton.isFistAttack && !wasFist)
        {
            GameObject fist = Instantiate(fistPrefab, front, transform.rotation) as GameObject;
            fist.GetComponent<FistCollider>().playerController = this;
        }
        // Keeping last frame's state means a held button spawns one fist, not one per frame.
        wasFist = fistButton.isFistAttack;
        if (isMutant && mutantAttack.isAttack && mutantBullet == null)
        {
            mutantBullet = Instantiate(mutantAttackPrefab, front, transform.rotation) as GameObject;
        }
    }

    public void DeSetMutant ()
    {
        isMutant = false;
    }
}
