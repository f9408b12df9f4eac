/*
 * Plays the forest scene through long stretches of the game and checks each job at the moment it
 * should have happened, with input given only through SceneTest's Hold, Press and Play. Time is
 * simulated, so a test reaches a moment by adding up its Play durations. Most tests first play to
 * 38.1 s, just past the end of the instructions, because walking and looking only work after that.
 * Positions are compared as "x,z" strings from Cells against MapCell.
 */
using System.Linq;
using CTI;
using UnityEngine;
using Xunit;

/// <summary>One test a job of the game (shared/JOBS.md), through the scene as the program joins it.</summary>
public class JobTests : SceneTest
{
    [Fact]
    public void Start_pools_then_pins_the_opening_map_around_the_player_and_shows_it()
    {
        Play(3);

        // MapCell(44, 50, 100) is 2500 + (44 - 50) * 5 = 2470 by 2500 + 0 = 2500, so "2470,2500".
        // Cells returns its strings sorted, so the expected list is sorted too.
        var expected = new[] { MapCell(44, 50, 100), MapCell(46, 58, 100), MapCell(54, 44, 100), MapCell(58, 53, 100),
            MapCell(42, 62, 100), MapCell(56, 60, 100), MapCell(55, 56, 100) }.OrderBy(c => c);
        Assert.Equal(expected, Cells(scene.initial.appearingArea));
        Assert.Equal(new Vector3(2525, 10, 2530), Global.hutPosition);
        Assert.Equal(7, Shown(scene.initial.appearingArea));
    }

    [Fact]
    public void Walking_into_new_chunks_builds_their_map_cells()
    {
        Play(38.1f);
        // Pixel 95 of a 100-wide map lies at 2500 + 45 * 5 = 2725 on x, beyond the opening chunks.
        string farTree = MapCell(95, 50, 100);
        Assert.DoesNotContain(farTree, Cells(scene.initial.appearingArea));

        // Strafing along x for 10 s carries the player into chunk column 27, which must be marked
        // before its cells are built.
        Hold("Horizontal", 1, 10);

        Assert.True(Global.chunks[27, 25]);
        Assert.Contains(farTree, Cells(scene.initial.appearingArea));
    }

    [Fact]
    public void Instructions_run_38_seconds_then_the_mouse_looks_and_the_hut_shows_the_last_panel()
    {
        // Each step plays up to an absolute time (until minus Time.time), so the panel due at 5,
        // 12, 19, 26 or 33 s is checked together with panel 7, which stays on.
        foreach (var (until, panel) in new[] { (5f, 1), (12f, 2), (19f, 3), (26f, 4), (33f, 5) })
        {
            Play(until - Time.time);
            Assert.Equal(new[] { panel, 7 }, Enumerable.Range(1, 7).Where(i => scene.panels[i - 1].activeSelf));
        }
        // This ends at 37.9 s, still inside the instructions, so the held mouse must not turn the
        // player yet.
        Hold("Mouse X", 1, 4.9f);
        Assert.Equal(0, scene.player.transform.eulerAngles.y, 3);
        Play(0.2f);
        Assert.Equal(new int[0], Enumerable.Range(1, 7).Where(i => scene.panels[i - 1].activeSelf));

        // 0.4 s of full Mouse X gives 40 degrees of yaw, which is 100 degrees a second, and 0.1 s
        // of Mouse Y tilts the eye 10 degrees up, read back as 350.
        Hold("Mouse X", 1, 0.4f);
        Hold("Mouse Y", 1, 0.1f);
        Transform eye = scene.look.transform;
        Assert.Equal(40, scene.player.transform.eulerAngles.y, 2);
        Assert.Equal(40, Global.playerRotation, 2);
        Assert.Equal(350, eye.localRotation.eulerAngles.x, 2);
        Vector3 towardHut = (Global.hutPosition - eye.position).normalized * 0.6f;
        Assert.True((scene.windows.transform.position - (eye.position + towardHut)).sqrMagnitude < 1e-6f);

        // Forward is held while polling frame by frame, for up to 5 s, until panel 6 (index 5)
        // turns on.
        Host.Hold("Vertical", 1);
        Assert.True(PlayUntil(() => scene.panels[5].activeSelf, 5));
    }

