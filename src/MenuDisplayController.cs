/*
 * Refreshes the customization menu each time it is enabled. For spoilers, tires, side stickers and
 * front stickers, it reads a "{kind}{index}" PlayerPrefs flag for each child and unlocks the
 * children whose flag is 1. DisableMenuItems hides every child of the menu except the first.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuDisplayController : MonoBehaviour
{
    public Transform menu,spoilers,tires,sideStickers,frontStickers;
    // Use this for initialization
    void Start()
    {

    }
    private void Awake()
    {
        
    }
    private void OnEnable()
    {
        CheckSpoilers();
        CheckStickers();
        CheckTires();

    }
    void CheckSpoilers()
    {
        // Starts at 2, so the first two spoilers stay as set in the scene; tires and stickers skip
        // the first three.
        for (int i = 2; i < spoilers.childCount; i++)
        {
            // Only unlocks: a flag of 0 leaves the button as it was.
            if (PlayerPrefs.GetInt("spoiler" + i) == 1)
            {
                spoilers.GetChild(i).GetComponent<Button>().interactable=true;
                // An unlocked item becomes clickable and its first child is hidden.
                spoilers.GetChild(i).GetChild(0).gameObject.SetActive(false);
            }
        }
    }
    void CheckStickers()
    {
        for (int i = 3; i < sideStickers.childCount; i++)
        {
            if (PlayerPrefs.GetInt("sideSticker" + i) == 1)
            {
                sideStickers.GetChild(i).GetComponent<Button>().interactable = true;
                sideStickers.GetChild(i).GetChild(0).gameObject.SetActive(false);
            }
        }
        for (int i = 3; i < frontStickers.childCount; i++)
        {
            if (PlayerPrefs.GetInt("frontSticker" + i) == 1)
            {
                frontStickers.GetChild(i).GetComponent<Button>().interactable = true;
                frontStickers.GetChild(i).GetChild(0).gameObject.SetActive(false);
            }
        }

    }
    void CheckTires()
    {
        for (int i = 3; i < tires.childCount; i++)
        {
            if (PlayerPrefs.GetInt("tire" + i) == 1)
            {
                tires.GetChild(i).GetComponent<Button>().interactable = true;
                tires.GetChild(i).GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    public void DisableMenuItems()
    {
        int i = 0;
        foreach(Transform t in menu)
        {
            // The counter only marks the first child, which is skipped; every later child is
            // hidden.
            if(i==0)
            {
                i++;
                continue;
            }
            t.gameObject.SetActive(false);
        }
    }


    // Update is called once per frame
    void Update()
    {

    }
}
