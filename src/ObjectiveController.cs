/*
 * Runs two independent quest tracks, drift and drive. Each track offers the first quest in its
 * list whose "driftQ{id}" or "driveQ{id}" flag is unset. Other code reports progress through
 * UpdateDriftAmount and UpdateDriveAmount. Meeting the requirement marks the quest done, sets its
 * prize's PlayerPrefs flag and starts an 1800-second countdown, and when that ends the next quest
 * is assigned. The completion time is saved as a string, so on the next Start CheckTimer resumes
 * any cooldown still running instead of offering a quest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class ObjectiveController : MonoBehaviour
{
    public List<QuestScriptableObject> driftQuests, driveQuests;
    public QuestScriptableObject currentDriftQuest, currentDriveQuest;
    public Transform driftQuestUI, driveQuestUI;
    public CanvasGroup driveCompleteUI, driftCompleteUI;
    /// <summary>
    /// True from completion until the cooldown coroutine ends; while set, progress calls are
    /// ignored.
    /// </summary>
    public bool driftTimerStarted, driveTimerStarted;
    public Text driftTimerTxt, driveTimerTxt;
    /// <summary>
    /// Full cooldown length in seconds (30 minutes), handed to the timer coroutines on completion.
    /// </summary>
    int driftTimer = 1800, driveTimer = 1800;
    /// <summary>
    /// Remaining amount for the current quest, copied from requiredAmount on assignment and counted
    /// down by progress calls.
    /// </summary>
    private float driveRequiredAmount,driftRequiredAmount;
    public AudioSource completeSound;
    // Use this for initialization
    void Start()
    {

        AssignQuests();

    }

    // Update is called once per frame
    void Update()
    {

    }
    void AssignQuests()
    {
        AssignDriftQuest();
        AssignDriveQuest();

    }
    /// <summary>
    /// Any name other than "driftTimer" reads the drive key.
    /// </summary>
    public int CheckTimer(string name)
    {
        string time = "";
        if (name == "driftTimer")
        {
            if (!PlayerPrefs.HasKey("driftCompleteTime"))
                return 0;
            else time = PlayerPrefs.GetString("driftCompleteTime");
        }
        else
        {
            if (!PlayerPrefs.HasKey("driveCompleteTime"))
                return 0;
            else time = PlayerPrefs.GetString("driveCompleteTime");
        }
        DateTime now = System.DateTime.Now;
        // Parsed with the current culture, the same culture DateTime.Now.ToString() used when
        // saving.
        DateTime completeTime = DateTime.Parse(time);

        TimeSpan difference = now.Subtract(completeTime);
        double seconds = difference.TotalSeconds;


        // Remaining cooldown: a completion 600 seconds ago gives 1200, and after more than 1800
        // seconds the result is negative, which callers treat as no cooldown.
        return 1800 - (int)seconds;

    }
    void AssignDriftQuest()
    {
        int tempDriftTimer = CheckTimer("driftTimer");

        // While a cooldown runs, the completed panel shows and counting resumes from the remaining
        // seconds, with no quest assigned.
        if (tempDriftTimer > 0)
        {
            driftCompleteUI.DOFade(1, .2f);
            StartCoroutine(DriftTimer(tempDriftTimer));
        }
        else
        {
            // Picks the first quest in list order not yet marked done; if every quest is done,
            // no quest is offered.
            currentDriftQuest = null;
            foreach (QuestScriptableObject quest in driftQuests)
            {
                if (PlayerPrefs.GetInt("driftQ" + quest.id) == 0)
                {
                    currentDriftQuest = quest;
                    break;
                }
            }

            // A duration of 0 hides the completed panel at once.
            driftCompleteUI.DOFade(0, 0f);
            if (currentDriftQuest == null)
                return;
            driftQuestUI.GetComponent<CanvasGroup>().DOFade(1, .2f);
            driftQuestUI.GetComponent<Text>().text = currentDriftQuest.front_desc;
            // Shown with one decimal, so 250 shows "250.0"; child 1 holds the amount, child 2 the
            // closing text and child 0's child the prize image.
            driftQuestUI.GetChild(1).GetComponent<Text>().text = currentDriftQuest.requiredAmount.ToString("0.0");
            driftRequiredAmount = currentDriftQuest.requiredAmount;
            driftQuestUI.GetChild(2).GetComponent<Text>().text = currentDriftQuest.end_desc;
            driftQuestUI.GetChild(0).GetChild(0).GetComponent<Image>().sprite = currentDriftQuest.prizeObj.prizeImg;
        }

    }
    void AssignDriveQuest()
    {
        int tempTimer = CheckTimer("driveTimer");

        if (tempTimer > 0)
        {
            driveCompleteUI.DOFade(1, .2f);
            StartCoroutine(DriveTimer(tempTimer));
        }
        else
        {
            currentDriveQuest = null;
            foreach (QuestScriptableObject quest in driveQuests)
            {
                if (PlayerPrefs.GetInt("driveQ" + quest.id) == 0)
                {
                    currentDriveQuest = quest;
                    break;
                }
            }

            driveCompleteUI.DOFade(0, 0f);
            if (currentDriveQuest == null)
                return;
            driveQuestUI.GetComponent<CanvasGroup>().DOFade(1, .2f);
            driveQuestUI.GetComponent<Text>().text = currentDriveQuest.front_desc;
            driveQuestUI.GetChild(1).GetComponent<Text>().text = currentDriveQuest.requiredAmount.ToString("0.0");
            driveRequiredAmount = currentDriveQuest.requiredAmount;
            driveQuestUI.GetChild(2).GetComponent<Text>().text = currentDriveQuest.end_desc;
            driveQuestUI.GetChild(0).GetChild(0).GetComponent<Image>().sprite = currentDriveQuest.prizeObj.prizeImg;
        }

    }
    public void UpdateDriveAmount(float distanceNow)
    {
        if(!driveTimerStarted && currentDriveQuest != null)
        {
            // distanceNow is an increment, not a total: with 500 required, calls of 2.5 complete
            // the quest on the 200th call.
            driveRequiredAmount -= distanceNow;
            driveQuestUI.GetChild(1).GetComponent<Text>().text = driveRequiredAmount.ToString("0.0");
            if (driveRequiredAmount <= 0)
            {
                completeSound.Play();
                CompleteCurrentDriveQuest();
                // Set after completing, so later calls are ignored until DriveTimer ends.
                driveTimerStarted = true;
            }
        }
    }
    public void UpdateDriftAmount(float driftTime)

    {
        if (!driftTimerStarted)
        {
            if (currentDriftQuest != null)
            {
                // A non-total quest needs one drift of at least the required amount; driftTime is
                // compared, not added up, and the shown amount does not change.
                if (!currentDriftQuest.isDriftTotal)
                {
                    if (driftTime >= driftRequiredAmount)
                    {
                        completeSound.Play();
                        CompleteCurrentDriftQuest();
                        driftTimerStarted = true;
                    }

                }
                else
                {
                    if(currentDriftQuest!=null)
                    {
                        // A total quest adds up drifts: with 10 required, drifts of 4, 4 and 3
                        // complete it on the third and show -1.0.
                        driftRequiredAmount -= driftTime;
                        driftQuestUI.GetChild(1).GetComponent<Text>().text = driftRequiredAmount.ToString("0.0");
                        if (driftRequiredAmount <= 0)
                        {
                            CompleteCurrentDriftQuest();
                            driftTimerStarted = true;
                        }
                    }

                }


            }

        }

    }
    void DriftObjTimer()
    {

    }
    public void CompleteCurrentDriveQuest()
    {
        if (currentDriveQuest != null)
        {
            // Saving the time first lets CheckTimer restore this cooldown after a restart.
            PlayerPrefs.SetString("driveCompleteTime", System.DateTime.Now.ToString());
            // Marks the quest done, so the next AssignDriveQuest skips it.
            PlayerPrefs.SetInt("driveQ" + currentDriveQuest.id, 1);
            PlayerPrefs.SetInt(currentDriveQuest.prizeObj.prefName, 1);
            StartCoroutine (DriveTimer (driveTimer));

            // The completed panel fades in only after the quest panel has faded out, so the two
            // never show together.
            driveQuestUI.GetComponent<CanvasGroup>().DOFade(0, .2f).OnComplete(delegate
              {
                  driveCompleteUI.DOFade(1, .2f);
              });
            driveCompleteUI.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = currentDriveQuest.prizeObj.prizeImg;
        }
    }
    public void CompleteCurrentDriftQuest()
    {
        if (currentDriftQuest == null)
            return;
        PlayerPrefs.SetString("driftCompleteTime", System.DateTime.Now.ToString());
        PlayerPrefs.SetInt("driftQ" + currentDriftQuest.id, 1);
        PlayerPrefs.SetInt(currentDriftQuest.prizeObj.prefName, 1);
        StartCoroutine (DriftTimer (driftTimer));
        driftQuestUI.GetComponent<CanvasGroup>().DOFade(0, .2f).OnComplete(delegate
          {
              driftCompleteUI.DOFade(1, .2f);
          });
        driftCompleteUI.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = currentDriftQuest.prizeObj.prizeImg;
    }
    /// <summary>
    /// Completes both current quests at once; one that is not offered is skipped.
    /// </summary>
    public void FakeCompleteDrift()
    {
        CompleteCurrentDriveQuest();
        CompleteCurrentDriftQuest();
    }
    IEnumerator DriftTimer(int driftTimerLocal)
    {

        while (driftTimerLocal > 0)
        {
            yield return new WaitForSeconds(1);
            driftTimerLocal--;
            // Floor on an int acts as integer division: 125 remaining shows "02:05", and the first
            // tick from 1800 shows "29:59".
            string minutes = Mathf.Floor(driftTimerLocal / 60).ToString("00");
            string seconds = Mathf.Floor(driftTimerLocal % 60).ToString("00");
            driftTimerTxt.text = minutes + ":" + seconds;
            // Saves the remaining seconds each tick; the restart path reads the completion time
            // instead.
            PlayerPrefs.SetInt("driftTimer", driftTimerLocal);
        }
        // The next quest is assigned before the flag is cleared, so progress resumes only once a
        // new quest is shown.
        AssignDriftQuest();
        PlayerPrefs.SetInt("driftTimer", 0);
        driftTimerStarted = false;
    }
    IEnumerator DriveTimer(int driveTimerLocal)
    {
        while (driveTimerLocal > 0)
        {
            yield return new WaitForSeconds(1);
            driveTimerLocal--;
            string minutes = Mathf.Floor(driveTimerLocal / 60).ToString("00");
            string seconds = Mathf.Floor(driveTimerLocal % 60).ToString("00");
            driveTimerTxt.text = minutes + ":" + seconds;
            PlayerPrefs.SetInt("driveTimer", driveTimerLocal);
        }
        AssignDriveQuest();
        PlayerPrefs.SetInt("driveTimer", 0);
        driveTimerStarted = false;
    }
}
