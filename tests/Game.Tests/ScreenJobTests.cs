/*
 * Screen-level tests for the settings popups, LineDialog, the banner and custom banner, the web
 * view, the sound manager, the general dialog, layout helpers, the special button and the MsgPack
 * field map. SceneKit.Get, imported statically, reads members by name, such as the AdManager's
 * banner and interstitial. Application.LastOpenedURL shows which link a button opened. Several
 * tests start the host again to show that a choice saved in GameData, such as mute or ad removal,
 * takes effect on the next start.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;
using static SceneKit;

/// <summary>
/// 設定・LINE・広告・ウェブビュー・サウンド・ダイアログ・レイアウト・特別ボタン・フィールド表を確かめる。
/// </summary>
public class ScreenJobTests : GameTest
{
    static AdManager Ad => AdManager.Instance;
    /// <summary>
    /// The banner is read again on every access, so a test sees the current object after the host
    /// restarts.
    /// </summary>
    static BannerView Banner => (BannerView)Get(Ad, "bannerView");

    [Fact] // 13
    public void SettingsPopupTogglesSavedSoundAndOpensLinks()
    {
        ToMain();
        // Opening settings blocks taps while the popup is up.
        Run("StatusView SettingBtnOn");
        Assert.True(Main.TapNGFlg);
        Assert.Equal("SOUND : ON", Text("SoundText"));
        Run("SettingPopup SoundButtonOn", "wait 0.1");
        Assert.Equal("SOUND : OFF", Text("SoundText"));
        Assert.True(SoundManager.Instance.volume.Mute);
        Run("SettingPopup TwitterButtonOn");
        Assert.Equal("https://twitter.com/example_studio", Application.LastOpenedURL);
        Run("SettingPopup PrivacyButtonOn");
        Assert.Equal("http://game.example/privacy_policy.html", Application.LastOpenedURL);
        // Host.Start brings up a new game on the same save folder, and the wait lets the title
        // settle before the sources are checked.
        Host.Start(); // 保存されたミュートが次の起動で効く
        Run("wait 1");
        Assert.True(Data.SoundMute);
        // After the restart, every audio source itself must be muted, not just the stored flag.
        Assert.True(SoundManager.Instance.GetComponents<AudioSource>().All(s => s.mute));
    }

    [Fact] // 14
    public void LinePopupOpensLinkAndCloseFreesTheGame()
    {
        ToMain();
        // TuikaButtonOn opens the link while the dialog stays up, so both flags stay set until
        // CloseButtonOn.
        Run("StatusView LineBtnOn", "LineDialog TuikaButtonOn");
        Assert.Equal("https://line.me/R/ti/p/%40example_studio", Application.LastOpenedURL);
        Assert.True(Main.TapNGFlg && Main.PopUpFlg);
        Run("LineDialog CloseButtonOn");
        Assert.False(Shown("LineDialog"));
        Assert.False(Main.TapNGFlg || Main.PopUpFlg);
    }

    [Fact] // 17
    public void BannerAtStartAndCustomBannerPausesUntilClosed()
    {
        // This is checked before ToMain: the banner already shows on the title.
        Assert.True(Banner.IsVisible);
        ToMain();
        Run("Opener Open CustomBanner", "wait 0.1");
        // The custom banner stops game time by setting timeScale to 0 and hides the normal banner.
        // Closing it restores both.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Banner.IsVisible);
        Assert.True(((BannerView)Get(Ad, "custom_bannerView")).IsVisible);
        Run("CustomBanner CloseButtonOn");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Banner.IsVisible);
        Assert.False(((BannerView)Get(Ad, "custom_bannerView")).IsVisible);

        Data.KoukokuSakujyoFlg = true; // 広告削除済みなら次の起動でバナーは出ない
        // The flag is saved explicitly so it is in the file the next start reads.
        PData.SaveData();
        Host.Start();
        Assert.False(Ad.CheckBanner());
    }

    /// <summary>
    /// Both ways of closing, the close button and an app resume, must leave the same state.
    /// </summary>
    [Theory] // 18
    [InlineData("WebView CloseButtonOn")]
    [InlineData("resume")]
    public void WebViewOpensThePageAndPausesUntilClosed(string close)
    {
        ToMain();
        Run("Opener Open WebView", "wait 0.1");
        WebViewObject web = Find<WebViewObject>("WebViewObject");
        Assert.Equal("http://games.example/game/GW_main.html?S_TapRGT", web.Url);
        Assert.True(web.GetVisibility() && PData.MyWebDialogFlg);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Banner.IsVisible);
        Run(close);
        Assert.False(web.GetVisibility() || PData.MyWebDialogFlg || Shown("WebView"));
        // Unity's == operator treats a destroyed object as null, so this checks destruction while
        // the reference is still held.
        Assert.True(web == null); // 閉じたページは破棄
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Banner.IsVisible);
    }

    [Fact] // 19
    public void SoundPlaysLoopsSixSesMutesAndFades()
    {
        AudioSource[] s = SoundManager.Instance.GetComponents<AudioSource>(); // BGM ループ, イントロ, SE ループ, SE x6
        AudioSource[] se = s.Skip(3).ToArray();
        Run("wait 3");
        Assert.True(s[0].isPlaying && s[0].loop);
        Assert.Same(SoundManager.Instance.BGM[(int)EN_BGM_KIND.BGM_NORMAL], s[0].clip);
        Run("SoundManager PlaySE 0");
        Assert.Equal(1, se.Count(a => a.isPlaying));
        for (int i = 0; i < 6; i++) Run("SoundManager PlaySE 0");
        Assert.Equal(6, se.Count(a => a.isPlaying)); // 7 つ目は鳴らない
        Run("SoundManager SoundMute true", "SoundManager BGMVolumeChange 0.2", "SoundManager SEVolumeChange 0.3");
        Assert.True(s.All(a => a.mute));
        Assert.Equal(0.2f, s[0].volume);
        Assert.True(se.All(a => a.volume == 0.3f));
        // Fading out over 1 s takes the BGM to 0. Fading in returns it to 0.5, not to the 0.2 set
        // just before.
        Run("SoundManager BGMFadeOut 1", "wait 1.1");
        Assert.Equal(0f, s[0].volume, 3);
        Run("SoundManager BGMFadeIn 1", "wait 1.1");
        Assert.Equal(0.5f, s[0].volume, 3);
    }

    [Fact] // 20
    public void DialogCountsDownPausesAndShowsResults()
    {
        ToMain();
        // DialogView 0 shows a countdown. After 2.6 s its Count3Flg and Count1Flg are set and the
        // backdrop is gone, and one more second removes the dialog.
        Run("Opener Open Dialog", "Dialog DialogView 0", "wait 0.1");
        Assert.True(Shown("DialogBack") && Shown("Count0") && Shown("Count1"));
        Run("wait 2.6");
        DialogScript dialog = Find<DialogScript>("Dialog");
        Assert.True((bool)Get(dialog, "Count3Flg") && (bool)Get(dialog, "Count1Flg"));
        Assert.False(Shown("DialogBack"));
        Run("wait 1");
        Assert.False(Shown("Dialog"));

        Run("Opener Open Dialog", "Dialog DialogView 1");
        Assert.True(Shown("HomeBtnObj") && Shown("RestartBtnObj") && Shown("StartBtnObj"));
        // timeScale is set to 0 so the test can see StartBtnOn set it back to 1.
        Time.timeScale = 0; // 一時停止中
        Run("Dialog StartBtnOn");
        Assert.False(Shown("Dialog"));
        Assert.Equal(1f, Time.timeScale);

        // The current interstitial is kept so the later NotSame check shows that it was replaced.
        object interstitial = Get(Ad, "interstitial");
        Run("Opener Open Dialog", "Dialog DialogView 2", "wait 1");
        Assert.True(Shown("ResultObj") && !Shown("HomeBtnObj"));
        Run("wait 1.1");
        Assert.True(Shown("HomeBtnObj") && Shown("ScoreObj"));
        Assert.Equal(160f, GameObject.Find("RestartBtnObj").transform.localPosition.x);
        Assert.Equal(19, Data.ReviewCt);
        Assert.NotSame(interstitial, Get(Ad, "interstitial")); // インタースティシャルを見せて次を読んだ

        MainManagerScript old = Main;
        // Restart builds a new MainManagerScript and runs it to TAPSTATUS_OK within a second.
        Run("Dialog RestartBtnOn", "wait 1");
        Assert.NotSame(old, Main);
        Assert.Equal(EN_GAME_STATE.TAPSTATUS_OK, Main.GameStatus);
    }

    [Fact] // 21
    public void TitleSettingsDialogTogglesSoundOpensLinksAndOffersAdRemoval()
    {
        // This dialog is opened from the title screen, before ToMain.
        Run("wait 1", "Opener Open SettingDialog", "wait 0.1");
        Assert.Equal("SOUND   ON", Text("SoundLabel"));
        Assert.True(Shown("KounyuBtnObj"));
        Run("SettingDialog SoundButtonOn");
        Assert.Equal("SOUND   OFF", Text("SoundLabel"));
        Assert.True(SoundManager.Instance.volume.Mute && Data.SoundMute);
        Run("SettingDialog SoundButtonOn");
        Assert.False(SoundManager.Instance.volume.Mute || Data.SoundMute);
        Run("SettingDialog TwitterButtonOn");
        Assert.Equal("https://twitter.com/example_studio", Application.LastOpenedURL);
        Run("SettingDialog HttpJumpButtonOn");
        Assert.Equal("http://studio.example/privacy_policy.html", Application.LastOpenedURL);
        Data.KoukokuSakujyoFlg = true;
        // ReDraw makes the dialog read KoukokuSakujyoFlg again, which hides the purchase button.
        Run("SettingDialog ReDraw");
        Assert.False(Shown("KounyuBtnObj"));
        // This third toggle mutes again, and the next start must read that back.
        Run("SettingDialog SoundButtonOn");
        Host.Start(); // 次の起動は選んだミュートを読み戻す
        Assert.True(Data.SoundMute && SoundManager.Instance.volume.Mute);
    }

    [Fact] // 22
    public void LayoutHelpersKeepSafeAreaScaleLanguageDialsAndRows()
    {
        Assert.Equal(0.56338f / 0.5625f + 0.01f, GameObject.Find("TitleBack").transform.localScale.x, 4);
        RectTransform wide = (RectTransform)GameObject.Find("SafeArea").transform;
        wide.anchorMin = new Vector2(-0.2f, -0.1f);
        wide.anchorMax = new Vector2(1.3f, 1.2f);
        // The copy is made after the anchors were stretched beyond 0..1. One frame later its
        // anchors come back clamped to (0,0) and (1,1).
        RectTransform copy = (RectTransform)Object.Instantiate(wide.gameObject, wide.parent).transform;
        Run("wait 0.1");
        Assert.Equal((new Vector2(0, 0), new Vector2(1, 1)), (copy.anchorMin, copy.anchorMax));

        SystemLanguage lang = Application.systemLanguage;
        Application.systemLanguage = SystemLanguage.Japanese;
        // The language is changed only while the scene loads. The finally block restores it even
        // if ToMain fails, so other tests do not see Japanese.
        try { ToMain(); } finally { Application.systemLanguage = lang; }
        Assert.Equal("タップ！", Text("TapHint"));
        // The dial angles are read before tapping, and twenty taps must turn both meters.
        float speed = GameObject.Find("SpeedMetor").transform.eulerAngles.z, power = GameObject.Find("PowerMetor").transform.eulerAngles.z;
        Tap(20);
        Assert.NotEqual(speed, GameObject.Find("SpeedMetor").transform.eulerAngles.z);
        Assert.NotEqual(power, GameObject.Find("PowerMetor").transform.eulerAngles.z);

        Run("PowerUpMenu PurchaseBtnOn", "PurchaseRow_PURCHASE_BUY1 SetPosition 3");
        Assert.Equal(new Vector3(0, -20, 0), GameObject.Find("PurchaseRow_PURCHASE_BUY1").transform.localPosition);
    }

    [Fact] // 23
    public void SpecialButtonOpensTheStorePage()
    {
        ToMain();
        Run("StatusView SpecialBtnOn");
        Assert.Equal("https://play.google.com/store/apps/developer?id=Sample Studio&hl=ja", Application.LastOpenedURL);
    }

    /// <summary>
    /// A public field, a private field and an auto-property cover the three kinds of member the map
    /// must hold.
    /// </summary>
    class Fields { public int A; string b; public string P { get; set; } }

    [Fact] // 24
    public void FieldMapByNameAndBackingFieldsByPropertyName()
    {
        var map = MsgPack.ReflectionCache.Lookup(typeof(Fields)).FieldMap;
        // The keys are sorted ordinally, so the upper-case names come before "b".
        Assert.Equal(new[] { "A", "P", "b" }, map.Keys.OrderBy(k => k, System.StringComparer.Ordinal));
        // The auto-property is keyed by its own name, while the member stored behind it is its
        // backing field.
        Assert.Equal("<P>k__BackingField", map["P"].Name);
        Assert.Contains("SoundMute", MsgPack.ReflectionCache.Lookup(typeof(GameDataClass)).FieldMap.Keys);
    }
}
