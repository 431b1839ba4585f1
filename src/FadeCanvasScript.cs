/*
 * Fades this object's CanvasGroup with DOTween over 0.5 seconds, either to transparent or from
 * transparent to opaque. When the fade finishes it calls an optional callback with 0 for a
 * fade-out or 1 for a fade to black. Both methods store their callback in one shared field, so a
 * later call replaces the callback that an earlier, unfinished fade will call.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.SceneManagement;

public class FadeCanvasScript : MonoBehaviour {

    // コールバック
    Action<int> ParentCallBack;
    // コンポーネント
    private CanvasGroup CanvasGp;

    void Awake()
    {
        // Set in Awake so the component is ready before any fade is requested.
        CanvasGp = GetComponent<CanvasGroup>();
    }

    // フェードアウト
    public void FadeOut(Action<int> callBack = null)
    {
        // 親へのコールバックを登録
        ParentCallBack = callBack;
        // フェードアウト実行
        CanvasGp.DOFade(0.0f, 0.5f).OnComplete(() =>
        {
            if (ParentCallBack != null)
            {
                ParentCallBack(0);
            }
        });

    }

    // ブラックアウト
    public void FadeBlack(Action<int> callBack = null)
    {
        // Fading to black always starts from fully transparent, while FadeOut starts from the
        // current alpha.
        CanvasGp.alpha = 0;
        // 親へのコールバックを登録
        ParentCallBack = callBack;
        // フェードアウト実行
        CanvasGp.DOFade(1.0f, 0.5f).OnComplete(() =>
        {
            if (ParentCallBack != null)
            {
                ParentCallBack(1);
            }
        });
    }
}
