/*
 * Shows and edits one character of a school on a roster plate: its name, uniform number, position
 * label and equipped item. Init wires the two input fields' start, complete and cancel events to
 * this plate and stores the caller's callbacks, each of which receives the character number.
 * SetCharacterData then fills the local CharacterData and the display from SchoolData. Name and
 * number edits back up the current value when input starts; on rejected input they restore it,
 * show a dialog and reopen the keyboard. Uniform numbers are checked against, and kept in, the
 * shared Scene_SchoolEdit.tempUniformNumberList.
 */
using TMPro;
using UnityEngine;

public class CharacterDataPlate : MonoBehaviour
{
    [SerializeField]
    [Header("背番号")]
    InputFieldCustom characterUniformNumber;
    [SerializeField]
    [Header("ポジション")]
    TextMeshPro positionType;
    [SerializeField]
    [Header("ポジション下敷き")]
    tk2dSlicedController positionTypeBack;
    [SerializeField]
    [Header("キャラ名")]
    InputFieldCustom characterName;

    [SerializeField]
    [Header("編集不可フェード")]
    GameObject lockFade;

    /// <summary>
    /// Local copy that accepted edits update; GetCharacterData returns it, so callers read the
    /// edited name, number and item from here.
    /// </summary>
    SchoolData.CharacterData characterData = new SchoolData.CharacterData();

    //アイテム位置計算用
    float ITEM_SIZE_CORR = 0.27f;

    /// <summary>
    /// Index of this character in the school, passed to every callback and used for the SchoolData
    /// and formation lookups.
    /// </summary>
    int characterNo;
    ItemData itemObj;

    System.Action<int> callBackUniformNumberBtn;
    System.Action<int>  callBackPositionTypeBtn;
    System.Action<int>  callBackItemBtn;
    System.Action<int>  callBackInputStart;
    System.Action<int> callBackInputStartUniformNumber;

    [SerializeField]
    [Header("強化アイテムボタン背景")]
    Transform itemBtnUnderlay;

    //現在の名前をバックアップ
    string characterNameBackUp;
    //現在のユニフォームナンバーをバックアップ
    int characterUniformNumberBackUp;

    /// <summary>
    /// Must run before SetCharacterData or any input, because it sets characterNo and the field
    /// event handlers. The cancel handlers invoke _DontEditCharacterName and
    /// _DontEditCharacterUniformNumber directly, so those need to be supplied whenever a field's
    /// opening can be cancelled.
    /// </summary>
    public void Init(int _characterNo, System.Action<int> _callBackUniformNumberBtn = null, System.Action<int> _callBackPositionTypeBtn = null, System.Action<int> _callBackItemBtn = null, System.Action<int> _callBackInputStart = null, System.Action<int> _DontEditCharacterName = null, System.Action<int> _callBackInputStartUniformNumber = null, System.Action<int> _DontEditCharacterUniformNumber = null)
    {
        characterNo = _characterNo;
        callBackUniformNumberBtn = _callBackUniformNumberBtn;
        callBackPositionTypeBtn = _callBackPositionTypeBtn;
        callBackItemBtn = _callBackItemBtn;
        characterName.OnInputComplete = OnInputComplete;
        characterName.OnInputStart = OnInputStart;
        callBackInputStart = _callBackInputStart;
        characterName.OnInputOpenCancel = () => { _DontEditCharacterName(_characterNo); };

        characterUniformNumber.OnInputComplete = OnInputCompleteUniformNumber;
        characterUniformNumber.OnInputStart = OnInputStartUniformNumber;
        callBackInputStartUniformNumber = _callBackInputStartUniformNumber;
        characterUniformNumber.OnInputOpenCancel = () => { _DontEditCharacterUniformNumber(_characterNo); };
    }

