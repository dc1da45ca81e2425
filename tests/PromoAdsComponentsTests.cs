// Jobs 20-22: the promo banner, the interstitial ads and the small components; then the rules they
// rest on (BriveNexBanner's parsing of the promo XML, ShowCountAd's one-in-three).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test runs the host on a script of commands and checks the lines it prints; a line starting
/// with "host: " reports a command the host could not carry out.
/// </summary>
public class PromoAdsHostTests
{
    // Job 20: with the promo replacement the banner of its one entry shows and its button opens the
    // store page; cancel hides it. Without it: the no-internet alert, and the game goes on.
    [Theory]
    [InlineData("0", "open url: market://details?id=" + PromoServer.AppId, "alertText: No internet connection.")]
    [InlineData(null, "alertText: No internet connection.", "open url: market://details?id=" + PromoServer.AppId)]
    public void PromoBannerOrNoInternetAlert(string port, string expected, string absent)
    {
        // The download button is clicked again after cancel, so the host must report that no
        // BriveNexBanner is active, which proves cancel removed it. Only the first case sets
        // PROMO_SERVER_PORT; the null case leaves the environment as it is.
        var run = HostRun.Start(new[] { "show", "wait 7", "click BriveNexBanner._DownloadButton",
                "click BriveNexBanner._CancelButton", "click BriveNexBanner._DownloadButton", "show", "quit" },
            env: port == null ? null : new Dictionary<string, string> { ["PROMO_SERVER_PORT"] = port });

        // The two cases swap expected and absent, so each case also proves the other outcome did
        // not happen.
        Assert.Contains(expected, run.Lines);
        Assert.DoesNotContain(absent, run.Lines);
        Assert.Contains("host: click BriveNexBanner._DownloadButton: no active BriveNexBanner", run.Lines);
        // Two matches the two show commands in the script, so the main screen is printed both
        // before and after the banner or alert in either case.
        Assert.Equal(2, run.Lines.Count(l => l == "dinoBattle: Dino Battle"));
        Assert.Equal("", run.Stderr);
    }

    // Job 21: the first and the fourth main screen (after three surrendered battles) show an
    // interstitial; the loading animation is gone after it.
    [Fact]
    public void InterstitialOnFirstAndFourthMainScreen()
    {
        // One battle: open the stage, start, surrender through the escape key, confirm the result,
        // and wait on the main screen again.
        string[] battle = { "open DinoBattle", "click DinoBattle._StageButton 0", "click DinoBattle._BattleStart", "wait 10",
            "key escape", "click Surrender._SurrenderOkButton", "wait 5", "click GameResult._OkButton", "wait 10" };
        // The first wait plus three battles gives four main screens, counted 1 to 4. The final
        // click must then find no LoadingAnimation.
        var run = HostRun.Start(new[] { "wait 7" }.Concat(battle).Concat(battle).Concat(battle)
            .Concat(new[] { "click LoadingAnimation.Stop", "quit" }));

        // Four "GPGS Init" lines match the four main screens.
        Assert.Equal(4, run.Lines.Count(l => l == "GPGS Init"));
        // Two interstitials among four screens means the first and the fourth, one in three.
        Assert.Equal(2, run.Lines.Count(l => l == "ad: interstitial"));
        Assert.Contains("host: click LoadingAnimation.Stop: no active LoadingAnimation", run.Lines);
    }
}

// Job 22 and the rules: game components on GameObjects made for them, driven through the engine stand-in.
[Collection("InProcess")]
public class ComponentsInProcessTests
{
    /// <summary>
    /// Captures everything written to Console.Out while the action runs. The finally restores the
    /// old writer even when the action throws, so later tests in the shared collection print
    /// normally again.
    /// </summary>
    static string Printed(Action action)
    {
        var old = Console.Out;
        var sw = new StringWriter();
        Console.SetOut(sw);
        try { action(); } finally { Console.SetOut(old); }
        return sw.ToString();
    }

    [Fact]
    public void ParticleAutoRemoveDestroysAFinishedParticle()
    {
        // After 0.5 s the particle still exists; after 1.5 s in all it is destroyed. Unity's
        // overloaded == reports a destroyed object as null.
        var go = new GameObject("Hit", typeof(ParticleSystem), typeof(ParticleAutoRemove));
        Engine.Run(0.5f);
        Assert.True(go != null);
        Engine.Run(1f);
        Assert.True(go == null);
    }

