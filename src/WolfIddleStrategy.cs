/*
 * Idle behavior: it stays put and ignores being caught; flee moves it to a random point 10 to 1000
 * units from the player horizontally.
 */
using UnityEngine;

public class WolfIddleStrategy : WolfStrategy
{
    public override void move() {
    }

    public override void caught() {
    }

    public override void flee() {
        Vector3 rand = UnityEngine.Random.insideUnitCircle * 1000;
        while (rand.sqrMagnitude < 100) {
            rand = UnityEngine.Random.insideUnitCircle * 1000;
        }

        transform.position = Global.playerPosition + new Vector3(rand.x, 0, rand.y);
    }
}
