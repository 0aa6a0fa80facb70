/*
 * Places name-and-number labels and stamina gauges over two characters each frame. Each
 * character's world position is projected through the field's 3D camera to the screen, then back
 * through the main camera into label space. Init sets the vertical offset for each slot, depending
 * on whether MULTI mode is selected, so it must run before UpdateNameObj. Slot 0 always follows
 * control character 0. Slot 1 shows control character 1 when index 1 is a player, otherwise the
 * ball holder when team 1 has the ball, and hides otherwise.
 */
using UnityEngine;

public class CharacterNameManager : SingletonCustom<CharacterNameManager>
{
    /// <summary>
    /// Only element 0 of this array is ever written.
    /// </summary>
    [SerializeField]
    [Header("チーム０用キャラ名リスト")]
    private TMPro.TextMeshPro[] charaNameList0 = default;
    [SerializeField]
    [Header("チーム０用キャラ名背景")]
    private tk2dSlicedSprite charaNameBack0 = default;
    /// <summary>
    /// Element 1 is used in MULTI, element 0 otherwise. staminaGauge1 uses the same index.
    /// </summary>
    [SerializeField]
    [Header("チーム１用キャラ名リスト")]
    private TMPro.TextMeshPro[] charaNameList1 = default;

    [SerializeField]
    [Header("チーム０用スタミナゲージ")]
    private tk2dSlicedController staminaGauge0 = default;
    [SerializeField]
    [Header("チーム１用スタミナゲージ")]
    private tk2dSlicedController[] staminaGauge1 = default;

    /// <summary>
    /// Vertical label offset for each slot, in main-camera world units. Slot 0 subtracts it and
    /// slot 1 adds it.
    /// </summary>
    private float[] showPosOffset = new float[2];

    public void Init()
    {
        if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) == true)
        {
            // Only the RGB is replaced. The background keeps its current alpha.
            charaNameBack0.color = new Color(0.8901961f, 0.99215686f, 0.9098039f, charaNameBack0.color.a);
            for (int i = 0; i < showPosOffset.Length; ++i)
            {
                showPosOffset[i] = 85;
            }
        }
        else
        {
            // Outside MULTI the two slots use different offsets: 60 for slot 0 and 90 for slot 1.
            showPosOffset[0] = 60;
            showPosOffset[1] = 90;
        }
    }

    public void UpdateNameObj()
    {
        CharacterScript _chara;
        int _charaIndex = 0;
        // i is both the label slot and the index passed to IsPlayer and CheckHaveBallTeam.
        for (int i = 0; i < 2; ++i)
        {
            _charaIndex = 0;
            if (i == 0)
            {
                _chara = SingletonCustom<MainCharacterManager>.Instance.GetControlChara(0);

                //==============================================
                // ターゲットキャラが隠れていない かつ セット間でない場合は表示
                //==============================================
                charaNameList0[_charaIndex].gameObject.SetActive(!_chara.CheckCharaHide() &&
                    !SingletonCustom<MainGameManager>.Instance.CheckGameState(MainGameManager.GameState.SET_INTERVAL));

                // Text, gauge and position are refreshed only while the label is shown.
                if (charaNameList0[_charaIndex].gameObject.activeSelf)
                {
                    charaNameList0[_charaIndex].text = _chara.GetUniformNumber() + ". " + _chara.GetName();

                    staminaGauge0.ScaleX = _chara.GetStaminaPer();

                    // mCalcVector3 is a shared static scratch vector. The screen point keeps its
                    // depth as z, which ScreenToWorldPoint then uses to bring the point back into
                    // the main camera's space.
                    CalcManager.mCalcVector3 = SingletonCustom<FieldManager>.Instance.Get3dCamera()
                        .WorldToScreenPoint(_chara.GetPos(false));
                    CalcManager.mCalcVector3 = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera<Camera>()
                        .ScreenToWorldPoint(CalcManager.mCalcVector3);
                    CalcManager.mCalcVector3.y -= showPosOffset[i];
                    charaNameList0[_charaIndex].transform.SetPosition(
                        CalcManager.mCalcVector3.x,
                        CalcManager.mCalcVector3.y,
                        charaNameList0[_charaIndex].transform.position.z);
                }
            }
            else
            {
                //==============================================
                // 操作キャラ、またはボールを持っているキャラの名前を表示
                //==============================================
                int _charaListIndex = GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) ? 1 : 0;
                _chara = null;

                // A player at index 1 takes priority over the ball holder. With neither, _chara
                // stays null and the label hides.
                if (SingletonCustom<MainCharacterManager>.Instance.IsPlayer(i))
                    _chara = SingletonCustom<MainCharacterManager>.Instance.GetControlChara(1);

                else if (SingletonCustom<MainCharacterManager>.Instance.CheckHaveBallTeam(i))
                    _chara = SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara();

                charaNameList1[_charaListIndex].gameObject.SetActive(_chara != null && !_chara.CheckCharaHide() && !SingletonCustom<MainGameManager>.Instance.CheckGameState(MainGameManager.GameState.SET_INTERVAL));
                if (charaNameList1[_charaListIndex].gameObject.activeSelf)
                {
                    charaNameList1[_charaListIndex].gameObject.SetActive(_chara != null);
                    if (_chara != null)
                    {
                        charaNameList1[_charaListIndex].text = _chara.GetUniformNumber() + ". " + _chara.GetName();

                        // The gauge width is set from the character's stamina fraction.
                        staminaGauge1[_charaListIndex].ScaleX = _chara.GetStaminaPer();

                        CalcManager.mCalcVector3 = SingletonCustom<FieldManager>.Instance.Get3dCamera()
                            .WorldToScreenPoint(_chara.GetPos(false));
                        CalcManager.mCalcVector3 = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera<Camera>()
                            .ScreenToWorldPoint(CalcManager.mCalcVector3);
                        CalcManager.mCalcVector3.y += showPosOffset[i];

                        charaNameList1[_charaListIndex].transform.SetPosition(
                            CalcManager.mCalcVector3.x,
                            CalcManager.mCalcVector3.y,
                            charaNameList1[_charaListIndex].transform.position.z);
                    }
                }
            }
        }
    }
}
