/*
 * Fills the Tensei popup's texts: the stage number as given, and the shop point after multiplying
 * it by the parts-skill shop point factor and passing it through MainMSc.KetaView.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class TenseiPopupScript : PopupScript
{

    [SerializeField]
    public MainManagerScript MainMSc;
    //ステージ
    [SerializeField]
    TextMeshProUGUI StageText;
    [SerializeField]
    TextMeshProUGUI ShopPointText;
    int Length;
    char[] StatusChar = new char[10];

    public void TenseiPopupDraw(int stagenum, double shoppoint)
    {
        StageText.SetText("{0}", stagenum);
        double BaseShopPoint = shoppoint * SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.PartsSkillShopPoint;
        // Keta starts at 0 because the shop point passed in has no Keta of its own.
        int Keta = 0;
        MainMSc.KetaView(ref BaseShopPoint, ref Keta);

        // Formats into a reused char buffer; the string is built from the first Length chars.
        MainMSc.ToCharsNonAllocDouble(BaseShopPoint, Keta, ref StatusChar, ref Length);
        ShopPointText.SetText(new string(StatusChar, 0, Length));
    }
}
