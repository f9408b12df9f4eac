/*
 * Howling behavior: the strategy stands still and, after a countdown of frames, hops about 100
 * units toward the player with a random offset, landing 1 unit above the terrain. Flee moves it to
 * a random spot around the player.
 */
using UnityEngine;

public class WolfHowlingStrategy : WolfStrategy
{
    private int hopTimer = 100000;
    
    void Start()
    {
        // The first hop comes after about 100 to 200 frames; later hops wait about 1000 to 2000.
        hopTimer = (int)(100 + UnityEngine.Random.value * 100);
    }

    public override void move() {
        chase();
        randomize();
    }

    public override void caught() {
        flee();
    }

    public override void flee() {
        // The circle's y is used as the z offset, and points within 10 units are drawn again.
        Vector3 rand = UnityEngine.Random.insideUnitCircle * 1000;
        while (rand.sqrMagnitude < 100) {
            rand = UnityEngine.Random.insideUnitCircle * 1000;
        }

        transform.position = Global.playerPosition + new Vector3(rand.x, 0, rand.y);
    }

    private void chase() {
        hopTimer--;

        if (hopTimer < 0) {
            hop();
        }
    }

    private void hop() {
        Vector2 randDelta = UnityEngine.Random.insideUnitCircle * 100;
        Vector3 insecurePosition = transform.position + (Global.playerPosition - transform.position).normalized * 100 + new Vector3(randDelta.x, 0, randDelta.y);
        insecurePosition.y = Terrain.activeTerrain.SampleHeight(insecurePosition) + 1.0f;

        transform.position = insecurePosition;

        hopTimer = (int)(1000 + UnityEngine.Random.value * 1000);
    }

    private void randomize() {
        
    }
}