    [Fact]
    public void ActivateOnEnableOpensItsTween()
    {
        var go = new GameObject("Panel");
        var target = new GameObject("Target");
        // The target starts inactive, so only the tween opening can make activeSelf true.
        target.SetActive(false);
        var tween = go.AddComponent<EasyTween>();
        tween.rectTransform = (RectTransform)target.transform;
        go.AddComponent<ActivateOnEnable>().EasyTweenStart = tween;
        // One frame lets ActivateOnEnable run its enable logic, which opens the tween and
        // activates the target.
        Engine.Frame();
        Assert.True(tween.IsObjectOpened() && target.activeSelf);
    }

    [Fact]
    public void DinoSoundPlaysTheClipASpineEventNames()
    {
        // One animation, N_run, with the SE_DINO_ROAR event at 0.1 s, well inside the 0.5 s run
        // below.
        var data = new Spine.SkeletonData(new[] { "N_run" }, 1f, new string[0]);
        data.Animations[0].AddEvent("SE_DINO_ROAR", 0.1f);
        var dino = new GameObject("dino");
        // The dino stays inactive while its child and components are set up, so their Awake and
        // OnEnable run only once everything is assigned.
        dino.SetActive(false);
        var skeleton = new GameObject("skeleton");
        skeleton.transform.SetParent(dino.transform, false);
        skeleton.AddComponent<SkeletonAnimation>().skeletonDataAsset = new SkeletonDataAsset(data);
        var spine = dino.AddComponent<SpineController>();
        spine.isSprite = true;
        // DinoSound.sound is static and shared with other tests. It is cleared here and put back
        // before the assertion, so a failing assertion does not leave it null.
        var table = DinoSound.sound;
        DinoSound.sound = null;
        dino.AddComponent<DinoSound>().SE_DINO_ROAR = new AudioClip { name = "roar" };
        dino.SetActive(true);
        Engine.Frame();
        // Playing N_run once for 0.5 s passes the event at 0.1 s, and DinoSound must print the
        // clip's name.
        spine.SetMotion(SpineController.motion.N_run, false);

        string printed = Printed(() => Engine.Run(0.5f));
        DinoSound.sound = table;
        Assert.Contains("sound: roar", printed);
    }

    [Fact]
    public void AutoRotateSpinsItsObject()
    {
        var go = new GameObject("Planet", typeof(AutoRotate));
        Engine.Run(1f);
        Assert.NotEqual(Quaternion.identity, go.transform.rotation);
    }

