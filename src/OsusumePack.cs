/*
 * Shows a recommendation web page over a framed sprite area. Awake hides the frame and adds the
 * install-check and WebViewObject components. EnableDisplay decides whether to show the page from
 * the ad flag, whether the package named in installed is present, and a random roll against rate.
 * When the page is shown, it fits the web view margins to the sprite's collider and loads the
 * page. Display and Close change visibility through ViewStat, which drives both the frame and the
 * web view, and do nothing until that load has succeeded.
 */
using UnityEngine;

/// <summary>
/// おすすめパッケージ 
/// </summary>
public class OsusumePack : MonoBehaviour
{
    public bool ViewStat{
        set
        {
            frame.SetActive (value);
            if (webviewobj != null) {
                webviewobj.SetVisibility (value);
            }
        }
        get{
            return frame.activeSelf;
        }
    }
    [SerializeField]
    private GameObject frame;
    [SerializeField]
    private UIBasicSprite sprite;
    private bool view_stat;
    private bool autoshow;
    [SerializeField]
    private int rate;
    [SerializeField]
    private string installed;

	private InstallCheckPlugin ic;
	private WebViewObject webviewobj;
 	private UniWebView uniwebview;
	private string errmessage;

	private Collider2D spritecoll2d;

	private bool isinit;
	private UniWebViewEdgeInsets  insets;
	public delegate void UniWebComplete(bool success);
	public UniWebComplete OnUniWebComplete;
    private void Awake()
    {
		errmessage = string.Empty;
        if (frame.activeSelf)
        {
            frame.SetActive(false);
        }
        ic=gameObject.AddComponent<InstallCheckPlugin>();
		spritecoll2d = sprite.GetComponent<Collider2D>();

		if (webviewobj == null)
		{
			webviewobj = gameObject.AddComponent<WebViewObject>();
			webviewobj.Init((msg) => {
				Debug.Log(string.Format("CallFromJS[{0}]", msg));
			},false);
		}
    }

    // Use this for initialization
    void Start()
    {

    }

    public bool EnableDisplay()
    {
        // The integer Random.Range gives 1 to 9. With rate 5 the roll passes on 1 to 4, which is
        // four chances in nine. A rate of 10 or more always passes, and a rate of 1 or less never
        // does.
        if(AdUtility.IsAd && !ic.isInstalled(installed) && UnityEngine.Random.Range(1, 10) < rate)
        {
			SetUniWebViewMargin ();
			Debug.Log("ActAd: Display OK");
            return true;
        }
		Debug.Log("ActAd: dont Displayed");
        spritecoll2d.enabled = false;
        return false;
    }

	public void Display(){
		if (!isinit ) {
			return;
		}
		Debug.Log ("ActPackage--->Display start!!!!!!!");
		ViewStat = true;
	}

	public void Close(){
		if (!isinit ) {
			return;
		}
		Debug.Log ("ActPackage--->Close start!!!!!!!");
		ViewStat = false;
    }

	private void SetUniWebViewMargin()
	{
		Vector3 spriteMinPos = UICamera.mainCamera.WorldToScreenPoint (spritecoll2d.bounds.min);
		Vector3 spriteMaxPos = UICamera.mainCamera.WorldToScreenPoint(spritecoll2d.bounds.max);

		int left=(int)(spriteMinPos.x);
		int bottom=(int)(spriteMinPos.y);
		// Margins are distances from each screen edge, and screen y grows upward. For example,
		// with a width of 1080 and a sprite max x of 900, right is 180.
		int right=Screen.width-(int)(spriteMaxPos.x);
		int top=Screen.height-(int)(spriteMaxPos.y);

		//Displayが成立した場合、デフォルトマージンをとって
		//他のクリック領域を阻害しない。
		spritecoll2d.enabled = false;
		webviewobj.SetMargins (left, top, right, bottom);
		try
		{
			webviewobj.LoadURLWithData(GetAccessURL());
			// isinit stays false if loading throws, which keeps Display and Close as no-ops.
			isinit=true;
		}
		catch(System.Exception)
		{
			isinit = false;
		}
	}

	private string GetAccessURL()
	{
		string app_id = "10214";

		// The unique_id comes from the decrypted value stored in PlayerPrefs.
		string URL=PublicMethod.StringBuild(ServerExamination.BaseURL,"osusume/osusumepack.php","?fid=",app_id,"&os=","android","&version=","103","&unique_id=",Crypt.Decrypt(PlayerPrefs.GetString("クッキー")));
		Debug.Log("ActWebViewURL------>URL："+URL);
		return URL;
	}
    /// <summary>
    /// UniWebViewのロード
    /// </summary>
    public void LoadUniWebView()
    {
 		// Unlike Display, this skips the isinit check.
 		ViewStat = true;       
	}
	public void Reload()
    {
	}

}
