/*
 * Holds state shared between scripts: the player and wolf pose, the hut position, the current
 * level name and a grid of chunk flags, 50 by 50 at the default chunkSize of 100. Setting
 * playerPosition marks the chunks near the player, and generators build whatever is marked.
 */
using UnityEngine;

public static class Global 
{
    private static Vector3 _playerPosition;
    /// <summary>
    /// This is separate from AreaGenerator's own last-check position, so the two distance checks
    /// run independently.
    /// </summary>
    private static Vector3 _lastChunkCheck;

    public static float playerRotation;
    public static Vector3 wolfPosition;
    public static Vector3 hutPosition;
    public static float wolfRotation;

    public static int chunkSize = 100;
    public static bool[,] chunks;

    public static string level = "Start";

    public static Vector3 playerPosition { 
        get { return _playerPosition; }
        set { _playerPosition = value; 
            // Inside the 5000-unit grid, moving far enough marks chunks around the new position.
            if(value.x < 5000 && value.z < 5000) { 
                if ((value - _lastChunkCheck).sqrMagnitude > Global.chunkSize)
                {
                    _lastChunkCheck = value;
                    checkChunks(value);
                }
            }
        }
    }

    public static void resetChunks()
    {
        // chunks must already be allocated, which checkChunks or the playerPosition setter does.
        for (int x = 0; x < 5000 / Global.chunkSize; x++)
        {
            for (int y = 0; y < 5000 / Global.chunkSize; y++)
            {
                chunks[x, y] = false;
            }
        }
    }

    public static void checkChunks(Vector3 pos)
    {
        if (chunks == null)
        {
            chunks = new bool[5000 / Global.chunkSize, 5000 / Global.chunkSize];
        }

        // Negative coordinates floor to negative chunks, and the clamped loops then mark fewer
        // chunks or none.
        int x = (int)Mathf.Floor(pos.x / Global.chunkSize);
        int y = (int)Mathf.Floor(pos.z / Global.chunkSize);

        // Marks a four by four block, chunk x-2 to x+1, cut off at the grid's edges.
        for (int vx = Mathf.Max(x - 2, 0); vx < Mathf.Min(x + 2, 5000 / Global.chunkSize); vx++)
        {
            for (int vy = Mathf.Max(y - 2, 0); vy < Mathf.Min(y + 2, 5000 / Global.chunkSize); vy++)
            {
                chunks[vx, vy] = true;
            }
        }
    }
}
