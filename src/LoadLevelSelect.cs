/*
 * Builds the level select screen from this object's children. The nth child is labeled "LEVEL n"
 * and opens scene n when "level{n}unlocked" is 1. Otherwise a click buys that unlock for 1000 of
 * the saved "totalMoney".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadLevelSelect : MonoBehaviour
{
    public Image loading;
    public Text totalText;
    private void Awake()
    {
        // Level 1 never has to be bought.
        PlayerPrefs.SetInt("level1unlocked", 1);
    }
    // Use this for initialization
    void Start()
    {
        int lvl = 0;
        foreach (Transform t in transform)
        {
            lvl++;
            // lvl is declared outside the loop, so each click handler needs this copy; capturing
            // lvl itself would give every button the last level.
            int currLevelTemp = lvl;
            Text btnText = t.GetChild(2).GetChild(0).GetComponent<Text>();
            Image btnImg = t.GetChild(2).GetComponent<Image>();
            Text nameText = t.GetChild(1).GetComponent<Text>();
            nameText.text = "LEVEL "+ lvl;
            t.GetComponent<Button>().onClick.AddListener(delegate
            {
                if (PlayerPrefs.GetInt("level" + currLevelTemp + "unlocked") == 1)
                {
                    loading.gameObject.SetActive(true);
                    SceneManager.LoadScene(currLevelTemp);
                }
                else if (PlayerPrefs.GetInt("totalMoney")>=1000)
                {
                    PlayerPrefs.SetInt("totalMoney", PlayerPrefs.GetInt("totalMoney") - 1000);
                    print(currLevelTemp);
                    PlayerPrefs.SetInt("level" + currLevelTemp + "unlocked", 1);
                    btnText.text = "PLAY";
                    btnImg.color = Color.green;
                    DisplayTotal();
                }
            });
            // Level 1 is never shown as locked.
            if (currLevelTemp > 1 && PlayerPrefs.GetInt("level" + currLevelTemp + "unlocked") == 0)
            {
                btnText.text = "LOCKED   (1000)";
                btnImg.color = Color.yellow;
            }
            else
            {
                print(currLevelTemp);
                btnText.text = "PLAY";
                btnImg.color = Color.green;
            }
        }


    }
    void DisplayTotal()
    {
        totalText.text = PlayerPrefs.GetInt("totalMoney").ToString();
    }


    // Update is called once per frame
    void Update()
    {

    }
}
