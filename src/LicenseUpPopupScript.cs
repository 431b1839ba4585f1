/*
 * Fills a license-up popup that compares the previous rank with the new one: the license and car
 * sprites for type - 1 and type, then total power and torque figures. The "old" texts take the
 * totals read after SetTotalPowerTorque(false), and the "new" texts take the totals read after
 * SetTotalPowerTorque(true). Each figure is passed through KetaView and ToCharsNonAllocDouble into
 * the shared StatusChar buffer. Finally both car images are moved to the same offset, which
 * depends on the rank band.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LicenseUpPopupScript : PopupScript
{
    [SerializeField] Image OldLicenseImage;
    [SerializeField] Image NewLicenseImage;
    [SerializeField] Image OldCarImage;
    [SerializeField] Image NewCarImage;
    [SerializeField] TextMeshProUGUI OldPowerText;
    [SerializeField] TextMeshProUGUI NewPowerText;
    [SerializeField] TextMeshProUGUI OldTorqueText;
    [SerializeField] TextMeshProUGUI NewTorqueText;
    [SerializeField] TextMeshProUGUI DealerOpenText;
    [SerializeField] Sprite[] LicenseSpritePre;
    [SerializeField] Sprite[] CarSpritePre;
    [HideInInspector] public MainManagerScript MainMSc;
    [HideInInspector] public PlayerDataManagerScript PDataMSc;

    char[] StatusChar = new char[10];
    int Length;
    double Para1;
    int Para1Keta, Para2Keta;
    double Para2;

    public void LicenseUpPopupDraw(EN_LICENSE_TYPE type)
    {

        // type must be at least 1, and both sprite arrays need an entry at type; type 0 would
        // index -1.
        OldLicenseImage.sprite = LicenseSpritePre[(int)type - 1];
        NewLicenseImage.sprite = LicenseSpritePre[(int)type];
        OldCarImage.sprite = CarSpritePre[(int)type - 1];
        NewCarImage.sprite = CarSpritePre[(int)type];

        //合計パワートルク
        MainMSc.SetTotalPowerTorque(false);
        // These reads must stay between the two SetTotalPowerTorque calls, because the old texts
        // show whatever the totals hold after the false call.
        Para1 = PDataMSc.TotalPower;
        Para1Keta = PDataMSc.TotalPowerKeta;
        // KetaView takes both the value and its digit count by ref, so each figure is reloaded
        // from PDataMSc before it is adjusted.
        MainMSc.KetaView(ref Para1, ref Para1Keta, false);
        // StatusChar is a fixed 10-char buffer reused for every figure, so only its first Length
        // chars are taken.
        MainMSc.ToCharsNonAllocDouble(Para1, Para1Keta, ref StatusChar, ref Length);
        OldPowerText.SetText(new string(StatusChar, 0, Length));

        Para1 = PDataMSc.TotalTorque;
        Para1Keta = PDataMSc.TotalTorqueKeta;
        MainMSc.KetaView(ref Para1, ref Para1Keta, false);
        MainMSc.ToCharsNonAllocDouble(Para1, Para1Keta, ref StatusChar, ref Length);
        OldTorqueText.SetText(new string(StatusChar, 0, Length));

        //合計パワートルク
        MainMSc.SetTotalPowerTorque(true);
        Para1 = PDataMSc.TotalPower;
        Para1Keta = PDataMSc.TotalPowerKeta;
        MainMSc.KetaView(ref Para1, ref Para1Keta, false);
        MainMSc.ToCharsNonAllocDouble(Para1, Para1Keta, ref StatusChar, ref Length);
        NewPowerText.SetText(new string(StatusChar, 0, Length));

        Para1 = PDataMSc.TotalTorque;
        Para1Keta = PDataMSc.TotalTorqueKeta;
        MainMSc.KetaView(ref Para1, ref Para1Keta, false);
        MainMSc.ToCharsNonAllocDouble(Para1, Para1Keta, ref StatusChar, ref Length);
        NewTorqueText.SetText(new string(StatusChar, 0, Length));

        Vector3 LocalPos= Vector3.zero;
        float PosX=0;
        // The comparisons rely on the enum's declaration order: a type above G1 but at or below S1
        // gets x = -20, and anything above SS1 keeps x = 0.
        if ( type <= EN_LICENSE_TYPE.LICENCE_G1)
        {
            PosX = -30;
        }
        else if (type <= EN_LICENSE_TYPE.LICENCE_S1)
        {
            PosX = -20;
        }
        else if (type <= EN_LICENSE_TYPE.LICENCE_SS1)
        {
            PosX = -10;
        }
        LocalPos.x = PosX;
        LocalPos.y = 90;
        // Both car images share one position so the old and new cars line up.
        OldCarImage.gameObject.transform.localPosition = LocalPos;
        NewCarImage.gameObject.transform.localPosition = LocalPos;
    }

}
