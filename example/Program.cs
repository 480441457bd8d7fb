// The Unity player's part: lays out the scene, runs its frames and turns typed commands into taps.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Set by LayOutScene on every scene load, so it always holds the controller of the scene that
    /// was laid out last; Print and the tests read it.
    /// </summary>
    public static Everythingcontrol Control;

    /// <summary>
    /// Prints the state once after setup and again after each line read from standard input, until
    /// input ends and ReadLine gives null.
    /// </summary>
    public static void Main(string[] args)
    {
        Application.productName = "Tiles";
        Begin(args);
        Print();
        for (var line = Console.ReadLine(); line != null; line = Console.ReadLine())
        {
            Run(line);
            Print();
        }
    }

    // Each key=value is the settings server's answer for that key.
    public static void Begin(params string[] args)
    {
        // The key is the text before the first '=' and the value is everything after it:
        // "UpdSource=" stores an empty value, and "a=b=c" stores "b=c" under "a". An argument with
        // no '=' is stored whole under itself, because IndexOf gives -1 and Substring(0) keeps the
        // whole string.
        foreach (var arg in args)
            RemoteSettings.Values[arg.Split('=')[0]] = arg.Substring(arg.IndexOf('=') + 1);
        // The loader must be in place before LoadScene, which clears every object and pending
        // invocation and then calls it.
        SceneManager.SceneLoader = LayOutScene;
        SceneManager.LoadScene(0);
        Settle();
    }

    /// <summary>
    /// Creates the scene's objects and puts them into the controller's fields. The controller's own
    /// Start and Update run only at the next Settle, so every field is already set when they do.
    /// </summary>
    private static void LayOutScene(int sceneBuildIndex)
    {
        var camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        Control = camera.AddComponent<Everythingcontrol>();
        Control.MainUI = new GameObject("MainUI");
        Control.MainUI.AddComponent<CanvasGroup>();
        Control.MainUI.transform.scale = 2.45f / 127.1f;
        Control.TilesXpos = new[] { -150f, -50f, 50f, 150f };
        Control.Tile = new GameObject("Tile");
        Control.Tile.AddComponent<Button>();
        Control.Tile.AddComponent<Image>();
        Control.Tile.AddComponent<Animator>();
        // The child is set on the template, so Instantiate points each copy's taskaskurmire at
        // that copy's own child rather than at the template's.
        Control.Tile.AddComponent<TilesScript>().taskaskurmire = Child("taskaskurmire", Control.Tile);
        var startTile = UnityEngine.Object.Instantiate(Control.Tile).GetComponent<TilesScript>();
        // The template is deactivated only after the start tile is copied from it. Inactive
        // objects run no scripts and Tiles skips them, so the template stays out of play while
        // copies are still made from it.
        Control.Tile.SetActive(false);
        startTile.NRforfirsttile = 1;
        startTile.transform.SetParent(Control.MainUI.transform, false);
        startTile.transform.localPosition = new Vector3(Control.TilesXpos[0], -192.96f, 0);
        // Because this label is a child of the start tile, it is removed together with that tile.
        Control.StartinisTextasAntButton = Child("StartinisTextasAntButton", startTile.gameObject);
        Control.CanvasInGame = new GameObject("CanvasInGame");
        Control.Scoretext = Child("Scoretext", Control.CanvasInGame).AddComponent<Text>();
        Control.AfterDeathCanvas = new GameObject("AfterDeathCanvas");
        Control.DeathScoreText = Child("DeathScoreText", Control.AfterDeathCanvas).AddComponent<Text>();
        Control.BestScore = Child("BestScore", Control.AfterDeathCanvas).AddComponent<Text>();
        Control.MessageBoard = new GameObject("MessageBoard");
        Control.IsejimoMyg = Child("IsejimoMyg", Control.MessageBoard);
        Control.PGRmusicaplayeris = new GameObject("PGRmusicaplayeris");
        Control.PGRmusicaplayeris.AddComponent<AudioSource>();
        Control.SoundWhenDeath = new AudioClip { name = "SoundWhenDeath" };
    }

    private static GameObject Child(string name, GameObject parent)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    // Until every new object has had its Start and a first Update.
    private static void Settle()
    {
        // Both frames have zero length, so no scrolling time or invocation delay passes while
        // settling.
        Engine.Frame(0);
        Engine.Frame(0);
    }

    // The tiles within the given distance of the camera (the screen), from the bottom up.
    public static TilesScript[] Tiles(float within = 5) => Engine.Objects.Select(o => o.GetComponent<TilesScript>())
        .Where(t => t?.gameObject.activeSelf == true && Math.Abs(t.transform.position.y - Camera.main.transform.position.y) <= within).OrderBy(t => t.transform.position.y).ToArray();

    /// <summary>
    /// The x position must match one of the TilesXpos values exactly; a tile at any other position
    /// gives -1, and no tap can reach it.
    /// </summary>
    public static int Column(TilesScript tile) => Array.IndexOf(Control.TilesXpos, tile.transform.localPosition.x);

    public static void Run(string command)
    {
        var words = command.Split(' ');
        // The first word becomes the case only when there are exactly two words and the second
        // parses as a non-negative number. "tap 2" gives case "tap" with 2, while "tap -1" and
        // "tap x" switch on the whole text and match nothing. restart, update and close match on
        // their own or with a number after them.
        var argument = words.Length == 2 && float.TryParse(words[1], CultureInfo.InvariantCulture, out var value) ? value : -1;
        switch (argument >= 0 ? words[0] : command)
        {
            case "tap":
                // Tiles are ordered bottom up, so the tap goes to the lowest tile in that column
                // whose button is still interactable; a fractional column such as 1.5 matches
                // none.
                var tile = Tiles().FirstOrDefault(t => Column(t) == argument && t.GetComponent<Button>().interactable);
                // The tap is dropped while MainUI's canvas group blocks no raycasts or the tile's
                // image is not a raycast target.
                if (tile != null && Control.MainUI.GetComponent<CanvasGroup>().blocksRaycasts && tile.GetComponent<Image>().raycastTarget)
                    tile.disablebutton();
                break;
            case "wait":
                // Waiting runs whole frames of a sixtieth of a second: wait 0.1 gives 6 frames,
                // and wait 2 gives 120.
                for (var frame = 0; frame < Math.Round(argument * 60); frame++)
                    Engine.Frame(1f / 60);
                break;
            case "restart":
                if (Control.AfterDeathCanvas.activeSelf)
                    Control.StartOver();
                break;
            case "update":
                if (Control.MessageBoard.activeSelf)
                    Control.MessageButtonAction();
                break;
            case "close":
                if (Control.IsejimoMyg.activeInHierarchy)
                    Control.MessageCanvasExit();
                break;
        }
        // Every command ends with a settle, so any objects it created have started before the
        // state is printed.
        Settle();
    }

    private static void Print()
    {
        var panels = new[] { Control.CanvasInGame, Control.StartinisTextasAntButton, Control.AfterDeathCanvas, Control.MessageBoard, Control.IsejimoMyg };
        Console.WriteLine("Score " + Control.Scoretext.text + " | showing: " + string.Join(", ", panels.Where(p => p.activeInHierarchy).Select(p => p.name)));
        if (Control.AfterDeathCanvas.activeSelf)
            Console.WriteLine("Death panel: score " + Control.DeathScoreText.text + ", best " + Control.BestScore.text);
        // Each tile is shown as its column number, followed by (tapped) once its button is no
        // longer interactable.
        Console.WriteLine("Tiles from the bottom up: " + string.Join(" ", Tiles().Select(t => Column(t) + (t.GetComponent<Button>().interactable ? "" : "(tapped)"))));
    }
}
