/*
 * Builds the first area from the map texture around the player's position. Each pixel close to
 * treeColor or hutColor pins a tree or the hut, and the chunks around the player are then built at
 * once. generate takes effect once per instance.
 */
using UnityEngine;

public class Initial_Generator : AreaGenerator
{
    public GameObject[] trees;
    public Color treeColor;
    public Color hutColor;

    private bool generated;


    // Start is called before the first frame update
    protected override void Start()
    {
        base.Start();
    }


    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }


    public void generate()
    {
        if (generated)
             return;

        generated = true;
        // Global's flags are cleared and re-marked around the player and the shared built flags
        // are cleared, so the forced check below rebuilds the whole nearby window.
        Global.resetChunks();
        Global.checkChunks(Global.playerPosition);
        resetChunks();
        
        center = Global.playerPosition;

        Color[] pix = map.GetPixels();
        for (int x = 0; x < map.width; x++)
        {
            for (int y = 0; y < map.height; y++)
            {
                // GetPixels returns rows from bottom to top, so pixel (x, y) sits at y * width +
                // x.
                Color p = pix[y * map.width + x];
                // Offsets are measured from the map center: in a 100 pixel wide map, x 60 gives
                // 10, which PinRelative then scales by density.
                int mx = x - map.width / 2;
                int my = y - map.height / 2;

                if (checkColor(p, treeColor))
                {
                    PinRelative(mx, my, "tree");
                }
                // Both checks run, so a pixel matching both colors ends up as hut, the later
                // write.
                if (checkColor(p, hutColor))
                {
                    PinRelative(mx, my, "hut");
                }
            }
        }
        checkChunksForced();
    }

    protected override void GenerateStructure(int x, int y, string type)
    {
        if (type == "tree")
        {
            // Each axis shifts by a random amount from -0.3 to 0.3, so trees stand off the grid
            // points.
            Vector2 offSet = new Vector2(-0.3f + UnityEngine.Random.value * 0.6f, -0.3f + UnityEngine.Random.value * 0.6f);
            generateTree(x + offSet.x, y + offSet.y);
        }
        if (type == "hut")
        {
            generateHut(x, y);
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
        // Int Range excludes its maximum, so the modulo leaves the index unchanged; an empty trees
        // array gives 0 % 0 and throws.
        return trees[UnityEngine.Random.Range(0, trees.Length) % trees.Length];
    }

    private bool checkColor(Color a, Color b)
    {
        float error = 0.1f;

        return Mathf.Abs(a.r - b.r) < error && Mathf.Abs(a.g - b.g) < error && Mathf.Abs(a.b - b.b) < error;
    }
}
