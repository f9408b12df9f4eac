using UnityEngine;

/// <summary>
/// Builds the third level from the map texture: pixels near treeColor, ruinColor or mushroomColor
/// pin those types around the center set by init, and the chunks near the player are then built.
/// Trees are scaled 5 to 8 and mushrooms 0.6 to 1.2, while ruins and huts are not rescaled. Every
/// placed object is parented under parent and starts the magic of its first Appearing child.
/// </summary>
public class Level3_Generator : AreaGenerator
{
    public GameObject[] trees;
    public GameObject[] ruins;
    public GameObject[] mushrooms;
    public Color treeColor;
    public Color ruinColor;
    public Color mushroomColor;

    private bool generated;

    public void generate()
    {
        // Only the first call reads the map; later calls return at once.
        if (generated)
            return;

        generated = true;

        Color[] pix = map.GetPixels();
        for (int x = 0; x < map.width; x++)
        {
            for (int y = 0; y < map.height; y++)
            {
                Color p = pix[y * map.width + x];
                // Offsets come from the map center, which integer division rounds down: a 101
                // pixel map has its center at pixel 50.
                int mx = x - map.width / 2;
                int my = y - map.height / 2;

                if (checkColor(p, treeColor))
                {
                    PinRelative(mx, my, "tree");
                }
                if (checkColor(p, ruinColor))
                {
                    PinRelative(mx, my, "ruin");
                }
                // This is checked last, so a pixel near both ruinColor and mushroomColor ends up
                // as mushroom.
                if (checkColor(p, mushroomColor))
                {
                    PinRelative(mx, my, "mushroom");
                }
            }
        }
        // Resetting the static flags after pinning lets checkChunksForced rebuild each marked
        // chunk near the player for this level.
        resetChunks();
        checkChunksForced();
    }

    protected override void GenerateStructure(int x, int y, string type)
    {
        if (type == "tree")
        {
            // Each axis shifts by Random.value * 0.6 - 0.3; a value of 0.25, for example, gives
            // -0.15.
            Vector2 offSet = new Vector2(-0.3f + UnityEngine.Random.value * 0.6f, -0.3f + UnityEngine.Random.value * 0.6f);
            generateTree(x + offSet.x, y + offSet.y);
        }
        // This is reached only for hut cells pinned some other way, since generate does not pin
        // hut.
        if(type == "hut")
        {
            generateHut(x, y);
        }
        if (type == "ruin")
        {
            generateRuin(x, y);
        }
        if (type == "mushroom")
        {
            generateMushroom(x, y);
        }
    }

    private void generateTree(float x, float y)
    {
        Vector3 position = new Vector3(x, Global.playerPosition.y, y);
        position.y = Terrain.activeTerrain.SampleHeight(position);

        GameObject go = pool.Place(getRandomTree(), position);
        float scale = UnityEngine.Random.Range(5f, 8f);
        go.transform.localScale = new Vector3(scale, scale, scale);
        go.transform.parent = parent;

        Appearing[] apps = go.GetComponentsInChildren<Appearing>();

        if (apps.Length != 0)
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

    private void generateMushroom(float x, float y)
    {
        Vector3 position = new Vector3(x, Global.playerPosition.y, y);
        position.y = Terrain.activeTerrain.SampleHeight(position);

        GameObject go = pool.Place(getRandomMushroom(), position);
        // Mushrooms range from 0.6 to 1.2, against 5 to 8 for trees.
        float scale = UnityEngine.Random.Range(0.6f, 1.2f);
        go.transform.localScale = new Vector3(scale, scale, scale);
        go.transform.parent = parent;

        Appearing[] apps = go.GetComponentsInChildren<Appearing>();

        // Only the first Appearing that GetComponentsInChildren returns gets initMagic.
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
        return ruins[UnityEngine.Random.Range(0, ruins.Length) % ruins.Length];
    }

    private GameObject getRandomMushroom()
    {
        // mushrooms must not be empty, or 0 % 0 throws.
        return mushrooms[UnityEngine.Random.Range(0, mushrooms.Length) % mushrooms.Length];
    }


    private bool checkColor(Color a, Color b)
    {
        float error = 0.1f;

        // Each of r, g and b must be within 0.1, as in the other stages; alpha is ignored.
        return Mathf.Abs(a.r - b.r) < error && Mathf.Abs(a.g - b.g) < error && Mathf.Abs(a.b - b.b) < error;
    }
}
