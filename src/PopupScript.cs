/*
 * Base popup with a title, a description and up to three button labels. A parent registers an int
 * callback. Each button handler plays a confirm sound, reports its own index and destroys the
 * popup. ButtonTouchFlg, cleared in Start, lets only the first press count, because the destroy
 * only takes effect at the end of the frame.
 */
using UnityEngine;
using TMPro;

public class PopupScript : MonoBehaviour
{


    // ラベル
    public TextMeshProUGUI TitleLabel;
    public TextMeshProUGUI SetumeiLabel;
    public TextMeshProUGUI Button1Label;
    public TextMeshProUGUI Button2Label;
    public TextMeshProUGUI Button3Label;


    // アクションの登録
    private System.Action<int> ParentCallBack;

    // Use this for initialization
    void Start()
    {
        ButtonTouchFlg = false;
    }


    public void SetTitle(string title)
    {


        TitleLabel.text = title;
    }

    public void SetSetumei(string setumei, float fsize = 34.0f)
    {

        SetumeiLabel.text = setumei;
        SetumeiLabel.fontSize = fsize;
    }

    /// <summary>
    /// Button labels that are not assigned are skipped, so popups with fewer buttons can use the
    /// same call. The font size defaults to 34.
    /// </summary>
    public void SetDialog(string title, string setumei, string b1, string b2, string b3, float fsize = 34.0f)
    {
        TitleLabel.text = title;
        SetumeiLabel.text = setumei;
        if (null != Button1Label)
        {
            Button1Label.text = b1;
        }
        if (null != Button2Label)
        {
            Button2Label.text = b2;
        }
        if (null != Button3Label)
        {
            Button3Label.text = b3;
        }

        SetumeiLabel.fontSize = fsize;
    }

    /// <summary>
    /// Only one callback is held, so a later registration replaces the earlier one. With none set,
    /// every button just closes the popup.
    /// </summary>
    public void SetButtonCallBack(System.Action<int> callBack)
    {
        ParentCallBack = callBack;
    }

    [HideInInspector]
    public bool ButtonTouchFlg;

    public void Button0()
    {
        // A double tap within one frame therefore reports only once.
        if (ButtonTouchFlg) { return; }

        ButtonTouchFlg = true;
        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);
        // 親ドキュメントのメソッドを呼ぶ
        if (null != ParentCallBack)
        {
            // The callback runs before Destroy is requested, so it can still read this popup's
            // fields.
            ParentCallBack(0);
        }
        Object.Destroy(this.gameObject);
    }

    public void Button1()
    {
        if (ButtonTouchFlg) { return; }

        ButtonTouchFlg = true;
        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);
        // 親ドキュメントのメソッドを呼ぶ
        if (null != ParentCallBack)
        {
            ParentCallBack(1);
        }
        Object.Destroy(this.gameObject);
    }

    public void Button2()
    {
        if (ButtonTouchFlg) { return; }

        ButtonTouchFlg = true;
        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);
        // 親ドキュメントのメソッドを呼ぶ
        if (null != ParentCallBack)
        {
            ParentCallBack(2);
        }
        Object.Destroy(this.gameObject);
    }

    public void Button3()
    {
        if (ButtonTouchFlg) { return; }

        ButtonTouchFlg = true;

        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);
        // 親ドキュメントのメソッドを呼ぶ
        if (null != ParentCallBack)
        {
            ParentCallBack(3);
        }
        Object.Destroy(this.gameObject);
    }

}
