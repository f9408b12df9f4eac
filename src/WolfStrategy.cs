/*
 * Base wolf behaviour. Its hooks do nothing by default, except that caught calls flee.
 * onBecameVisible reacts to the player's distance by scheduling a caught call and a teleport event
 * through coroutines.
 */
using System.Collections;
using UnityEngine;

public class WolfStrategy : MonoBehaviour
{
    public WolfSound sound;

    public Wolf wolf;

    protected PlayerController playerController;

    public virtual void move()
    {

    }
    public virtual void flee()
    {

    }
    public virtual void caught()
    {
        flee();
    }
    public virtual void gameOver()
    {

    }
    public virtual void onBecameVisible(PlayerController player)
    {
        // This must be set before teleportEventCoroutine runs, because that coroutine calls
        // onTeleport on it.
        playerController = player;
        var dist = (Global.playerPosition - transform.position).magnitude;

        Debug.Log("sqrd Distance is " + dist);
        // Under 4 units nothing is scheduled. From 4 to 30 units only caught is scheduled, from 30
        // to 300 both are, and from 300 on nothing is.
        if (dist < 4f)
        {

        }
        else if (dist < 30f)
        {
            StartCoroutine(caughtCoroutine());
        }
        else if (dist < 300f)
        {
            StartCoroutine(caughtCoroutine());

            StartCoroutine(teleportEventCoroutine());
        }
		
    }

    public void setPosition (Vector3 pos)
    {
        transform.position = pos;
    }
    protected IEnumerator caughtCoroutine()
    {
        yield return new WaitForSeconds(1f);
        // caught is virtual, so after the 1-second wait a subclass's override runs.
        caught();
    }

    protected IEnumerator teleportEventCoroutine()
    {
        yield return new WaitForSeconds(0.1f);
        playerController.onTeleport();
    }
}
