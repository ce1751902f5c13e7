// Stands in for the Unity engine's player: builds the scenes "Menu" and "Game" in code (the engine
// scenes are not part of the project), runs the frames and takes typed keys, button clicks and
// seconds of game time from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// A UI button, clicked by name while its object is shown.
public class Button : MonoBehaviour
{
    public Action onClick;
}

public static class Program
{
    public static void Main()
    {
        // Builders must be registered first: LoadScene looks the name up among them, and an
        // unknown name only prints a message.
        Register();
        SceneManager.LoadScene("Menu");
        string line;
        // Ends at the end of input or once the quit button has set Engine.quit; the flag is
        // checked before each read.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Command(line.Trim());
        }
    }

    public static void Register()
    {
        Engine.AddScene("Menu", BuildMenu);
        Engine.AddScene("Game", BuildGame);
    }

    // up, right or down holds that key for one frame; a number runs that many seconds; a button's
    // name clicks it, which takes a frame too.
    public static void Command(string command)
    {
        // Frame clears held keys at its end, so the key is held for just this one frame.
        if (command == "up" || command == "right" || command == "down")
        {
            Engine.Hold(command);
            Engine.Frame();
        }
        else if (float.TryParse(command, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // Parsed with the invariant culture, so '5.6' reads the same on any system; Run rounds
            // to whole 1/60 s frames, e.g. 5.6 gives 336, and 0 or less gives none.
            Engine.Run(seconds);
        }
        else if (GameObject.Find(command)?.GetComponent<Button>() is Button button)
        {
            // Find matches only active objects, so a button on a hidden panel or screen counts as
            // unknown; key words and numbers are tested first.
            button.onClick();
            Engine.Frame();
        }
        else
        {
            Console.WriteLine($"no key or button '{command}'");
        }
    }

    static void BuildMenu()
    {
        var menu = Make("Menu", 0f);
        var panel = Make("Controls", 0f);
        // As the panel's child it gets no Awake or Update while the panel is hidden.
        var demo = Make("DemoPlayer", 0f, panel.transform);
        demo.AddComponent<Animator>();
        demo.AddComponent<PlayerDemonstration>();
        var showHide = menu.AddComponent<ShowHideUIScript>();
        showHide.obj = panel;
        var loader = menu.AddComponent<LoadSceneScript>();
        MakeButton("play", menu, () => loader.LoadScene("Game"));
        MakeButton("controls", menu, showHide.ShowObject);
        MakeButton("back", panel, showHide.HideObject);
        MakeButton("quit", menu, menu.AddComponent<QuitGame>().Quit);
        // Hidden while the scene loads, so nothing prints and LoadScene's wake skips the panel;
        // its scripts wake when SetActive(true) shows it.
        panel.SetActive(false);
    }

    // The player stands on the ground at x 0 with the boss behind; scenery comes from the spawner at
    // x 40 and ends at x -20, its obstacles at x -40.
    static void BuildGame()
    {
        var ground = Make("Ground", 0f);
        ground.tag = "Ground";
        // Its top is at y 0.2 (0 - 0.3 + 1/2), the level that bodies land on.
        Box(ground, 200f, 1f, -0.3f, false);

        var player = Make("Player", 0f);
        player.tag = "Player";
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody2D>();
        // Height 2 centered at 1.2 spans y 0.2 to 2.2, so the player starts on the ground and
        // Engine's physics stops its fall there.
        Box(player, 1f, 2f, 1.2f, false);
        player.AddComponent<AudioSource>();
        var sound = player.AddComponent<PlayerSound>();
        sound.jumpUp1 = new AudioClip("jumpUp1");
        sound.jumpUp2 = new AudioClip("jumpUp2");
        sound.jumpDown1 = new AudioClip("jumpDown1");
        sound.jumpDown2 = new AudioClip("jumpDown2");
        sound.slide = new AudioClip("slide");
        player.AddComponent<PlayerAction>().normalFace = new Sprite("normalFace");

        var puncher = Make("Puncher", 0f);
        // Trigger over x -1 to 1 and y -1 to 1.
        Box(puncher, 2f, 2f, 0f, true);
        puncher.AddComponent<Puncher>();

        var boss = Make("Boss", -4f);
        // Trigger over x -5 to -3 and y 0 to 3, behind the player.
        Box(boss, 2f, 3f, 1.5f, true);
        boss.AddComponent<Boss>().loseSounds = new AudioClip("lose");
        Make("BossBody", -4f, boss.transform).AddComponent<Animator>();

        var clock = Make("Clock", 0f);
        clock.AddComponent<Clock>().clockText = clock.AddComponent<Text>();

        Make("LowGoal", -40f);
        var end = Make("End", -20f);
        Make("StartLoc", 0f).AddComponent<StartLoc>().goal = end.transform;

        // Templates: hiding this holder keeps them out of frames, physics and Find, while
        // Instantiate detaches each clone so it comes out active.
        var prefabs = Make("Prefabs", 0f);
        var street = Make("Street", 0f, prefabs.transform).AddComponent<Loc>();
        // Replaces the empty list that AddComponent gave; the order fixes the indexes the tests
        // use: 0 Thug, 1 Hurdle, 2 Sign.
        street.obstacles = new List<Obstacle>
        {
            MakeObstacle("Thug", 0.2f, 2.2f, true, "Stagger", prefabs),
            MakeObstacle("Hurdle", 0.2f, 1f, false, "Trip", prefabs),
            MakeObstacle("Sign", 1.5f, 3f, false, "Bump", prefabs),
        };
        for (int i = 0; i < 4; i++)
        {
            // Slots at x -15, -5, 5 and 15, each with a 'Low' child at its x.
            var point = Make("ObstaclePoint" + (i + 1), -15f + 10f * i, street.transform);
            point.AddComponent<ObstacleHolder>();
            Make("Low", -15f + 10f * i, point.transform);
        }
        var home = Make("Home", 0f, prefabs.transform).AddComponent<Loc>();
        home.stopsGame = true;
        prefabs.SetActive(false);

        var spawnerObject = Make("LocationSpawner", 40f);
        spawnerObject.AddComponent<AudioSource>();
        var spawner = spawnerObject.AddComponent<LocationSpawner>();
        spawner.locale.Add(street);
        spawner.home = home;
        spawner.destroyObject = end.transform;
        spawner.runSound = new AudioClip("run");
        spawner.homeSound = new AudioClip("home");
        // Both screens hold 'retry' and 'menu'; with both shown, Find would take WinScreen's.
        spawner.WinScreen = MakeEndScreen("WinScreen");
        spawner.LoseScreen = MakeEndScreen("LoseScreen");
    }

    // The obstacle's box spans bottom to top above the ground.
    static Obstacle MakeObstacle(string name, float bottom, float top, bool punchable, string animToPlayer, GameObject prefabs)
    {
        var gameObject = Make(name, 0f, prefabs.transform);
        gameObject.tag = "Obstacle";
        // E.g. Thug, 0.2 to 2.2, gives height 2 centered at 1.2, the same span as the player's
        // box.
        Box(gameObject, 1f, top - bottom, (top + bottom) / 2f, true);
        var obstacle = gameObject.AddComponent<Obstacle>();
        obstacle.audioSource = gameObject.AddComponent<AudioSource>();
        obstacle.sound1 = new AudioClip(name + "Sound1");
        obstacle.sound2 = new AudioClip(name + "Sound2");
        obstacle.punchable = punchable;
        obstacle.animToPlayer = animToPlayer;
        obstacle.animToObst = name + "Hit";
        obstacle.faceToPlayer = new Sprite(name + "Face");
        Make(name + "Body", 0f, gameObject.transform).AddComponent<Animator>();
        return obstacle;
    }

    static GameObject MakeEndScreen(string name)
    {
        var screen = Make(name, 0f);
        var loader = screen.AddComponent<LoadSceneScript>();
        MakeButton("retry", screen, () => loader.LoadScene("Game"));
        MakeButton("menu", screen, () => loader.LoadScene("Menu"));
        screen.SetActive(false);
        return screen;
    }

    static GameObject Make(string name, float x, Transform parent = null)
    {
        var gameObject = new GameObject(name);
        // x is a world position and y is always 0; with the parent set first, the Transform keeps
        // x as an offset, so the object follows its parent.
        gameObject.transform.parent = parent;
        gameObject.transform.position = new Vector3(x, 0f);
        return gameObject;
    }

    static void MakeButton(string name, GameObject parent, Action onClick)
    {
        // Clicked by object name, so the first active object with that name wins.
        Make(name, 0f, parent.transform).AddComponent<Button>().onClick = onClick;
    }

    static void Box(GameObject gameObject, float width, float height, float offsetY, bool trigger)
    {
        // A trigger box never holds a body up and reports touches as OnTriggerEnter2D instead of
        // OnCollisionEnter2D.
        var box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(0f, offsetY);
        box.isTrigger = trigger;
    }
}