    [Fact]
    public void Axes_move_the_player_after_the_instructions_backward_slower_and_Jump_jumps()
    {
        Hold("Vertical", 1, 37.9f);
        Assert.Equal(ForestScene.start, scene.player.transform.position);
        Play(0.2f);

        // From z 2500, one second forward reaches 2512 (12 units a second), while one second back
        // gives up only 3.6 units.
        Hold("Vertical", 1, 1);
        Assert.Equal(2512, scene.player.transform.position.z, 2);
        Hold("Vertical", -1, 1);
        Assert.Equal(2508.4f, scene.player.transform.position.z, 1);

        Press("Jump", 0.5f);
        Assert.True(scene.player.transform.position.y > 11.3f);
        // The player settles at y 11: Move keeps it at least half of CharacterController's 2-unit
        // height above the ground, which is at 10.
        Play(3);
        Assert.Equal(11, scene.player.transform.position.y, 3);
    }

    [Fact]
    public void Story_triggers_set_the_stage_wake_Level_1_and_turn_the_wolf()
    {
        Play(38.1f);
        // At 12 units a second, 3.6 s is 43.2 units, enough to reach the first story trigger. Move
        // sends OnTriggerEnter once each time the player enters an active trigger sphere.
        Hold("Vertical", 1, 3.6f);

        Assert.Equal("Initial Wolf Start Rustling", Global.level);
        Assert.True(scene.level1.gameObject.activeSelf);
        Assert.Same(scene.wolf.rustleStrategy, scene.wolf.currentStrategy);
        Assert.Single(scene.initialArea.GetComponentsInChildren<SphereCollider>());

        Hold("Vertical", 1, 3.5f);

        Assert.Same(scene.wolf.ripStrategy, scene.wolf.currentStrategy);
        Assert.Empty(scene.initialArea.GetComponentsInChildren<SphereCollider>());
    }

    [Fact]
    public void Jump_moves_through_the_stages_with_a_new_hut_each_time_and_Escape_quits()
    {
        Play(38.1f);
        Press("Jump", 0.2f);
        Assert.Equal("Start", Global.level);
        Assert.False(scene.level1.gameObject.activeSelf);

        Hold("Vertical", 1, 3.6f);
        Vector3 hut = Global.hutPosition;
        // Each Jump advances one stage and moves the hut, which must land between 31.6 and 990
        // units from the player on the ground plane.
        foreach (string stage in new[] { "Level 1", "Level 2", "Level 3" })
        {
            Press("Jump", 0.2f);
            Assert.Equal(stage, Global.level);
            Assert.NotEqual(hut, Global.hutPosition);
            hut = Global.hutPosition;
            float distance = Flat(hut, scene.player.transform.position);
            Assert.InRange(distance, 31.6f, 990);
        }
        Assert.False(scene.initial.generator.gameObject.activeSelf);
        Assert.True(scene.level3.appearingArea.magicEnabled);
        Assert.All(Placed(scene.level3.appearingArea), a => Assert.Equal(10, a.transform.position.y));

        // Level 3 is the last stage, so Jump changes neither the stage nor the hut.
        Press("Jump", 0.2f);
        Assert.Equal("Level 3", Global.level);
        Assert.Equal(hut, Global.hutPosition);

        Press("Escape", 1);
        Assert.True(Host.quit);
    }

    [Fact]
    public void Each_level_pins_its_map_at_30_seconds_and_turns_off_2_seconds_later()
    {
        // 31.1 s is past the 30 s mark at which maps are pinned. MapCell(10, 12, 32) is 2500 + (10
        // - 16) * 5 = 2470 by 2500 + (12 - 16) * 5 = 2480.
        Play(31.1f);
        Assert.Equal(new[] { MapCell(10, 12, 32), MapCell(20, 8, 32), MapCell(24, 22, 32), MapCell(12, 26, 32), MapCell(22, 14, 32) }.OrderBy(c => c),
            Cells(scene.level1.appearingArea));
        Assert.Equal(new[] { MapCell(9, 20, 32), MapCell(25, 11, 32), MapCell(18, 26, 32), MapCell(7, 8, 32), MapCell(22, 20, 32) }.OrderBy(c => c),
            Cells(scene.level2.appearingArea));
        Assert.Equal(new[] { MapCell(11, 9, 32), MapCell(24, 24, 32), MapCell(6, 18, 32), MapCell(20, 6, 32), MapCell(14, 22, 32) }.OrderBy(c => c),
            Cells(scene.level3.appearingArea));
        Assert.Equal(0, Shown(scene.level1.appearingArea));

        // At 32.1 s, more than 2 s after pinning, all three level objects are inactive.
        Play(1);
        Assert.False(scene.level1.gameObject.activeSelf);
        Assert.False(scene.level2.gameObject.activeSelf);
        Assert.False(scene.level3.gameObject.activeSelf);
    }

