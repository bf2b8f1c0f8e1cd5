using UnityEngine;

/// <summary>
///  サウンド再生
///  BGMはループ、効果音はワンショット。音量オフの間は何も鳴らさない
/// </summary>
public class SoundObject : Singleton<SoundObject>
{
	private AudioSource _mBgmSource;
	private AudioSource _mSeSource;

	protected SoundObject() {}

	void Awake()
	{
		_mBgmSource = gameObject.AddComponent<AudioSource>();
		_mBgmSource.clip = Resources.Load<AudioClip>("Sounds/bgm");
		_mBgmSource.loop = true;

		_mSeSource = gameObject.AddComponent<AudioSource>();
	}

	static public void PlayBgm()
	{
		if (Singleton<Manager.UserDataManager>.Instance.Volume)
		{
			Instance._mBgmSource.Play();
		}
	}

	static public void Stop()
	{
		Instance._mBgmSource.Stop();
	}

	static public void PlaySeClick()
	{
		PlaySe("se_click");
	}

	static public void PlaySeCircle()
	{
		PlaySe("se_circle");
	}

	static public void PlaySeClear()
	{
		PlaySe("se_clear");
	}

	static public void PlaySeGameOver()
	{
		PlaySe("se_gameover");
	}

	static public void PlaySeTitle()
	{
		PlaySe("se_title");
	}

	static public void PlaySeStart()
	{
		PlaySe("se_start");
	}

	static private void PlaySe(string name)
	{
		if (Singleton<Manager.UserDataManager>.Instance.Volume)
		{
			Instance._mSeSource.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + name));
		}
	}
}
