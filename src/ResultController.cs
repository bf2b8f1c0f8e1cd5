/*
 * Shows the final score on the result screen and records it, using the outcome as the new-best
 * flag. After the fade it may show an interstitial ad if the user data asks for one. On a new best
 * it then shows a review prompt or a share prompt, or only the ads while FirstBestScore is set.
 * Closing either prompt shows the ads through its hide callback. The buttons go back to the title,
 * restart with the score reset, open the ranking or open the share chooser.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using SWorker;

public class ResultController : MonoBehaviour {
    public Text mTextScore;
    public Text mTextBestScore;
    public GameObject mObjNew;

    private int _mScore;
    private bool _mIsBest;
    private bool _mIsLoadNend;

    void Start () {
        GAObject.SendScreenView(GAObject.SCREEN_RESULT);

        _mScore = Singleton<Manager.SceneDataManager>.Instance.Score;
        // setScore's return value is used as the new-best flag.
        _mIsBest = Singleton<Manager.UserDataManager>.Instance.setScore(_mScore);

        mTextScore.text = _mScore.ToString() + "匹";
        mTextBestScore.text = Singleton<Manager.UserDataManager>.Instance.getBestScore().ToString() + "匹";

        if (_mIsBest)
        {
            mTextScore.color = Singleton<Manager.ColorManager>.Instance.TextBest;
            mTextBestScore.color = Singleton<Manager.ColorManager>.Instance.TextBest;
            mObjNew.GetComponent<Blinker>().Do();
        }
        else
        {
            mObjNew.SetActive(false);
        }

        // Sends the higher of this score and the stored best to the ranking service.
        Singleton<Manager.LobiManager>.Instance.SendScore(Math.Max(_mScore, Singleton<Manager.UserDataManager>.Instance.getBestScore()));

        // Runs after the fade, and the object it receives is destroyed first.
        Singleton<Manager.TransitionManager>.Instance.FadeOut(gameObject, (GameObject obj) => {
            Destroy(obj);

            if (Singleton<Manager.UserDataManager>.Instance.NeedShowInterstitial())
            {
                Singleton<Manager.AdMobManager>.Instance.ShowInterstitial();
            }

            // The first new best gets no prompt: the ads show and the flag is cleared, so later
            // bests do prompt. Later new bests ask for a review until one is accepted, then offer
            // sharing instead.
            if (_mIsBest)
            {
                if (!Singleton<Manager.UserDataManager>.Instance.FirstBestScore)
                {
                    if (!Singleton<Manager.UserDataManager>.Instance.AlreadyReview)
                    {
                        DialogBase dialog = DialogReview.Create(gameObject);
                        dialog.delegateClickDialog = OnClickDialogReview;
                        dialog.delegateDidHide = DidHideDialogReview;
                        dialog.Show();
                    }
                    else
                    {
                        DialogBase dialog = DialogShare.Create(gameObject);
                        dialog.delegateClickDialog = OnClickDialogShare;
                        dialog.delegateDidHide = DidHideDialogShare;
                        dialog.Show();
                    }
                }
                else
                {
                    ShowAd();

                    Singleton<Manager.UserDataManager>.Instance.FirstBestScore = false;
                }
            }
            else
            {
                ShowAd();
            }
        });
    }
    void Update()
    {
    }

    public void OnClickTitle()
    {
        SoundObject.PlaySeClick();

        // The rectangle ad is hidden before leaving the scene.
        Singleton<Manager.ADGManager>.Instance.HideRectangle();

        Singleton<Manager.TransitionManager>.Instance.FadeIn(gameObject, (obj) => {
            SceneManager.LoadScene(SceneNames.Title);
        });
    }
    public void OnClickRetry()
    {
        SoundObject.PlaySeClick();

        Singleton<Manager.ADGManager>.Instance.HideRectangle();

        Singleton<Manager.TransitionManager>.Instance.FadeIn(gameObject, (obj) => {
            // The score is reset only on retry, inside the fade callback just before the play
            // scene loads.
            Singleton<Manager.SceneDataManager>.Instance.Score = 0;

            SceneManager.LoadScene(SceneNames.Play);
        });
    }
    public void OnClickRanking()
    {
        SoundObject.PlaySeClick();

        Singleton<Manager.LobiManager>.Instance.ShowRanking();
    }
    public void OnClickShare()
    {
        SoundObject.PlaySeClick();

        SocialWorker.CreateChooser(GetShareText(), string.Empty, OnResult);

    }

    public void OnClickDialogReview(DialogBase dialog, int index)
    {
        // Button 0 is the yes answer. It is logged, AlreadyReview is set so later bests get the
        // share prompt, and the store page opens. Every button closes the dialog, and
        // DidHideDialogReview then shows the ads.
        if (index == 0)
        {
            GAObject.SendEvent(GAObject.CATEGORY_POPUP, GAObject.ACTION_REVIEW, GAObject.LABEL_YES);

            Singleton<Manager.UserDataManager>.Instance.AlreadyReview = true;

            Application.OpenURL("http://store.example/app");
        }
        else
        {
            GAObject.SendEvent(GAObject.CATEGORY_POPUP, GAObject.ACTION_REVIEW, GAObject.LABEL_NO);
        }

        dialog.Hide();
    }
    public void DidHideDialogReview(DialogBase dialog)
    {
        ShowAd();
    }

    public void OnClickDialogShare(DialogBase dialog, int index)
    {
        // Button 0 logs a yes and opens the share chooser; every button closes the dialog, and the
        // ads follow in DidHideDialogShare.
        if (index == 0)
        {
            GAObject.SendEvent(GAObject.CATEGORY_POPUP, GAObject.ACTION_SHARE, GAObject.LABEL_YES);

            SocialWorker.CreateChooser(GetShareText(), string.Empty, OnResult);
        }
        else
        {
            GAObject.SendEvent(GAObject.CATEGORY_POPUP, GAObject.ACTION_SHARE, GAObject.LABEL_NO);
        }

        dialog.Hide();
    }
    public void DidHideDialogShare(DialogBase dialog)
    {
        ShowAd();
    }

    string GetShareText()
    {
        // Fills the share template with the best score and the store page address as format
        // arguments.
        return string.Format(AppData.SHARE_TEXT, Singleton<Manager.UserDataManager>.Instance.getBestScore(), "http://store.example/app");
    }

    public void OnResult(SocialWorkerResult res)
    {
        // Every result is accepted without further action.
        switch (res)
        {
            case SocialWorkerResult.Success:
                break;
            case SocialWorkerResult.NotAvailable:
                break;
            case SocialWorkerResult.Error:
                break;
        }
    }

    /// <summary>
    /// Shows the rectangle and banner ads on each call; _mIsLoadNend is set on the first call.
    /// </summary>
    void ShowAd()
    {
        Singleton<Manager.ADGManager>.Instance.ShowRectangle();
        Singleton<Manager.AdMobManager>.Instance.ShowBanner();

        if (_mIsLoadNend)
        {
            return;
        }

        _mIsLoadNend = true;
    }
}
