/*
 * Shows the player's pet collection, lets them pick a pet and spend gold to feed it toward its
 * next level. Feeding changes Global.PlayerInfo locally first, records each change in an
 * UpPetGameDataRollBACK, and sends that record to WebServers. The callback undoes the recorded
 * changes if the server code is not the success code, then redraws the selected pet. Show fills
 * the slots, opens the panel and selects slot 0. OnClickPet keeps currentPetID up to date, and
 * both the feed and the callback depend on it.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using static global;



/// <summary>
/// 宠物画廊页面
/// </summary>
public class PetRoomPanel : PanelBase
{
    /// <summary>
    /// 宠物等级
    /// </summary>
    public GameObject obj_CurrentPetLevel;
    /// <summary>
    /// 宠物耐心度
    /// </summary>
    public Image img_CurrentPetHp;
    /// <summary>
    /// 当前宠物
    /// </summary>
    public Image img_CurrentPet;
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public Button btn_Close;
    /// <summary>
    /// 喂食按钮
    /// </summary>
    public Button btn_Feed;
    /// <summary>
    /// 宠物展示
    /// </summary>
    public GameObject[] obj_Pets;
    /// <summary>
    /// 宠物昵称
    /// </summary>
    public Image img_PetName;

    /// <summary>
    /// Position in Global.PlayerInfo.pet of the pet on display; it is set only by OnClickPet and is
    /// used as the feed target.
    /// </summary>
    private int currentPetID;

    private void Start()
    {
        btn_Close.onClick.AddListener(OnClose);
        btn_Feed.onClick.AddListener(OnFeed);
    }

    /// <summary>
    /// 喂食
    /// </summary>
    private void OnFeed()
    {
        if (Global.PlayerInfo.gold.Num >= 100)
        {
            if (Global.PlayerInfo.pet[currentPetID].lvl<3)
            {
                // This message is only a notice; the feed goes on either way.
                if (Global.PlayerInfo.pet[currentPetID].hp >= 6000)
                {
                    Global.GlobalSC.ShowMessage("正在上传数据请稍等...");

                }

                // Each field of the record holds the signed change applied to player data, so the
                // callback can undo it by subtraction.
                UpPetGameDataRollBACK _UpPetGameDataRollBACK = new UpPetGameDataRollBACK();
                _UpPetGameDataRollBACK.currentPetID = currentPetID;

                Global.PlayerInfo.pet[currentPetID].hp += 100;
                _UpPetGameDataRollBACK.addHp += 100;

                GameObject obj_Upgrade = Instantiate(Resources.Load("Prefabs/AddBlood"), img_CurrentPet.transform.position, Quaternion.identity) as GameObject;
                obj_Upgrade.transform.localScale = new Vector3(10, 10, 10);
                obj_Upgrade.transform.parent = gameObject.transform;


                // At level 1 the pet levels up at 3000 hp and keeps any hp above 3000. For
                // example, 2900 plus 100 gives 3000, which becomes hp 0 and level 2, so addHp ends
                // at -2900.
                if (Global.PlayerInfo.pet[currentPetID].hp >= 3000 && Global.PlayerInfo.pet[currentPetID].lvl == 1)
                {
                    Global.PlayerInfo.pet[currentPetID].hp -= 3000;
                    _UpPetGameDataRollBACK.addHp -= 3000;
                    Global.PlayerInfo.pet[currentPetID].lvl += 1;
                    _UpPetGameDataRollBACK.addLvl += 1;


                }
                // This check needs exact equality and does not test the level. At level 2, 5900
                // plus 100 gives 6000, which becomes hp 0 and level 3, with addHp -5900 and addLvl
                // 1.
                if (Global.PlayerInfo.pet[currentPetID].hp == 6000)
                {
                    Global.PlayerInfo.pet[currentPetID].hp -= 6000;
                    _UpPetGameDataRollBACK.addHp -= 6000;
                    Global.PlayerInfo.pet[currentPetID].lvl += 1;
                    _UpPetGameDataRollBACK.addLvl += 1;

                }
                // addGlod is negative, so subtracting it in the callback gives the 100 gold back.
                _UpPetGameDataRollBACK.addGlod -= 100;
                Global.PlayerInfo.gold.Num -= 100;
                // Player data has already changed before the request is sent; the record travels
                // along as the callback's obj.
                StartCoroutine(WebServers.Instance().UpGameInfo("POST", LoadGameDateBack, _UpPetGameDataRollBACK, 0));
               
            }
            else
            {
                Global.GlobalSC.ShowMessage("等级已满");
            }
        }
        else
        {
            Global.GlobalSC.ShowMessage("金币不足，请完成关卡任务获取");
        }
    }


    /// <summary>
    /// 网络数据回调
    /// </summary>
    /// <param name="back"></param>
    /// <param name="obj"></param>
    private void LoadGameDateBack(uvUpGameInfoBack back, object obj)
    {
        // On any code other than the success code, the recorded changes are subtracted. For
        // example, hp 0 minus -5900 restores 5900, and level 3 minus 1 restores level 2.
        if (!back.code.Equals(General.InstanceGeneralClasss.rightCode))
        {
            if (obj != null)
            {
                // Rollback uses the pet id stored in the record, not currentPetID, so a new
                // selection made while waiting does not change which pet is restored.
                UpPetGameDataRollBACK _UpPetGameDataRollBACK = obj as UpPetGameDataRollBACK;
                Global.PlayerInfo.pet[_UpPetGameDataRollBACK.currentPetID].hp -=  _UpPetGameDataRollBACK.addHp;
                Global.PlayerInfo.pet[_UpPetGameDataRollBACK.currentPetID].lvl -= _UpPetGameDataRollBACK.addLvl;
                Global.PlayerInfo.gold.Num -= _UpPetGameDataRollBACK.addGlod;

            }
            
            Global.GlobalSC.ShowMessage("宠物升级失败！请重新登录之后尝试");
        }

        // This runs on both success and failure, so the display matches what the data holds now.
        OnClickPet(currentPetID);
    }

    /// <summary>
    /// 关闭
    /// </summary>
    private void OnClose()
    {
        Global.GlobalSC.PlayBackGroundSound("Plaza");
        HidePanel();
    }

    /// <summary>
    /// 选择宠物
    /// </summary>
    /// <param name="index"></param>
    public void OnClickPet(int index)
    {
        // Indexes past the owned pets are empty egg slots; they show a hint and leave the
        // selection unchanged.
        if (index >= Global.PlayerInfo.pet.Count)
        {
            Global.GlobalSC.ShowMessage("前往魔宠平原完成任务\n有概率获得宠物蛋哦！");
            return;
        }
        currentPetID = index;
        img_PetName.sprite = ResourcesManage.Instance().sp_AllPetName[Global.PlayerInfo.pet[index].index];
        // The choice is saved per account, under the account name followed by ChoosePet.
        PlayerPrefs.SetInt(Global.PlayerInfo.account+"ChoosePet", index);
        img_CurrentPet.GetComponent<Animator>().Stop();
        // Each pet kind has three sprites, one per level. Kind 2 at level 3 uses sprite 2*3+3-1 =
        // 8, while the animation name below uses the one-based number 9.
        img_CurrentPet.sprite = ResourcesManage.Instance().sp_AllPetsSprite[Global.PlayerInfo.pet[index].index * 3 + Global.PlayerInfo.pet[index].lvl - 1];
        img_CurrentPet.SetNativeSize();
        img_CurrentPet.gameObject.SetActive(false);
        img_CurrentPet.gameObject.SetActive(true);
        img_CurrentPet.GetComponent<Animator>().Play(string.Format("Pet{0}Animation", Global.PlayerInfo.pet[index].index * 3 + Global.PlayerInfo.pet[index].lvl));
        switch (Global.PlayerInfo.pet[index].lvl)
        {
            case 1:
                // The bar fills against the threshold for the next level: 1500 hp at level 1 gives
                // 0.5. Level 3 and above show a full bar.
                img_CurrentPetHp.fillAmount = Global.PlayerInfo.pet[index].hp / 3000f;
                break;
            case 2:
                img_CurrentPetHp.fillAmount = Global.PlayerInfo.pet[index].hp / 6000f;
                break;
            default:
                img_CurrentPetHp.fillAmount = 1;
                break;
        }

        // All level marks are hidden first, then the first lvl marks are shown, so
        // obj_CurrentPetLevel needs at least as many children as the highest level.
        for (int i = 0; i < obj_CurrentPetLevel.transform.childCount; i++)
        {
            obj_CurrentPetLevel.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
        }
        for (int i = 0; i < Global.PlayerInfo.pet[index].lvl; i++)
        {
            obj_CurrentPetLevel.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);

        }

        // The collection slot is refreshed too, so a level-up from feeding shows there at once.
        obj_Pets[index].GetComponent<Image>().sprite = ResourcesManage.Instance().sp_AllPetsSprite[Global.PlayerInfo.pet[index].index * 3 + Global.PlayerInfo.pet[index].lvl - 1];
        obj_Pets[index].GetComponent<Image>().SetNativeSize();
    }

    /// <summary>
    /// 显示
    /// </summary>
    public void Show()
    {

        Global.GlobalSC.PlayBackGroundSound("Pet");
        SetShowPet();
        ShowPanel();
        // Slot 0 is selected each time the panel opens; if the player has no pets, this shows the
        // hint instead.
        OnClickPet(0);
    }

    /// <summary>
    /// 设置魔宠人物位置
    /// </summary>
    private void SetShowPet()
    {
        // Every slot first gets its egg sprite at scale 1, then the owned slots are overwritten,
        // so obj_Pets must have at least as many entries as the player has pets.
        for (int i = 0; i < obj_Pets.Length; i++)
        {

            obj_Pets[i].GetComponent<RectTransform>().localScale = Vector3.one;
            obj_Pets[i].transform.GetChild(0).GetComponent<RectTransform>().localScale = Vector3.one;
            obj_Pets[i].GetComponent<Image>().sprite = ResourcesManage.Instance().sp_AllEgg[i];
            obj_Pets[i].GetComponent<Image>().SetNativeSize();
        }
        for(int i=0;i< Global.PlayerInfo.pet.Count;i++)
        {
            obj_Pets[i].GetComponent<Image>().sprite = ResourcesManage.Instance().sp_AllPetsSprite[Global.PlayerInfo.pet[i].index * 3 + Global.PlayerInfo.pet[i].lvl - 1];
            obj_Pets[i].GetComponent<Image>().SetNativeSize();
            // Owned pets are drawn at half scale while their first child is doubled, which keeps
            // the child at its original overall size.
            obj_Pets[i].GetComponent<RectTransform>().localScale = new Vector3(0.5f, 0.5f, 1);
            obj_Pets[i].transform.GetChild(0).GetComponent<RectTransform>().localScale = new Vector3(2, 2, 1);
            obj_Pets[i].GetComponent<Image>().sprite = ResourcesManage.Instance().sp_AllPetsSprite[Global.PlayerInfo.pet[i].index * 3 + Global.PlayerInfo.pet[i].lvl - 1];

        }
    }
}

/// <summary>
/// 宠物升级数据回滚
/// </summary>
public class UpPetGameDataRollBACK
{
    /// <summary>
    /// 血量
    /// </summary>
    public int addHp;

    /// <summary>
    /// 等级
    /// </summary>
    public int addLvl;

    /// <summary>
    /// 金币
    /// </summary>
    public int addGlod;

    /// <summary>
    /// 当前宠物
    /// </summary>
    public int currentPetID;
}
