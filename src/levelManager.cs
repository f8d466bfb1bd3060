using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class levelManager : MonoBehaviour
{
    public levelVisuals[] levels;         //all the images for the levels in the menu screen
    Button[] buttons;                     //all buttons on the screen

    void Start()
    {
        // Three non-level scenes come first and the replay scene comes last, so they are excluded
        // from the level count.
        int numlevels = SceneManager.sceneCountInBuildSettings - 3;     //index 0 is MenuScreen //index 1 is UIOverlay  //index 2 is bg music //the replay screen is at the end of the scene index
        buttons = GetComponentsInChildren<Button>();
        if (numlevels != buttons.Length)
        {
            Debug.LogError("Note the number of levels and number of buttons are different");
        }

        for (int i = 0; i < buttons.Length; i++)
        {
            // This is a per-iteration copy, so each listener captures its own index rather than
            // the final i.
            int levelIndex = i;
            // levels needs at least as many entries as there are buttons.
            buttons[i].GetComponentInChildren<Text>().text = (i + 1) + "." + levels[i].levelName;
            buttons[i].onClick.AddListener(() => selectLevel(levelIndex));
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            StartCoroutine(screenTransition.instance.fadeOut(-2, .055f));
        }
    }

    public void selectLevel(int i)
    {

        StartCoroutine(screenTransition.instance.fadeOut(i, .055f));
    }

}

[System.Serializable]
public class levelVisuals
{
    public Image levelImage;
    public string levelName;
}
