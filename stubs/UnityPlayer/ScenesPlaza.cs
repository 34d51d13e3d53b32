// Stand-in for the client's Unity scenes (see Scenes.cs): the plaza scene and its panels.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Builder;

public static partial class Scenes
{
    // The plaza and its panels.
    static void MainSceen()
    {
        Lengths["MainPlaza.DailyTask"] = 4;
        Kids["MainPlaza.DailyTask"] = new[] { typeof(Transform), typeof(Transform) };
        Lengths["MainPlaza.btn_Task"] = 4;
        Kids["MainPlaza.img_GlodDiamondsTip"] = new[] { typeof(Text) };
        Panel("MainPlaza.obj_UserInfo", typeof(PersonalPanel));
        Panel("MainPlaza.obj_PetRoom", typeof(PetRoomPanel));
        Panel("MainPlaza.obj_Smithy", typeof(SmithyPanel));
        Panel("MainPlaza.obj_Book", typeof(BookPanel));

        // Personal info: five pages (user info, single-eye scores, both eyes, pet, data); a score
        // bar is an image with its label (child 0) and its bar (child 1).
        Lengths["PersonalPanel.obj_Paper"] = 5;
        Lengths["PersonalPanel.obj_OneEyeCurrentPanel"] = 1;
        Lengths["PersonalPanel.obj_TwoEyeCurrentPanel"] = 1;
        Lengths["PersonalPanel.img_leftEyeScore"] = 6;
        Lengths["PersonalPanel.img_RighttEyeScore"] = 6;
        foreach (string bar in new[] { "img_FrequencyTest", "img_CurveArea", "img_CursorSensitivityTest", "img_GratingNoiseRemovalTest",
            "img_BarNoiseRemovalTest", "img_leftEyeScore", "img_RighttEyeScore" })
            Kids["PersonalPanel." + bar] = new[] { typeof(Text), typeof(Transform) };

        // Pet room: seven pet slots (egg or pet, with a child the slot scales), each a button.
        Lengths["PetRoomPanel.obj_Pets"] = 7;
        Carry("PetRoomPanel.obj_Pets", typeof(Image), typeof(Button));
        Kids["PetRoomPanel.obj_Pets"] = new[] { typeof(Transform) };
        Carry("PetRoomPanel.img_CurrentPet", typeof(Animator));

        // Smithy: gun, bow and hammer, each a button holding its picture and its grade.
        Lengths["SmithyPanel.obj_Arms"] = 3;
        Carry("SmithyPanel.obj_Arms", typeof(Button));
        Kids["SmithyPanel.obj_Arms"] = new[] { typeof(Image), typeof(Image) };
        Lengths["SmithyPanel.sp_Grade"] = 3;

        // Colour match: eight colour blocks with a texture each.
        Lengths["MatchPanel.obj_ColorBlockParent"] = 8;
        Lengths["MatchPanel.ClickTexture2D"] = 8;
        Carry("MatchPanel.obj_ColorBlockParent", typeof(MatchPanel).Assembly.GetType("ButtonEvent"));

        // Seven pets with three pictures each (one a level); three levels of each weapon.
        foreach (string sprites in new[] { "sp_allPetsName", "sp_allPetsName2", "sp_AllEgg", "sp_AllPetName" })
            Lengths["ResourcesManage." + sprites] = 7;
        Lengths["ResourcesManage.sp_AllPetsSprite"] = 21;
        Lengths["ResourcesManage.sp_AllDemonstration"] = 27;
        foreach (string sprites in new[] { "sp_AllHammer", "sp_AllGun", "sp_AllBow" })
            Lengths["ResourcesManage." + sprites] = 3;

        Root<ResourcesManage>("ResourcesManage");
        Root<PlazaMainPanel>("PlazaMainPanel");
        MainPlaza plaza = Root<MainPlaza>("MainPlaza");

        // The personal panel's pages hold their parts.
        PersonalPanel me = plaza.obj_UserInfo.GetComponent<PersonalPanel>();
        GameObject[] page = me.obj_Paper;
        Into(page[0], me.txt_Tip, me.ipt_RealName, me.ipt_NickName, me.txt_Amblyopiatype, me.txt_LeftEyeOptimumVision,
            me.txt_RightEyeOptimumVision, me.txt_LeftEyeBareVision, me.txt_RightEyeBareVision, me.btn_ModifyRealName, me.btn_ModifyNickName);
        Into(me.obj_OneEyeCurrentPanel[0], me.img_FrequencyTest, me.img_CurveArea, me.img_CursorSensitivityTest,
            me.img_GratingNoiseRemovalTest, me.img_BarNoiseRemovalTest);
        Into(me.obj_TwoEyeCurrentPanel[0], me.img_leftEyeScore);
        Into(me.obj_TwoEyeCurrentPanel[0], me.img_RighttEyeScore);
        Into(page[1], me.obj_LeftTitlte, me.obj_RightTitlte, me.obj_OneEyeCurrentPanel[0], me.obj_TwoEyeCurrentPanel[0],
            me.txt_FrequencyTest, me.txt_FrequencyTrain, me.img_FrequencyTrain, me.txt_CurveArea, me.txt_GratingNoiseRemovalTes,
            me.txt_CursorSensitivityTest, me.txt_BarNoiseRemovalTest, me.txt_AnimalNoiseRemovalTest, me.img_AnimalNoiseRemovalTest,
            me.txt_DoubleEyeTaskScore, me.img_DoubleEyeTaskScore, me.txt_DoubleEyeTaskScoretscore, me.img_DoubleEyeTaskScoretscore,
            me.txt_DoubleEyeTaskScorerscore, me.img_DoubleEyeTaskScorerscore, me.txt_DoubleEyeTaskScorelscore, me.img_DoubleEyeTaskScorelscore);
        Into(page[3], me.obj_Petlvl, me.obj_Hammerlvl, me.obj_Gunlvl, me.obj_Bowlvl, me.img_ChoosePet, me.img_ChoosePetName,
            me.img_Hammer, me.img_Gun, me.img_Bow);
        foreach (GameObject row in new[] { me.obj_Petlvl, me.obj_Hammerlvl, me.obj_Gunlvl, me.obj_Bowlvl }) Stars(row);
        foreach (GameObject p in page) p.SetActive(false);

        // The data page is the screen-size form (HardwareInputPanel): the user enters the size there
        // when the distance is not known (MainPlaza.ShowIphoneEyeDistance opens this page for it).
        var size = (HardwareInputPanel)Add(page[4], typeof(HardwareInputPanel));
        foreach (InputField field in new[] { size.inPut_ScreenWidth, size.inPut_ScreenHight, size.inPut_MaxPixelWidth, size.inPut_MaxPixelHight })
            field.placeholder = Child(field.gameObject, "Placeholder").AddComponent<Text>();

        // The both-eyes page has the colour match test's button, wired to MatchPanel.Show; the test
        // covers the plaza, and its close button is wired to MatchPanel.Close.
        GameObject matchObject = Child(plaza.gameObject, "obj_Match");
        var match = (MatchPanel)Add(matchObject, typeof(MatchPanel));
        Wire(Child(page[2], "btn_Match"), match.Show);
        Wire(Child(matchObject, "btn_Close"), match.Close);
        matchObject.SetActive(false);

        // The pet slots are wired to PetRoomPanel.OnClickPet(i), the weapons to SmithyPanel.SelectArms(i).
        PetRoomPanel pets = plaza.obj_PetRoom.GetComponent<PetRoomPanel>();
        Stars(pets.obj_CurrentPetLevel);
        for (int i = 0; i < pets.obj_Pets.Length; i++)
        {
            int pet = i;
            pets.obj_Pets[i].GetComponent<Button>().onClick.AddListener(() => pets.OnClickPet(pet));
        }
        SmithyPanel smithy = plaza.obj_Smithy.GetComponent<SmithyPanel>();
        for (int i = 0; i < smithy.obj_Arms.Length; i++)
        {
            int arms = i;
            smithy.obj_Arms[i].GetComponent<Button>().onClick.AddListener(() => smithy.SelectArms(arms));
        }
    }

