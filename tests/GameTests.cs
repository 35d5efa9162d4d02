/*
 * End-to-end checks that drive a Host with comma-separated text commands such as wait, tap, drag
 * and back. After the commands run, they inspect which layouts are shown, audio clips and mute
 * flags, and saved PlayerPrefs. Each test first gets a cleared PlayerPrefs store and a freshly
 * built game, so no test sees another's progress or language. Some tests seed PlayerPrefs before
 * running commands, to open levels or set saved progress.
 */
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Waits out the splash, opens the level map and starts level one; tests append further
    /// commands to it.
    /// </summary>
    private const string Level1 = "wait 2,tap Play,tap Level1";

    public GameTests()
    {
        // Prefs are cleared before Build so the game starts with no saved language or level
        // progress.
        PlayerPrefs.DeleteAll();
        Host.Build(0);
    }

    private static void Run(string commands)
    {
        // The split does no trimming, so command lists must not put spaces after commas.
        foreach (var command in commands.Split(','))
        {
            Host.Run(command);
        }
    }

    /// <summary>
    /// This checks the object's own active flag, not whether its parents are active.
    /// </summary>
    private static bool Shown(Component layout) => layout.gameObject.activeSelf;

    [Fact]
    public void SplashLeadsToTheMenuWithItsMusicAndEnglish()
    {
        Assert.True(Shown(SplashController.Instance));
        Run("wait 2");
        Assert.True(Shown(MenuController.Instance) && GameManager.Instance.music.isPlaying);
        Assert.Equal("English", PlayerPrefs.GetString("Language"));
    }

    [Fact]
    public void FlagSetsTheLanguageOfClarasVoice()
    {
        Run("wait 2,tap Language,tap Russian,tap Play,tap Level1");
        Assert.Equal("Russian up", MenuController.Instance.ChooseLanguageButton.sprites[0].name);
        Assert.Equal("Sounds/Russian/Start1", LanguageAudio.Instance.ClaraVoice.clip.name);
    }

    [Fact]
    public void SwitchesMuteSoundsAndTheMusicPlayingNow()
    {
        Run("wait 2,tap Sounds,tap Music");
        Assert.True(GameManager.Instance.music.mute);
        Run("tap Play,tap Level1,tap Music");
        Assert.True(LanguageAudio.Instance.ClaraVoice.mute);
        Assert.False(LanguageAudio.Instance.ClaraCrying.mute);
    }

    [Fact]
    public void NewGameForgetsProgressOnlyOnOk()
    {
        PlayerPrefs.SetInt("level_1", 1);
        // The OK tap after Cancel must leave level_1 at 1, so it has no effect once the table is
        // dismissed.
        Run("wait 2,tap NewGame,tap Cancel,tap OK");
        Assert.Equal(1, PlayerPrefs.GetInt("level_1"));
        Run("tap NewGame,tap OK");
        Assert.Equal(0, PlayerPrefs.GetInt("level_1"));
        // Confirming also shrinks the confirmation table to zero scale.
        Assert.Equal(Vector3.zero, MenuController.Instance.newGameTable.transform.localScale);
    }

    [Fact]
    public void BackInTheMenuQuits()
    {
        Run("wait 2,drag Play Rate,back");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void MenuBackgroundFollowsTheGameType()
    {
        // This rebuilds with 1 instead of the constructor's 0 and expects the second menu
        // background rather than the first.
        Host.Build(1);
        Run("wait 2");
        Assert.True(MenuController.Instance.menuBG[1].activeSelf && !MenuController.Instance.menuBG[0].activeSelf);
    }

    [Fact]
    public void OnlyOpenLevelsStartAndBackLeavesTheMap()
    {
        // Level2 is not opened, so tapping it keeps the map shown; opening level_3 makes Level4
        // playable, and it starts as LevelNumber 3.
        PlayerPrefs.SetInt("level_3", 1);
        PlayerPrefs.SetInt("Island1", 1);
        Run("wait 2,tap Play,tap Level2");
        Assert.True(Shown(LevelController.Instance) && !LevelController.Instance.islands[2].activeSelf);
        Run("back");
        Assert.True(Shown(MenuController.Instance));
        Run("tap Play,tap Level4");
        Assert.Equal(3, PlaygroundController.Instance.LevelNumber);
    }

    [Fact]
    public void PlacingEveryPieceWinsAndOpensTheNextLevel()
    {
        Run(Level1 + ",wait 2,drag Pieces Place2");
        var puzzle = PlaygroundController.Instance.puzzle;
        Assert.False(puzzle.pieces[0].isPlaced);
        // A piece dropped on the wrong place stays unplaced at x = -1 to two decimals.
        Assert.Equal(-1, puzzle.pieces[0].transform.position.x, 2);
        Run($"drag {puzzle.pieces[0].name} Place1,wait 1,drag Pieces Place2,wait 1,drag Pieces Place3,wait 1,drag Pieces Place4");
        Assert.True(puzzle.completedPuzzle.activeSelf && !LanguageAudio.Instance.ClaraCrying.isPlaying);
        Assert.Equal("Sounds/English/Finish1", LanguageAudio.Instance.ClaraVoice.clip.name);
        // About seven seconds after the win, the game returns to the map with level two's collider
        // enabled.
        Run("wait 7");
        Assert.True(Shown(LevelController.Instance) && LevelController.Instance.levels[1].collider2D.enabled);
    }

    [Fact]
    public void PauseHoldsThePiecesUntilResume()
    {
        // While paused, the drag places nothing.
        Run(Level1 + ",wait 2,tap Pause,drag Pieces Place1");
        Assert.Equal(0, PlaygroundController.Instance.puzzle.completedPieces);
        Run("tap Resume,drag Pieces Place1");
        Assert.Equal(1, PlaygroundController.Instance.puzzle.completedPieces);
    }

    [Fact]
    public void BackInThePlaygroundReleasesTheLevel()
    {
        Run(Level1 + ",back");
        Assert.True(Shown(MenuController.Instance));
        Assert.False(LanguageAudio.Instance.LevelBG[0].isPlaying || LanguageAudio.Instance.ClaraCrying.isPlaying);
        // Going back must destroy the cloned puzzle, not just hide it.
        Assert.DoesNotContain(Engine.All(), o => o.name == "Puzzle1(Clone)");
    }
}
