using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wraps the first level's appearing area and generator, forwarding enableMagic, ready, appear and
/// disappear. On first activation it waits 30 seconds, re-inits the generator around the player,
/// generates one second later and deactivates itself a second after that. While active, Update
/// drives the generator's chunk checks.
/// </summary>
public class Level1 : MonoBehaviour
{
    public AppearingArea appearingArea;
    public Level1_Generator generator;

    // Start is called before the first frame update
    void Start()
    {
        init();
    }

    // Update is called once per frame
    void Update()
    {
        generator._Update();
    }

    public void init()
    {
        StartCoroutine(initCoroutine());
    }

    public IEnumerator initCoroutine()
    {
        yield return new WaitForSeconds(30);

        generator.init();

        yield return new WaitForSeconds(1);
        generator.generate();

        yield return new WaitForSeconds(1);

        // Deactivating stops this coroutine and Update, and Start does not run again on
        // reactivation, so the timed setup happens once.
        gameObject.SetActive(false);
    }

    public void enableMagic()
    {
        appearingArea.enableMagic();
    }

    public void ready()
    {
        appearingArea.ready();
    }

    public void appear()
    {
        appearingArea.appear();

        Appearing[] appearings = GetComponentsInChildren<Appearing>();
        foreach (Appearing app in appearings)
        {
            app.transform.position = new Vector3(app.transform.position.x, Terrain.activeTerrain.SampleHeight(app.transform.position), app.transform.position.z);
        }
    }

    public void disappear()
    {
        appearingArea.disappear();
        generator.gameObject.SetActive(false);
    }
}
