/*
 * Runs one driving level from the car's own GameObject. Update times the run and checks four
 * finish-zone flags, which OnTriggerEnter and OnTriggerExit keep current. Once all four are set
 * together, it freezes control, switches to the cinematic camera, shows the end panel with a
 * computed bonus and unlocks the next level in PlayerPrefs. The bonus waits in watchBonus, which a
 * finished rewarded ad doubles, until LoadNextLevel adds it to "totalMoney". A hit on layer 10
 * stops the car and opens the continue panel, and EndFail turns the fail panel into a way home.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class LevelController : MonoBehaviour
{
    /// <summary>
    /// Each flag is true only while the car is inside the trigger tagged Ender1 to Ender4, and
    /// leaving that trigger clears it.
    /// </summary>
    public bool ender1, ender2, ender3, ender4;
    /// <summary>
    /// Set when the finish runs, so the end sequence, the bonus and the clock run once per scene
    /// load.
    /// </summary>
    private bool ended;
    public RCC_Camera camController;
    public RCC_CarControllerV3 carController;
    public CanvasGroup contrBTNs;
    public Image top, bottom,loading;
    public Transform enderTop;
    /// <summary>
    /// Seconds since the scene started, frozen when the level ends; it picks the time bonus.
    /// </summary>
    public float currentTime;
    public GameObject endPanel,endFailPanel,contPanel;
    /// <summary>
    /// watchBonus is what LoadNextLevel pays: totalBonus after finishing, or twice totalBonus after
    /// a finished ad.
    /// </summary>
    public int totalBonus,levelBonusBase=100,watchBonus;
    public int currentLevel=1;
    public Text levelBonusT,speedBonusT,timeBonusT,totalT;
    public GameObject watchTotalPanel;
    public bool crashed;
    public AudioSource clap;
    public Button nextLvl;
    // Use this for initialization
    void Start()
    {
        // Replaces any inspector value with the controller on this same GameObject, so this script
        // has to sit on the car.
        carController = GetComponent<RCC_CarControllerV3>();
        // The build index of the running scene; the next-level load, the level bonus and the
        // unlock key all derive from it.
        currentLevel = Application.loadedLevel;
        nextLvl.onClick.AddListener(delegate { LoadNextLevel(); });
    }

    IEnumerator ChangeCam()
    {
        while (camController.cameraMode != RCC_Camera.CameraMode.CINEMATIC)
        {
            camController.cameraMode = RCC_Camera.CameraMode.CINEMATIC;
            yield return null;
        }
    }
    public void WatchAdClick()
    {
        if (Advertisement.IsReady("rewardDoubleMoney"))
        {
            // HandleShowResult runs when the ad closes, and only the Finished result changes
            // anything.
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardDoubleMoney", options);
        }
    }
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                {
                    watchTotalPanel.SetActive(true);
                    // Shows the doubled total in the panel's second child; totalBonus 450 shows
                    // "=900".
                    watchTotalPanel.transform.GetChild(1).GetComponent<Text>().text = "=" + (totalBonus * 2).ToString();
                    // Assigned, not added, so watching twice still pays only twice the total.
                    watchBonus = totalBonus * 2;
                    break;
                }
        }
    }
    /// <summary>
    /// Pays watchBonus into the saved "totalMoney" before loading build index currentLevel + 1; the
    /// last scene in the build goes back to the menu.
    /// </summary>
    public void LoadNextLevel()
    {
        print(watchBonus);
        PlayerPrefs.SetInt("totalMoney", PlayerPrefs.GetInt("totalMoney") + watchBonus);
        loading.gameObject.SetActive(true);
        SceneManager.LoadScene((currentLevel + 1) % SceneManager.sceneCountInBuildSettings);
    }
    // Update is called once per frame
    void Update()
    {
        // Escape returns to scene 0 at any moment and pays nothing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            loading.gameObject.SetActive(true);
            SceneManager.LoadScene(0);
        }
        if (!ended)
        {
            currentTime += Time.deltaTime;
            if (ender1 && ender2 && ender3 && ender4)
            {
                // Integer Range excludes 10, so rand is 1 to 9, and a break ad is queued for 1, 2
                // or 3: a one in three chance.
                int rand = UnityEngine.Random.Range(1, 10);
                if(rand<4)
                    StartCoroutine(DisplayBreakAds());
                clap.Play();
                enderTop.GetComponent<Renderer>().material.SetColor("_Color", new Color32(0, 255, 0, 82));
                // Slides the top and bottom bars 88 units toward the center over half a second;
                // EndFail runs the same tween.
                top.GetComponent<RectTransform>().DOMoveY(top.GetComponent<RectTransform>().position.y - 88, 0.5f);
                bottom.GetComponent<RectTransform>().DOMoveY(bottom.GetComponent<RectTransform>().position.y + 88, 0.5f);
                ended = true;
                carController.canControl = false;
                contrBTNs.DOFade(0, 0.2f);
                RCC_SceneManager.Instance.activePlayerCamera.ChangeCamera(RCC_Camera.CameraMode.CINEMATIC);
                endPanel.SetActive(true);

                // Grows by half the base per level: with base 100, level 3 gives 100 + 150 = 250
                // and level 4 gives 300.
                int levelBonus = levelBonusBase + (int)(levelBonusBase * (currentLevel / 2f));
                // Gives a random 50 to 150.
                int speedBonus = (int)(100 * (UnityEngine.Random.Range(.5f, 1.5f)));
                // Runs over 60 seconds get 300; a 45 second run gets 400 and exactly 30 seconds
                // gets 500.
                int timeBonus = 300;
                if (currentTime <= 30)
                    timeBonus = 500;
                else if (currentTime <= 60)
                    timeBonus = 400;

                levelBonusT.text = levelBonus.ToString();
                speedBonusT.text = speedBonus.ToString();
                timeBonusT.text = timeBonus.ToString();
                totalBonus = levelBonus + speedBonus + timeBonus;
                // Stored here so that LoadNextLevel pays the plain total when no ad is watched.
                watchBonus = totalBonus;
                totalT.text = totalBonus.ToString();
                // Uses the "level{n}unlocked" key that the level select screen reads; finishing
                // level 2 sets "level3unlocked".
                PlayerPrefs.SetInt("level" + (currentLevel + 1) + "unlocked", 1);
            }
        }
    }
    IEnumerator DisplayBreakAds()
    {
        // Shows the ad one second after the finish.
        yield return new WaitForSeconds(1);
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        print(collision.gameObject.layer);
        int layer = collision.gameObject.layer;
        // Only the first layer 10 hit counts, and later ones are ignored until ResetCrash clears
        // crashed.
        if (layer == 10 && !crashed)
        {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            crashed = true;
            contPanel.SetActive(true);
        }
    }
    public void EndFail()
    {

        contrBTNs.DOFade(0, 0.2f);
        top.GetComponent<RectTransform>().DOMoveY(top.GetComponent<RectTransform>().position.y - 88, 0.5f);
        bottom.GetComponent<RectTransform>().DOMoveY(bottom.GetComponent<RectTransform>().position.y + 88, 0.5f);
        // Expects a sixth child under the panel's second child, which becomes a HOME button that
        // loads scene 0.
        endFailPanel.transform.GetChild(1).GetChild(5).gameObject.SetActive(true);
        endFailPanel.transform.GetChild(1).GetChild(5).GetComponent<Button>().onClick.AddListener(delegate { SceneManager.LoadScene(0); });
        endFailPanel.transform.GetChild(1).GetChild(5).GetChild(0).GetComponent<Text>().text = "HOME";
        endFailPanel.SetActive(true);
    }
    public void ResetCrashBool()
    {
        StartCoroutine(ResetCrash());
    }
    /// <summary>
    /// After ResetCrashBool, any layer 10 hit within five seconds is still ignored.
    /// </summary>
    public IEnumerator ResetCrash()
    {
        print("geldil");
        yield return new WaitForSeconds(5);
        print("geldi2l");
        this.crashed = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Ender1")
        {
            // Orange marks that a finish zone has been reached; Update turns it green once all
            // four are.
            enderTop.GetComponent<Renderer>().material.SetColor("_Color", new Color32(255, 170, 0, 82));
            ender1 = true;
        }
        if (other.tag == "Ender2")
        {
            enderTop.GetComponent<Renderer>().material.SetColor("_Color", new Color32(255, 170, 0, 82));
            ender2 = true;
        }
        if (other.tag == "Ender3")
        {
            enderTop.GetComponent<Renderer>().material.SetColor("_Color", new Color32(255, 170, 0, 82));
            ender3 = true;
        }
        if (other.tag == "Ender4")
        {
            enderTop.GetComponent<Renderer>().material.SetColor("_Color", new Color32(255, 170, 0, 82));
            ender4 = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        // Clearing on exit means that crossing the zones one at a time never finishes the level.
        if (other.tag == "Ender1")
        {
            ender1 = false;
        }
        if (other.tag == "Ender2")
        {
            ender2 = false;
        }
        if (other.tag == "Ender3")
        {
            ender3 = false;
        }
        if (other.tag == "Ender4")
        {
            ender4 = false;
        }
    }

}
