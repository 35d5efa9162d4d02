// Plays Unity's part: builds the scene, runs 30 frames a second, passes the player's touches (in pixels) and keys on.
using System;
using System.Globalization;
using System.Linq;
using AdmobAd;
using DG.Tweening;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Each frame advances 1/30 s, so "wait 1" runs Math.Round(1 / FrameTime) = 30 frames.
    /// </summary>
    private const float FrameTime = 1f / 30;

    /// <summary>
    /// Awake and Start wait for the Frame at the end, so every field set here is in place before
    /// the game reads it.
    /// </summary>
    public static void Build(int gameType)
    {
        // Clears objects, the quit flag and tweens, so a rebuild keeps nothing from an earlier
        // scene.
        Engine.Clear();
        DOTween.KillAll();
        Make("Main Camera").AddComponent<Camera>();

        var manager = Make("GameManager");
        var game = manager.AddComponent<GameManager>();
        manager.AddComponent<InputManager>();
        manager.AddComponent<Languages>();
        var audio = manager.AddComponent<LanguageAudio>();
        manager.AddComponent<ManagerGoogle>();
        AudioSource Source(string name) => Make(name, manager.transform).AddComponent<AudioSource>();
        game.getGameType = gameType;
        game.music = Source("Music");
        audio.ClaraVoice = Source("ClaraVoice");
        audio.ClaraCrying = Source("ClaraCrying");
        audio.Environment = [Source("Environment1"), Source("Environment2")];
        audio.LevelBG = [Source("LevelBG1"), Source("LevelBG2")];

        var splash = Make("Splash");
        Make("Logo", splash.transform, true);

        var menu = Make("Menu").AddComponent<MenuController>();
        var m = menu.transform;
        menu.menuBG = [Make("PeppaMenu", m, true), Make("GeorgeMenu", m, true)];
        menu.menuMusicAudioclip = Clip("MenuMusic");
        menu.SmallBannerPosition = AdLayout.Bottom;
        // Offsets are world units from the parent; the view spans about ±8.9 by ±5, so (7.5, 4) is
        // near the top right.
        menu.playButton = Button("Play", m, 0, -1.5f);
        menu.newGameButton = Button("NewGame", m, -6, -4);
        menu.rateButton = Button("Rate", m, 2, -4);
        menu.moreGamesButton = Button("MoreGames", m, 6, -4);
        menu.ChooseLanguageButton = Button("Language", m, -7.5f, 4);
        menu.sounds_btn = Button("Sounds", m, 6, 4);
        menu.music_btn = Button("Music", m, 7.5f, 4);
        menu.newGameTable = Make("NewGameTable", m, true, 0, 1);
        menu.okButton = Button("OK", menu.newGameTable.transform, -1.5f, 0);
        menu.cancleButton = Button("Cancel", menu.newGameTable.transform, 1.5f, 0);
        menu.flagPannel = Make("Flags", m, true, -5, 3);
        menu.flags = [Button("English", menu.flagPannel.transform, -1, 0), Button("Russian", menu.flagPannel.transform, 1, 0)];

        var levels = Make("Levels").AddComponent<LevelController>();
        // Islands sit at x = 4i − 6: −6, −2, 2 and 6.
        levels.islands = Enumerable.Range(0, 4).Select(i => Make("Island" + i, levels.transform, true, 4 * i - 6)).ToList();
        // Levels 1–3 go on island 0, level 4 on island 1, and levels 5–6 on island 2.
        int[] islandOf = [0, 0, 0, 1, 2, 2];
        // y = i % 3 − 1 gives levels 1, 2 and 3 the heights −1, 0 and 1, and level 4 again −1.
        levels.levels = Enumerable.Range(0, 6).Select(i => Button("Level" + (i + 1), levels.islands[islandOf[i]].transform, 0, i % 3 - 1)).ToList();

        var play = Make("Playground").AddComponent<PlaygroundController>();
        var p = play.transform;
        play.claraController = Character("Clara", p, true, -7.5f);
        // Only the character for this game type starts visible.
        play.peppaController = [Character("Peppa", p, gameType == 0, 7), Character("George", p, gameType == 1, 7)];
        play.pausePannel = Make("PausePanel", p).transform;
        // Viewport (1, 1) is the top-right corner; once the panel is aligned there, the negative
        // offsets below keep its buttons in view.
        play.pausePannel.gameObject.AddComponent<Alignment>().viewportPoint = new Vector2(1, 1);
        play.pauseButton = Button("Pause", play.pausePannel, -1, -1);
        play.resumeButton = Button("Resume", play.pausePannel, -1, -1);
        play.soundButton = Button("Sounds", play.pausePannel, -2.5f, -1);
        play.musicButton = Button("Music", play.pausePannel, -4, -1);
        play.finalScene = Make("FinalScene", p);
        play.completePuzzle = Clip("Complete");
        play.claraCrying = Clip("Crying");
        play.constructionSounds = [Clip("Click1"), Clip("Click2")];
        var prefabs = Make("Prefabs");
        // An inactive root keeps the templates from being awoken, updated or hit. An Instantiate
        // copy has no parent and keeps only the puzzle's own active flag, which is set, so the
        // copy is live.
        prefabs.SetActive(false);
        play.puzzlesList = Enumerable.Range(1, 6).Select(n => Puzzle(n, prefabs.transform)).ToList();

        // GameManager indexes this list by Scenes values, so the order must stay Splash, Menu,
        // Levels, Playground.
        game.layouts = [splash.AddComponent<SplashController>(), menu, levels, play];
        // The first frame awakes the behaviours, and GameManager.Start shows the splash before any
        // command is read.
        Frame();
    }

    // The background holds the picture (a row of places, the pile of pieces) and the completed one.
    private static GameObject Puzzle(int number, Transform prefabs)
    {
        var puzzle = Make("Puzzle" + number, prefabs).AddComponent<PuzzleController>();
        puzzle.BG = Make("BG" + number, puzzle.transform, true).transform;
        puzzle.puzzle = Make("Picture", puzzle.BG);
        puzzle.placeholdersGroup = Make("Places", puzzle.puzzle.transform);
        // The pile lies at (−6, −3) from the picture, where the sprite-less Showed1 marker also
        // sits.
        puzzle.piecesGroup = Make("Pieces", puzzle.puzzle.transform, true, -6, -3);
        puzzle.showedPlaceholdersGroup = Make("Showed", puzzle.puzzle.transform);
        Make("Showed1", puzzle.showedPlaceholdersGroup.transform, false, -6, -3);
        // Places sit at x = 2i − 5 (−3, −1, 1, 3), one unit up; the pieces start stacked on the
        // pile.
        for (var i = 1; i <= 4; i++)
        {
            Make("Place" + i, puzzle.placeholdersGroup.transform, true, 2 * i - 5, 1);
            var piece = Make("Piece" + i, puzzle.piecesGroup.transform, true);
            piece.AddComponent<Collider2D>();
            piece.AddComponent<PuzzleItemController>();
        }
        puzzle.completedPuzzle = Make("Completed" + number, puzzle.BG, true, 0, 1);
        puzzle.soundNameStart = Clip("Start" + number);
        puzzle.soundNameFinish = Clip("Finish" + number);
        puzzle.BackgGroundAudio = [Clip("Waves"), Clip("Birds")];
        return puzzle.gameObject;
    }

    /// <summary>
    /// The parent is set first, so x and y are offsets from it. A visible object gets a
    /// SpriteRenderer, which tap and look require, with a sprite named like the object.
    /// </summary>
    private static GameObject Make(string name, Transform parent = null, bool visible = false, float x = 0, float y = 0)
    {
        var made = new GameObject(name);
        made.transform.parent = parent;
        made.transform.localPosition = new Vector3(x, y, 0);
        if (visible)
        {
            made.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        }
        return made;
    }

    private static ButtonController Button(string name, Transform parent, float x, float y)
    {
        var button = Make(name, parent, true, x, y).AddComponent<ButtonController>();
        button.gameObject.AddComponent<Collider2D>();
        button.sprites = [new Sprite { name = name + " up" }, new Sprite { name = name + " down" }];
        return button;
    }

    private static CharacterAnimatorController Character(string name, Transform parent, bool visible, float x)
    {
        var character = Make(name, parent, visible, x, -2).AddComponent<CharacterAnimatorController>();
        character.animator = character.gameObject.AddComponent<Animator>();
        return character;
    }

    private static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// Commands are wait SECONDS, tap NAME, drag NAME TARGET, back and look; empty or unknown lines
    /// do nothing.
    /// </summary>
    public static void Run(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "wait":
                // Stops early once Application.Quit sets Engine.quit.
                for (var i = 0; i < Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime) && !Engine.quit; i++)
                {
                    Frame();
                }
                break;
            case "tap":
                // A tap is a drag onto the same object.
                Press(words[1], null);
                break;
            case "drag":
                Press(words[1], words[2]);
                break;
            case "back":
                // GetKeyDown reports the back key for this one frame.
                Frame(back: true);
                break;
            case "look":
                foreach (var shown in Engine.All().Where(Visible))
                {
                    Console.WriteLine($"{PathOf(shown.transform)} {shown.transform.position} [{shown.GetComponent<SpriteRenderer>().sprite.name}]");
                }
                break;
        }
    }

    // Presses on NAME, moves in small steps onto TARGET, and lets go.
    private static void Press(string name, string target)
    {
        // The pressed object must be visible but the target only active, so a sprite-less object
        // can be a drop spot.
        var from = Engine.All().FirstOrDefault(o => o.name == name && Visible(o));
        var to = target == null ? from : Engine.All().FirstOrDefault(o => o.name == target && o.activeInHierarchy);
        if (from == null || to == null)
        {
            Console.WriteLine((from == null ? name : target) + " is not on screen");
            return;
        }
        var start = from.transform.position;
        var end = to.transform.position;
        // The touch moves about 0.2 units per frame: a distance of 1 gives 6 steps and 7 touch
        // frames, the first one Began. A tap gives 1 step, a Began then a Moved frame on one spot.
        var steps = (int)(Vector3.Distance(start, end) / 0.2f) + 1;
        for (var i = 0; i <= steps; i++)
        {
            Frame(start + (end - start) * ((float)i / steps), i == 0 ? TouchPhase.Began : TouchPhase.Moved);
        }
        // The release comes at the target, then one frame passes without a touch.
        Frame(end, TouchPhase.Ended);
        Frame();
    }

    /// <summary>
    /// Points go to screen pixels through the main camera, as real touches report them, and
    /// InputManager converts them back. No point means no touch, and the phase is then ignored.
    /// </summary>
    private static void Frame(Vector3? point = null, TouchPhase phase = TouchPhase.Began, bool back = false)
    {
        var touch = new Touch { position = Camera.main.WorldToScreenPoint(point ?? Vector3.zero), phase = phase };
        Engine.SetInput(point == null ? [] : [touch], back);
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// A zero world scale hides an object, so one shrunk to 0 by a tween drops out of tap and look.
    /// </summary>
    private static bool Visible(GameObject shown) => shown.activeInHierarchy && shown.GetComponent<SpriteRenderer>() != null
        && shown.transform.lossyScale.x != 0 && shown.transform.lossyScale.y != 0;

    /// <summary>
    /// E.g. Levels/Island0/Level1.
    /// </summary>
    private static string PathOf(Transform shown) => shown.parent == null ? shown.name : PathOf(shown.parent) + "/" + shown.name;
}
