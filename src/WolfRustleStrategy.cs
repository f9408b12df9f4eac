/*
 * A wolf behaviour that moves toward the player until it is about 3.16 units away. When caught, it
 * is parked far off and reappears after 15 seconds, 100 to 199 units from the player on the side
 * away from the hut. Coming into view within 300 units starts the base class's timed caught and
 * teleport events.
 */
using System.Collections;
using UnityEngine;

public class WolfRustleStrategy : WolfStrategy
{
    public float speed;
    public Transform[] placesToFlee;

    float relativeSpeed = 1f;

    private void Start()
    {
        relativeSpeed = 1.0f;
    }

    public override void move()
    {
        chase();
        randomize();
    }

    public override void caught()
    {
        Debug.Log("CAUGHT!!");
        flee();
    }

    public override void flee()
    {
        // The wolf is moved out of play first; the coroutine below brings it back.
        wolf.SetPosition (new Vector3 (0, 0, 10000));
        StartCoroutine (preyCoroutine ());
    }

    protected IEnumerator preyCoroutine()
    {
        yield return new WaitForSeconds( 15f);
        // The integer overload of Random.Range gives a whole distance from 100 to 199. It is
        // measured from the player along the direction that points from the hut to the player.
        wolf.SetPosition (Global.playerPosition+(Global.playerPosition - Global.hutPosition).normalized*Random.Range(100, 200));
    }

    public override void gameOver()
    {

    }
		
    public override void onBecameVisible(PlayerController player)
    {
        // Stored so that teleportEventCoroutine can reach the player later.
        playerController = player;
        var dist = (Global.playerPosition - transform.position).magnitude;
        Debug.Log ("Rustling wolf became visible");
        Debug.Log ("Distance is " + dist);
        // The three branches differ only in start order. The teleport event waits 0.1 s and the
        // caught event waits 1 s, so the teleport always fires first.
        if (dist < 4f) {
            StartCoroutine (teleportEventCoroutine ());
            StartCoroutine (caughtCoroutine ());
        } else if (dist < 20f) {
            StartCoroutine (caughtCoroutine ());
            StartCoroutine (teleportEventCoroutine ());
        } else if (dist < 300f) {
            StartCoroutine (caughtCoroutine ());
            StartCoroutine (teleportEventCoroutine ());
        }

    }

    void chase()
    {
        var d = (Global.playerPosition - transform.position).sqrMagnitude;
        // d is a squared distance, so the wolf stops approaching within about 3.16 units.
        if (d > 10) {
            var corr = d < 3 ? new Vector3 (0, 1.2f, 0) : new Vector3 (0, 0, 0);
            transform.Translate ((Global.playerPosition - (transform.position + corr)).normalized * speed * relativeSpeed * Time.deltaTime);
        }
    }

    void randomize()
    {
    }
}
