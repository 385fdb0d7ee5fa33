// Does the engine's part on the stand-in in stubs/: builds in code what each scene would hold, with the
// fields set as the inspector would, and plays each for about ten seconds.
using System;
using System.Linq;
using TMPro;
using UnityEngine;

// Registering BuildList lets Engine.Load(0) build the pipe scene and Load(1) the flower scene, and
// SceneManager.LoadScene finds scene names in the same list.
Engine.buildList.AddRange(Scenes.BuildList);
Engine.loaded = name => Console.WriteLine($"scene {name} loaded");
for (int scene = 0; scene < 2; scene++) {
    Engine.Load(scene);
    // Load only builds the objects. The game is started by calling StartGame on whichever manager
    // the builder stored.
    Scenes.manager.StartGame();
    // At a fixed deltaTime of 1/64 s, 640 frames make ten seconds, and frame % 64 == 0 prints once
    // per simulated second.
    for (int frame = 1; frame <= 640; frame++) {
        // Clicks and Space keep the pipe player hovering; the flower player jumps each flower.
        Input.mouseDown = scene == 0 && frame % 78 == 1;
        // Frame clears mouseDown and spaceDown after each frame, so each press lasts one frame.
        // Here the presses come 39 frames apart, about 0.6 s.
        Input.spaceDown = scene == 0 && frame % 78 == 40;
        // A held button that is true only on one frame in every 128, which is once every two
        // seconds.
        Input.mouseHeld = scene == 1 && frame % 128 == 122;
        Engine.Frame();
        if (frame % 64 == 0) {
            // The originals made by Obstacle are never added to Engine.objects, so only the copies
            // made by Instantiate are listed here.
            var obstacles = Engine.objects.Where(o => o.tag == "Pipe" || o.tag == "Flower").Select(o => o.transform.position);
            Console.WriteLine($"{frame / 64}s score {Scenes.manager.scoreText.text} player y {Scenes.manager.player.transform.position.y:0.00} " +
                $"camera x {Camera.main.transform.position.x:0.00} obstacles {string.Join(" ", obstacles.Select(p => $"{p.x:0.0},{p.y:0.0}"))}");
        }
    }
}

public static class Scenes {
    public static readonly (string, Action)[] BuildList = { ("Game", () => Build(false)), ("Game2", () => Build(true)) };
    /// <summary>
    /// This is dynamic because it holds either a Game or a GameManager, and the fields set below
    /// are resolved by name at run time.
    /// </summary>
    public static dynamic manager;

    static GameObject Make(float y = 0f, float x = 0f) {
        var made = new GameObject();
        made.transform.position = new Vector3(x, y);
        return made;
    }

    // An original for Instantiate.
    static GameObject Obstacle(bool flowers, float rotatePipe) {
        // Passing false keeps this original out of the scene's list, so it gets no frames and no
        // collisions. Only its copies do.
        var obstacle = new GameObject(false) { tag = flowers ? "Flower" : "Pipe" };
        var box = obstacle.AddComponent<Collider2D>();
        box.isTrigger = true;
        // A trigger box 1 unit wide, 8 units tall for pipes and 6 for flowers.
        box.size = new Vector2(1f, flowers ? 6f : 8f);
        obstacle.AddComponent<PipeController>().rotatePipe = rotatePipe;
        return obstacle;
    }

    static void Build(bool flowers) {
        // The player sits at x -3. In the flower scene y -2 puts the bottom of its unit box at
        // -2.5, the top of the ground box.
        var player = Make(flowers ? -2f : 0f, -3f);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        // Engine.Live skips inactive objects, so the player neither falls nor starts until
        // something activates it.
        player.SetActive(false);
        var follow = Make().AddComponent<CameraController>();
        // Camera.main finds the camera by this tag.
        follow.gameObject.tag = "MainCamera";
        follow.gameObject.AddComponent<Camera>();
        follow.player = player.transform;
        follow.smoothRate = 0.1f;

        manager = flowers ? Make().AddComponent<Game>() : Make().AddComponent<GameManager>();
        manager.startScreen = Make();
        manager.background = Make().transform;
        manager.groundBackground = Make(-4.5f).transform;
        manager.scrollSpeed = 2f;
        manager.scoreText = Make(4f).AddComponent<TextMeshProUGUI>();
        manager.player = player;
        manager.spawnPoint = Make(-6f, 10f).transform;
        manager.spawnPointTop = Make(6f, 10f).transform;
        if (flowers) {
            manager.flowerMoving = Make().transform;
            manager.flower = Obstacle(true, 0f);
            manager.flowerTop = Obstacle(true, 180f);
            var ground = Make(-3f);
            // Layer 8 gives a mask of 1 << 8 = 256. OverlapCircle with groundLayer then matches
            // only colliders on this layer.
            ground.layer = 8;
            // The ground box is 40 units wide and 1 tall, centred at y -3, so its top is at -2.5.
            ground.AddComponent<Collider2D>().size = new Vector2(40f, 1f);
            var runner = player.AddComponent<Player>();
            runner.jumpSpeed = 7f;
            runner.groundCheck = Make().transform;
            runner.groundCheck.parent = player.transform;
            // As a child 0.5 below the player's centre, the ground check sits at -2.5 when the
            // player is at -2, which puts it on the ground's top edge at distance 0.
            runner.groundCheck.localPosition = new Vector3(0f, -0.5f);
            runner.groundLayer = 1 << ground.layer;
        } else {
            manager.pipeMoving = Make().transform;
            manager.pipe = Obstacle(false, 0f);
            manager.pipeTop = Obstacle(false, 180f);
            player.AddComponent<PlayerController>().jumpSpeed = 3f;
        }
    }
}
