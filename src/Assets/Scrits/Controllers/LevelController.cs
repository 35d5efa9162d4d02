/*
 * Level-select screen. A pressed level button stores its index in PlaygroundController and opens
 * the Playground. Each showing unlocks buttons and islands from PlayerPrefs, and back returns to
 * the Menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelController : BaseController
{
    public static LevelController Instance;
    public List<ButtonController> levels;
    public List<GameObject> islands;

    private void Awake()
    {
        Instance = this;
        for (var i = 0; i < levels.Count; i++)
        {
            // Each lambda needs its own copy; sharing i, all would see levels.Count.
            var number = i;
            levels[i].Pressed += () =>
            {
                PlaygroundController.Instance.LevelNumber = number;
                GameManager.Instance.LayoutTransition(GameManager.Scenes.Playground);
            };
        }
    }

    public override void Init()
    {
        for (var i = 0; i < levels.Count; i++)
        {
            // Level 0 is always open; locked buttons lose their collider, so touches miss them.
            levels[i].collider2D.enabled = i == 0 || PlayerPrefs.GetInt("level_" + i) != 0;
        }
        for (var i = 0; i < islands.Count; i++)
        {
            islands[i].SetActive(i == 0 || PlayerPrefs.GetInt("Island" + i) == 1);
        }
    }

    public override void Process()
    {
        if (GameManager.Instance.IsLayoutBack)
        {
            GameManager.Instance.IsLayoutBack = false;
            GameManager.Instance.LayoutTransition(GameManager.Scenes.Menu);
        }
    }
}