    /// <summary>
    /// キャラデータの反映
    /// </summary>
    public void SetCharacterData(int _schoolNo, SchoolData.DataType _dataType = SchoolData.DataType.OWN)
    {
        // Name, number and item come from the requested data type (own by default), while the
        // position below is always read from the OWN formation.
        characterData.name = SchoolData.GetCharacterName(_schoolNo, characterNo ,_dataType);
        characterName.Text = characterData.name;
        
        characterData.uniformNumber = SchoolData.GetCharacterUniformNumber(_schoolNo, characterNo ,_dataType);
        characterUniformNumber.Text = characterData.uniformNumber.ToString();

        positionType.text = GameDataParams.PositionTypeName[(int)SingletonCustom<FormationListManager>.Instance.GetPosType(
            SchoolData.GetFormationNo(_schoolNo, SchoolData.DataType.OWN),
            characterNo)].ToString();

        // Outfielders get the underlay71 background; every other position type gets underlay70.
        if (SingletonCustom<FormationListManager>.Instance.GetPosType(
            SchoolData.GetFormationNo(_schoolNo, SchoolData.DataType.OWN),
            characterNo) == GameDataParams.PositionType.OUT_FIELD)
            positionTypeBack.TextureName = "underlay71";
        else
            positionTypeBack.TextureName = "underlay70";

        characterData.itemNo = SchoolData.GetCharacterItemNo(_schoolNo, characterNo, _dataType);

        // CreateItem replaces any item object already under the underlay, so calling this again
        // does not stack items.
        CreateItem();

        //現在使われているナンバーのリストを作る
        Scene_SchoolEdit.tempUniformNumberList.Add(characterData.uniformNumber);
    }

    /// <summary>
    /// Destroys the previous item object, then spawns the item for characterData.itemNo one unit
    /// along negative z from the underlay, parents it there and scales it by ITEM_SIZE_CORR, so
    /// this plate keeps at most one item on the button.
    /// </summary>
    void CreateItem()
    {
        if (itemObj != null)
        {
            Destroy(itemObj.gameObject);
        }


        itemObj = SingletonCustom<ItemListManager>.Instance.InstantiateObj(characterData.itemNo,
            itemBtnUnderlay.position - Vector3.forward, Quaternion.identity);

        itemObj.transform.parent = itemBtnUnderlay.transform;
        itemObj.transform.SetLocalScale(ITEM_SIZE_CORR, ITEM_SIZE_CORR);
    }

    /// <summary>
    /// アイテム情報の更新
    /// </summary>
    public void UpdateItemData(int _itemNo)
    {
        // The new number is stored first because CreateItem reads it to spawn the replacement.
        characterData.itemNo = _itemNo;

        CreateItem();
    }

    /// <summary>
    /// キャラのデータを更新
    /// </summary>
    public void UpdateCharacterData(string _name, int _uniformNumber, int _itemNo)
    {
        // Sets name, number and item directly, without the checks of the input path and without
        // touching tempUniformNumberList.
        characterData.name = _name;
        characterName.Text = characterData.name;
        characterData.uniformNumber = _uniformNumber;
        characterUniformNumber.Text = characterData.uniformNumber.ToString();

        UpdateItemData(_itemNo);
    }

    #region イベントメソッド
    /// <summary>
    /// プレイヤー名を入力したときの処理
    /// </summary>
    public void OnInputStart()
    {
        // Notifies the owner first, then backs up the name so a rejected entry can be restored in
        // OnInputComplete.
        if (null != callBackInputStart)
        {
            callBackInputStart(characterNo);
        }

        characterNameBackUp = characterData.name;
    }

    /// <summary>
    /// プレイヤー名を入力したときの処理
    /// </summary>
    public void OnInputComplete(string _text )
    {
        // Rejected input (unusable characters, or blanks only) leaves characterData.name
        // unchanged, puts the backup back into the field and shows a dialog whose callback reopens
        // the keyboard; only accepted text is stored.
        if(characterName.IsCanNotUseCharcterIncude)
        {
            SingletonCustom<DM>.Instance.OpenDialog(
                DM.PARAM_LIST.DIALOG_TEXT, "使用できない文字が" + System.Environment.NewLine + "入力されています" + System.Environment.NewLine + "(例:絵文字、特殊な記号等)",
                DM.PARAM_LIST.CALL_BACK, new System.Action(ReopenNameInput));

            characterName.Text = characterNameBackUp;
        }
        else if(characterName.CheckBlankOnly(_text))
        {
            SingletonCustom<DM>.Instance.OpenDialog(
                DM.PARAM_LIST.DIALOG_TEXT, "空白文字以外の文字を" + System.Environment.NewLine + "入力してください",
                DM.PARAM_LIST.CALL_BACK, new System.Action(ReopenNameInput));

            characterName.Text = characterNameBackUp;
        }
        else
            characterData.name = _text;
    }

    public void ReopenNameInput()
    {
        // Clears the static flag shared by all InputFieldCustom instances, then reopens the name
        // keyboard.
        InputFieldCustom.AllDisableFlg = false;
        characterName.OpenKeyboard();
    }

