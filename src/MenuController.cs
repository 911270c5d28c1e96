/*
 * Drives the main menu: it starts the mobile ads SDK on Awake and opens store pages. It also loads
 * a scene asynchronously while Update copies the load progress into a fill bar and a percentage.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    AsyncOperation async;
    public GameObject loadingPanel;
    public Image loadingBar;
    public Text loadingText;
    private void Awake()
    {
        string appId = "YOUR_ADMOB_APP_ID";
        // Initialize the Google Mobile Ads SDK.
        GoogleMobileAds.Api.MobileAds.Initialize(appId);
    }
    // Use this for initialization
    void Start()
    {

    }

    public void OpenStorePage()
    {
        // Records in PlayerPrefs that the store page was opened.
        PlayerPrefs.SetInt("rated", 1);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.drivinggame");
    }
    public void MoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
    }
    // Update is called once per frame
    void Update()
    {
        if (async != null)
        {
            if (!async.isDone)
            {
                loadingBar.fillAmount = async.progress;
                // Progress 0.45 shows "45"; updates stop once the operation is done.
                loadingText.text = ((int)(async.progress * 100)).ToString();
            }
        }
    }
    public void LoadScene(int sceneID)
    {
        loadingPanel.SetActive(true);
         // Update shows progress only after this is set.
         async = SceneManager.LoadSceneAsync(sceneID);
        
    }
}
