/*
 * Settings popup: SettingDraw shows the mute state. The handlers either toggle mute or set
 * WebViewDrawFlg and open an external page.
 */
using UnityEngine;
using TMPro;

public class SettingPopupScript : PopupScript {

    /// <summary>
    /// Hidden from the Inspector, so code must assign it before any handler runs.
    /// </summary>
    [HideInInspector]
    public MainManagerScript MainMSc;

    [SerializeField]
    private TextMeshProUGUI SoundText;

    public void SettingDraw() {

        if(PlayerDataManagerScript.Instance.GameData.SoundMute) {

            SoundText.SetText("SOUND : OFF");

        } else {

            SoundText.SetText("SOUND : ON");

        }

    }

    public void SoundButtonOn() {

        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);

        // Flips the stored flag and the sound manager together, then redraws the label and sets
        // the manager's SaveFlg.
        if(PlayerDataManagerScript.Instance.GameData.SoundMute) {

            PlayerDataManagerScript.Instance.GameData.SoundMute = false;

            SoundManager.Instance.SoundMute(false);

        } else {

            PlayerDataManagerScript.Instance.GameData.SoundMute = true;
            SoundManager.Instance.SoundMute(true);

        }

        SettingDraw();

        MainMSc.SaveFlg = true;

    }

    public void TwitterButtonOn() {

        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);

        MainMSc.WebViewDrawFlg = true;

        Application.OpenURL("https://twitter.com/example_studio");

    }

    public void PrivacyButtonOn() {

        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);

        MainMSc.WebViewDrawFlg = true;

        Application.OpenURL("http://game.example/privacy_policy.html");

    }

}
