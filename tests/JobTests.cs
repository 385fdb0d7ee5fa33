/*
 * Plays the example's scenes frame by frame and checks the game scripts only through their
 * effects: spawned obstacles, score text, scroll positions, body velocities, scene loads and the
 * camera position. Engine and Time are static and shared by every test, so each test begins with
 * Engine.Load, which removes the previous test's objects. Time.time keeps running across tests.
 * Timings are counted in frames of 1/64 s.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test loads a scene of the example and runs it through the stand-in's frame loop.
public class JobTests {
    readonly List<string> loads = new();

    public JobTests() {
        // buildList is static and outlives each test instance, so it is filled only once.
        if (Engine.buildList.Count == 0) Engine.buildList.AddRange(Scenes.BuildList);
        Engine.loaded = loads.Add;
    }

    static void Run(float seconds) {
        // Runs seconds / deltaTime frames, for example 2 s gives 128 frames.
        for (int frame = 0; frame < seconds / Time.deltaTime; frame++) Engine.Frame();
    }

    static GameObject Started(int scene) {
        Engine.Load(scene);
        Scenes.manager.StartGame();
        return Scenes.manager.player;
    }

    [Theory]
    [InlineData(0, "Pipe", -8f, -5f)]
    [InlineData(1, "Flower", -6f, -4f)]
    public void StartGameSpawnsPairsCountsScoreAndScrolls(int scene, string tag, float low, float high) {
        GameObject player = Started(scene);
        dynamic game = Scenes.manager;
        Transform background = game.background, ground = game.groundBackground, moving = scene == 0 ? game.pipeMoving : game.flowerMoving;
        Assert.False(game.startScreen.activeSelf);
        Assert.True(player.activeSelf);
        // Deactivating the player keeps it from falling or hitting obstacles, so no reload
        // disturbs the timing below.
        player.SetActive(false);
        // Lists the y of tagged objects still at the spawn point's x, lowest first, so index 0 is
        // the lower one and index 1 the upper.
        float[] Spawned() => Engine.objects.Where(o => o.tag == tag && o.transform.position.x == game.spawnPoint.position.x)
            .Select(o => o.transform.position.y).OrderBy(y => y).ToArray();

        Run(2f);
        Assert.InRange(Spawned()[0], low, high);
        Assert.InRange(Spawned()[1], 5f, 8f);
        // Two seconds at scrollSpeed 2 is 4 units: background and moving go to -4, and ground goes
        // to +4.
        Assert.Equal(new[] { -4f, 4f, -4f }, new[] { background.position.x, ground.position.x, moving.position.x });
        // The score must still be empty one frame before 3.5 s, read "1" on the frame that reaches
        // 3.5 s, and read "2" only at 5 s.
        Run(1.5f - Time.deltaTime);
        Assert.Equal("", game.scoreText.text);
        Engine.Frame();
        Assert.Equal("1", game.scoreText.text);
        Run(0.5f);
        Assert.Equal(2, Spawned().Length);
        Run(1f - Time.deltaTime);
        Assert.Equal("1", game.scoreText.text);
        Engine.Frame();
        Assert.Equal("2", game.scoreText.text);

        // One frame moves each by 2/64 = 0.03125, which takes them past -10 and +10, and both are
        // expected back at 0.
        background.position = new Vector3(-9.99f, 0f);
        ground.position = new Vector3(9.99f, 0f);
        Engine.Frame();
        Assert.Equal(new[] { 0f, 0f }, new[] { background.position.x, ground.position.x });
    }

    [Fact]
    public void PipePlayerJumpsOnSpaceAndClickInMidAir() {
        var body = Started(0).GetComponent<Rigidbody2D>();
        Input.spaceDown = true;
        Engine.Frame();
        // Exact equality holds only if the jump sets the velocity after this frame's gravity in
        // Physics2D.Step.
        Assert.Equal(3f, body.velocity.y);
        Run(0.25f);
        Input.mouseDown = true;
        Engine.Frame();
        Assert.Equal(3f, body.velocity.y);
    }

    [Fact]
    public void FlowerPlayerJumpsOnAHeldClickOnlyOnTheGround() {
        var body = Started(1).GetComponent<Rigidbody2D>();
        Input.mouseHeld = true;
        Engine.Frame();
        Assert.Equal(7f, body.velocity.y);
        Run(0.25f);
        Input.mouseHeld = false;
        // Sixteen frames of gravity take about 2.45 from 7, leaving about 4.5. A second jump in
        // mid-air would give 7, above the bound of 6.
        Assert.InRange(body.velocity.y, 0f, 6f);
    }

    [Theory]
    [InlineData(0, null, "Game")]
    [InlineData(0, "Pipe", "Game")]
    [InlineData(0, "Flower", null)]
    [InlineData(1, null, "Game2")]
    [InlineData(1, "Flower", "Game2")]
    [InlineData(1, "Pipe", null)]
    public void FallingOrEnteringItsObstacleReloads(int scene, string tag, string reloaded) {
        Transform player = Started(scene).transform;
        if (tag == null) {
            player.position = new Vector3(player.position.x, -4f);
        } else {
            var trigger = new GameObject { tag = tag };
            trigger.AddComponent<Collider2D>().isTrigger = true;
            trigger.transform.position = player.position;
        }
        loads.Clear();
        Engine.Frame();
        // LoadScene only marks the load, and the scene is rebuilt at the end of that Frame, so one
        // frame is enough.
        Assert.Equal(reloaded == null ? new string[0] : new[] { reloaded }, loads);
    }

    [Fact]
    public void PipeScrollsLeftTiltsOnceAndGoesAtMinusEleven() {
        Engine.Load(0);
        // The copy starts at x 5 with z 3. After 64 frames x must be 0 and z 0 with y unchanged,
        // and the x rotation must be 180, not growing each frame.
        GameObject top = Object.Instantiate(Scenes.manager.pipeTop, new Vector3(5f, 6f, 3f), Quaternion.identity);
        Run(1f);
        Assert.Equal(new Vector3(0f, 6f, 0f), top.transform.position);
        Assert.Equal(180f, top.transform.eulerAngles.x);
        top.transform.position = new Vector3(-10.99f, 6f);
        Engine.Frame();
        // Remove marks the copy destroyed, and the bool conversion then gives false.
        Assert.False(top);
    }

    [Fact]
    public void CameraMovesASmoothRatePartOfTheGapOnX() {
        Engine.Load(0);
        var follow = Camera.main.GetComponent<CameraController>();
        follow.player.position = new Vector3(10f, 3f);
        follow.transform.position = new Vector3(2f, 1f, -10f);
        Engine.Frame();
        // The camera is 8 behind on x. A smoothRate of 0.1 moves it 0.8 to 2.8, while y and z stay
        // the same.
        Assert.Equal(new Vector3(2.8f, 1f, -10f), follow.transform.position);
    }
}
