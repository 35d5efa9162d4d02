/*
 * Keeps the current language name on a static instance that each Awake reassigns.
 */
using UnityEngine;

public class Languages : MonoBehaviour
{
    public static Languages Instance;
    public string currentLanguage;

    private void Awake()
    {
        Instance = this;
    }

    public void SetLanguageByName(string name)
    {
        currentLanguage = name;
    }
}
