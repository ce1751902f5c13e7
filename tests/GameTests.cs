/*
 * Drives the game as a player would, through Program.Command and Engine, and checks the lines the
 * engine prints. Load seeds Random, sends standard output to this test's StringWriter, registers
 * the scenes and loads one. Lines filters that output and strips the time stamps, which keep
 * growing from test to test because Time.now is static. Engine's objects, held keys and quit flag
 * are static too, so the tests must not run in parallel.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    StringWriter screen = new StringWriter();

    void Load(string scene)
    {
        // The same seed for every test, so random choices repeat from run to run.
        UnityEngine.Random.InitState(1);
        System.Console.SetOut(screen);
        Program.Register();
        SceneManager.LoadScene(scene);
    }

    // The printed lines that contain any of the parts, without their times, one a line.
    string Lines(params string[] parts)
    {
        // E.g. '[1.50] Clock: text 2' becomes 'Clock: text 2'; TrimEnd drops a '\r' that Split
        // leaves where line ends are '\r\n'.
        var lines = screen.ToString().Split('\n').Where(l => parts.Any(l.Contains));
        return string.Join("\n", lines.Select(l => l.Substring(l.IndexOf(']') + 2).TrimEnd()));
    }

    /// <summary>
    /// Returns the first active match only, so the hidden templates under Prefabs are skipped and
    /// Find&lt;Loc&gt; finds a spawned piece.
    /// </summary>
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    static T[] FindAll<T>() where T : Object => Object.FindObjectsOfType<T>();

    // One of the street's obstacles (0 punchable, 1 low, 2 high) at x; the player stands at 0.
    static Obstacle Place(int kind, float x)
    {
        // locale[0] is the hidden Street template; Instantiate detaches the clone, so it comes out
        // active at world x and y 0.
        var obstacle = Object.Instantiate(Find<LocationSpawner>().locale[0].obstacles[kind], new Vector3(x, 0f), Quaternion.identity);
        obstacle.goal = GameObject.Find("LowGoal").transform;
        return obstacle;
    }

    [Fact]
    public void SceneButtonsLoadTheirScenes()
    {
        Load("Menu");
        Program.Command("play");
        Find<LocationSpawner>().WinScreen.SetActive(true);
        Program.Command("retry");
        Find<LocationSpawner>().LoseScreen.SetActive(true);
        Program.Command("menu");
        Assert.Equal("scene Menu loaded\nscene Game loaded\nscene Game loaded\nscene Menu loaded", Lines("scene"));
    }

    [Fact]
    public void ControlsPanelLoopsTheDemoOneMoveAtATime()
    {
        Load("Menu");
        Program.Command("controls");
        // Four seconds is 240 frames; the 2 seconds after 'back' print no demo line, so the hidden
        // demo is neither updated nor resumed.
        Program.Command("4");
        Program.Command("back");
        Program.Command("2");
        Assert.Equal("Controls shown\nDemoPlayer: Jump = True\nDemoPlayer: Jump = False\nDemoPlayer: Slide = True\nDemoPlayer: Slide = False\n"
            + "DemoPlayer: Punch = True\nDemoPlayer: Punch = False\nDemoPlayer: Jump = True\nControls hidden", Lines("Controls", "DemoPlayer"));
    }

    [Fact]
    public void QuitSaysThePlayerQuit()
    {
        Load("Menu");
        Program.Command("quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void RunSendsPiecesOneAfterAnotherWithObstaclesOnDistinctSlots()
    {
        Load("Game");
        // Moved far left so that the boss's trigger cannot touch the player during the run (5.6 s
        // is 336 frames).
        Find<Boss>().transform.position = new Vector3(-100f, 0f);
        Program.Command("5.6");
        var slots = FindAll<Obstacle>().Select(o => o.transform.position.x).Distinct().Count();
        Assert.InRange(slots, 2, 4);
        // The slots that hold an obstacle and the piece's posHold entries must add up to four.
        Assert.Equal(4 - slots, Find<Loc>().posHold.Count);
        Assert.Null(Find<StartLoc>());
        Program.Command("0.2");
        Assert.Equal(2, FindAll<Loc>().Length);
        // Placed just right of LowGoal at x -40; after 5.7 more seconds it must be gone.
        var last = Place(1, -39.9f);
        Program.Command("5.7");
        Assert.Equal(3, FindAll<Loc>().Length);
        Assert.DoesNotContain(last, FindAll<Obstacle>());
        Assert.Contains("LocationSpawner: plays run", Lines("plays"));
    }

    [Fact]
    public void ClockCountsDownThenHidesAndEndsTheRun()
    {
        Load("Game");
        var clock = Find<Clock>();
        // With a 3 second limit, the text reads 2 after 1.5 s; past 3 s the clock hides and the
        // run is marked ended.
        clock.timeLimit = 3;
        Program.Command("1.5");
        Assert.Equal("2", clock.clockText.text);
        Assert.Equal(1, clock.GetTimeOnClock());
        Assert.False(Find<LocationSpawner>().ended);
        Program.Command("1.6");
        Assert.Equal("Clock: text 3\nClock: text 2\nClock: text 1\nClock: text 0\nClock: text hidden", Lines("Clock"));
        Assert.True(Find<LocationSpawner>().ended);
    }

    [Fact]
    public void HomeComesOnceWhenTimeIsUpAndWins()
    {
        Load("Game");
        Find<Clock>().timeLimit = 1;
        Find<Boss>().transform.position = new Vector3(-100f, 0f);
        // 12 s is 720 frames after a 1 second limit: 'home' plays once and the win screen shows.
        Program.Command("12");
        Assert.Equal("LocationSpawner: plays home", Lines("home"));
        Assert.Equal("Clock: text shown\nPlayer: Winner = True\nBossBody: Lost = True\nWinScreen shown", Lines("shown", "Winner", "Lost"));
        Assert.Empty(FindAll<Loc>());
        Assert.Empty(FindAll<Obstacle>());
    }

    [Fact]
    public void BossCatchesOnlyThePlayerAndLoses()
    {
        Load("Game");
        Place(1, -4f);
        Program.Command("0.2");
        Assert.Empty(Lines("Catch"));
        Program.Command("20");
        Assert.Equal("Clock: text hidden\nLocationSpawner: plays lose\nBossBody: Catch = True\nPlayer: Loser = True\nLoseScreen shown",
            Lines("hidden", "lose", "Catch", "Loser", "shown"));
        Assert.Empty(FindAll<Loc>());
        Assert.Empty(FindAll<Obstacle>());
    }

    [Fact]
    public void JumpLiftsThePlayerUntilItLandsOnGround()
    {
        Load("Game");
        Program.Command("0.5");
        Program.Command("up");
        Program.Command("0.3");
        Assert.True(Find<PlayerAction>().transform.position.y > 0.5f);
        // One more second lets the player land, so the second up starts a new jump; the regex
        // allows either jump sound.
        Program.Command("1");
        Program.Command("up");
        Assert.Matches(@"Jump = True\n.*jumpUp[12]\n.*Jump = False\n.*jumpDown[12]\n.*Jump = True", Lines("Player"));
    }

    [Fact]
    public void PunchKnocksOnlyPunchableObstaclesInItsBox()
    {
        Load("Game");
        var thug = Place(0, 3f);
        var hurdle = Place(1, 3f);
        // The thug and the hurdle share x 3; only the punchable thug's collider ends up disabled.
        Program.Command("right");
        Program.Command("0.1");
        Assert.False(thug.GetComponent<Collider2D>().enabled);
        Assert.True(hurdle.GetComponent<Collider2D>().enabled);
        Program.Command("0.85");
        Assert.Matches(@"^Player: Punch = True\nThugBody: cross-fade to ThugHit\nThug: plays ThugSound[12]$", Lines("Punch", "Thug"));
        // Punch = False comes between frames 58 and 64 after the key (1 + 6 + 51, then 6 more), so
        // a punch lasts about a second.
        Program.Command("0.1");
        Assert.EndsWith("Punch = False", Lines("Punch"));
    }

    [Fact]
    public void SlideShrinksTheBoxSoAHighObstaclePasses()
    {
        Load("Game");
        var sign = Place(2, 3f);
        var box = Find<PlayerAction>().GetComponent<BoxCollider2D>();
        // The box is 1 high in the key's own frame and back to 2 after 1.1 s.
        Program.Command("down");
        Assert.Equal(1f, box.size.y);
        Program.Command("1.1");
        Assert.Equal(2f, box.size.y);
        Assert.True(sign.GetComponent<Collider2D>().enabled);
        Assert.Equal("Player: Slide = True\nPlayer: plays slide\nPlayer: Slide = False", Lines("Slide", "slide"));
    }

    [Fact]
    public void RunningIntoAnObstacleDragsThePlayerBack()
    {
        Load("Game");
        // The hurdle at x 1.5 starts clear of the player's box (x -0.5 to 0.5); within half a
        // second they meet and the player ends 0.6 to 0.9 left of its start.
        var hurdle = Place(1, 1.5f);
        Program.Command("0.5");
        Assert.False(hurdle.GetComponent<Collider2D>().enabled);
        Assert.InRange(Find<PlayerAction>().transform.position.x, -0.9f, -0.6f);
        Assert.Matches(@"^HurdleBody: cross-fade to HurdleHit\nHurdle: plays HurdleSound[12]\nPlayer: cross-fade to Trip\nPlayer: cross-fade to Running$", Lines("cross-fade", "Hurdle"));
    }

    [Fact]
    public void ApplySlowPushesThePlayerLeftForSlowTime()
    {
        Load("Game");
        var player = Find<PlayerAction>();
        player.ApplySlow();
        Program.Command("2.5");
        Assert.InRange(player.transform.position.x, -1.25f, -1.15f);
    }

    [Fact]
    public void KeysWaitForTheActionAndHeldKeysGoUpRightDown()
    {
        Load("Game");
        // Right held with down gives only a punch, and later up held with right gives only a jump,
        // so up outranks right and right outranks down; the lone up during the punch starts
        // nothing.
        Engine.Hold("right");
        Engine.Hold("down");
        Engine.Frame();
        Program.Command("up");
        Program.Command("1.1");
        Engine.Hold("right");
        Engine.Hold("up");
        Engine.Frame();
        Assert.Equal("Player: Punch = True\nPlayer: Punch = False\nPlayer: Jump = True", Lines("Punch", "Jump", "Slide"));
    }
}
