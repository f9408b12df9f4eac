using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wraps the third level's appearing area and generator, forwarding the area calls and snapping
/// children to the terrain in appear. On first activation it waits 30 seconds, re-centers the
/// generator on the player with init, generates one second later and deactivates itself one second
/// after that.
/// </summary>
public class Level3 : MonoBehaviour
{
    public AppearingArea appearingArea;
    public Level3_Generator generator;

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

        // This ends the coroutine and the generator calls from Update until the object is
        // activated again.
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
    }
}
