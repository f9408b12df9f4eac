/*
 * Drives the wolf body through interchangeable WolfStrategy objects: each frame the current
 * strategy moves its own transform, and the wolf copies that position, snapping to the terrain
 * when the player is far. Switching strategy places the new one at the wolf and enables only that
 * strategy's sound, and visibility events are passed on to the strategy. Being within 2 units of
 * the player calls the strategy's gameOver.
 */
using System;
using UnityEngine;

public class Wolf : MonoBehaviour
{ 
    public WolfStrategy currentStrategy;

    public WolfStrategy iddleStrategy;
    public WolfStrategy chasingStrategy;
    public WolfStrategy howlingStrategy;
    public WolfStrategy rustleStrategy;
    public WolfStrategy ripStrategy;
    public PlayerController playerController;

    public WolfSound wolfIddle;
    public WolfSound wolfHowl;
    public WolfSound wolfGrowl;
    public WolfSound wolfRustle;

    private WolfSound[] allSounds;
    private WolfStrategy[] allStrategies;

    private DateTime lastTimeBecameInvisible;

    void Start()
    {
        // The arrays are built before changeStrategy runs, because it iterates allSounds.
        allSounds = new WolfSound[] { wolfIddle, wolfHowl, wolfGrowl, wolfRustle };
        allStrategies = new WolfStrategy[] { iddleStrategy, chasingStrategy, howlingStrategy, rustleStrategy, ripStrategy };

        changeStrategy(currentStrategy);
        lastTimeBecameInvisible = DateTime.Now;
    }

    void Update()
    {
        currentStrategy.move();
        // This is published before move() runs, so Global.wolfPosition holds last frame's
        // position.
        Global.wolfPosition = transform.position;
        move();

        if ((Global.playerPosition - transform.position).sqrMagnitude < 2*2) {
            currentStrategy.gameOver();
        }
    }

    public void startRustling() {
        changeStrategy(rustleStrategy);
    }

    public void startChasing() {
        changeStrategy(chasingStrategy);
    }

    public void startRipping() {
        changeStrategy(ripStrategy);
    }

    public void caught() {
        currentStrategy.caught();
    }

    public void SetPosition(Vector3 pos) {
        transform.position = pos;

        // Strategies and sounds are moved as well, so the next switch or move() does not jump
        // back.
        foreach (WolfStrategy wolfStrategy in allStrategies) {
            wolfStrategy.transform.position = pos;
        }

        foreach (WolfSound sound in allSounds) {
            sound.transform.position = pos;
        }
    }

    private void changeStrategy(WolfStrategy strategy) {
        
        currentStrategy = strategy;
        currentStrategy.setPosition(this.transform.position);
        
        foreach (var sound in allSounds) {
            sound.gameObject.SetActive(false);
        }
        
        strategy.sound.gameObject.SetActive(true);
    }

    private void move() {
        Vector3 resultPosition = currentStrategy.transform.position;
        
        float distToPlayer = (Global.playerPosition - transform.position).sqrMagnitude;
        // Beyond squared distance 10, about 3.16 units, y follows the terrain; closer in, the
        // strategy's own y is kept, such as the chasing strategy's 1.4 below the player.
        bool isFar = distToPlayer > 10;
        if (isFar) {
            resultPosition.y = Terrain.activeTerrain.SampleHeight(resultPosition);
        }

        transform.position = resultPosition;
    }

    void OnBecameVisible()
    {
        // The event is ignored if the wolf left view less than 5 seconds ago.
        if ((DateTime.Now - lastTimeBecameInvisible).TotalSeconds < 5)
            return;
        currentStrategy.onBecameVisible(playerController);
    }
    void OnBecameInvisible()
    {
        lastTimeBecameInvisible = DateTime.Now;
    }
}
