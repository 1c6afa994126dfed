// The start: does the Unity player's part for this game and no more. It makes the objects and
// sets the fields that the scene files would, runs 60 frames a second and turns the commands read
// from standard input into touches, keys and button clicks.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Position is set before the parent and is not changed by it, since the stub Transform keeps a
    /// plain world position, so a child keeps its own coordinates. An object made inactive runs no
    /// scripts, and click and show skip it until it is activated.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null, bool active = true)
    {
        var o = new GameObject(name);
        o.transform.position = new Vector3(x, y, 0);
        o.transform.parent = parent?.transform;
        o.SetActive(active);
        return o;
    }

    static Text Label(string name, string text, GameObject parent = null)
    {
        var label = Make(name, parent: parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A button with its image, calling the handler that the scene file names.</summary>
    static Button Button(string name, Action onClick, GameObject parent = null)
    {
        var button = Make(name, parent: parent).AddComponent<Button>();
        button.image = button.gameObject.AddComponent<Image>();
        // A null handler leaves the button with no listener here; the CrossPromotion buttons are
        // made that way.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    // Missing art: blank placeholders that carry only their names.
    static Sprite Art(string name) => new Sprite { name = name };
    /// <summary>
    /// The audio stubs print these names when a clip plays, so they are what each sound looks like
    /// in the output.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// A fresh launch: the kept object with the ad hub and the sound and music players, then the
    /// home scene, loaded at the end of the first frame.
    /// </summary>
    public static AdvertisementManager Launch(string dropboxURL)
    {
        // Clearing the engine first lets Launch run again in the same process: old objects,
        // coroutines and time go, and saved prefs are read from the file anew.
        Engine.Reset();
        // The builders must be registered before any scene loads, because a pending scene is built
        // by looking its name up in this table, and an unknown name throws.
        Engine.scenes["HomeScene"] = HomeScene;
        Engine.scenes["ChooseCars"] = ChooseCarsScene;
        Engine.scenes["PlayScene"] = PlayScene;

        // Nothing marks this object kept yet. The sound and music managers call DontDestroyOnLoad
        // in their Start, which runs in the first frame before the home scene loads at its end, so
        // the ad manager on the same object survives scene changes too.
        var kept = Make("Managers");
        var ads = kept.AddComponent<AdvertisementManager>();
        // Every ID is non-empty, since the ad stubs load nothing for an empty ID.
        ads.AdMobAppID = "admob-app";
        ads.AdMobBannerID = "admob-banner";
        ads.AdMobInterstitialID_1 = "admob-interstitial-1";
        ads.AdMobInterstitialID_2 = "admob-interstitial-2";
        ads.AdMobRewardedVideoID_1 = "admob-rewarded-1";
        ads.heyzapPublisherID = "heyzap-publisher";
        // Comes from the first command-line argument, or is empty when none is given.
        ads.dropboxURL = dropboxURL;
        // The fade and loading objects are children of the kept object, so they are kept through
        // scene loads as well.
        ads.imageFade = Make("Fade", parent: kept).AddComponent<Image>();
        ads.textLoading = Label("Loading", "Loading...", kept);

        var sound = kept.AddComponent<SoundMenager>();
        // Two AudioSources sit on one object, so each manager gets its own through its field.
        // GetComponent would return the first for both.
        sound.audioSource = kept.AddComponent<AudioSource>();
        sound.buttonClip = Clip("button");
        sound.coinClip = Clip("coin");
        sound.explosionClip = Clip("explosion");
        sound.gameOverClip = Clip("gameover");
        sound.fireworkClip = Clip("firework");

        var music = kept.AddComponent<MusicMenager>();
        music.backgroundMusic = kept.AddComponent<AudioSource>();
        music.backgroundMusic.clip = Clip("background");

        SceneManager.LoadScene("HomeScene");
        return ads;
    }

    static GameObject Panel(string name, HomePage page)
    {
        // Made hidden, with a Back button wired to the page's OnBack. The panels' Back buttons
        // share one name, and click picks the visible one.
        var panel = Make(name, active: false);
        Button("Back", page.OnBack, panel);
        return panel;
    }

    static void HomeScene()
    {
        var page = Make("HomePage").AddComponent<HomePage>();
        page.btnSoundOn = Art("btnSoundOn");
        page.btnSoundOff = Art("btnSoundOff");
        page.btnMusicOn = Art("btnMusicOn");
        page.btnMuscOff = Art("btnMuscOff");
        page.soundBtn = Button("Sound", page.SoundBtn).gameObject;
        page.musicBtn = Button("Music", page.MusicBtn).gameObject;
        Button("Play", page.OnPlay);
        Button("ChooseCars", page.OnChooseCars);
        Button("Menu", page.OnMenu);
        page.crossButton = Button("CrossPromotion", null);

        // The menu starts hidden, so its buttons cannot be clicked until the page shows it.
        var menu = page.menuButton = Make("MenuPanel", active: false);
        Button("Info", page.OnInfoPress, menu);
        Button("Licence", page.OnLicence, menu);
        Button("HowToPlay", page.OnHowToPlay, menu);
        Button("Privacy", page.OnPrivacy, menu);
        Button("Exit", page.OnExit, menu);

        page.info = Panel("InfoPanel", page);
        page.licence = Panel("LicencePanel", page);
        page.howToPlay = Panel("HowToPlayPanel", page);
        // The exit panel has Yes and No instead of Back, so it is made directly rather than with
        // Panel.
        page.exit = Make("ExitPanel", active: false);
        Button("Yes", page.OnYesExit, page.exit);
        Button("No", page.OnNoExit, page.exit);
    }

    static void ChooseCarsScene()
    {
        var choose = Make("ChooseCars").AddComponent<ChooseCars>();
        // Three hidden cars per side, at x -1.6 and 1.6. The ChooseCar buttons below pass indexes
        // 0 to 2, one per entry.
        choose.Car_1 = Enumerable.Range(0, 3).Select(i => Make($"Car_1[{i}]", -1.6f, 0, active: false)).ToArray();
        choose.Car_2 = Enumerable.Range(0, 3).Select(i => Make($"Car_2[{i}]", 1.6f, 0, active: false)).ToArray();
        choose.crossButton = Button("CrossPromotion", null);
        Button("OK", choose.OnOk);
        for (int i = 0; i < 3; i++)
        {
            // A fresh copy per pass is needed. Otherwise every lambda captures the one loop
            // variable, which is 3 once the loop ends, and passes an index past the three cars.
            int value = i;
            Button($"ChooseCar_1({i})", () => choose.ChooseCar_1(value));
            Button($"ChooseCar_2({i})", () => choose.ChooseCar_2(value));
        }
    }

    static GameObject Car(string name, float x, GameObject gameOver, GameObject explosion)
    {
        // Cars sit at y -4.19 with a 0.8 by 1.4 box. Against a 0.8 falling box they meet when the
        // centres are under 0.8 apart in x and under 1.1 apart in y. So a car at x 2.2 is hit by
        // what falls from the spawn at 2.2, but not by what falls from the spawn at 1, which is
        // 1.2 away.
        var car = Make(name, x, -4.19f);
        var detect = car.AddComponent<DetectEnemy>();
        detect.gameOver = gameOver;
        detect.explosion = explosion;
        car.AddComponent<SpriteRenderer>();
        car.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1.4f);
        return car;
    }

    static GameObject Falling(string name, string tag)
    {
        // While the prefab stays inactive, its own FallingObjects never updates and its box never
        // triggers. The stub's Instantiate gives active copies that keep the tag.
        var prefab = Make(name, active: false);
        prefab.tag = tag;
        prefab.AddComponent<FallingObjects>();
        prefab.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        return prefab;
    }

    static void PlayScene()
    {
        var game = Make("GameMenager").AddComponent<GameMenager>();
        var gameOver = Make("GameOver", active: false);
        var explosion = Make("Explosion", active: false);
        // Both cars share one game-over object and one explosion.
        game.car_1 = Car("car_1", -2.2f, gameOver, explosion);
        game.car_2 = Car("car_2", 2.2f, gameOver, explosion);
        game.playScore = Label("PlayScore", "0");
        game.playHighScore = Label("PlayHighScore", "0");
        // These labels are children of the game-over object, so they stay hidden until it is
        // activated.
        game.highScore = Label("HighScore", "0", gameOver);
        game.gameOverScore = Label("GameOverScore", "0", gameOver);
        game.fireworks = Make("Fireworks", active: false);
        game.scrollingLayer = Make("Road").AddComponent<ScrollingLayer>();
        // Read in the road's Start. With the default tile of 10, the road moves 5/60 per frame and
        // wraps after about 120 frames, two seconds.
        game.scrollingLayer.startingSpeed = 5f;

        // Spawn points above the top of the screen, over the four lanes.
        var clones = Make("CloneWars").AddComponent<CloneWars>();
        clones.cube = Falling("Cube", "Enemy");
        clones.circle = Falling("Circle", "Coin");
        // Four points at y 6 with the given x values; the index only names them.
        clones.spawn = new[] { -2.2f, -1f, 1f, 2.2f }.Select((x, i) => Make("Spawn" + i, x, 6)).ToArray();

        // The zone below the bottom of the screen that removes what falls past the cars.
        var bottom = Make("Bottom", 0, -7);
        // The Bottom box is 10 by 1 at y -7. A 0.8 falling box meets it once its centre drops
        // under -6.1, while the cars at -4.19 stay 2.81 away, more than the 1.2 needed.
        bottom.AddComponent<DestroyObject>();
        bottom.AddComponent<BoxCollider2D>().size = new Vector2(10, 1);
    }

    public static void Frames(int count)
    {
        // Each frame is a fixed 1/60 second, and the loop ends early once the game calls
        // Application.Quit.
        for (int i = 0; i < count && !Application.quitting; i++)
        {
            Engine.Frame(1f / 60);
        }
    }

    const string Usage = "commands: wait SECONDS, tap X, key escape, click NAME, show";

    /// <summary>
    /// One command. Input lasts one frame; one more follows, so that a scene it loads has started.
    /// </summary>
    public static void Run(string command)
    {
        // The split keeps at most two parts, so a name after click keeps its spaces. With no
        // argument, words has one entry and words[1] throws, which Main reports with the usage
        // line.
        var words = command.Trim().Split(' ', 2);
        switch (words[0])
        {
            case "wait":
                // Seconds become whole frames: wait 0.5 is 30 frames, and wait 0.01 rounds 0.6 up
                // to 1. A negative time runs no frames.
                Frames((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60));
                break;
            case "tap":
                // Only x comes from the command; y is half the 1920 screen height, 960.
                var at = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), Screen.height / 2);
                // Touches and keys are cleared at the end of each frame, so this touch is seen by
                // one frame's scripts.
                Input.touches = new[] { new Touch { position = at, phase = TouchPhase.Began } };
                Frames(2);
                break;
            // key with anything but escape falls through to the usage line.
            case "key" when words[1] == "escape":
                Input.keysDown.Add(KeyCode.Escape);
                Frames(2);
                break;
            case "click":
                // Finds the first active object of that name that has a Button, in the order
                // objects were made, so buttons on hidden panels are passed over.
                var button = Engine.Objects.Where(o => o.name == words[1] && o.activeInHierarchy)
                    .Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
                if (button == null)
                {
                    Console.WriteLine("no button " + words[1] + " on the screen");
                    break;
                }
                // The handler runs at once, between frames, before the frames that follow.
                button.onClick.Invoke();
                Frames(2);
                break;
            case "show":
                Show();
                break;
            case "":
                break;
            default:
                Console.WriteLine(Usage);
                break;
        }
    }

    static void Show()
    {
        foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            var line = $"{o.name} ({o.transform.position.x:0.##}, {o.transform.position.y:0.##})";
            foreach (var ui in o.GetComponents<Graphic>())
            {
                var sprite = (ui as Image)?.sprite;
                // Sprites made with Sprite.Create have no name, so they are shown by their rect
                // size, such as 200x100. The placeholder art shows its name instead.
                line += ui is Text text ? $" text \"{text.text}\"" : " sprite " + (sprite == null ? "none" : sprite.name ?? $"{sprite.rect.width}x{sprite.rect.height}");
                line += $" alpha {ui.alpha:0.##}";
            }
            // hidden is added only for objects whose SpriteRenderer is turned off.
            if (o.GetComponent<SpriteRenderer>() is { enabled: false }) line += " hidden";
            Console.WriteLine(line);
        }
    }

    public static void Main(string[] args)
    {
        // Invariant culture makes the position and alpha formats, and all number parsing, use a
        // dot.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Launch(args.Length > 0 ? args[0] : "");
        // The first frame starts the managers and loads the home scene at its end; the second
        // starts the home scene's scripts.
        Frames(2);
        // Input ends at the end of the stream or once the game has quit.
        for (string line; !Application.quitting && (line = Console.ReadLine()) != null;)
        {
            try
            {
                Run(line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine(Usage);
            }
        }
    }
}
