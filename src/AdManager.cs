/*
 * Keeps one persistent AdManager that asks a server for an interstitial ad and shows it over its
 * own canvas. SendAdRequest sends a NetworkManager request, and the callback parses the JSON reply
 * for "app_url" and "image_url" and stores both in fields. ShowAd then downloads the image into a
 * sprite and fades the canvas group in. OpenAdUrl opens the stored app URL and hides the ad at
 * once, while CloseAd fades it out. The display steps only run when Awake found an "AdCanvas"
 * child, and adClicked makes any running fade stop.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using MiniJSON;

public class AdManager : MonoBehaviour
{
    /// <summary>
    /// The single kept instance, set either by the Instance getter or by the first Awake.
    /// </summary>
    private static AdManager _instance;

    private NetworkManager netManagerInstance;

    /// <summary>
    /// baseUrl, funcId and regId are copied into every request; regId stays null until
    /// AdRegistrationId is set.
    /// </summary>
    public string baseUrl = "http://www.adsdk.example/api/index";
    public int funcId = 1;
    private string regId = null;

    /// <summary>
    /// A fade step is deltaTime / (1 - speed), so at 0.5 alpha moves 2 per second and a full fade
    /// takes 0.5 s; at 1 the divisor is zero, the step is infinite and the fade ends in its first
    /// frame.
    /// </summary>
    [Range(0f, 1f)]
    public float fadeInSpeed = 1f;
    [Range(0f, 1f)]
    public float fadeOutSpeed = 1f;

    private GameObject adImageGO;
    private GameObject adBGGO;

    private Image adImage;
    private Image adBG;

    /// <summary>
    /// Set by OpenAdUrl and reset by ShowAd; both fade loops run only while it is false.
    /// </summary>
    private bool adClicked = false;

    private string interstitialAdImageUrl;
    private string interstitialAdAppUrl;

    public static AdManager Instance
    {
        get
        {
            // An instance created here has no AdCanvas child, so it can send requests but never
            // shows an ad.
            if (_instance == null)
            {
                _instance =
                  FindObjectOfType(typeof(AdManager)) as AdManager;

                if (_instance == null)
                {
                    _instance = new GameObject("AdManager").AddComponent<AdManager>();
                }
            }

            return _instance;
        }
    }

    public string AdRegistrationId
    {
        get { return regId; }
        set { regId = value; }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // This runs before the duplicate check, so a copy about to be destroyed also fetches the
        // NetworkManager.
        netManagerInstance = NetworkManager.getInstance();

        // シーンを読み直して増えたものは捨て、最初のものを残す
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            _instance = this;
        }

        // Instanceで作ったものには広告を表示するキャンバスがない
        if (transform.Find("AdCanvas") == null)
        {
            // Leaving adImageGO null is what makes Start, the callback and ShowAd skip all display
            // work.
            return;
        }

        // Transform.Find returns null for a missing child, so both AdImage and AdBG must exist
        // under AdCanvas or .gameObject throws.
        adImageGO = transform.Find("AdCanvas/AdImage").gameObject;
        adImage = adImageGO.GetComponent<Image>();

        adBGGO = transform.Find("AdCanvas/AdBG").gameObject;
        adBG = adBGGO.GetComponent<Image>();

    }

    // Use this for initialization
    void Start()
    {
        if (adImageGO != null)
        {
            adImageGO.SetActive(false);
            adBGGO.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        netManagerInstance.update();
    }

    public void SendAdRequest()
    {
        NetworkManager.WWWParam param = new NetworkManager.WWWParam();
        param.baseUrl = this.baseUrl;
        param.funcId = this.funcId;
        param.regId = this.regId;
        param.pList.Add(new NetworkManager.KeyValue("none", "none", NetworkManager.KeyValue.VALUE_TYPE_STRING));
        param.callback = AdRequestCompletedCallback;

        netManagerInstance.connect(param);
    }

    /// <summary>
    /// result becomes true only for SUCCESS with a non-empty body that decodes; CONNECT with empty
    /// text only logs, and any other status leaves result false.
    /// </summary>
    private void AdRequestCompletedCallback(int errorID, string responseText)
    {
        bool result = false;
        IDictionary data = null;

        if (errorID == NetStatusID.CONNECT)
        {
            if (!string.IsNullOrEmpty(responseText))
            {
                Debug.LogWarning("AdRequestCompletedCallback: Server error code =[" + responseText + "]");
                result = false;
            }
            else
            {
                Debug.Log("connecting.....");
            }
        }
        else if (errorID == NetStatusID.SUCCESS)
        {
            if (string.IsNullOrEmpty(responseText))
            {
                Debug.LogWarning("AdRequestCompletedCallback: Empty response from server");
                result = false;
            }
            else
            {
                // 結果のパース
                data = (IDictionary)Json.Deserialize(responseText);
                if (!Json.LastDecodeSuccessful())
                {
                    Debug.LogWarning("AdRequestCompletedCallback: JSON Decode Failed text =[" + responseText + "]");
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
        }
        else if (errorID == NetStatusID.TIME_OUT)
        {
            Debug.LogWarning("AdRequestCompletedCallback: Connection time out!");
            result = false;
        }

        if (result)
        {
            // URL
            string appUrl;
            // A key that is present with a null value counts as found and stores null.
            if (!GetData(data, "app_url", out appUrl))
            {
                Debug.LogWarning("AdRequestCompletedCallback app url not found");
                DumpLog(data);
                result = false;
            }
            else
            {
                // For {"app_url":"a","image_url":"b"} both fields are set and the ad is shown; if
                // image_url is missing, app_url is still kept.
                interstitialAdAppUrl = appUrl;
            }
        }

        if (result)
        {
            string imageUrl;
            if (!GetData(data, "image_url", out imageUrl))
            {
                Debug.LogWarning("AdRequestCompletedCallback image url not found");
                DumpLog(data);
                result = false;
            }
            else
            {
                interstitialAdImageUrl = imageUrl;
            }
        }

        if (result && adImageGO != null)
        {
            // Both objects are activated before the download, and ShowAd deactivates them again if
            // it fails.
            adImageGO.SetActive(true);
            adBGGO.SetActive(true);

            StartCoroutine(ShowAd());
        }
    }

    IEnumerator ShowAd()
    {
        adClicked = false;
        WWW www = new WWW(interstitialAdImageUrl);
        yield return www;

        // 画像が取れなかったときは表示しない
        if (!string.IsNullOrEmpty(www.error))
        {
            adImageGO.SetActive(false);
            adBGGO.SetActive(false);
            yield break;
        }

        if (adImage != null)
        {
            // The sprite covers the whole texture, with its pivot at the bottom-left corner.
            adImage.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height),
              new Vector2(0, 0));
            adImage.SetNativeSize();

            RectTransform canvasRT = this.gameObject.transform.Find("AdCanvas").GetComponent<RectTransform>();
            RectTransform adBGRT = adBG.GetComponent<RectTransform>();
            // The background takes the canvas size so that it covers the whole canvas.
            adBGRT.sizeDelta = canvasRT.sizeDelta;
            // The fade starts from the group's current alpha, which OpenAdUrl leaves at 0.
            FadeIn();
        }
    }

    public void OpenAdUrl()
    {
        // This is set before hiding, so a running fade exits on its next loop check.
        adClicked = true;
        Application.OpenURL(interstitialAdAppUrl);

        // Ad非表示
        CanvasGroup canvasGroup = adImageGO.GetComponentInParent<CanvasGroup>();
        // Resetting alpha to 0 makes the next FadeIn start from transparent.
        canvasGroup.alpha = 0f;
        adImageGO.SetActive(false);
        adBGGO.SetActive(false);
    }

    public void CloseAd()
    {
        if (adImage != null)
        {
            FadeOut();
        }
    }

    public static bool GetData(IDictionary data, object key, out string ret)
    {
        return JsonUtility.GetData<string>(data, key, out ret);
    }

    public static void DumpLog(ICollection data)
    {
        JsonUtility.DumpLog(data, string.Empty);
    }

    public void FadeOut()
    {
        StartCoroutine(DoFadeOut());
    }

    IEnumerator DoFadeOut()
    {
        CanvasGroup canvasGroup = adImageGO.GetComponentInParent<CanvasGroup>();
        // After the loop both objects are deactivated, even if a click stopped it early.
        while (canvasGroup.alpha > 0 && !adClicked)
        {
            canvasGroup.alpha -= Time.deltaTime / (1f - fadeOutSpeed);
            yield return null;
        }
        adImageGO.SetActive(false);
        adBGGO.SetActive(false);

        yield return null;

    }

    public void FadeIn()
    {
        StartCoroutine(DoFadeIn());
    }

    IEnumerator DoFadeIn()
    {
        CanvasGroup canvasGroup = adImageGO.GetComponentInParent<CanvasGroup>();
        // Unlike DoFadeOut, this leaves the objects active when it finishes.
        while (canvasGroup.alpha < 1 && !adClicked)
        {
            canvasGroup.alpha += Time.deltaTime / (1f - fadeInSpeed);
            yield return null;
        }

        yield return null;
    }
}
