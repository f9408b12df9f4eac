/*
 * Drives the starting area. generate builds the generator's map and shows the appearing area,
 * appear drops each child Appearing onto the terrain, and disappear hides the area and deactivates
 * the generator object.
 */
using UnityEngine;

public class InitialLevel : MonoBehaviour
{
    public AppearingArea appearingArea;
    public Initial_Generator generator;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void generate()
    {
        generator.generate();
        appearingArea.enableMagic();
        appearingArea.show();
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
            // Keeps x and z and replaces y with the terrain height beneath the object.
            app.transform.position = new Vector3(app.transform.position.x, Terrain.activeTerrain.SampleHeight(app.transform.position), app.transform.position.z);
        }
    }

    public void disappear()
    {
        Debug.Log("Disappear");
        appearingArea.disappear();
        generator.gameObject.SetActive(false);
    }
}
