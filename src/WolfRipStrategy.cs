/*
 * A wolf behaviour that steers toward the player on each move and, when caught, jumps to a
 * randomly chosen flee point.
 */
using UnityEngine;

public class WolfRipStrategy : WolfStrategy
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
        // This is set after chase, so the first move uses the 1.0 from Start and every later move
        // uses triple speed.
        relativeSpeed = 3f;
    }

    public override void caught()
    {
        Debug.Log("CAUGHT!!");
        flee();
    }

    public override void flee()
    {

        Debug.Log("FLEED!!");
        // The int overload excludes the upper bound, so the index is already valid. An empty
        // placesToFlee array throws here.
        int index = Random.Range(0, placesToFlee.Length) % placesToFlee.Length;
        transform.position = placesToFlee[index].position;
    }

    public override void gameOver()
    {

    }

    public override void onBecameVisible(PlayerController player)
    {
    }
	
    void chase(){

        // Squared distance over 3 means more than about 1.73 units away; closer than that, the
        // wolf snaps to 1.4 units below the player.
        if ((Global.playerPosition - transform.position).sqrMagnitude > 3f){
            // Scaling by deltaTime makes the step speed × relativeSpeed units per second.
            transform.Translate((Global.playerPosition-transform.position).normalized*speed * relativeSpeed * Time.deltaTime);}
        else {
            transform.position = Global.playerPosition - new Vector3 (0, 1.4f, 0);}
    }

    void randomize()
    {
        // About 1% of calls pick a speed from -0.5 to 2, where a negative value steps away from
        // the player; about 0.1% pick 1 to 5, which can overwrite the first pick.
        if (Random.value > 0.99f) {
            relativeSpeed = Random.Range (-0.5f, 2f);
        }
        if (Random.value>0.999f) {
            relativeSpeed = Random.Range (1f, 5f);
        }
    }
}
