// The host's part: builds the scenes in code as the editor's scene files would hold them, feeds the
// keyboard from standard input (a line: key names held and a number of frames) and prints the state.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Reads one line at a time until input ends or a Quit clears Application.isPlaying, stepping the
/// engine and printing one state line for each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while (Application.isPlaying && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line));
        }
    }

    // The build: scene 0 the main menu, scenes 1 and 2 the levels; it starts at scene 0.
    public static void Start()
    {
        Engine.build = new List<Action> { MainMenu, Level, Level };
        Engine.Load(0);
    }

    /// <summary>
    /// Parses one input line and steps that many frames; for example "RightArrow 9" holds
    /// RightArrow through nine frames, and an empty line steps one frame with no key.
    /// </summary>
    public static string Run(string line)
    {
        var keys = new List<KeyCode>();
        int frames = 1;
        foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            // Button words act at once, before any frame runs; in a level no MainMenu exists, so
            // Find gives null and the word does nothing.
            if (word == "Play" || word == "Quit")
            {
                // The menu's buttons: their onClick calls playGame or quitGame.
                GameObject.Find("MainMenu")?.SendMessage(word == "Play" ? "playGame" : "quitGame");
            }
            else if (int.TryParse(word, out var n))
            {
                // The last number in a line wins; zero or a negative number runs no frame and only
                // prints.
                frames = n;
            }
            else
            {
                // Any other word must spell a KeyCode exactly, or Enum.Parse throws and the line
                // fails.
                keys.Add(Enum.Parse<KeyCode>(word));
            }
        }
        // The same keys are held in every frame of the line, so GetKeyDown can be true only in its
        // first frame; the loop also stops once Quit clears isPlaying.
        for (int i = 0; i < frames && Application.isPlaying; i++)
        {
            Engine.Step(keys.ToArray());
        }
        return State();
    }

    /// <summary>
    /// Each part falls back to "none" when its object is missing, so in scene 0 every field but
    /// scene, died and nextLevel reads none.
    /// </summary>
    static string State()
    {
        GameObject player = GameObject.Find("Player"), enemy = GameObject.Find("Enemy"), camera = GameObject.Find("Camera");
        var c = player?.GetComponent<Character_Controller>();
        return "scene=" + SceneManager.GetActiveScene().buildIndex + " x=" + Number(player?.transform.position.x)
            + " y=" + Number(player?.transform.position.y) + " speed=" + Number(c?.speed)
            + " grounded=" + (c?.foot.GetComponent<FootController>().isGrounded.ToString() ?? "none")
            + " right=" + (c?.anim?.GetBool("isRight").ToString() ?? "none") + " bow=" + Number(c?.Bow.transform.localPosition.x)
            + " shurikens=" + (c?.shurikenParent.transform.childCount.ToString() ?? "none")
            + " enemy=" + Number(enemy?.transform.position.x) + " camera=" + Number(camera?.transform.position.x)
            + " died=" + GlobalCode.died + " nextLevel=" + GlobalCode.nextLevel;
    }

    /// <summary>
    /// Two decimals in the invariant culture: 2.456 prints as 2.46 and null as none.
    /// </summary>
    static string Number(float? value) => value?.ToString("0.00", CultureInfo.InvariantCulture) ?? "none";

    static GameObject Make(string name, float x, float y, GameObject parent = null, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        // The parent is set before the local position, so x and y are offsets from the parent;
        // with no parent they are world coordinates.
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static GameObject Box(GameObject g, float width, float height, bool trigger = false)
    {
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return g;
    }

    static GameObject Fade()
    {
        var fade = Make("Fade", 0, 0);
        var anim = fade.AddComponent<Animator>();
        // Maps the GameEnded trigger to the loadLevel function, which the Animator queues when
        // that trigger is set.
        anim.clips["GameEnded"] = "loadLevel";
        fade.AddComponent<FadeController>().fadeAnim = anim;
        return fade;
    }

    static void MainMenu()
    {
        Make("MainMenu", 0, 0).AddComponent<MainMenuController>().fade = Fade();
    }

    // Ground from x 0 to 30 in two pieces meeting at x 3, its top at y 0, a wall at each end, the player
    // near the left wall, the enemy within a shuriken's reach and the Entrance beyond it.
    static void Level()
    {
        Box(Make("Ground", 1.5f, -0.5f), 3, 1);
        Box(Make("Ground", 16.5f, -0.5f), 27, 1);
        Box(Make("Wall", -0.5f, 5), 1, 12);
        Box(Make("Wall", 30.5f, 5), 1, 12);
        var player = Box(Make("Player", 2, 0.6f, null, "Player"), 0.8f, 1);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        var c = player.AddComponent<Character_Controller>();
        // Worked numbers: the player's box spans y 0.1 to 1.1 and the foot, centred at local -0.5,
        // spans 0 to 0.2, so the foot rests on the ground top at 0; it has no Rigidbody2D, so its
        // collider counts as the player's body.
        c.foot = Box(Make("Foot", 0, -0.5f, player), 0.6f, 0.2f);
        c.foot.AddComponent<FootController>();
        // The hands are triggers reaching 0.55 either side of the player's centre, past the body's
        // 0.4, so they touch a wall before the body does.
        c.leftHand = Box(Make("LeftHand", -0.45f, 0, player, "Hand"), 0.2f, 0.4f, true);
        c.leftHand.AddComponent<LeftHandController>();
        c.rightHand = Box(Make("RightHand", 0.45f, 0, player, "Hand"), 0.2f, 0.4f, true);
        c.rightHand.AddComponent<RightHandController>();
        c.Bow = Make("Bow", 0.4f, -0.2f, player, "Bow");
        c.shootingPoint = Make("ShootingPoint", 0.4f, -0.2f, player);
        // Left at the root, so thrown shurikens do not move with the player.
        c.shurikenParent = Make("ShurikenParent", 0, 0);
        c.shurikenPrefab = Box(Make("Shuriken", 0, 0, null, "Shuriken"), 0.2f, 0.2f, true);
        c.shurikenPrefab.AddComponent<Rigidbody2D>().gravityScale = 0;
        c.shurikenPrefab.AddComponent<SpriteRenderer>();
        c.shurikenPrefab.AddComponent<ShurikenController>();
        // Out of the scene's list, the prefab gets no Start, Update or physics and cannot be
        // found; only its copies play.
        Engine.objects.Remove(c.shurikenPrefab);
        var enemy = Box(Make("Enemy", 8, 0.5f, null, "Enemy"), 0.8f, 1);
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<EnemyController>().thisObj = enemy;
        Box(Make("Entrance", 14, 0.025f), 1, 0.05f, true);
        var camera = Make("Camera", 2, 2);
        camera.transform.position = new Vector3(2, 2, -10);
        camera.AddComponent<Camera_Controller>().character = player;
        Fade();
    }
}
