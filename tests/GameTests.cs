using UnityEngine;
using Xunit;

public class GameTests
{
    private const string Level1 = "wait 2,tap Play,tap Level1";

    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Host.Build(0);
    }

    private static void Run(string commands)
    {
        foreach (var command in commands.Split(','))
        {
            Host.Run(command);
        }
    }

    private static bool Shown(Component layout) => layout.gameObject.activeSelf;

    [Fact]
    public void SplashLeadsToTheMenuWithItsMusicAndEnglish()
    {
        Assert.True(Shown(SplashController.Instance));
        Run("wait 2");
        Assert.True(Shown(MenuController.Instance) && GameManager.Instance.music.isPlaying);
        Assert.Equal("English", PlayerPrefs.GetString("Language"));
    }
}
