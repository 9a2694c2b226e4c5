/*
 * Shows the touch tutorial at the start of a battle for the first three battles, or when
 * TimeCtrl.IsStartBattleFromTutor is set. PlayerPrefs counts the battles across sessions. Each
 * Show freezes time and alternates between two labels. OnTouchTutor hides the panel and passes the
 * touch on to BattleController. After the second show in a battle, the tutorial turns off for the
 * rest of that battle. CheckToGray starts a delayed grayscale, and Hide cancels it.
 */
using UnityEngine;
using System.Collections;

public class TutorCtrl : MonoBehaviour
{

    const float MaxTutorCount = 3;
    const int MaxShowInPlaying = 2;
    const string TutorCountKey = "_TutorCountKey_";

    const int MaxExpPlayCount = 2;
    const string ExpPlayCountKey = "_ExperimentPlayCountKey_";

    public GameObject tutorMenu;
    public GameObject tutorLieLb, tutorStandUpLb;
    public GameObject lbPanel;

    bool isShowing = false;
    bool isGraying = false;
    int showCount = 0;
    bool prepareShow;

    void Awake()
    {
        isShowing = false;
        isGraying = false;
        showCount = 0;
        // GetInt returns 0 when the key is missing. The count still goes up when the tutorial is
        // forced by the TimeCtrl flag.
        int count = PlayerPrefs.GetInt(TutorCountKey);
        if (count < MaxTutorCount || TimeCtrl.IsStartBattleFromTutor)
        {
            prepareShow = true;
            PlayerPrefs.SetInt(TutorCountKey, ++count);
        }
        else
        {
            prepareShow = false;
        }
        tutorMenu.SetActive(prepareShow);
        lbPanel.SetActive(false);
        if (TimeCtrl.IsStartBattleFromTutor)
        {
            // The flag applies to one battle only, so it is cleared once read.
            TimeCtrl.IsStartBattleFromTutor = false;
        }
        if (prepareShow)
        {
            Show();
            Screw.Grayscale.AnimateIn(0.033333335f);
        }
    }

    public void OnTouchTutor()
    {
        if (isShowing)
        {
            Hide();
            BattleController.Instance.OnTouch();
        }
    }

    bool IsPossibleShow { get { return prepareShow && !isShowing; } }

    void Show()
    {
        isShowing = true;
        ++showCount;
        lbPanel.SetActive(true);
        // Odd shows display tutorLieLb and even shows display tutorStandUpLb.
        tutorLieLb.SetActive(!(showCount % 2 == 0));
        tutorStandUpLb.SetActive(showCount % 2 == 0);
        GameUtil.SetAlphaRecursiveUI(lbPanel, 0);
        GameUtil.FadeInUI(this, lbPanel, 0.4f, 0f);
        // The game stays frozen until Hide sets timeScale back to 1.
        Time.timeScale = 0;
    }
    void Hide()
    {
        isShowing = false;
        Time.timeScale = 1;
        lbPanel.SetActive(false);
        Screw.Grayscale.AnimateOut(0.2f);
        isGraying = false;
        // A gray still waiting out its delay would gray normal play.
        StopAllCoroutines();
        // The check is ==, and each show adds one, so the tutorial turns off exactly after the
        // second show.
        if (showCount == MaxShowInPlaying)
        {
            prepareShow = false;
            tutorMenu.SetActive(false);
        }
    }

    /// <summary>
    /// Waits in scaled time, so it stalls while timeScale is 0; Hide stops it.
    /// </summary>
    IEnumerator StartGray()
    {
        yield return new WaitForSeconds(0.2f);
        Screw.Grayscale.AnimateIn(0.4f);
    }
    public bool IsShowing
    {
        get
        {
            return isShowing;
        }
    }
    public void CheckToShow()
    {
        if (IsPossibleShow)
        {
            Show();
        }
    }
    public void CheckToGray()
    {
        if (IsPossibleShow && !isGraying)
        {
            isGraying = true;
            StartCoroutine(StartGray());
        }
    }
    public bool ConsumeExpPlay()
    {
        // Returns true for the first two calls ever; each of those calls uses up one of the two.
        int count = PlayerPrefs.GetInt(ExpPlayCountKey);
        if (count < MaxExpPlayCount)
        {
            PlayerPrefs.SetInt(ExpPlayCountKey, count + 1);
            return true;
        }
        return false;
    }
    public bool IsPrepareShow
    {
        get
        {
            return prepareShow;
        }
    }
}
