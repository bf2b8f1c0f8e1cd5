// The engine's part of the game: lays out the scenes and prefabs that the Unity editor would hold, with the
// inspector fields and buttons wired as the scripts name them. Art is blank placeholder sprites.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    private static string sAdUrl;

    // Registers every scene and prefab; each AdManager asks the ad server at adUrl.
    public static void Register(string adUrl)
    {
        sAdUrl = adUrl;
        Engine.RegisterScene("Title", Title);
        Engine.RegisterScene("Play", Play);
        Engine.RegisterScene("Result", Result);
        Engine.RegisterScene("Help", Help);
        Engine.RegisterScene("Test", () =>
        {
            HouseAd();
            Node("TestScript", null).AddComponent<TestScript>();
        });

        Engine.RegisterPrefab("Prefabs/Circle", () =>
        {
            GameObject go = Node("Circle", null);
            ((RectTransform)go.transform).sizeDelta = new Vector2(124, 124);
            Circle circle = go.AddComponent<Circle>();
            circle.mImage = go.AddComponent<Image>();
            circle.mSpriteOff = Art("circle_off");
            circle.mSpriteOn = Art("circle_on");
            circle.mSpriteGoal = Art("circle_goal");
            go.AddComponent<Button>().onClick.AddListener(circle.OnClick);
            return go;
        });
        Engine.RegisterPrefab("Prefabs/Cat", () =>
        {
            GameObject go = Node("Cat", null);
            go.AddComponent<Image>().sprite = Art("cat");
            go.AddComponent<Animator>();
            go.AddComponent<Cat>();
            return go;
        });
        Engine.RegisterPrefab("Prefabs/Star", () =>
        {
            GameObject go = Node("Star", null);
            go.AddComponent<Image>().sprite = Art("star");
            go.AddComponent<Star>();
            return go;
        });
        Engine.RegisterPrefab("Prefabs/TransitionPanel", () =>
        {
            GameObject go = Node("TransitionPanel", null);
            ((RectTransform)go.transform).sizeDelta = new Vector2(640, 1136);
            go.AddComponent<Image>().color = Color.black;
            go.AddComponent<TransitionPanel>();
            return go;
        });
        string[] yesNo = { "はい", "いいえ" }, ok = { "OK" };
        Dialog("DialogContinue", yesNo);
        Dialog("DialogGiveup", yesNo);
        Dialog("DialogReview", yesNo);
        Dialog("DialogShare", yesNo);
        Dialog("DialogTwoButtonVertical", yesNo);
        Dialog("DialogGameoverEscape", ok);
        Dialog("DialogGameoverMove", ok);
        Dialog("DialogSingleButton", ok);
    }

    private static void Title()
    {
        TitleController title = Screen<TitleController>();
        GameObject canvas = title.gameObject;
        title.mImageHeader = Animated(canvas, "Header");
        title.mImageLogo = Animated(canvas, "Logo");
        title.mImageCat = Animated(canvas, "Cat");
        title.mImageCatShadow = Animated(canvas, "CatShadow");
        title.mBtnStart = Clickable(canvas, "Start", title.OnClickStart);
        title.mBtnStart.gameObject.AddComponent<Animator>();
        Clickable(canvas, "Ranking", title.OnClickRanking);
        Clickable(canvas, "Help", title.OnClickHelp);
        title.mImageVolume = Clickable(canvas, "Volume", title.OnClickVolume).GetComponent<Image>();
        title.mSpriteVolumeOn = Art("volume_on");
        title.mSpriteVolumeOff = Art("volume_off");

        GameObject ga = Node("GAObject", null);
        ga.AddComponent<GAObject>().mGa = ga.AddComponent<GoogleAnalyticsV4>();

        title.mAdManager = HouseAd();
    }

    private static void Play()
    {
        PlayController play = Screen<PlayController>();
        GameObject canvas = play.gameObject;
        play.mTextScore = Label(canvas, "TextScore");
        play.mTextBestScore = Label(canvas, "TextBest");
        Clickable(canvas, "Retire", play.OnClickRetire);
    }

    private static void Result()
    {
        ResultController result = Screen<ResultController>();
        GameObject canvas = result.gameObject;
        result.mTextScore = Label(canvas, "TextScore");
        result.mTextBestScore = Label(canvas, "TextBest");
        result.mObjNew = Node("New", canvas);
        result.mObjNew.AddComponent<Image>().sprite = Art("new");
        result.mObjNew.AddComponent<Blinker>();
        Clickable(canvas, "Title", result.OnClickTitle);
        Clickable(canvas, "Retry", result.OnClickRetry);
        Clickable(canvas, "Ranking", result.OnClickRanking);
        Clickable(canvas, "Share", result.OnClickShare);
    }

    private static void Help()
    {
        HelpController help = Screen<HelpController>();
        GameObject canvas = help.gameObject;
        Clickable(canvas, "Close", help.OnClickClose);
    }

    private static AdManager HouseAd()
    {
        GameObject root = Node("AdManager", null);
        AdManager ad = root.AddComponent<AdManager>();
        ad.baseUrl = sAdUrl;
        GameObject canvas = Node("AdCanvas", root);
        canvas.AddComponent<CanvasGroup>();
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(640, 1136);
        Clickable(canvas, "AdBG", ad.CloseAd).GetComponent<Image>().color = new Color(0, 0, 0, 0.5f);
        Clickable(canvas, "AdImage", ad.OpenAdUrl);
        return ad;
    }

    // A dialog: DialogBase on the root, a base, and contents whose "Hide" clip ends by sending DidHide.
    private static void Dialog(string name, string[] buttons)
    {
        Engine.RegisterPrefab("Prefabs/Dialog/" + name, () =>
        {
            GameObject root = Node(name, null);
            DialogBase dialog = root.AddComponent<DialogBase>();
            dialog.mObjBase = Node("Base", root);
            dialog.mObjBase.AddComponent<Image>().color = new Color(0, 0, 0, 0.5f);
            dialog.mObjContents = Node("Contents", root);
            dialog.mObjContents.AddComponent<Image>();
            dialog.mAnimator = dialog.mObjContents.AddComponent<Animator>();
            dialog.mObjContents.AddComponent<DialogContentsBase>();
            Engine.AddAnimationEvent(dialog.mAnimator, "Hide", "DidHide", 0.25f);
            dialog.mText = Label(dialog.mObjContents, "Text");
            dialog.mArrButtons = buttons.Select((text, i) =>
            {
                Button button = Clickable(dialog.mObjContents, "Button" + i, () => dialog.OnClick(i));
                Label(button.gameObject, "Text").text = text;
                return button;
            }).ToArray();
            return root;
        });
    }

    // The scene's "Canvas", holding its controller.
    private static T Screen<T>() where T : MonoBehaviour
    {
        GameObject canvas = Node("Canvas", null);
        canvas.AddComponent<Canvas>();
        return canvas.AddComponent<T>();
    }

    private static GameObject Node(string name, GameObject parent)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    private static Sprite Art(string name) { return Resources.Load<Sprite>("Sprites/" + name); }

    private static Image Animated(GameObject parent, string name)
    {
        GameObject go = Node(name, parent);
        go.AddComponent<Animator>();
        Image image = go.AddComponent<Image>();
        image.sprite = Art(name.ToLower());
        return image;
    }

    private static Text Label(GameObject parent, string name)
    {
        return Node(name, parent).AddComponent<Text>();
    }

    private static Button Clickable(GameObject parent, string name, UnityAction onClick)
    {
        GameObject go = Node(name, parent);
        go.AddComponent<Image>().sprite = Art(name.ToLower());
        Button button = go.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }
}
