using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wraps the second level's appearing area and generator with the same timed setup. After 30
/// seconds the generator is re-centered on the player, it generates one second later, and the
/// object deactivates itself a second after that. Update drives the generator's chunk checks while
/// this object is active.
/// </summary>
public class Level2 : MonoBehaviour
{
    public AppearingArea appearingArea;
    public Level2_Generator generator;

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
        // Only the area is hidden here; the generator object stays active.
        appearingArea.disappear();
    }
}
