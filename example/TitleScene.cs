using UnityEngine;
using static SceneKit;

/// <summary>
/// TitleScene：シーンをまたいで残る PlayerDataManager、SoundManager、AdManager と、
/// タイトル画面（フェード付き）、設定ダイアログ（「Opener Open SettingDialog」で開く）。
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("TitleScene", BuildTitle);
        Engine.RegisterScene("MainScene", BuildMain);
    }

    static void BuildTitle()
    {
        Add<PlayerDataManagerScript>("PlayerDataManager");
        Add<SoundManager>("SoundManager");
        Add<AdManager>("AdManager");
        Add<GameManagerScript>("GameManager");

        GameObject canvas = Obj("TitleCanvas");
        canvas.AddComponent<Canvas>();
        Add<AllScalerScript>("TitleBack", canvas);
        Add<SafeAreaBounds>("SafeArea", canvas);
        TitleManagerScript title = Add<TitleManagerScript>("TitleManager", canvas);
        GameObject fade = Obj("Fade", canvas, false);
        fade.AddComponent<CanvasGroup>();
        Set(title, "FadeSc", fade.AddComponent<FadeCanvasScript>());
        SettingDialogScript setting = Add<SettingDialogScript>("SettingDialog", canvas, false);
        Set(Add<Opener>("Opener", canvas), "Targets", new[] { setting.gameObject });
    }
}