    // GlobalDefSceen's settings and help panels, as the plaza uses them (called once that scene is
    // built): the volume slider starts full; each sound switch shows child 0 when on and child 1
    // when off; the help text scrolls in its view; the help tab's tip carousel has five pictures.
    static void GlobalDefSceenPanels()
    {
        GlobalDefSceen global = GameObject.Find("GlobalDefSceen").GetComponent<GlobalDefSceen>();
        VoiceControl set = global.obj_Set.GetComponent<VoiceControl>();
        set.sl_VoiceSl.value = 1;
        foreach (Button b in new[] { set.btn_BGMusicSwitch, set.btn_MusicSwitch, set.btn_StorySound })
        {
            b.transform.GetChild(0).name = "On";
            Child(b.gameObject, "Off").SetActive(false);
        }
        HelpPanel help = global.obj_Help.GetComponent<HelpPanel>();
        Into(help._ScrollView.gameObject, help.txt_Content);
        Lengths["ImportantTipAnimation.img_ImportantTip"] = 5;
        Add(help.obj_ImportantTipAnimation, typeof(ImportantTipAnimation));
    }

    // Puts the objects under a page of their panel.
    static void Into(GameObject page, params object[] parts)
    {
        foreach (object o in parts) ((o as GameObject) ?? ((Component)o).gameObject).transform.SetParent(page.transform, false);
    }

    // A level row: three places, each with the star it lights as its child 0.
    static void Stars(GameObject row)
    {
        for (int i = 0; i < 3; i++) Child(Child(row, "lvl" + (i + 1)), "star").SetActive(false);
    }

    // A button the scene wires to a script's method.
    static void Wire(GameObject go, UnityEngine.Events.UnityAction method)
    {
        ((Button)Add(go, typeof(Button))).onClick.AddListener(method);
    }
}
