/*
 * Runs the title screen. Start sets up the ranking and ad singletons, shows the banner, logs the
 * screen view, starts music and plays a staggered intro. When FirstTitleScene is set, it also logs
 * the best score and sends an ad request after 1.5 seconds. The start button resumes or discards
 * saved play through a continue dialog, then fades and loads play, or help on first launch.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using Manager;

public class TitleController : MonoBehaviour
{
	public Image mImageHeader;
	public Image mImageLogo;
	public Image mImageCat;
	public Image mImageCatShadow;
	public Button mBtnStart;
	public Sprite mSpriteVolumeOn;
	public Sprite mSpriteVolumeOff;
	public Image mImageVolume;

    public AdManager mAdManager;

	protected void Awake()
	{
		// vSync is turned off so that the targetFrameRate of 60 takes effect.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;
	}
	
	void Start()
	{
        Singleton<LobiManager>.Instance.Setup();

		Singleton<AdMobManager>.Instance.Setup();
		Singleton<ADGManager>.Instance.Setup();
		Singleton<AdMobManager>.Instance.ShowBanner();

		GAObject.SendScreenView(GAObject.SCREEN_TITLE);

		SoundObject.PlayBgm();

		ChangeVolumeSprite();

        // 初回起動時
        if (Singleton<UserDataManager>.Instance.FirstTitleScene)
        {
            GAObject.SendEvent(GAObject.CATEGORY_LAUNCH, GAObject.ACTION_BEST, Singleton<UserDataManager>.Instance.getBestScore().ToString());

            // Cleared at once, so later visits to the title skip the launch event and the ad
            // request.
            Singleton<UserDataManager>.Instance.FirstTitleScene = false;

            StartCoroutine(DelayMethod(1.5f, () =>
            {
                // アドメディア認証キー
                mAdManager.AdRegistrationId = "YOUR_AD_REGISTRATION_ID";
                mAdManager.SendAdRequest();
            }));
        }

		StartCoroutine(DelayMethod(0.5f, () =>
		{
			ShowAnimation();
		}));
	}

	void Update()
	{
	}

	private void ShowAnimation()
	{
		mImageLogo.GetComponent<Animator>().SetTrigger("Show");

		// Both delays count from the logo trigger, so the cat bounce at 0.15 s comes before the
		// header and start button at 0.7 s.
		StartCoroutine(DelayMethod(0.7f, () =>
		{
			SoundObject.PlaySeCircle();
			mImageHeader.GetComponent<Animator>().SetTrigger("Show");
			mBtnStart.GetComponent<Animator>().SetTrigger("Show");
		}));

		StartCoroutine(DelayMethod(0.15f, () =>
		{
			SoundObject.PlaySeTitle();
			mImageCat.GetComponent<Animator>().SetTrigger("Bound");
			mImageCatShadow.GetComponent<Animator>().SetTrigger("Scale");
		}));
	}

	public void OnClickStart()
	{
		if (Singleton<PlayDataManager>.Instance.IsPlayData)
		{
			SoundObject.PlaySeClick();

			// The continue dialog is parented under this controller, and its click is handled by
			// OnClickDialogContinue instead of closing it.
			DialogBase dialog = DialogContinue.Create(gameObject);
			dialog.delegateClickDialog = OnClickDialogContinue;
			dialog.Show();
		}
		else
		{
			Singleton<SceneDataManager>.Instance.Score = 0;
			MovePlayScene();
		}
	}

	public void OnClickDialogContinue(DialogBase dialog, int index)
	{
		// Index 0 resumes with the saved score; any other index clears the saved play and starts
		// from 0.
		if (index == 0)
		{
			// コンティニューからの場合は保存したスコアを反映
			Singleton<SceneDataManager>.Instance.Score = Singleton<PlayDataManager>.Instance.GetScore();
		}
		else
		{
			Singleton<PlayDataManager>.Instance.IsPlayData = false;
			Singleton<SceneDataManager>.Instance.Score = 0;
		}

		MovePlayScene();
	}

	private void MovePlayScene()
	{
		SoundObject.PlaySeStart();

		// The scene is loaded only in the fade's completion callback, after the transition has
		// run.
		Singleton<TransitionManager>.Instance.FadeIn(gameObject, (GameObject obj) =>
		{
			// 初回起動はリプレイ後にヘルプ
			if (Singleton<UserDataManager>.Instance.FirstLaunch)
			{
				Singleton<UserDataManager>.Instance.FirstLaunch = false;
				// Marks this help load as Replace, unlike the Push used by the additive load in
				// OnClickHelp.
				Singleton<SceneDataManager>.Instance.FromScene = SceneDataManager.kFromScene.Replace;
				SceneManager.LoadScene(SceneNames.Help);
			}
			else
			{
				SceneManager.LoadScene(SceneNames.Play);
			}

		});
	}

	public void OnClickRanking()
	{
		SoundObject.PlaySeClick();
		Singleton<LobiManager>.Instance.ShowRanking();
	}

	public void OnClickHelp()
	{
		SoundObject.PlaySeClick();

		Singleton<TransitionManager>.Instance.FadeIn(gameObject, (GameObject obj) =>
		{
			Singleton<SceneDataManager>.Instance.FromScene = SceneDataManager.kFromScene.Push;
			// Loaded additively, so this scene and controller stay loaded beneath help.
			SceneManager.LoadScene(SceneNames.Help, LoadSceneMode.Additive);
		});
	}

	public void OnClickVolume()
	{
		// The assignment flips Volume and the if tests the new value: on plays the music and a
		// click, off stops the sound.
		if (Singleton<UserDataManager>.Instance.Volume = !Singleton<UserDataManager>.Instance.Volume)
		{
			SoundObject.PlayBgm();
			SoundObject.PlaySeClick();
		}
		else
		{
			SoundObject.Stop();
		}

		ChangeVolumeSprite();
	}

	private void ChangeVolumeSprite()
	{
		if (Singleton<UserDataManager>.Instance.Volume)
		{
			mImageVolume.sprite = mSpriteVolumeOn;
		}
		else
		{
			mImageVolume.sprite = mSpriteVolumeOff;
		}
	}

	public void OnBackFromRanking()
	{
		OnBack();
	}

	public void OnBackFromHelp()
	{
		OnBack();
	}

	private void OnBack()
	{
		// Any panel left under this object by an earlier fade is removed before FadeOut is called.
		TransitionPanel transitionPanel = this.gameObject.GetComponentInChildren<TransitionPanel>();
		if (transitionPanel != null)
		{
			Destroy(transitionPanel.gameObject);
		}

		Singleton<TransitionManager>.Instance.FadeOut(gameObject, null);
	}

	/// <summary>
	/// Runs action once after waitTime seconds; every delayed step in this class goes through it.
	/// </summary>
	IEnumerator DelayMethod(float waitTime, System.Action action)
	{
		yield return new WaitForSeconds(waitTime);

		action();
	}
}
