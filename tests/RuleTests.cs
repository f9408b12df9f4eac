/*
 * Checks, one rule at a time, the rules the game's jobs depend on: chunk marking and pinning on
 * the 50 by 50 grid, map colours, the object pool, hiding by stage, the turn that brings an area
 * in, and the wolf's sight rules. Most tests set Global state or call scene methods directly, then
 * play a short time so the frame loop acts on that state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests : SceneTest
{
    /// <summary>Reaches the grid that a generator pins into and builds from.</summary>
    class Grid : AreaGenerator
    {
        /// <summary>
        /// Pins relative to the grid's middle and returns what then lies in the absolute cell
        /// (cellX, cellY), so a test can see where a pin landed or that it was skipped.
        /// </summary>
        public string Pin(int x, int y, string type, int cellX, int cellY)
        {
            PinRelative(x, y, type);
            return generatedMap[cellX, cellY];
        }

        public void Build() => checkChunksForced();
    }

    [Fact]
    public void Chunks_are_marked_4_by_4_within_the_grid_and_pins_outside_it_are_skipped_but_a_hut_is_recorded()
    {
        Play(0.1f);
        List<(int, int)> Marked(Vector3 position)
        {
            // The flags are cleared first, so each call reports only the chunks marked by that one
            // position.
            Global.resetChunks();
            Global.checkChunks(position);
            var marked = new List<(int, int)>();
            for (int x = 0; x < 50; x++)
                for (int y = 0; y < 50; y++)
                    if (Global.chunks[x, y]) marked.Add((x, y));
            return marked;
        }
        // (2550, 2550) marks columns and rows 23 to 26. (30, 4990) is by the corner, so only
        // columns 0–1 and rows 47–49 stay inside the grid.
        Assert.Equal(from x in Enumerable.Range(23, 4) from y in Enumerable.Range(23, 4) select (x, y), Marked(new Vector3(2550, 0, 2550)));
        Assert.Equal(from x in Enumerable.Range(0, 2) from y in Enumerable.Range(47, 3) select (x, y), Marked(new Vector3(30, 0, 4990)));

        var grid = new GameObject("grid").AddComponent<Grid>();
        grid.init();
        // One step right of the middle lands at 2505, so relative pins move 5 units a step, like
        // map pixels.
        Assert.Equal("tree", grid.Pin(1, 0, "tree", 2505, 2500));
        // -500 steps lands at x 0, which counts as outside: the cell stays empty, yet the hut's
        // position is still recorded.
        Assert.Equal("", grid.Pin(-500, 0, "hut", 0, 2500));
        Assert.Equal(new Vector3(0, 10, 2500), Global.hutPosition);
        Assert.Equal("", grid.Pin(500, 0, "tree", 4999, 2500));

        Global.playerPosition = new Vector3(30, 11, 4990);
        // The only check is that building with the player in a corner chunk finishes without an
        // exception.
        grid.Build();
    }

    [Fact]
    public void Stages_match_map_colours_within_a_tenth()
    {
        foreach (AreaGenerator generator in new AreaGenerator[] { scene.level1.generator, scene.level3.generator })
        {
            generator.map = new Texture2D(2, 2);
            // LoadImage replaces the 2 by 2 size with the image's own size and stores rows bottom
            // up, so MapCell's y counts from the bottom.
            generator.map.LoadImage(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "maps", "near-green.png")));
        }

        Play(31.1f);

        // MapCell(0, 0, 4) is 2500 + (0 - 2) * 5 = 2490 on both axes, and MapCell(2, 1, 4) is 2500
        // by 2495.
        var expected = new[] { MapCell(0, 0, 4), MapCell(2, 1, 4) }.OrderBy(c => c);
        Assert.Equal(expected, Cells(scene.level1.appearingArea));
        Assert.Equal(expected, Cells(scene.level3.appearingArea));
    }

    [Fact]
    public void The_pool_hands_out_its_copies_round_and_fails_on_an_unknown_prefab()
    {
        Play(3);
        GameObject first = scene.pool.Place(scene.archPrefab, new Vector3(1, 10, 1));
        // The 29 placements after the first each return a different copy, and the 31st returns the
        // first again, so 30 copies are handed out in turn.
        for (int i = 1; i < 30; i++)
            Assert.NotSame(first, scene.pool.Place(scene.archPrefab, new Vector3(2, 10, 2)));

        Assert.Same(first, scene.pool.Place(scene.archPrefab, new Vector3(3, 10, 3)));
        Assert.Equal(new Vector3(3, 10, 3), first.transform.position);
        // A prefab the pool never got throws KeyNotFoundException.
        Assert.Throws<KeyNotFoundException>(() => scene.pool.Place(new GameObject("stone"), default));
    }

    [Fact]
    public void Disappearing_hides_every_object_in_Level_1_and_few_in_the_other_stages()
    {
        Play(38.1f);
        // Only Global.level changes here. disappear() then acts by that stage, and the full turn
        // lets each object pass through view.
        Global.level = "Level 2";
        scene.initial.appearingArea.disappear();
        Hold("Mouse X", 1, 3.7f);
        Assert.InRange(Shown(scene.initial.appearingArea), 5, 7);

        Global.level = "Level 1";
        scene.initial.appearingArea.disappear();
        Hold("Mouse X", 1, 3.7f);
        Assert.Equal(0, Shown(scene.initial.appearingArea));
    }

    [Fact]
    public void After_ready_an_area_appears_once_the_player_has_turned_over_130_degrees_the_short_way()
    {
        Play(38.1f);
        // The heading starts at 0, and 0.6 s left at 100 degrees a second wraps it to 300.
        Hold("Mouse X", -1, 0.6f);
        Assert.Equal(300, Global.playerRotation, 1);
        scene.initial.ready();
        Vector3 hut = Global.hutPosition;

        Hold("Mouse X", -1, 1);
        // That is 100 degrees the short way from 300, under 130, so the hut stays.
        Assert.Equal(200, Global.playerRotation, 1);
        Assert.Equal(hut, Global.hutPosition);

        scene.initial.ready();
        // This reaches 160, which is 140 degrees the short way from the 300 at the first ready(),
        // and the hut moves.
        Hold("Mouse X", -1, 0.4f);
        Assert.NotEqual(hut, Global.hutPosition);
    }

    [Fact]
    public void Seen_wolf_strategies_catch_and_teleport_by_distance()
    {
        Play(1);
        Wolf wolf = scene.wolf;
        // Each sighting resets the stage to Level 2 so that a teleport to Level 3 shows, and a z
        // past 9000 means the wolf was caught.
        void Seen(WolfStrategy strategy, float distance, bool caught, bool teleported)
        {
            Global.level = "Level 2";
            wolf.SetPosition(scene.player.transform.position + new Vector3(distance, 0, 0));
            strategy.onBecameVisible(scene.controller);
            Play(1.2f);
            Assert.Equal(caught, wolf.transform.position.z > 9000);
            Assert.Equal(teleported, Global.level == "Level 3");
        }

        wolf.startChasing();
        // The chasing strategy catches at 10 and 50 but not at 2 or 100, and teleports only at 50.
        Seen(wolf.chasingStrategy, 2, false, false);
        Seen(wolf.chasingStrategy, 10, true, false);
        Seen(wolf.chasingStrategy, 50, true, true);
        Seen(wolf.chasingStrategy, 100, false, false);
        wolf.startRustling();
        Seen(wolf.rustleStrategy, 2, true, true);
    }

    [Fact]
    public void The_wolf_ignores_being_seen_within_5_seconds_of_leaving_view()
    {
        Play(1);
        Wolf wolf = scene.wolf;
        wolf.startRustling();
        wolf.SetPosition(ForestScene.start + new Vector3(0, 0, 50));
        Play(1.5f);
        Assert.True(wolf.transform.position.z < 9000);

        // Putting the wolf behind the player for a frame takes it out of view, which starts the 5
        // s that the wait then covers.
        wolf.SetPosition(ForestScene.start + new Vector3(0, 0, -50));
        Play(0.1f);
        WaitOutWolfDebounce();
        wolf.SetPosition(ForestScene.start + new Vector3(0, 0, 50));
        Play(1.5f);
        Assert.True(wolf.transform.position.z > 9000);
    }

    [Fact]
    public void The_player_is_frozen_next_to_the_wolf()
    {
        Play(38.1f);
        // With the wolf 1 unit ahead, forward input leaves z at 2500. With it 50 behind, the
        // player walks the usual 12 units.
        scene.wolf.SetPosition(scene.player.transform.position + new Vector3(0, 0, 1));
        Play(0.1f);
        Hold("Vertical", 1, 1);
        Assert.Equal(2500, scene.player.transform.position.z, 3);

        scene.wolf.SetPosition(scene.player.transform.position + new Vector3(0, 0, -50));
        Play(0.1f);
        Hold("Vertical", 1, 1);
        Assert.Equal(2512, scene.player.transform.position.z, 1);
    }
}
