using UnityEngine;

/// <summary>
/// Builds the second level from the map texture, pinning trees, ruins and arches for pixels near
/// their colors around the center set by init, then building the chunks near the player.
/// GenerateStructure turns each cell into a pooled object set on the terrain: trees are jittered
/// and scaled 5 to 8, and arches are turned to world alignment. Each object starts the magic of its
/// first Appearing child.
/// </summary>
public class Level2_Generator : AreaGenerator
{
    public GameObject[] trees;
    public GameObject arch;
    public GameObject[] ruins;
    public Color treeColor;
    public Color ruinColor;
    public Color archColor;
    public Color hutColor;


    private bool generated;

    public void generate()
    {
        // A second call returns at once, so the map is read once per instance.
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

                // The three checks are independent, so a later match overwrites an earlier one in
                // the same cell. With density below 1, neighboring pixels can share a cell: at
                // 0.5, mx 2 and 3 both scale to 1.
                if (checkColor(p, treeColor))
                {
                    PinRelative(mx, my, "tree");
                }
                if (checkColor(p, ruinColor))
                {
                    PinRelative(mx, my, "ruin");
                }
                if (checkColor(p, archColor))
                {
                    PinRelative(mx, my, "arch");
                }
            }
        }
        // Clearing the shared built flags after pinning makes the forced check build every marked
        // chunk around the player from this map.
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
        if(type == "hut")
        {
            generateHut(x, y);
        }
        if (type == "ruin")
        {
            generateRuin(x, y);
        }
        if (type == "arch")
        {
            generateArch(x, y);
        }
    }

    private void generateTree(float x, float y)
    {
        Vector3 position = new Vector3(x, Global.playerPosition.y, y);
        // The height comes from the active terrain at the jittered x and z, replacing the player's
        // height set just above.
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


    private void generateArch(float x, float y)
    {
        Vector3 position = new Vector3(x, Global.playerPosition.y, y);
        position.y = Terrain.activeTerrain.SampleHeight(position);

        GameObject go = pool.Place(arch, position);
        // Whatever rotation Place returned is replaced, so every arch faces along the world axes.
        go.transform.rotation = Quaternion.identity;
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
        // ruins must hold at least one prefab; with none, Range(0, 0) gives 0 and 0 % 0 throws.
        return ruins[UnityEngine.Random.Range(0, ruins.Length) % ruins.Length];
    }


    private bool checkColor(Color a, Color b)
    {
        float error = 0.1f;

        return Mathf.Abs(a.r - b.r) < error && Mathf.Abs(a.g - b.g) < error && Mathf.Abs(a.b - b.b) < error;
    }
}
