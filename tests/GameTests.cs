/*
 * Drives the example game scenes by text command: Play starts a scene on the host with a fresh
 * writer, and Then feeds further commands and returns only what they printed. The assertions read
 * the live scene through GameObject.Find and component fields. Host and GameObject are reached
 * only through static calls, and test parallelization is turned off, so no two tests run at the
 * same time. Screen positions come either as raw pixels or from Aim, which turns an offset from
 * the Wub into a cursor position.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scenes that example/ builds, with the host's typed input.
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with an empty writer; Play
    /// hands it to Host.Start, and all output since then piles up here.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    string Play(string scene, params string[] lines)
    {
        Host.Start(scene, output);
        return Then(lines);
    }

    string Then(params string[] lines)
    {
        // The buffer length before the commands marks where their output starts, so earlier lines
        // such as a previous "scene Menu" never count as output of this step.
        int from = output.GetStringBuilder().Length;
        foreach (var line in lines) Host.Do(line);
        return output.ToString().Substring(from);
    }

    /// <summary>
    /// Looks the object up by name on every call, so it gives whichever object carries that name at
    /// the moment of the call.
    /// </summary>
    static T Get<T>(string name) where T : Component => (T)GameObject.Find(name).GetComponent(typeof(T));

    /// <summary>
    /// Reads the Wub afresh on each use, so a test always gets the current object.
    /// </summary>
    static NewWubController Wub => Get<NewWubController>("Wub");

    // The cursor over a point at this offset from the Wub, on the speaker's plane 30 units from the camera.
    static string Aim(float dx, float dy) => FormattableString.Invariant($"mouse {640 + dx / 0.0433013f} {400 + dy / 0.0433013f}");

    /// <summary>
    /// Zeroing the velocity after the move lets each following check start from rest at the given
    /// spot on the z = 0 plane.
    /// </summary>
    static void Place(float x, float y)
    {
        Wub.transform.position = new Vector3(x, y, 0);
        Wub.rigidbody.velocity = Vector3.zero;
    }

    [Fact]
    public void Splash_loads_the_menu_on_the_301st_frame()
    {
        // Three hundred frames must pass without the switch; the very next frame must load the
        // menu.
        Assert.DoesNotContain("scene Menu", Play("Splash", "frames 300"));
        Assert.Contains("scene Menu", Then("frames 1"));
    }

    /// <summary>
    /// A null expectation means the click lands outside every area, so none of the three outcomes
    /// may appear.
    /// </summary>
    [Theory]
    [InlineData(1100, 400, "scene Level2Test")]
    [InlineData(1000, 300, "scene Instructions")]
    [InlineData(1150, 150, "quit")]
    [InlineData(100, 700, null)]
    public void Menu_click_areas(int x, int y, string expected)
    {
        string seen = Play("Menu", $"mouse {x} {y}", "down", "frames 1");
        // Each outcome is checked both ways: present only when expected, absent otherwise.
        foreach (var outcome in new[] { "scene Level2Test", "scene Instructions", "quit" })
            Assert.Equal(outcome == expected, seen.Contains(outcome));
    }

    [Fact]
    public void Instructions_click_returns_to_the_menu()
    {
        Assert.DoesNotContain("scene Menu", Play("Instructions", "frames 5"));
        // Commands the host does not know print a message instead of failing; removing "\r" keeps
        // the match independent of the platform's line endings.
        Assert.Contains("unknown command: jump\nno object Nope", Then("jump", "show Nope").Replace("\r", ""));
        Assert.Contains("scene Menu", Then("down", "frames 1"));
    }

    [Fact]
    public void Flying_pushes_away_from_ground_then_lands()
    {
        // Aim(-4, -4) gives "mouse 547.62 307.62", a point below and to the left, and the Wub
        // should then be pushed up and to the right.
        Play("Level2Test", "frames 1", Aim(-4, -4), "down", "frames 30");
        Assert.True(Wub.transform.position.y > 4 && Wub.rigidbody.velocity.x > 15);
        Assert.Equal("Forward", Get<Animation>("penguinTest").playing);
        Then("up", "frames 50");
        Assert.True(Wub.onGround);
        // The Wub should settle at a height of 1.8, the same height at which Place sets it down
        // elsewhere in these tests.
        Assert.Equal(1.8f, Wub.transform.position.y, 0.05f);
        Assert.Equal(0, Wub.transform.position.z);
    }

    [Fact]
    public void Ducking_damps_speed_and_stops_the_push_and_speed_is_capped()
    {
        Play("Level2Test", "frames 1");
        Assert.Equal("Idle", Get<Animation>("penguinTest").playing);
        Wub.rigidbody.velocity = new Vector3(20, 0, 0);
        Then(Aim(-4, -4), "down", "key Vertical", "frames 10");
        // Expects a 1.03 divisor on the speed each frame while ducking: 20 / 1.03^10 ≈ 14.88 after
        // ten frames.
        Assert.Equal(20 / Math.Pow(1.03, 10), Wub.rigidbody.velocity.x, 3);
        Assert.Equal(0, Wub.rigidbody.velocity.y);
        Assert.Equal("Ducked", Get<Animation>("penguinTest").playing);
        // A speed of 200 should come back as a speed of 85 after one frame without ducking.
        Wub.rigidbody.velocity = new Vector3(200, 0, 0);
        Then("up", "unkey Vertical", "frames 1");
        Assert.Equal(85, Wub.rigidbody.velocity.magnitude, 2);
    }

    [Fact]
    public void Speaker_turns_to_the_cursor_and_its_rays_report_what_they_meet()
    {
        // A point 3 units straight to the right should turn the speaker to a yaw of 90 degrees and
        // count as close enough, while a point 4 units above should not.
        Play("Level2Test", Aim(3, 0), "frames 1");
        var speaker = Get<WubSpkrController>("Spkrs");
        Assert.Equal(90, speaker.transform.eulerAngles.y, 2);
        Assert.True(speaker.closeEnough);
        Then(Aim(0, 4), "frames 1");
        Assert.False(speaker.closeEnough);
        // At x = 36 the low aim to the right points at the first enemy; at x = 140 the aim up and
        // to the right meets the icicle and no enemy.
        Place(36, 1.8f);
        Then(Aim(4, -0.5f), "frames 1");
        Assert.True(speaker.hittingEnemy);
        Place(140, 1.8f);
        Then(Aim(3, 3), "frames 1");
        Assert.True(speaker.hittingIcicle && !speaker.hittingEnemy);
        Assert.Equal(speaker.transform.position, GameObject.Find("RightArm").transform.position);
        Assert.Equal(speaker.transform.position, GameObject.Find("LeftArm").transform.position);
    }

    [Fact]
    public void Ripples_fire_every_fifth_step_while_held_and_fly_grow_and_vanish()
    {
        // Four frames of holding fire give emission but no ripple; the fifth frame spawns the
        // first one.
        Play("Level2Test", Aim(0, 4), "frames 1", "down", "frames 4");
        Assert.True(Get<ParticleEmitter>("Spkrs").emit);
        Assert.Null(GameObject.Find("Ripple(Clone)"));
        Then("frames 1");
        var ripple = GameObject.Find("Ripple(Clone)");
        // The ripple starts 0.4 above the Wub and is 2 above it four frames later, which fits a
        // rise of 0.4 per frame.
        Assert.Equal(Wub.transform.position.y + 0.4f, ripple.transform.position.y, 3);
        Then("frames 4");
        Assert.Equal(Wub.transform.position.y + 2, ripple.transform.position.y, 3);
        Assert.True(ripple.transform.localScale.x > 1.08f);
        Then("frames 1", "up", "frames 1");
        Assert.False(Get<ParticleEmitter>("Spkrs").emit);
        // Ten frames of holding make two ripples. Counting the "Untagged" objects by name is how
        // the test finds every clone rather than just the first.
        Assert.Equal(2, Array.FindAll(GameObject.FindGameObjectsWithTag("Untagged"), go => go.name == "Ripple(Clone)").Length);
        Then("frames 50");
        Assert.Null(GameObject.Find("Ripple(Clone)"));
    }

    [Fact]
    public void Followers_blasted_for_20_steps_join_and_count()
    {
        // Ducking and fire stay held for the whole loop; each follower is blasted from 4 units to
        // its left with the same low aim.
        Play("Level2Test", "frames 1", "key Vertical", "down");
        foreach (var name in new[] { "Follower1", "Follower2" })
        {
            var follower = Get<FollowerController>(name);
            Place(follower.transform.position.x - 4, 1.8f);
            Then(Aim(4, -0.5f), "frames 20");
            // Twenty frames are not enough; two more must change the state to 2 and play the
            // follower's sound.
            Assert.NotEqual(2, follower.state);
            Assert.Contains("sound " + name, Then("frames 2"));
            Assert.Equal(2, follower.state);
        }
        var joined = Get<FollowerController>("Follower1");
        Then("up", "unkey Vertical", "frames 30");
        Assert.Equal(2, Wub.followers);
        // A follower that has joined should move to z = 5 and rise above the ground with its
        // emitter on.
        Assert.Equal(5, joined.transform.position.z);
        Assert.True(joined.transform.position.y > 2 && Get<ParticleEmitter>("Follower1").emit);
    }

    [Fact]
    public void Polar_bear_roars_in_cycles_pushes_a_faced_wub_and_turns_at_its_bound()
    {
        // Host.Start is called directly, so Place acts before any frame has run.
        Host.Start("Level2Test", output);
        var bear = Get<TargetController>("PolarBear");
        // At x = 85 the bear should face the Wub on the first frame, play its sound and push it
        // left faster than 3 per second.
        Place(85, 1.8f);
        Assert.Contains("sound PolarBear", Then("frames 1"));
        Assert.True(Wub.rigidbody.velocity.x < -3);
        Place(0, 1.8f);
        // After 180 frames the bear is roaring, and one frame later it is not. The bear x of 99.9
        // checked here is also its position when its walking direction later turns to 1 and it
        // faces a yaw of 90.
        Then("frames 180");
        Assert.True(bear.roaring && Get<ParticleEmitter>("BearRoar").emit);
        Then("frames 1");
        Assert.False(bear.roaring || Get<ParticleEmitter>("BearRoar").emit);
        Assert.Equal(99.9f, bear.transform.position.x, 3);
        Then("frames 420");
        Assert.Equal(1, bear.walkingDir);
        Assert.Equal(90, bear.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void Polar_bear_blasted_to_0_is_beaten_and_counts()
    {
        Play("Level2Test");
        var bear = Get<TargetController>("PolarBear");
        // Standing at 106 and blasting left takes the health to 0 within 21 frames; the
        // following-effect emitter turns on and the state turns to 2 only two frames later.
        Place(106, 1.8f);
        Then("key Vertical", Aim(-4, 0.5f), "down", "frames 21");
        Assert.Equal(0, bear.health);
        Assert.False(Get<ParticleEmitter>("BearFollow").emit);
        Then("frames 2");
        Assert.Equal(2, bear.state);
        Assert.Equal(1, Wub.followers);
        Assert.True(Get<ParticleEmitter>("BearFollow").emit && !bear.roaring);
        Then("frames 20");
        Assert.Equal(5, bear.transform.position.z, 3);
    }

    /// <summary>
    /// At 141 the icicle falls with the button released; at 140 it falls only because it is
    /// blasted, since the next test shows that standing at 140 alone leaves it in state 0.
    /// </summary>
    [Theory]
    [InlineData(141, false)]
    [InlineData(140, true)]
    public void Icicle_falls_when_the_wub_is_within_10_or_when_blasted(float x, bool blast)
    {
        Play("Level2Test");
        Place(x, 1.8f);
        var icicle = Get<Icicle>("Icicle");
        string seen = Then(Aim(3, 3), blast ? "down" : "up", "frames 3");
        Assert.Equal(1, icicle.state);
        Assert.Contains("sound Icicle", seen);
        // Aiming away and then waiting lets the icicle land without touching the Wub, so its
        // health stays 100.
        Then(Aim(-3, 3), "frames 60");
        Assert.Null(GameObject.Find("Icicle"));
        Assert.Equal(100, Wub.health);
    }

    [Fact]
    public void Icicle_falling_onto_the_wub_takes_30_health_and_goes()
    {
        Play("Level2Test");
        Place(140, 1.8f);
        Then("frames 5");
        Assert.Equal(0, Get<Icicle>("Icicle").state);
        // At 150 the Wub stands under the falling icicle and loses 30 health.
        Place(150, 1.8f);
        Then("frames 30");
        Assert.Null(GameObject.Find("Icicle"));
        Assert.Equal(70, Wub.health);
        Assert.True(Wub.invincible);
    }

    [Fact]
    public void Icicle_and_spikes_touched_by_a_follower_leave_the_wub_unhurt()
    {
        Play("Level2Test");
        var follower = Get<FollowerController>("Follower1");
        // The follower is put where it meets the falling icicle and later the spikes at 200, and
        // in both places it is hit instead of the Wub.
        follower.transform.position = new Vector3(155, 1, 0);
        Place(141, 1.8f);
        Then("frames 60");
        Assert.Null(GameObject.Find("Icicle"));
        follower.transform.position = new Vector3(200, 3, 0);
        Place(204, 1.8f);
        Then("frames 30");
        Assert.Equal(100, Wub.health);
    }

    [Fact]
    public void Spikes_hurt_and_push_unless_invincible()
    {
        Play("Level2Test");
        // Dropped from height 5 onto the spikes, the Wub should be hit within 17 frames: health
        // 100 − 30 = 70, with an upward push.
        Place(200, 5);
        Then("frames 17");
        Assert.Equal(70, Wub.health);
        Assert.True(Wub.rigidbody.velocity.y > 5);
        Then("frames 40");
        // A second drop soon after the first leaves health at 70 because the Wub is still
        // invincible.
        Place(200, 5);
        Then("frames 30");
        Assert.Equal(70, Wub.health);
        Assert.True(Wub.invincible);
    }

    [Fact]
    public void Hud_cover_grows_with_each_hit_and_four_hits_load_death()
    {
        Play("Level2Test");
        var cover = Get<HUDController>("HUD").blackHP;
        // Each hit, spaced 160 frames apart, should widen the black cover by about 145 pixels; the
        // fourth hit takes health to 100 − 4 × 30 = −20 and should load Death.
        foreach (var width in new[] { -145, -290, -436 })
        {
            Place(200, 5);
            Then("frames 160");
            Assert.Equal(width, cover.pixelInset.width);
        }
        Place(200, 5);
        Assert.Contains("scene Death", Then("frames 160"));
        Assert.Null(GameObject.Find("ScoreObject"));
        Assert.Contains("scene Menu", Then("down", "frames 1"));
    }

    [Fact]
    public void Music_follows_the_button_followers_and_the_loudspeaker()
    {
        Play("Level2Test", "frames 1", Aim(0, 4), "down", "frames 4");
        var music = Get<MusicController>("Main Camera");
        // While firing, the music volume should be 0.15; about 40 frames after release it should
        // be back at its minimum.
        Assert.Equal(0.15f, music.dubMusic.volume, 4);
        Then("up", "frames 40");
        Assert.Equal(music.minVol, music.dubMusic.volume, 2);
        Place(36, 1.8f);
        Then("key Vertical", Aim(4, -0.5f), "down", "frames 22", "up", "unkey Vertical");
        Place(240, 1.8f);
        Then("frames 2");
        float distance = (GameObject.Find("Loudspeaker").transform.position - Wub.transform.position).magnitude;
        // The loudspeaker term is (30 − distance) / 500. The expected maximum adds 0.02 on top of
        // a base of 0.1, and one follower was gained just before this check.
        Assert.Equal((30 - distance) / 500, music.spkrProx, 3);
        Assert.Equal(0.1f + 0.02f + music.spkrProx, music.maxVol, 3);
        Assert.True(Wub.rigidbody.velocity.x < 0);
    }

    /// <summary>
    /// The score is (timer + 1) / 60 − 50 in integer division: 5040 gives 84 − 50 = 34, and the
    /// rank boundaries lie between 84 and 85 seconds and between 199 and 200 seconds.
    /// </summary>
    [Theory]
    [InlineData(60 * 84, 1)]
    [InlineData(60 * 85, 2)]
    [InlineData(60 * 199, 5)]
    [InlineData(60 * 200, null)]
    public void Score_ranks_on_game_over_and_the_screen_shows_it(int timer, object rank)
    {
        Play("Level2Test", "frames 1");
        var score = Get<ScoreInfo>("ScoreObject");
        Wub.timer = timer;
        // At x = 1771 a single frame is enough to reach GameOver.
        Place(1771, 1.8f);
        Assert.Contains("scene GameOver", Then("frames 1"));
        Assert.Equal((timer + 1) / 60 - 50, score.score);
        Then("frames 2");
        Assert.Equal(rank, score.rank);
        Assert.Equal(rank == null ? null : "rank" + rank, Get<GUITexture>("Victory").texture?.name);
        // true.Equals is true only for a boxed true, so an unset or null speedDemon counts as
        // false; it is expected only below 3600 frames.
        Assert.Equal(timer < 3600, true.Equals(score.speedDemon));
        Assert.Equal(true, score.fullHealth);
        Assert.Null(score.collector);
    }

    [Theory]
    [InlineData(200, 150, "scene Level2Test")]
    [InlineData(640, 150, "scene Menu")]
    public void Game_over_shows_fans_and_time_and_its_buttons_load(int x, int y, string scene)
    {
        // About 200 frames pass before game over, which fits a shown Time of 3 at 60 frames per
        // second; blasting Follower1 from x = 36 gives one fan.
        Play("Level2Test", "frames 1", "key Vertical", "down");
        Place(36, 1.8f);
        Then(Aim(4, -0.5f), "frames 199", "up", "unkey Vertical");
        Place(1771, 1.8f);
        Then("frames 3");
        Assert.Equal("3", Get<GUIText>("Time").text);
        Assert.Equal("1", Get<GUIText>("Fans").text);
        Assert.Contains(scene, Then($"mouse {x} {y}", "down", "frames 1"));
    }
}