    /// <summary>
    /// ユニフォームナンバーを入力したときの処理
    /// </summary>
    public void OnInputStartUniformNumber()
    {
        if (null != callBackInputStartUniformNumber)
        {
            callBackInputStartUniformNumber(characterNo);
        }

        // Backup that OnInputCompleteUniformNumber writes back into the field when it rejects an
        // entry.
        characterUniformNumberBackUp = characterData.uniformNumber;
    }

    /// <summary>
    /// ユニフォームナンバーを入力したときの処理
    /// </summary>
    public void OnInputCompleteUniformNumber(string _text)
    {
        if (characterUniformNumber.IsCanNotUseCharcterIncude)
        {
            SingletonCustom<DM>.Instance.OpenDialog(
                DM.PARAM_LIST.DIALOG_TEXT, "使用できない文字が" + System.Environment.NewLine + "入力されています" + System.Environment.NewLine + "(例:絵文字、特殊な記号等)",
                DM.PARAM_LIST.CALL_BACK, new System.Action(ReopenUniformNumberInput));

            characterUniformNumber.Text = characterUniformNumberBackUp.ToString();
        }
        else if (characterUniformNumber.CheckBlankOnly(_text))
        {
            SingletonCustom<DM>.Instance.OpenDialog(
                DM.PARAM_LIST.DIALOG_TEXT, "空白文字以外の数字を" + System.Environment.NewLine + "入力してください",
                DM.PARAM_LIST.CALL_BACK, new System.Action(ReopenUniformNumberInput));

            characterUniformNumber.Text = characterUniformNumberBackUp.ToString();
        }
        else if (Scene_SchoolEdit.tempUniformNumberList.Contains(int.Parse(_text)) && characterData.uniformNumber != int.Parse(_text))
        {
            SingletonCustom<DM>.Instance.OpenDialog(
                DM.PARAM_LIST.DIALOG_TEXT, "すでに使用している背番号です" + System.Environment.NewLine + "他の数字を入力してください",
                DM.PARAM_LIST.CALL_BACK, new System.Action(ReopenUniformNumberInput));

            characterUniformNumber.Text = characterUniformNumberBackUp.ToString();
        }
        else
        {
            // Every entry equal to the old number is replaced so later checks see the new one.
            // Example: list [1, 2, 3], this character moves from 2 to 7, the list becomes [1, 7,
            // 3].
            for (int i = 0; i < Scene_SchoolEdit.tempUniformNumberList.Count; i ++)
            {
                if (Scene_SchoolEdit.tempUniformNumberList[i] == characterData.uniformNumber)
                    Scene_SchoolEdit.tempUniformNumberList[i] = int.Parse(_text);
            }
            characterData.uniformNumber = int.Parse(_text);
        }
    }

    public void ReopenUniformNumberInput()
    {
        // Same reopen step as ReopenNameInput, for the uniform number field.
        InputFieldCustom.AllDisableFlg = false;
        characterUniformNumber.OpenKeyboard();
    }
    #endregion

    private void LateUpdate()
    {
    }

    #region ボタンメソッド
    public void ClickPositionTypeBtn()
    {
        Debug.Log("守備ボタンを押したとき");
        // Only reports the click with the character number; the owner handles the position change.
        if (null != callBackPositionTypeBtn)
        {
            callBackPositionTypeBtn(characterNo);
        }
    }

    public void ClickItemBtn()
    {
        Debug.Log("強化アイテムボタン");

        if (null != callBackItemBtn)
        {
            callBackItemBtn(characterNo);
        }
    }
    #endregion

    public SchoolData.CharacterData GetCharacterData()
    {
        return characterData;
    }

    /// <summary>
    /// Returns the position label's transform for callers to anchor to.
    /// </summary>
    public Transform GetPositionTypeAnchor()
    {
        return positionType.transform;
    }

    /// <summary>
    /// プレイヤー名の編集を許可するかの設定
    /// </summary>
    public void LockEditCharacterName(bool _flg)
    {
        // True blocks editing of the name field and shows the fade overlay; false unblocks it and
        // hides the overlay. The uniform number field is not affected.
        characterName.DisableFlg = _flg;
        lockFade.SetActive(_flg);
    }

    /// <summary>
    /// プレイヤーのポジションを置き換える
    /// </summary>
    public void SetPositionType(int _formationNo, int _charaNo)
    {
        // Updates only the label text, unlike SetCharacterData, which also switches the underlay
        // background.
        positionType.text = GameDataParams.PositionTypeName[(int)SingletonCustom<FormationListManager>.Instance.GetPosType(_formationNo, _charaNo)].ToString();
    }
}
