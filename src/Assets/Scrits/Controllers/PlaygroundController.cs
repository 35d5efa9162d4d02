/*
 * Runs one puzzle level. Init instantiates the prefab at LevelNumber, sets the character animator
 * triggers, resets the pause GUI, loads and plays the level's start voice line, and loops a crying
 * sound on levels below 5. Process forwards each frame to the puzzle only while the state is
 * Playing, and sends a back request to the menu. The puzzle calls win once every piece is placed;
 * win records progress in PlayerPrefs, plays completion audio and starts the background slide that
 * leads back to the Levels scene. Release tears the level down and shows a fullscreen ad.
 */
using System.Collections.Generic;
using AdmobAd;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;
using Random = UnityEngine.Random;

public class PlaygroundController : BaseController
{

    public enum GameStates
    {
        ShowingTask,
        Playing,
        Paused,
        Animating,
        ShowingResult
    }
    public static PlaygroundController Instance;
    public List<GameObject> puzzlesList;
    public PuzzleController puzzle { get; set; }
    public int LevelNumber;
    /// <summary>
    /// Only Playing lets Process pass input to the puzzle; Paused and Animating freeze the pieces.
    /// </summary>
    private GameStates gameState;
    public AudioClip completePuzzle;
    public List<AudioClip> constructionSounds;

    public ButtonController pauseButton;

    public ButtonController soundButton;
    public ButtonController musicButton;
    public ButtonController resumeButton;
    public Transform pausePannel;
    public AudioClip claraCrying;
    public List<CharacterAnimatorController> peppaController;
    public CharacterAnimatorController claraController;
    public List<CharacterAnimatorController> initiatorController;
    public AdLayout SmallBannerPosition;
    public GameObject finalScene;

    private void Awake()
    {
        Instance = this;
        soundButton.Pressed += AudioController.SwitchSounds;
        musicButton.Pressed += AudioController.SwitchMusic;
        pauseButton.Pressed += () => setPaused(true);
        resumeButton.Pressed += () => setPaused(false);
    }

    /// <summary>
    /// Only one of the pause and resume buttons is visible and clickable at a time: the hidden one
    /// gets an x scale of 0 and a disabled collider, the shown one an x scale of 0.7.
    /// </summary>
    private void setPaused(bool paused)
    {
        gameState = paused ? GameStates.Paused : GameStates.Playing;
        if (paused)
        {
            puzzle.pause();
        }
        else
        {
            puzzle.resume();
        }
        pauseButton.collider2D.enabled = !paused;
        resumeButton.collider2D.enabled = paused;
        pauseButton.transform.localScale = new Vector3(paused ? 0 : 0.7f, 0.7f, 1);
        resumeButton.transform.localScale = new Vector3(paused ? 0.7f : 0, 0.7f, 1);
    }

    public static int RandomSign()
    {
        // Random.value lies in [0, 1], so each sign comes up about half the time.
        return Random.value < 0.5 ? 1 : -1;
    }
	
	
	public void LanguageAudioInit()
	{
		
		// The previous level's voice clips are released and the audio re-initialised before this
		// level's start and finish clips are loaded by their asset names.
		LanguageAudio.Instance.ReleaseLanguageSounds ();
		LanguageAudio.Instance.Init ();
		
		LanguageAudio.Instance.LoadSoundByName (puzzle.soundNameStart.name, true, string.Empty);
		LanguageAudio.Instance.LoadSoundByName (puzzle.soundNameFinish.name, true, string.Empty);
		
		AudioController.PlayStream (LanguageAudio.Instance.ClaraVoice, 
		                            LanguageAudio.Instance.GetSoundByName (puzzle.soundNameStart.name, true), 
		                            false);
	}

    private void initGUI()
    {
        soundButton.Init();
        musicButton.Init();
        resumeButton.collider2D.enabled = false;
        pausePannel.GetComponent<Alignment>().SetAlignment();
        pauseButton.collider2D.enabled = true;
        resumeButton.transform.localScale = new Vector3(0, 0.7f, 1);
        pauseButton.transform.localScale = new Vector3(0.7f, 0.7f, 1);
    }
    private void releaseGUI()
    {
        puzzle.release();
    }

