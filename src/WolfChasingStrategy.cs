/*
 * Chasing behavior: the strategy's transform walks toward the player at a randomly varying speed,
 * and Wolf copies its position. Being caught sends the wolf far away, and 15 seconds later it
 * returns 100 to 199 units from the player on the side away from the hut.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class WolfChasingStrategy : WolfStrategy
{
    public float speed;
    public Transform[] placesToFlee;

    private float relativeSpeed;
    void Start()
    {
        relativeSpeed = 1.0f;
    }

    public override void move() {
        chase();
        randomize();
    }

    public override void caught() {
        Debug.Log("CAUGHT!!");
        flee();
    }

    protected IEnumerator preyCoroutine() {
        yield return new WaitForSeconds(15);

        // Going along the direction from the hut to the player places the wolf beyond the player,
        // away from the hut.
        wolf.SetPosition(Global.playerPosition + (Global.playerPosition - Global.hutPosition).normalized * UnityEngine.Random.Range(100, 200));
    }

    public override void flee() {
        wolf.SetPosition(new Vector3(0f, 0f, 10000f));
        StartCoroutine(preyCoroutine());
    }

    public override void gameOver() {
    }

    public override void onBecameVisible(PlayerController player) {
        playerController = player;
        
        float dist = (Global.playerPosition - transform.position).magnitude;
        Debug.Log("Chasing wolf became visible");
        Debug.Log("Distance is " + dist);
        // Distance bands: under 4, nothing; under 20, caughtCoroutine; under 80,
        // teleportEventCoroutine as well; 80 or more, nothing.
        if (dist < 4) {
            return;
        } else if (dist < 20) {
            StartCoroutine(caughtCoroutine());
        } else if (dist < 80) {
            StartCoroutine(caughtCoroutine());
            StartCoroutine(teleportEventCoroutine());
        }
    }

    private void chase() {
        float dist = (Global.playerPosition - transform.position).sqrMagnitude;
        bool shouldMove = dist > 3;

        if (shouldMove) {
            transform.Translate((Global.playerPosition - transform.position).normalized * speed * relativeSpeed * Time.deltaTime);
        } else {
            // Within about 1.73 units it sits under the player, 1.4 lower.
            transform.position = Global.playerPosition - new Vector3(0, 1.4f, 0);
        }
    }

    private void randomize() {
        if (UnityEngine.Random.value > 0.99f)
        {
            // About 1% of frames pick a speed factor in [-0.5, 2), where negative values back
            // away; about 0.1% pick a burst of 1 to 5.
            relativeSpeed = UnityEngine.Random.Range(-0.5f, 2.0f);
        }

        if (UnityEngine.Random.value > 0.999f)
        {
            relativeSpeed = UnityEngine.Random.Range(1f, 5f);
        }
    }
}
