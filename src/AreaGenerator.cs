/*
 * Keeps a 5000 by 5000 grid of cell type strings, where "" means empty, and turns marked cells
 * into objects one chunk at a time as the player moves. Subclasses fill the grid with PinRelative
 * or Pin and override GenerateStructure to build one cell. checkChunks, run from Update, rebuilds
 * the window of chunks around the player. PinRelative allocates the grid itself when needed, but
 * Pin and chunk building expect init to have run, and the built-chunk flags and last-check
 * position are static, so all generator instances share them.
 */
using UnityEngine;

public class AreaGenerator : MonoBehaviour
{
    public GameObject hut;
    public float density = 5;
    public Texture2D map;
    public PrefabsPool pool;
    public int test;
    public Transform parent;

    protected string[,] generatedMap;

    protected Vector3 center;

    private static bool[,] chunks;
    private static Vector3 _lastChunkCheck;

    // Start is called before the first frame update
    protected virtual void Start()
    {
        init();
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        checkChunks();
    }

    public virtual void _Start()
    {
        Start();
    }

    public virtual void _Update()
    {
        Update();
    }

    public void init()
    {
        // Each call replaces the whole grid, dropping every earlier pin, and re-centers on the
        // player's current position.
        generatedMap = new string[5000, 5000];
        center = Global.playerPosition;

        for (int x = 0; x < 5000; x++)
        {
            for (int y = 0; y < 5000; y++)
            {
                generatedMap[x, y] = "";
            }
        }
    }

    protected void PinRelative(int x, int y, string type)
    {
        if(generatedMap == null)
        {
            init();
        }

        // Offsets are scaled by density, then shifted by the center's x and z, each truncated
        // toward zero: x 3, density 5 and center.x 2500.7 give 15 + 2500 = 2515.
        x = (int)(x * density) + (int)center.x;
        y = (int)(y * density) + (int)center.z;

        // The hut position is recorded even when the cell falls outside the grid and is not
        // stored; row and column 0 are excluded too.
        if(type == "hut")
        {
            Global.hutPosition = new Vector3(x, Terrain.activeTerrain.SampleHeight(new Vector3(x, 0, y)), y);
        }
        if(x > 0 && x < 5000 && y > 0 && y < 5000)
        {
            generatedMap[x, y] = type;
        }
    }

    protected void Pin(int x, int y, string type)
    {
        // x and y are absolute grid indices with no range check, so they must lie in 0 to 4999.
        generatedMap[x, y] = type;
    }

    protected virtual void GenerateStructure(int x, int y, string type)
    {
    }

    protected void resetChunks()
    {
        if (chunks == null)
        {
            chunks = new bool[5000 / Global.chunkSize, 5000 / Global.chunkSize];
        }
        for (int x = 0; x < 5000 / Global.chunkSize; x++)
        {
            for (int y = 0; y < 5000 / Global.chunkSize; y++)
            {
                chunks[x, y] = false;
            }
        }
    }

    protected void checkChunks()
    {
        // Squared distance is compared with chunkSize itself, so at 100 the player must move more
        // than 10 units.
        if ((Global.playerPosition - _lastChunkCheck).sqrMagnitude > Global.chunkSize)
        {
            _lastChunkCheck = Global.playerPosition;

            checkChunksForced();
        }
    }

    /// <summary>
    /// Rebuilds chunks Global has marked but this generator has not built; the window spans chunk
    /// x-2 to x+1, four chunks each way, cut off at the grid's edges.
    /// </summary>
    protected void checkChunksForced()
    {
        if (chunks == null)
        {
            chunks = new bool[5000 / Global.chunkSize, 5000 / Global.chunkSize];
        }

        // Example: the player at x 250 and z 130 with chunkSize 100 is in chunk (2, 1), so vx runs
        // 0 to 3 and vy runs 0 to 2.
        int x = (int)Mathf.Floor(Global.playerPosition.x / Global.chunkSize);
        int y = (int)Mathf.Floor(Global.playerPosition.z / Global.chunkSize);

        for (int vx = Mathf.Max(x - 2, 0); vx < Mathf.Min(x + 2, 5000 / Global.chunkSize); vx++)
        {
            for (int vy = Mathf.Max(y - 2, 0); vy < Mathf.Min(y + 2, 5000 / Global.chunkSize); vy++)
            {
                if (chunks[vx, vy] != Global.chunks[vx, vy])
                {
                    if (Global.chunks[vx, vy])
                    {
                        // The local flag is set before building, so this chunk is not built again
                        // while Global keeps it marked.
                        chunks[vx, vy] = Global.chunks[vx, vy];
                        GenerateChunk(vx, vy);
                    }
                    else
                    {
                        DeleteChunk(vx, vy);
                    }
                }
            }
        }
    }

    private void GenerateChunk(int cx, int cy)
    {
        // Chunk (2, 1) with chunkSize 100 covers x 200 to 299 and y 100 to 199; cells with x or y
        // of 0 are skipped.
        for(int x = cx * Global.chunkSize; x < cx * Global.chunkSize + Global.chunkSize; x++)
        {
            for (int y = cy * Global.chunkSize; y < cy * Global.chunkSize + Global.chunkSize; y++)
            {
                if (x > 0 && x < 5000 && y > 0 && y < 5000 && generatedMap[x, y] != "")
                {
                    GenerateStructure(x, y, generatedMap[x, y]);
                }
            }
        }
    }

    private void DeleteChunk(int cx, int cy)
    { 
    }
}
