/*
 * Builds the first level from the map texture: pixels near treeColor or ruinColor pin trees or
 * ruins around the center set by init, and the chunks near the player are then built. Trees get a
 * small random offset and a scale of 5 to 8, and each placed object starts the magic of its first
 * Appearing child.
 */
using UnityEngine;

public class Level1_Generator : AreaGenerator
{
    public GameObject[] trees;
    public GameObject[] ruins;
    public Color treeColor;
    public Color ruinColor;
    public Color hutColor;
    

    private bool generated;

    /// <summary>
    /// Only the first call does anything, and it needs the center from init, which Level1 calls one
    /// second earlier.
    /// </summary>
    public void generate()
    {
        if (generated)
            return;

        generated = true;

        Color[] pix = map.GetPixels();
        for (int x = 0; x < map.width; x++)
        {
            for (int y = 0; y < map.height; y++)
            {
                Color p = pix[y * map.width + x];
                int mx = x - map.width / 2;
                int my = y - map.height / 2;

                if (checkColor(p, treeColor))
                {
                    PinRelative(mx, my, "tree");
                }
                if(checkColor(p, ruinColor))
                {
                    PinRelative(mx, my, "ruin");
                }
            }
        }
        // Clearing the static built flags shared by all generators makes the forced check rebuild
        // every marked chunk in the window with this generator's objects.
        resetChunks();
        checkChunksForced();
    }

    protected override void GenerateStructure(int x, int y, string type)
    {
        if (type == "tree")
        {
            Vector2 offSet = new Vector2(-0.3f + UnityEngine.Random.value * 0.6f, -0.3f + UnityEngine.Random.value * 0.6f);
            generateTree(x + offSet.x, y + offSet.y);
        }
        // generate never pins hut, so this branch runs only for hut cells pinned some other way.
        if(type == "hut")
        {
            generateHut(x, y);
        }

        if (type == "ruin")
        {
            generateRuin(x, y);
        }
    }

    private void generateTree(float x, float y)
    {
        Vector3 position = new Vector3(x, Global.playerPosition.y, y);
        position.y = Terrain.activeTerrain.SampleHeight(position);

        GameObject go = pool.Place(getRandomTree(), position);
        // Float Range can return either bound, so the scale is anywhere from 5 to 8 inclusive.
        float scale = UnityEngine.Random.Range(5f, 8f);
        go.transform.localScale = new Vector3(scale, scale, scale);
        go.transform.parent = parent;

        Appearing[] apps = go.GetComponentsInChildren<Appearing>();
        
        if(apps.Length != 0)
        {
            apps[0].initMagic();
        }
    }

    private void generateRuin(float x, float y)
    {
        Vector3 position = new Vector3(x, Global.playerPosition.y, y);
        position.y = Terrain.activeTerrain.SampleHeight(position);

        GameObject go = pool.Place(getRandomRuin(), position);
        go.transform.parent = parent;

        Appearing[] apps = go.GetComponentsInChildren<Appearing>();

        if (apps.Length != 0)
        {
            apps[0].initMagic();
        }
    }

    private void generateHut(float x, float y)
    {
        Vector3 position = new Vector3(x, Global.playerPosition.y, y);
        position.y = Terrain.activeTerrain.SampleHeight(position);

        GameObject go = pool.Place(hut, position);
        go.transform.parent = parent;

        Appearing[] apps = go.GetComponentsInChildren<Appearing>();

        if (apps.Length != 0)
        {
            apps[0].initMagic();
        }
    }

    private GameObject getRandomTree()
    {
        return trees[UnityEngine.Random.Range(0, trees.Length) % trees.Length];
    }

    private GameObject getRandomRuin()
    {
        // With an empty ruins array, Range(0, 0) returns 0 and 0 % 0 throws.
        return ruins[UnityEngine.Random.Range(0, ruins.Length) % ruins.Length];
    }


    private bool checkColor(Color a, Color b)
    {
        float error = 0.1f;

        // Colors match when r, g and b each differ by less than 0.1, so (0, 0.55, 0) matches a
        // treeColor of (0, 0.5, 0).
        return Mathf.Abs(a.r - b.r) < error && Mathf.Abs(a.g - b.g) < error && Mathf.Abs(a.b - b.b) < error;
    }
}
