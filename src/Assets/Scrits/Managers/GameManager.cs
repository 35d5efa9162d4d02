/*
 * Shows one of four layouts at a time and indexes layouts by Scenes, so the list must follow the
 * enum's order. Start hides all and shows Splash. A transition releases and hides the current
 * layout, clears the back flag, then shows and inits the next. Update turns Escape into
 * IsLayoutBack for the current layout's Process to consume.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public enum Scenes { Splash, Menu, Levels, Playground }

    public static GameManager Instance;
    public List<BaseController> layouts;
    public AudioSource music;
    public int getGameType;
    public bool IsLayoutBack;
    private Scenes currentScene;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        foreach (var layout in layouts)
        {
            layout.gameObject.SetActive(false);
        }
        LayoutTransition(Scenes.Splash);
    }

    public void LayoutTransition(Scenes scene)
    {
        layouts[(int)currentScene].Release();
        layouts[(int)currentScene].gameObject.SetActive(false);
        IsLayoutBack = false;
        currentScene = scene;
        layouts[(int)scene].gameObject.SetActive(true);
        layouts[(int)scene].Init();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            IsLayoutBack = true;
        }
        layouts[(int)currentScene].Process();
    }
}
