/*
 * Drives the level carousel. Only one entry of items is shown at a time; SwitchLeft and
 * SwitchRight move the index with wraparound and store it in PlayerPrefs under "level". Load opens
 * the chosen level in VRGameScript and swaps the select container for the game container. Load3D
 * gives the index to the Init component and loads the "game" scene asynchronously after rotating
 * to landscape.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class VRSelectScript : MonoBehaviour {


    public static VRSelectScript Instance;

    public GameObject selectContainer;

    public GameObject gameContainer;

    public GameObject initer;


    public GameObject[] items;

    int itemIndex;

    int maxIndex;

    int prevIndex;

    void Awake()
    {
        Instance = this;
        // maxIndex is the last valid index; an empty items array makes items[0] throw.
        maxIndex = items.Length - 1;
        items[0].SetActive(true);

    }
    void Start()
    {
        ShowSelect();

        Screen.orientation = ScreenOrientation.Portrait;
        Screen.autorotateToPortrait = true;
        

    }
   

    public void SwitchLeft()
    {
        prevIndex = itemIndex;

        // Wraps around: with three items, moving left from 0 goes to 2.
        if (itemIndex == 0)
        {
            itemIndex = maxIndex;
        }
        else
        {
            itemIndex--;
        }




        // The previous item is hidden before the new one is shown. With a single item both are
        // index 0, so it is hidden and then shown again.
        items[prevIndex].SetActive(false);
        items[itemIndex].SetActive(true);

        // The choice is saved, but itemIndex itself starts at 0 and is not read back from
        // PlayerPrefs here.
        PlayerPrefs.SetInt("level", itemIndex);
        PlayerPrefs.Save();

    }
    public void SwitchRight()
    {
        prevIndex = itemIndex;

        if (itemIndex == maxIndex)
        {
            itemIndex = 0;
        }
        else
        {
            itemIndex++;
        }

        items[prevIndex].SetActive(false);
        items[itemIndex].SetActive(true);

        PlayerPrefs.SetInt("level", itemIndex);
        PlayerPrefs.Save();

    }


    public void ShowSelect()
    {
        selectContainer.SetActive(true);
        gameContainer.SetActive(false);
    }

    public void CloseSelect()
    {
        selectContainer.SetActive(false);
        gameContainer.SetActive(true);
        
    }


    public void Load()
    {
        VRGameScript.Instance.Open(itemIndex);
        CloseSelect();
    }
    public void Load3D()
    {
        StartCoroutine(LoadNewLevel());
        // StartCoroutine runs LoadNewLevel only up to its first 0.1 s wait, so Init receives the
        // index before the scene load begins.
        initer.GetComponent<Init>().index = itemIndex;

    }



    IEnumerator LoadNewLevel()
    {
        Debug.Log("co");
        // Realtime waits are used around the orientation change, so they still elapse if timeScale
        // is 0.
        yield return new WaitForSecondsRealtime(0.1f);
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        yield return new WaitForSecondsRealtime(0.1f);


        AsyncOperation async = Application.LoadLevelAsync("game");

        // The load starts either way; the coroutine only waits on it when a LoadingScreen exists.
        if (LoadingScreen.Instance)
        {
            StartCoroutine(LoadingScreen.Instance.LabelUpdate());
            yield return async;
        }




    }

}
