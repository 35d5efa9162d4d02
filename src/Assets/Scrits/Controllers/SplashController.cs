/*
 * Shows the splash screen: Init starts a coroutine that waits two seconds, then asks GameManager
 * to switch to the menu scene.
 */
using System.Collections;
using UnityEngine;

public class SplashController : BaseController
{
    public static BaseController Instance;

    void Awake()
    {
        Instance = this;
    }

    IEnumerator NextScene()
    {
        yield return new WaitForSeconds(2f);

        GameManager.Instance.LayoutTransition(GameManager.Scenes.Menu);
    }

    public override void Init()
    {
        StartCoroutine(NextScene());
    }
}
