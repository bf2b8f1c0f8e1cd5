/*
 * Runs the help scene. On start it reports a screen view and calls the transition manager's
 * FadeOut on this object. The close button plays a click sound and calls FadeIn with a callback.
 * When more than one scene is loaded, that callback calls OnBackFromHelp on the first
 * TitleController found among the root objects of scene index 0. It then either loads Play or
 * unloads Help, depending on SceneDataManager.FromScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class HelpController : MonoBehaviour {
    void Start()
    {
        GAObject.SendScreenView(GAObject.SCREEN_HELP);

        Singleton<Manager.TransitionManager>.Instance.FadeOut(this.gameObject, null);
    }

    // Update is called once per frame
    void Update()
    {

    }

    // シーン(Help)を閉じるボタン
    public void OnClickClose()
    {
        SoundObject.PlaySeClick();

        Action<GameObject> fo = (GameObject objPanel) =>
        {
            // 前のシーンのレスポンスを実行
            if (SceneManager.sceneCount > 1)
            {
                Scene prevScene = SceneManager.GetSceneAt(0);
                foreach (GameObject go in prevScene.GetRootGameObjects())
                {
                    // タイトルシーンからの遷移
                    TitleController titleController = go.GetComponent<TitleController>();
                    if (titleController != null)
                    {
                        titleController.OnBackFromHelp();
                        break;
                    }
                }
            }

            // プレイシーンを置き換えて生成したシーンからの遷移かどうか
            if (Singleton<Manager.SceneDataManager>.Instance.FromScene == Manager.SceneDataManager.kFromScene.Replace)
            {
                // LoadScene in its default single mode replaces every loaded scene, Help included,
                // so no unload is needed here.
                SceneManager.LoadScene(SceneNames.Play);
            }
            else
            {
                SceneManager.UnloadScene(SceneNames.Help);
            }
        };

        Singleton<Manager.TransitionManager>.Instance.FadeIn(this.gameObject, fo);
    }
}