    [Fact]
    public void Objects_of_the_old_stage_hide_and_of_the_new_one_show_as_they_pass_through_view()
    {
        Play(38.1f);
        Hold("Vertical", 1, 3.6f);
        Press("Jump", 0.2f);
        Assert.Equal(7, Shown(scene.initial.appearingArea));
        Assert.Equal(0, Shown(scene.level1.appearingArea));

        // 3.7 s at 100 degrees a second is 370 degrees, a full turn, so every object leaves and
        // enters the camera's view. The swap between stages is expected to happen on those
        // changes.
        Hold("Mouse X", 1, 3.7f);

        Assert.Equal(0, Shown(scene.initial.appearingArea));
        Assert.Equal(6, Shown(scene.level1.appearingArea));
    }

    [Fact]
    public void The_wolf_follows_its_strategy_and_when_seen_flees_moves_the_stage_and_returns_away_from_the_hut()
    {
        // At 4 s only the howl sound is on, and the wolf stands on the ground at y 10 under its
        // howling point at y 11.
        Play(4);
        Wolf wolf = scene.wolf;
        Assert.Equal(new[] { wolf.wolfHowl }, new[] { wolf.wolfIddle, wolf.wolfHowl, wolf.wolfGrowl, wolf.wolfRustle }.Where(s => s.gameObject.activeSelf));
        Assert.Equal(11, wolf.howlingStrategy.transform.position.y);
        Assert.Equal(10, wolf.transform.position.y);
        Assert.Equal(0, Flat(wolf.transform.position, wolf.howlingStrategy.transform.position));
        Assert.True(Flat(wolf.transform.position, ForestScene.start) < 150);
        Assert.True((wolf.wolfHowl.transform.position - wolf.transform.position).sqrMagnitude <= 10);

        Play(34.1f);
        Hold("Vertical", 1, 3.6f);
        float before = Flat(wolf.transform.position, scene.player.transform.position);
        Play(0.5f);
        Assert.True(Flat(wolf.transform.position, scene.player.transform.position) < before);

        // The wolf ignores sightings for 5 s of real time, and unpaced Play uses little of it, so
        // the test sleeps before turning the camera onto the wolf.
        WaitOutWolfDebounce();
        Host.Hold("Mouse X", 1);
        Assert.True(PlayUntil(() => Global.level == "Level 1", 4));
        Host.ReleaseAll();
        Play(0.2f);
        Assert.Same(wolf.chasingStrategy, wolf.currentStrategy);
        // The tests read a z past 9000 as the wolf being away from the scene.
        Assert.True(wolf.transform.position.z > 9000);

        // The wolf must come back 100 to 200 units from the player. A positive x–z dot product of
        // player minus hut with wolf minus player means it is on the side away from the hut.
        Assert.True(PlayUntil(() => wolf.transform.position.z < 9000, 17));
        Vector3 player = scene.player.transform.position;
        Assert.InRange(Flat(wolf.transform.position, player), 100, 200);
        Vector3 away = player - Global.hutPosition, toWolf = wolf.transform.position - player;
        Assert.True(away.x * toWolf.x + away.z * toWolf.z > 0);

        // flee() must move either strategy's point to the player's height, between 10 and 1000
        // units away.
        foreach (WolfStrategy strategy in new[] { wolf.howlingStrategy, wolf.iddleStrategy })
        {
            strategy.flee();
            Vector3 offset = strategy.transform.position - Global.playerPosition;
            Assert.Equal(0, offset.y);
            Assert.InRange(offset.magnitude, 10, 1000);
        }
    }

    [Fact]
    public void ConstantTransform_moves_and_turns_at_constant_rates()
    {
        Host.Reset();
        var moving = new GameObject("moving").AddComponent<ConstantTransform>();
        moving.translation = new Vector3(0, 0, 2);
        moving.translationSpace = Space.World;
        moving.rotation = new Vector3(0, 45, 0);
        moving.rotationSpace = Space.Self;

        // Two seconds at 2 units a second along world z gives z 4, and 45 degrees a second of its
        // own yaw gives 90.
        Play(2);

        Assert.Equal(4, moving.transform.position.z, 3);
        Assert.Equal(90, moving.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void Translucent_lighting_fade_sets_the_global_shader_vector()
    {
        CTI_Utils.SetTranslucentLightingFade(10, 0.5f);

        // GetGlobalVector returns a zero vector for a name that was never set, so the check fails
        // if the value was stored under another name.
        Vector4 fade = Shader.GetGlobalVector("_CTI_TransFade");
        Assert.Equal(81, fade.x, 3);
        Assert.Equal(81, fade.y, 3);
    }
}
