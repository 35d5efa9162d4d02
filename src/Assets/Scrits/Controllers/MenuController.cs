/*
 * Drives the main menu. Awake wires every button's Pressed event once; Init runs each time the
 * menu is shown and resets panels, the language button, music, the banner and the background;
 * Process quits the application on a back request. Panels open and close by setting their
 * localScale to one or zero, not by deactivating them. The chosen language is kept in PlayerPrefs
 * under "Language" and applied through Languages and the flag sprites, and newGame clears the
 * level and island progress keys.
 */
using System.Collections.Generic;
using AdmobAd;
using UnityEngine;

public class MenuController : BaseController
{
    /// <summary>
    /// Assigned in Awake, so it points at the last menu instance to wake.
    /// </summary>
    public static MenuController Instance;
    public GameObject menuGUI;
    public GameObject newGameTable;
    public AudioClip menuMusicAudioclip;
    public ButtonController newGameButton;
    public ButtonController okButton;
    public ButtonController cancleButton;
    public ButtonController playButton;
    public ButtonController purchaseButton;
    public ButtonController rateButton;
    public ButtonController moreGamesButton;
    public ButtonController sounds_btn;
    public ButtonController music_btn;
    public List<ButtonController> flags;
    public GameObject flagPannel;
    public ButtonController ChooseLanguageButton;
    public AdLayout SmallBannerPosition;
    public List<GameObject> menuBG;

    private void Awake()
    {
        Instance = this;
        ChooseLanguageButton.Pressed += () => flagPannel.transform.localScale = Vector3.one;
        foreach (var flag in flags)
        {
            // A flag stores its GameObject name as the language, so flag objects must be named as
            // SetLanguageByName and initLanguageButton expect.
            flag.Pressed += () =>
            {
                PlayerPrefs.SetString("Language", flag.name);
                initLanguageButton();
                flagPannel.transform.localScale = Vector3.zero;
            };
        }
        sounds_btn.Pressed += AudioController.SwitchSounds;
        music_btn.Pressed += AudioController.SwitchMusic;
        newGameButton.Pressed += () => newGameTable.transform.localScale = Vector3.one;
        cancleButton.Pressed += () => newGameTable.transform.localScale = Vector3.zero;
        okButton.Pressed += newGame;
        playButton.Pressed += () => GameManager.Instance.LayoutTransition(GameManager.Scenes.Levels);
    }

    private void newGame()
    {
        // The loop bound is inclusive: with 6 puzzles it zeroes level_0 through level_6 and
        // Island0 through Island6, which also covers the level_(Count) key that winning the last
        // level writes.
        for (var i = 0; i <= PlaygroundController.Instance.puzzlesList.Count; i++)
        {
            PlayerPrefs.SetInt("level_" + i, 0);
            PlayerPrefs.SetInt("Island" + i, 0);
        }
        newGameTable.transform.localScale = Vector3.zero;
    }
	
	public void RepositionSmallBanner(AdLayout BannerAdPosition)
	{
		ManagerGoogle.Instance.RepositionBanner(BannerAdPosition);
	}

    public void initLanguageButton()
    {
        // PlayerPrefs.GetString returns an empty string for a missing key, so a first run falls
        // into this branch and defaults to English.
        if (PlayerPrefs.GetString("Language") == string.Empty)
        {
            print("language = NULL");
            PlayerPrefs.SetString("Language", "English");
            Languages.Instance.SetLanguageByName("English");
            foreach (var flag in flags)
            {
                if (flag.name == "English")
                {
                    // Sprites are copied index by index, so each flag's sprite array must be at
                    // least as long as the language button's.
                    for (var i = 0; i < ChooseLanguageButton.sprites.Length; i++)
                    {
                        ChooseLanguageButton.sprites[i] = flag.sprites[i];
                    }
                }
            }
        }
        else
        {
            var language = PlayerPrefs.GetString("Language");
            print("Lanuage is " + language);
            Languages.Instance.SetLanguageByName(language);
            foreach (var flag in flags)
            {
                if (flag.name != language)
                {
                    continue;
                }
                for (var i = 0; i < ChooseLanguageButton.sprites.Length; i++)
                {
                    ChooseLanguageButton.sprites[i] = flag.sprites[i];
                }
                // ButtonUp is called only in this branch; the default-English branch copies the
                // sprites without calling it.
                ChooseLanguageButton.ButtonUp();
            }
        }
    }

    public override void Init()
    {
        sounds_btn.Init(); 
        music_btn.Init();
        ChooseLanguageButton.transform.localScale = Vector3.one;
        ChooseLanguageButton.collider2D.enabled = true;
        ChooseLanguageButton.gameObject.SetActive(true);
        initLanguageButton();
        flagPannel.transform.localScale = Vector3.zero;
        cancleButton.OnButtonPress();
		
		rateButton.collider2D.enabled = true;
        moreGamesButton.collider2D.enabled = true;
		
        newGameTable.transform.localScale = Vector3.zero;
		
		AudioController.PlayMusic(GameManager.Instance.music, menuMusicAudioclip, true);
		RepositionSmallBanner (SmallBannerPosition);
        // A game type of 0 shows the first background; any other value shows the second.
        if (GameManager.Instance.getGameType == 0)
        {
            menuBG[0].SetActive(true);
            menuBG[1].SetActive(false);
        }
        else
        {
            menuBG[0].SetActive(false);
            menuBG[1].SetActive(true);
        }
    }

    public override void Release()
    {
    }

    public override void Process()
    {
        if (GameManager.Instance.IsLayoutBack)
        {
            // The flag is cleared before quitting so the same back request is not handled twice.
            GameManager.Instance.IsLayoutBack = false;
            Application.Quit();
            return;
        }
    }
}
