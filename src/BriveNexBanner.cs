/*
 * Shows a promotional banner at most once per process. Flow asks networkLoading whether the
 * network is reachable and waits for its callback. If it is, Flow pauses game time and runs
 * IEBanner, which downloads an XML list, has XmlParsing choose one entry by weighted random,
 * downloads that entry's image and then activates bannerContainer. With no network it shows an
 * alert instead. The banner buttons open the chosen app's store page or restore time and hide the
 * object, and a failed pick calls stop(). The flow ends with ShowCountAd.ShowCountInterstitial.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using System.Collections.Generic;

public class BriveNexBanner : MonoBehaviour
{
    public NetworkLoadingManager networkLoading;
    public GameObject bannerContainer = null;
    /// <summary>
    /// Both iterators are created once in Awake, so each can drive only one download per component;
    /// a finished iterator does nothing if started again.
    /// </summary>
    private IEnumerator wwwXmlCoroutine;
    private IEnumerator wwwImageCoroutine;

    public Image bannerImage;

    private const string androidXmlLink = "php/newDino/storeUrl.xml";
    private const string androidXmlLink_en = "php/newDino/storeUrl_en.xml";
    private const string androidAppStoreLink = "https://play.google.com/store/apps/details?id=";

    private const string iosXmlLink = "php/newDino/iosUrl.xml";
    private const string iosXmlLink_en = "php/newDino/iosUrl_en.xml";
    private const string iosAppStoreLink = "https://itunes.apple.com/kr/app/id";
    private const string iosAppStoreLink_en = "https://itunes.apple.com/us/app/id";

    private WWW wwwXML;
    private WWW wwwImage;

    /// <summary>
    /// Base address put in front of both the XML path and the image path.
    /// </summary>
    private string brivenexURL = "http://promo-banner.example/";
    private string imgURL = "php/newDino/img/";

    /// <summary>
    /// Filled by XmlParsing and read by IEGetwwwImage. That works only because an iterator body
    /// does not run until it is started, which happens after parsing.
    /// </summary>
    private string imageString = string.Empty;
    private string appIDString = string.Empty;

    /// <summary>
    /// Static, so it is shared by every instance and survives scene loads; only the first Flow to
    /// run in the process takes the banner branch.
    /// </summary>
    static bool once = false;

    void Awake()
    {
        wwwXmlCoroutine = IEGetwwwXML();
        wwwImageCoroutine = IEGetwwwImage();
    }

    void Start()
    {
        StartCoroutine(Flow());
    }

    IEnumerator Flow()
    {
        if (ShowCountAd.GetIsView())
        {
            LoadingAnimation.instance.Play();
        }

        if (once == false)
        {
            LoadingAnimation.instance.Play();

            once = true;

            // Set from inside the callback; WaitUntil polls check every frame until the callback
            // has fired.
            bool internet = false;
            bool check = false;

            networkLoading.NetworkLoading(internetCheck =>
            {
                internet = internetCheck;
                check = true;
            });

            yield return new WaitUntil(() => check);

            if(internet == true)
            {
                // Pauses the game while the banner is up; _CancelButton and stop() set it back to
                // 1.
                Time.timeScale = 0;
    
                yield return StartCoroutine(IEBanner());
            }
            else
            {
                Alert.instance.Execute(Xml.GetXmlString<Xml.SystemElement>(Xml.SystemElement.NoInternet), 32);
            }


            LoadingAnimation.instance.Stop();
        }

        ShowCountAd.ShowCountInterstitial();
    }

    IEnumerator IEBanner()
    {
        // The order is required: the XML must arrive before parsing, and parsing must set
        // imageString before the image request is built.
        yield return StartCoroutine(wwwXmlCoroutine);
        XmlParsing();
        yield return StartCoroutine(wwwImageCoroutine);
        SetTexture();

        bannerContainer.SetActive(true);
    }
    
    /// <summary>
    /// Resets the time scale, halts every coroutine on this component and then shows the
    /// interstitial.
    /// </summary>
    void stop()
    {
        Time.timeScale = 1;

        StopAllCoroutines();

        ShowCountAd.ShowCountInterstitial();
    }

    // ---------------------------------------------------------------------------

    public void _DownloadButton()
    {
            // appIDString stays empty when no entry was picked.
            Application.OpenURL(SystemConst.PLAY_STORE_M + appIDString);
    }

    public void _CancelButton()
    {
        Time.timeScale = 1;

        // Hides the whole GameObject, not just bannerContainer.
        gameObject.SetActive(false);
    }

    // ---------------------------------------------------------------------------

    void SetTexture()
    {
        // Creates a DXT1 texture sized like the downloaded image; LoadImageIntoTexture then writes
        // the image data into it.
        Texture2D texture = new Texture2D(wwwImage.texture.width, wwwImage.texture.height, TextureFormat.DXT1, false);
        texture.filterMode = FilterMode.Bilinear;
        texture.wrapMode = TextureWrapMode.Clamp;
        wwwImage.LoadImageIntoTexture(texture);

        bannerImage.sprite = TextureToSprite(texture);
    }
    
    Sprite TextureToSprite(Texture2D _texture)
    {
        // A (0,0) pivot puts the sprite's origin at its bottom-left corner.
        return Sprite.Create(_texture, new Rect(0, 0, _texture.width, _texture.height), new Vector2(0, 0));
    }

    IEnumerator IEGetwwwXML()
    {

        string xmlAdress;

        // Korean uses the plain XML file, and every other language uses the _en file.
        if (LanguageUtil.Language == SystemLanguage.Korean)
        {
            xmlAdress = androidXmlLink;
        }
        else
        {
            xmlAdress = androidXmlLink_en;
        }
        
        wwwXML = new WWW(brivenexURL + xmlAdress);
        yield return wwwXML;
    }

    IEnumerator IEGetwwwImage()
    {
        wwwImage = new WWW(brivenexURL + imgURL + imageString);
        yield return wwwImage;
    }

    /// <summary>
    /// Expects a data root whose children each hold an info element with type, appID and img
    /// attributes. A missing element or attribute, malformed XML or a non-numeric type throws, and
    /// the catch sends that to stop().
    /// </summary>
    void XmlParsing()
    {
        try
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(wwwXML.text);

            XmlElement xmlData = xmlDoc["data"];
            XmlNodeList xmlNodeList = xmlData.ChildNodes;

            List<float> odds = new List<float>();
            List<XmlNode> infos = new List<XmlNode>();

            foreach (XmlNode xmlNode in xmlNodeList)
            {
                XmlNode node = xmlNode.SelectSingleNode("info");

                int type = Convert.ToInt32(node.Attributes.GetNamedItem("type").Value);
                // Convert.ToBoolean(int) is true for any nonzero value, so every type other than 0
                // takes the larger weight.
                bool boolType = Convert.ToBoolean(type);
                string appID = node.Attributes.GetNamedItem("appID").Value;

                // Matching entries are skipped before they are added to either list, so infos[i]
                // always lines up with odds[i].
                if (appID == "welvano.brivenex.dinobattlearena")
                {
                    continue;
                }
                infos.Add(node);

                if (boolType)
                {
                    // Example: entries with types 1, 0 and 0 give the weights [66.6, 16.65,
                    // 16.65], which are passed to GameMath.GetRandomInt as an array.
                    odds.Add(66.6f);
                    continue;
                }
                else
                {
                    odds.Add(16.65f);
                    continue;
                }
            }

            int index = GameMath.GetRandomInt(odds.ToArray());

            // A result of -1 is treated as no pick, and the banner is abandoned through stop().
            if (index != -1)
            {
                imageString = infos[index].Attributes.GetNamedItem("img").Value;
                appIDString = infos[index].Attributes.GetNamedItem("appID").Value;
            }
            else
            {
                stop();
            }
        }
        catch
        {
            stop();
        }
    }
}