    private void initLevel()
    {
        // LevelNumber must already be a valid index into puzzlesList when Init runs.
        var level = Instantiate(puzzlesList[LevelNumber]) as GameObject;
        puzzle = level.GetComponent<PuzzleController>();
        puzzle.BG.transform.position = Vector3.zero;
        puzzle.init();
        // Triggers are named by the 1-based level number, so LevelNumber 0 fires "1".
        claraController.animator.SetTrigger((LevelNumber + 1).ToString());
        // getGameType indexes peppaController, so it must be a valid index into that list.
        peppaController[GameManager.Instance.getGameType].animator.SetTrigger((LevelNumber + 1).ToString());
        // Leftover "Next State" and "Game Over" triggers from an earlier level are cleared so they
        // cannot fire as soon as this level starts.
        peppaController[GameManager.Instance.getGameType].animator.ResetTrigger("Next State");
        claraController.animator.ResetTrigger("Next State");
        peppaController[GameManager.Instance.getGameType].animator.ResetTrigger("Game Over");
        claraController.animator.ResetTrigger("Game Over");
    }
    private void releaseLevel()
    {
        claraController.animator.SetTrigger("Game Over");
        peppaController[GameManager.Instance.getGameType].animator.SetTrigger("Game Over");
        peppaController[GameManager.Instance.getGameType].animator.ResetTrigger("Next State");
        claraController.animator.ResetTrigger("Next State");
        LevelController.Instance.Release();
        puzzle.release();
    }

    public void win()
    {
        // Progress values are 2 for completed and 1 for unlocked, and only a first win writes
        // them. For example, a first win on level 2 sets level_2 to 2, level_3 to 1 and Island1 to
        // 1.
        if (PlayerPrefs.GetInt("level_" + LevelNumber) != 2)
        {
            PlayerPrefs.SetInt("isAnimated", 0);
            PlayerPrefs.SetInt("level_" + LevelNumber, 2);
            PlayerPrefs.SetInt("level_" + (LevelNumber + 1), 1);


            // Only levels 2, 3 and 5 unlock an island key.
            switch (LevelNumber)
            {
                case 2:
                    {
                        PlayerPrefs.SetInt("Island1", 1);
                        break;
                    }
                case 3:
                    {
                        PlayerPrefs.SetInt("Island2", 1);
                        break;
                    }
                case 5:
                    {
                        PlayerPrefs.SetInt("Island3", 1);
                        break;
                    }

            }

               

            PlayerPrefs.Save();
        }
        if (LevelNumber == 3)
        {
            claraController.animator.SetTrigger("Next State");
        }
        // Slides the pause panel 3 units down over 0.4 seconds, out of the way of the ending.
        pausePannel.transform.DOMoveY(pausePannel.transform.position.y - 3, 0.4f);
        AudioController.PlayStream(LanguageAudio.Instance.getFreeAudiosource(LanguageAudio.Instance.Environment), completePuzzle, false);
        // Moving to Animating stops Process from feeding touches to the puzzle during the ending.
        gameState = GameStates.Animating;
        peppaController[GameManager.Instance.getGameType].animator.SetTrigger("Next State");
       
        // The loose pieces are swapped for the finished picture.
        puzzle.puzzle.SetActive(false);
        puzzle.completedPuzzle.SetActive(true);
        AudioController.StopMusic(LanguageAudio.Instance.ClaraCrying);
        AudioController.PlayStream(LanguageAudio.Instance.ClaraVoice, LanguageAudio.Instance.GetSoundByName(puzzle.soundNameFinish.name, true), false);
        // moveBG schedules the return to the Levels scene, so nothing else here has to.
        puzzle.moveBG();
    }
    public override void Init()
    {        
        initLevel();
        initGUI();
		LanguageAudioInit ();
        gameState = GameStates.Playing;
        // The crying loop plays only below level 5; win stops it on the ClaraCrying source.
        if (LevelNumber < 5)
        {
            AudioController.PlayMusic(LanguageAudio.Instance.ClaraCrying, claraCrying, true);
        }
    }

    public override void Release()
    {
        releaseLevel();
        releaseGUI();
		finalScene.SetActive (false);
        LanguageAudio.Instance.ReleaseLanguageSounds();
		// The fullscreen ad is requested after the level, GUI and language sounds are torn down.
		ManagerGoogle.Instance.ShowFullscreenBanner ();


    }

    public override void Process()
    {
        
        if (GameManager.Instance.IsLayoutBack)
        {
            // Back during a level returns to the menu and skips this frame's puzzle processing.
            GameManager.Instance.IsLayoutBack = false;


            GameManager.Instance.LayoutTransition(GameManager.Scenes.Menu);
            return;
        }


        switch (gameState)
        {
            case GameStates.ShowingTask:
                break;
            case GameStates.Playing:
                if (puzzle != null)
                {
                    puzzle.process();
                }
                break;
            case GameStates.Paused:
                break;
            case GameStates.Animating:
                break;
            case GameStates.ShowingResult:
                break;
        }

    }

}