    [Fact]
    public void MoveControlFollowsAMovedTouch()
    {
        var go = new GameObject("Player", typeof(MoveControl));
        // One moved touch of 10 units to the right must shift the object to x = 0.5, checked to
        // three decimals. The empty SetTouches call clears the touch so later tests see none.
        Input.SetTouches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(10, 0) });
        Engine.Frame();
        Input.SetTouches();
        Assert.Equal(0.5f, go.transform.position.x, 3);
    }

    [Fact]
    public void PoolHandsOutInactiveCopiesUntilNoneIsLeft()
    {
        var pool = new GameObject("Pool").AddComponent<Pool>();
        // Two copies: the third request finds none inactive and returns null. Deactivating the
        // first makes that same instance available again.
        pool.CreatePool(new GameObject("Bullet"), 2);
        var first = pool.GetObject();
        var second = pool.GetObject();
        Assert.True(first.activeSelf && second.activeSelf && first != second);
        Assert.Null(pool.GetObject());
        first.SetActive(false);
        Assert.Same(first, pool.GetObject());
    }

    [Fact]
    public void LinkEventHandlerFiresOnPressOnPointerDown()
    {
        var link = new GameObject("Link").AddComponent<LinkEventHandler>();
        int pressed = 0;
        link.OnPress.AddListener(() => pressed++);
        ((IPointerDownHandler)link).OnPointerDown(new PointerEventData(EventSystem.current));
        Assert.Equal(1, pressed);
    }

    [Theory]
    [InlineData(0f, 0, 1)]    // the top corners red, the bottom ones blue
    [InlineData(90f, 1, 2)]   // turned a quarter: the right-hand corners red
    public void UITextGradientTintsTheTextsVerticesByItsAngle(float angle, int red1, int red2)
    {
        var go = new GameObject("Title", typeof(Text));
        var gradient = go.AddComponent<UITextGradient>();
        gradient.m_color1 = Color.red;
        gradient.m_color2 = Color.blue;
        gradient.m_angle = angle;
        var vh = new VertexHelper();
        // Four plain vertices stand for one glyph's quad. The colors are read back through
        // PopulateUIVertex and compared as Color32, so pure red is 255, 0, 0, 255.
        for (int i = 0; i < 4; i++) vh.AddVert(UIVertex.simpleVert);
        gradient.ModifyMesh(vh);
        var colors = Enumerable.Range(0, 4).Select(i => { var v = new UIVertex(); vh.PopulateUIVertex(ref v, i); return v.color; }).ToArray();
        Assert.Equal(new Color32(255, 0, 0, 255), colors[red1]);
        Assert.Equal(new Color32(255, 0, 0, 255), colors[red2]);
    }

    // Rule: each entry is read from its own item, so over many draws both entries are picked, each
    // with its own image.
    [Fact]
    public void BannerXmlReadsEachEntryFromItsOwnItem()
    {
        // The two items differ in type, appID and img. Any cross-pairing of an appID with the
        // other item's image would show up as a third string.
        const string xml = "<data><item><info type=\"1\" appID=\"com.example.first\" img=\"first.png\" /></item>" +
                           "<item><info type=\"0\" appID=\"com.example.other\" img=\"other.png\" /></item></data>";
        // Port 0 lets the system pick a free port, which is then read back from LocalEndpoint.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var serve = System.Threading.Tasks.Task.Run(() =>
        {
            using var client = listener.AcceptTcpClient();
            var stream = client.GetStream();
            var reader = new StreamReader(stream);
            // Reads the request headers up to the blank line, then sends one response with a
            // Content-Length. This is the character count, which equals the byte count here
            // because the XML is ASCII.
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            stream.Write(Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + xml.Length + "\r\nConnection: close\r\n\r\n" + xml));
        });
        var go = new GameObject("banner");
        // Inactive, so the banner's own Awake or Start does not run before the private field is
        // set.
        go.SetActive(false);
        var banner = go.AddComponent<BriveNexBanner>();
        var flags = BindingFlags.Instance | BindingFlags.NonPublic;
        // Reflection puts a WWW aimed at the local server into the private wwwXML field that
        // XmlParsing reads.
        typeof(BriveNexBanner).GetField("wwwXML", flags).SetValue(banner, new WWW("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/x.xml"));
        listener.Stop();
        var picked = new HashSet<string>();
        // XmlParsing is called sixty times on the same response. Each result is recorded as appID
        // and image together.
        for (int i = 0; i < 60; i++)
        {
            typeof(BriveNexBanner).GetMethod("XmlParsing", flags).Invoke(banner, null);
            picked.Add(typeof(BriveNexBanner).GetField("appIDString", flags).GetValue(banner) + " " +
                       typeof(BriveNexBanner).GetField("imageString", flags).GetValue(banner));
        }

        // The set must equal exactly these two pairs: both entries were picked and each kept its
        // own image.
        Assert.Equal(new HashSet<string> { "com.example.first first.png", "com.example.other other.png" }, picked);
        UnityEngine.Object.Destroy(go);
    }

    // Rule: of consecutive main screens one in three waits for an interstitial behind the loading
    // animation, which is hidden again once the ad has closed.
    [Fact]
    public void ShowCountAdShowsOneInThree()
    {
        // Creates a Canvas only if none exists, so repeated runs do not add a second one.
        if (GameObject.Find("Canvas") == null) new GameObject("Canvas");
        // Registers what Resources returns for "Loading/Loading": an object whose LoadingAnimation
        // rotates its own transform.
        Resources.Register("Loading/Loading", Engine.Asset(() =>
        {
            var loading = new GameObject("Loading");
            loading.AddComponent<LoadingAnimation>().loadingImage = loading.transform;
            return loading;
        }));
        Engine.Run(0.1f);

        var shown = new List<int>();
        for (int i = 0; i < 6; i++)
        {
            bool waits = false;
            // A non-null return from ShowCountInterstitial means this screen waits for an ad. The
            // 2 s run gives it time to print and close.
            if (Printed(() => { waits = ShowCountAd.ShowCountInterstitial() != null; Engine.Run(2f); }).Contains("ad: interstitial")) shown.Add(i);
            // The return value and the printed ad must agree on every screen.
            Assert.Equal(waits, shown.Contains(i));
            // After each screen the loading animation must be hidden, whether an ad was shown or
            // not.
            Assert.False(LoadingAnimation.instance.gameObject.activeSelf);
        }
        Assert.Equal(2, shown.Count);
        // Exactly two of six screens, three apart, for example 0 and 3, or 2 and 5.
        Assert.Equal(3, shown[1] - shown[0]);
    }
}
