/*
 * Smithy panel where the player upgrades one of three weapons for 2000 gold each time, up to level
 * 3. SelectArms sets which weapon OnMake targets and moves the selection marker. OnMake raises the
 * level and takes the gold in Global.PlayerInfo at once, stores these changes in an
 * UpArmsGameDataRollBACK and posts it through WebServers. The callback subtracts those changes
 * when the server code is not the success code, then redraws the weapons from the data.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using static global;


/// <summary>
/// 兵工厂界面
/// </summary>
public class SmithyPanel : PanelBase
{

    /// <summary>
    /// 关闭按钮
    /// </summary>
    public Button btn_Close;
    /// <summary>
    /// 打造按钮
    /// </summary>
    public Button btn_Make;
    /// <summary>
    /// 金币
    /// </summary>
    public Text txt_Glod;
    /// <summary>
    /// 需要的金币
    /// </summary>
    public Text txt_NeedGlod;
    /// <summary>
    /// 选择
    /// </summary>
    public GameObject obj_Choose;
    /// <summary>
    /// 武器展示
    /// </summary>
    public GameObject[] obj_Arms;
    /// <summary>
    /// 等级标识
    /// </summary>
    public Sprite[] sp_Grade;

    /// <summary>
    /// Weapon slot chosen by SelectArms; it stays 0 until a selection is made, so OnMake upgrades
    /// the first weapon by default.
    /// </summary>
    private int index;
    private void Start()
    {
        btn_Close.onClick.AddListener(OnClose);
        btn_Make.onClick.AddListener(OnMake);
        // This label is fixed text that matches the 2000 checked in OnMake.
        txt_NeedGlod.text = "2000";
    }

    /// <summary>
    /// 刷新武器数据
    /// </summary>
    private void UpdateArmDate()
    {
        txt_Glod.text = Global.PlayerInfo.gold.ToString();
        // item_lvl entries 0, 1 and 2 hold the gun, bow and hammer levels; levels 1 to 3 map to
        // sprite entries 0 to 2.
        obj_Arms[0].transform.GetChild(0).GetComponent<Image>().sprite = ResourcesManage.Instance().sp_AllGun[Global.PlayerInfo.item_lvl[0].Num-1];
        obj_Arms[1].transform.GetChild(0).GetComponent<Image>().sprite = ResourcesManage.Instance().sp_AllBow[Global.PlayerInfo.item_lvl[1].Num-1];
        obj_Arms[2].transform.GetChild(0).GetComponent<Image>().sprite = ResourcesManage.Instance().sp_AllHammer[Global.PlayerInfo.item_lvl[2].Num-1];
        obj_Arms[0].transform.GetChild(1).GetComponent<Image>().sprite = sp_Grade[Global.PlayerInfo.item_lvl[0].Num - 1];
        obj_Arms[1].transform.GetChild(1).GetComponent<Image>().sprite = sp_Grade[Global.PlayerInfo.item_lvl[1].Num - 1];
        obj_Arms[2].transform.GetChild(1).GetComponent<Image>().sprite = sp_Grade[Global.PlayerInfo.item_lvl[2].Num - 1];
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
    /// 铸造
    /// </summary>
    private void OnMake()
    {
        if (Global.PlayerInfo.gold.Num >= 2000)
        {
            if(Global.PlayerInfo.item_lvl[index].Num<3)
            {
                
                
                UpArmsGameDataRollBACK _UpArmsGameDataRollBACK = new UpArmsGameDataRollBACK();
                _UpArmsGameDataRollBACK.currentArmID = index;

                // The level goes up before the server replies. addLvl becomes 1 and addGlod
                // becomes -2000, the values the callback subtracts on failure.
                Global.PlayerInfo.item_lvl[index].Num++;
                _UpArmsGameDataRollBACK.addLvl++;


                Global.PlayerInfo.gold.Num -= 2000;
                _UpArmsGameDataRollBACK.addGlod -=  2000;
                GameObject obj_Upgrade = Instantiate(Resources.Load("Prefabs/Upgrade"), obj_Arms[index].transform.position, Quaternion.identity) as GameObject;
                obj_Upgrade.transform.parent = gameObject.transform;
                Global.GlobalSC.PlayGameSound("打铁");

                 // The rollback record is passed along as the callback's obj.
                 StartCoroutine(WebServers.Instance().UpGameInfo("POST", LoadGameDateBack, _UpArmsGameDataRollBACK, 0));
            }
            else
            {
                Global.GlobalSC.ShowMessage("武器等级已满");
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
        // On failure the level drops by 1 and the gold rises by 2000, because subtracting -2000
        // adds it back.
        if (!back.code.Equals(General.InstanceGeneralClasss.rightCode))
        {
            if (obj != null)
            {
                // Uses the weapon id stored in the record, so a new selection made while waiting
                // does not change which weapon is restored.
                UpArmsGameDataRollBACK _UpArmsGameDataRollBACK = obj as UpArmsGameDataRollBACK;
                Global.PlayerInfo.item_lvl[_UpArmsGameDataRollBACK.currentArmID].Num -= _UpArmsGameDataRollBACK.addLvl;
                Global.PlayerInfo.gold.Num -= _UpArmsGameDataRollBACK.addGlod;

            }

            Global.GlobalSC.ShowMessage("武器升级失败！请重新登录之后尝试");
          
        }
      
        // Redraws on both success and failure, so the icons and gold reflect the data as it
        // stands.
        UpdateArmDate();
    }
    /// <summary>
    /// 武器选择
    /// </summary>
    /// <param name="idx"></param>
    public void SelectArms(int idx)
    {
        index = idx;
        // Indexes 0 to 2 move the marker to fixed positions; any other value still sets index but
        // leaves the marker where it was.
        switch (idx)
        {
            case 0:
                obj_Choose.transform.localPosition = new Vector3(-308, -114, -1);
                break;
            case 1:
                obj_Choose.transform.localPosition = new Vector3(-8, 111, -1);
                break;
            case 2:
                obj_Choose.transform.localPosition = new Vector3(308, -114, -1);
                break;
        }
    }

    /// <summary>
    /// 显示
    /// </summary>
    public void Show()
    {
        Global.GlobalSC.PlayBackGroundSound("铁匠");
        // The weapons are refreshed before the panel shows, so it opens with current levels.
        UpdateArmDate();
        ShowPanel();
    }

}

/// <summary>
/// 升级武器数据回滚
/// </summary>
public class UpArmsGameDataRollBACK
{

    /// <summary>
    /// 金币
    /// </summary>
    public int addGlod;

    /// <summary>
    /// 等级
    /// </summary>
    public int addLvl;

    

    /// <summary>
    /// 当前的武器id
    /// </summary>
    public int currentArmID;
}
