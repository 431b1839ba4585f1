/*
 * Draws one row of the mission list and lets the player claim its reward. MissionDraw asks
 * MainMSc.MissionClearCheck for the progress fraction, a clear state and two values with digit
 * counts. A state of 2 shows the complete mark. Otherwise the row shows the reward for the current
 * mission level, and the claim button appears only when the state is nonzero. License missions
 * show rank strings, while other missions format their values through KetaView and
 * ToCharsNonAllocDouble. A claim raises the mission level, pays the cached reward and redraws the
 * whole popup, guarded by the popup's MissionLockFlg.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MissionListScript : MonoBehaviour
{
    [HideInInspector] public MainManagerScript MainMSc;
    [SerializeField] private MissionPopupScript MissionPopupSc;
    [SerializeField] private EN_MISSION_DATA_TYPE DataType;
    [SerializeField] private TextMeshProUGUI TitleText;
    [SerializeField] private TextMeshProUGUI NowScoreText;
    [SerializeField] private TextMeshProUGUI ClearScoreText;
    [SerializeField] private TextMeshProUGUI HousyuNumText;
    [SerializeField] private Image ClearBarImage;
    [SerializeField] private GameObject GetButtonObj;
    [SerializeField] private GameObject CompleteObj;
    [SerializeField] private GameObject HousyuIconObj;
    [SerializeField] private GameObject HousyuTitleObj;

    private PlayerDataManagerScript PDataMSc;
    private double ParaNum1;
    private int ParaNum1Keta;
    private double ParaNum2;
    private int ParaNum2Keta;
    private string LicenseString;
    /// <summary>
    /// Created together with PDataMSc on the first draw and reused for every formatted figure in
    /// this row.
    /// </summary>
    private char[] StatusChar;
    /// <summary>
    /// HousyuNum is cached by MissionDraw so HouSyuButonOn pays the amount that was last shown.
    /// </summary>
    private int Length, Ketakoe, HousyuNum;

    public void MissionDraw()
    {
        int ClearFlg = 0;
        float BarPersent=0;

        // The PDataMSc null check doubles as first-draw setup, so the buffer is allocated only
        // once per row.
        if (PDataMSc == null)
        {
            PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;
            StatusChar = new char[10];
        }

        //ミッションの名称、目標値、ランプリフラグ、ゲージ％を取得
        MainMSc.MissionClearCheck(DataType, ref BarPersent, ref ClearFlg,
                                  ref ParaNum1, ref ParaNum1Keta, ref ParaNum2, ref ParaNum2Keta);

        // BarPersent is used directly as the fill fraction, so MissionClearCheck is expected to
        // return it in the 0 to 1 range.
        ClearBarImage.fillAmount = BarPersent;

        //クリア以上経ってたら用
        if (ClearFlg == 2)
        {
            // State 2 hides every reward element and the button, leaving only the complete mark.
            GetButtonObj.SetActive(false);
            HousyuIconObj.SetActive(false);
            HousyuNumText.gameObject.SetActive(false);
            HousyuTitleObj.SetActive(false);
            CompleteObj.SetActive(true);
        }
        else
        {
            // The reward is the HousyuNum entry at this mission type's current MissionLv, so each
            // claim, which raises the level, moves to the next entry.
            HousyuNumText.SetText(PDataMSc.ExMissionData.param[(int)DataType].HousyuNum[PDataMSc.GameData.MissionLv[(int)DataType]].ToString());
            HousyuNum = PDataMSc.ExMissionData.param[(int)DataType].HousyuNum[PDataMSc.GameData.MissionLv[(int)DataType]];
            CompleteObj.SetActive(false);

            //クリアフラグが立ってなかったら（報酬受け取り済でない）
            if (ClearFlg == 0)
            {
                // State 0 means the goal is not met yet; any other value below 2 shows the claim
                // button.
                GetButtonObj.SetActive(false);
            }
            else
            {
                GetButtonObj.SetActive(true);
            }
        }

        //ライセンスの場合はここでセット
        if (DataType == EN_MISSION_DATA_TYPE.MISSION_LICENSE)
        {
            // For license missions ParaNum1 holds the target rank, whereas the other branch takes
            // the target from ParaNum2 and the current value from ParaNum1.
            SetLicenseNum((int)ParaNum1);
            TitleText.SetText(PDataMSc.ExMissionData.param[(int)DataType].Title + " " + LicenseString);
            ClearScoreText.SetText(LicenseString);

            // SetLicenseNum overwrites LicenseString, so the title and clear texts must be set
            // before this call.
            SetLicenseNum((int)PDataMSc.GameData.PlayerLicense);
            NowScoreText.SetText(LicenseString);
        }
        else
        {
            // The target is formatted first, and its text is copied into both labels before the
            // next ToCharsNonAllocDouble overwrites StatusChar.
            MainMSc.KetaView(ref ParaNum2, ref ParaNum2Keta, false);
            MainMSc.ToCharsNonAllocDouble(ParaNum2, ParaNum2Keta, ref StatusChar, ref Length);
            TitleText.SetText(PDataMSc.ExMissionData.param[(int)DataType].Title + " " + new string(StatusChar, 0, Length));
            ClearScoreText.SetText(new string(StatusChar, 0, Length));

            MainMSc.KetaView(ref ParaNum1, ref ParaNum1Keta, false);
            MainMSc.ToCharsNonAllocDouble(ParaNum1, ParaNum1Keta, ref StatusChar, ref Length);
            NowScoreText.SetText(new string(StatusChar, 0, Length));
        }

    }//public void MissionDraw()

    //番号から文字列用の番号に編集
    private void SetLicenseNum(int num)
    {
        //ライセンス
        if (num == 0)
        {
            // Ranks go in steps of five per letter from G up, and within a letter the digit counts
            // down from 5. For example, 17 gives 17 / 5 = 3, which is D after G, F and E, and 17 %
            // 5 = 2, which gives 5 - 2 = 3, so "D3". Values outside 0 to 49 leave LicenseString as
            // it was from the previous call.
            LicenseString = "G5";
        }
        else if (num == 1)
        {
            LicenseString = "G4";
        }
        else if (num == 2)
        {
            LicenseString = "G3";
        }
        else if (num == 3)
        {
            LicenseString = "G2";
        }
        else if (num == 4)
        {
            LicenseString = "G1";
        }
        else if (num == 5)
        {
            LicenseString = "F5";
        }
        else if (num == 6)
        {
            LicenseString = "F4";
        }
        else if (num == 7)
        {
            LicenseString = "F3";
        }
        else if (num == 8)
        {
            LicenseString = "F2";
        }
        else if (num == 9)
        {
            LicenseString = "F1";
        }
        else if (num == 10)
        {
            LicenseString = "E5";
        }
        else if (num == 11)
        {
            LicenseString = "E4";
        }
        else if (num == 12)
        {
            LicenseString = "E3";
        }
        else if (num == 13)
        {
            LicenseString = "E2";
        }
        else if (num == 14)
        {
            LicenseString = "E1";
        }
        else if (num == 15)
        {
            LicenseString = "D5";
        }
        else if (num == 16)
        {
            LicenseString = "D4";
        }
        else if (num == 17)
        {
            LicenseString = "D3";
        }
        else if (num == 18)
        {
            LicenseString = "D2";
        }
        else if (num == 19)
        {
            LicenseString = "D1";
        }
        else if (num == 20)
        {
            LicenseString = "C5";
        }
        else if (num == 21)
        {
            LicenseString = "C4";
        }
        else if (num == 22)
        {
            LicenseString = "C3";
        }
        else if (num == 23)
        {
            LicenseString = "C2";
        }
        else if (num == 24)
        {
            LicenseString = "C1";
        }
        else if (num == 25)
        {
            LicenseString = "B5";
        }
        else if (num == 26)
        {
            LicenseString = "B4";
        }
        else if (num == 27)
        {
            LicenseString = "B3";
        }
        else if (num == 28)
        {
            LicenseString = "B2";
        }
        else if (num == 29)
        {
            LicenseString = "B1";
        }
        else if (num == 30)
        {
            LicenseString = "A5";
        }
        else if (num == 31)
        {
            LicenseString = "A4";
        }
        else if (num == 32)
        {
            LicenseString = "A3";
        }
        else if (num == 33)
        {
            LicenseString = "A2";
        }
        else if (num == 34)
        {
            LicenseString = "A1";
        }
        else if (num == 35)
        {
            LicenseString = "S5";
        }
        else if (num == 36)
        {
            LicenseString = "S4";
        }
        else if (num == 37)
        {
            LicenseString = "S3";
        }
        else if (num == 38)
        {
            LicenseString = "S2";
        }
        else if (num == 39)
        {
            LicenseString = "S1";
        }
        else if (num == 40)
        {
            // From 40 the letter part becomes SS, and from 45 it becomes SSS.
            LicenseString = "SS5";
        }
        else if (num == 41)
        {
            LicenseString = "SS4";
        }
        else if (num == 42)
        {
            LicenseString = "SS3";
        }
        else if (num == 43)
        {
            LicenseString = "SS2";
        }
        else if (num == 44)
        {
            LicenseString = "SS1";
        }
        else if (num == 45)
        {
            LicenseString = "SSS5";
        }
        else if (num == 46)
        {
            LicenseString = "SSS4";
        }
        else if (num == 47)
        {
            LicenseString = "SSS3";
        }
        else if (num == 48)
        {
            LicenseString = "SSS2";
        }
        else if (num == 49)
        {
            LicenseString = "SSS1";
        }

    }

    //報酬のお金をもらう
    public void HouSyuButonOn()
    {
        // The flag is set by a previous claim or by a redraw in progress, and MissionPopupDraw
        // clears it when it finishes, so repeated taps before the redraw are ignored.
        if (MissionPopupSc.MissionLockFlg)
        {
            return;
        }
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_UPGRADE);

        // The lock is taken before the level and money change, so only one claim runs per redraw.
        MissionPopupSc.MissionLockFlg = true;
        //セーブデータを更新しておく
        PDataMSc.GameData.MissionLv[(int)DataType]++;

        //お金を取得する
        MainMSc.GetMoney(HousyuNum, 0,false,2);
        // Redrawing every row shows this row's next target and reward, and it also releases
        // MissionLockFlg.
        MissionPopupSc.MissionPopupDraw();

    }//public void HouSyuButonOn()

}
