using System;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine;
using Xunit;
using static global;

/// <summary>The plaza's panels, each reached from the plaza as the user reaches it in the player.</summary>
[Collection("Client")]
public class PlazaTests : IClassFixture<PlayerHarness>
{
    /// <summary>
    /// These are path prefixes of the panels. Ok is the complete input line that closes the message
    /// box.
    /// </summary>
    const string Me = "MainPlaza/obj_UserInfo/", Set = "GlobalDefSceen/obj_Set/", Help = "GlobalDefSceen/obj_Help/",
        Tip = "MainPlaza/img_GlodDiamondsTip/Text", Pets = "MainPlaza/obj_PetRoom/", Smithy = "MainPlaza/obj_Smithy/",
        Ok = "click GlobalDefSceen/obj_MessageBox/_btnOk";
    readonly PlayerHarness player;

    public PlazaTests(PlayerHarness player)
    {
        this.player = player;
    }

    /// <summary>A fresh run of the player, logged in as player1, in the plaza.</summary>
    void LogIn()
    {
        player.Start();
        player.Do("click StartPageMain/btn_StartMianExe");
        // The test waits until the login button exists and is enabled before clicking it.
        Assert.True(player.WaitFor(() => player.Find("LoginMSceen/btn_Login") != null && player.Find("LoginMSceen/btn_Login").GetComponent<UnityEngine.UI.Button>().enabled));
        player.Do("click LoginMSceen/btn_Login");
        player.Do("type LoginMSceen/obj_LoginPanel/ipt_UserName player1");
        player.Do("type LoginMSceen/obj_LoginPanel/ipt_PassWord eye2024");
        player.Do("click LoginMSceen/obj_LoginPanel/btn_Login");
        // Login counts as finished once the plaza's gold label is shown with non-empty text.
        Assert.True(player.WaitFor(() => player.Show("MainPlaza/txt_Glod") != "" && player.Show("MainPlaza/txt_Glod") != "text \"\""));
    }

    /// <summary>What the server holds for the logged-in account, as the client asks for it.</summary>
    static string Server(string method)
    {
        using (var web = new WebClient { Encoding = Encoding.UTF8 })
        {
            // The auth code comes from the client's own login, so the request reads the same
            // account.
            web.Headers["auth_code"] = General.InstanceGeneralClasss.AccreditData.auth_code;
            web.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
            // The form body carries only the method field. The reply is returned as raw text for
            // Contains checks.
            return web.UploadString(Environment.GetEnvironmentVariable("EYE_SERVER_URL"), "method=" + method);
        }
    }

    void WaitMessage(string text)
    {
        // On a timeout, the failure names whatever the box shows at that moment.
        Assert.True(player.WaitFor(() => player.Message() == text), "message: " + player.Message());
    }

    [Fact]
    public void PersonalPanelShowsTheServersDataAndKeepsEditedNames()
    {
        LogIn();
        player.Do("click MainPlaza/btn_UserInfo");
        Assert.Equal("text \"屈光参差性弱视\"", player.Show(Me + "obj_Paper0/txt_Amblyopiatype"));
        Assert.Equal("text \"0.5\"", player.Show(Me + "obj_Paper0/txt_LeftEyeOptimumVision"));
        Assert.Equal("text \"您已治疗4天，账户余额还可治疗26天\"", player.Show(Me + "obj_Paper0/txt_Tip"));
        player.Do("type " + Me + "obj_Paper0/ipt_RealName 张小明");
        player.Do("type " + Me + "obj_Paper0/ipt_NickName 明明");
        player.Do("click " + Me + "obj_Paper0/btn_ModifyRealName");
        WaitMessage("修改成功");
        // The plaza's name label takes the real name, not the nickname.
        Assert.True(player.WaitFor(() => player.Show("MainPlaza/txt_UserNickName") == "text \"张小明\""));
        player.Do(Ok);

        // Scores of types 1, 2, 4, 5, 6 for the single eye; 2.0 is held to its maximum 0.4.
        player.Do("click " + Me + "btn_Monocular");
        const string bars = Me + "obj_Paper1/obj_OneEyeCurrentPanel0/";
        // The scores are loaded after the tab opens, so the test waits for the first bar and reads
        // the others directly.
        Assert.True(player.WaitFor(() => player.Show(bars + "img_FrequencyTest/Text") == "text \"3.50\""));
        Assert.Equal("text \"1.20\"", player.Show(bars + "img_CurveArea/Text"));
        Assert.Equal("text \"0.40\"", player.Show(bars + "img_CursorSensitivityTest/Text"));
        Assert.Equal("text \"0.00\"", player.Show(bars + "img_BarNoiseRemovalTest/Text"));

        player.Do("click " + Me + "btn_Pet");
        int chosen = PlayerPrefs.GetInt("player1ChoosePet", 0);
        // The pet image index is chosen pet × 3 + level − 1. For example, pet 1 at level 2 gives
        // sp_AllPetsSprite4.
        Assert.Equal("image sp_AllPetsSprite" + (chosen * 3 + Global.PlayerInfo.pet[chosen].lvl - 1), player.Show(Me + "obj_Paper3/img_ChoosePet"));
        Assert.Equal("image sp_AllBow1", player.Show(Me + "obj_Paper3/img_Bow"));
        Assert.NotNull(player.Find(Me + "obj_Paper3/obj_Bowlvl/lvl2/star"));
        player.Do("click " + Me + "btn_Data");
        Assert.NotNull(player.Find(Me + "obj_Paper4/btn_Confirm"));

        // A fresh login reloads everything, so the names seen next are the ones that were kept.
        LogIn();
        player.Do("click MainPlaza/btn_UserInfo");
        Assert.Equal("input \"张小明\"", player.Show(Me + "obj_Paper0/ipt_RealName"));
        Assert.Equal("input \"明明\"", player.Show(Me + "obj_Paper0/ipt_NickName"));
    }

    [Fact]
    public void SettingsKeepTheVolumeAndTheSwitches()
    {
        LogIn();
        player.Do("click MainPlaza/btn_Set");
        // Dragging the volume slider 40 units to the left is expected to leave it at 0.6.
        player.Do("drag " + Set + "sl_VoiceSl -40 0");
        player.Do("click " + Set + "btn_BGMusicSwitch");
        player.Do("click " + Set + "btn_StorySound");
        player.Do("click " + Set + "btn_Close");
        Assert.True(player.WaitFor(() => player.Find(Set) == null));

        player.Do("click MainPlaza/btn_Set");
        // Reopening the panel shows the kept values: the slider, background music off, music still
        // on and story sound off.
        Assert.Equal("slider 0.6", player.Show(Set + "sl_VoiceSl"));
        Assert.NotNull(player.Find(Set + "btn_BGMusicSwitch/Off"));
        Assert.NotNull(player.Find(Set + "btn_MusicSwitch/On"));
        Assert.NotNull(player.Find(Set + "btn_StorySound/Off"));
        VoiceControl set = player.Find(Set).GetComponent<VoiceControl>();
        Assert.Equal(0.6f, set.VolumeValue, 3);
        // The volume applies to the game-sound source as well as to the slider.
        Assert.Equal(0.6f, set.obj_GameSound1.GetComponent<AudioSource>().volume, 3);
        // With background music switched off, the camera's AudioSource is disabled.
        Assert.False(set._Camera.GetComponent<AudioSource>().enabled);
        Assert.False(set.StorySwitch);
    }

    [Fact]
    public void HelpTabsShowTheServersTextsAndTheStartNoticeShows()
    {
        LogIn();
        player.Do("click MainPlaza/btn_Help");
        const string text = Help + "_ScrollView/txt_Content";
        // The first tab's text comes from the server, so the test waits for it to arrive.
        Assert.True(player.WaitFor(() => player.Show(text) == "text \"公告：本周六凌晨系统维护一小时。\""));
        // The help tab shows its tip pictures in place of the text.
        player.Do("click " + Help + "btn_Help");
        Assert.NotNull(player.Find(Help + "obj_ImportantTipAnimation/img_ImportantTip0"));
        Assert.Null(player.Find(text));
        player.Do("click " + Help + "btn_Action");
        Assert.True(player.WaitFor(() => player.Show(text) == "text \"活动：连续训练七天，赠送宠物蛋一枚。\""));
        player.Do("click " + Help + "btn_CustomerService");
        Assert.True(player.WaitFor(() => player.Show(text) == "text \"客服：工作日9:00-18:00在线。\""));
        player.Do("click " + Help + "btn_Exit");
        // The wait gives the help panel time to close before the next click.
        player.Do("wait 0.6");

        // Back to the plaza from the settings loads the plaza afresh, with the server's start notice.
        player.Do("click MainPlaza/btn_Set");
        player.Do("click " + Set + "btn_BackPalza");
        Assert.True(player.WaitFor(() => player.Show(text) == "text \"开始训练前请遮盖好眼睛。\""));
    }

    [Fact]
    public void EnteredScreenSizeIsKeptAndTheDistanceRecomputed()
    {
        // These sizes fill the placeholders checked below. The finally block clears them again for
        // the other tests.
        Environment.SetEnvironmentVariable("MONITOR_WIDTH_CM", "60");
        Environment.SetEnvironmentVariable("MONITOR_HEIGHT_CM", "34");
        try
        {
            LogIn();
            // With MaxPixelHight deleted, that field is empty, so the first Confirm is refused for
            // it.
            PlayerPrefs.DeleteKey("MaxPixelHight");
            player.Do("click MainPlaza/btn_UserInfo");
            player.Do("click " + Me + "btn_Data");
            const string page = "type " + Me + "obj_Paper4/";
            Assert.Equal("text \"60\"", player.Show(Me + "obj_Paper4/inPut_ScreenWidth/Placeholder"));
            Assert.Equal("text \"34\"", player.Show(Me + "obj_Paper4/inPut_ScreenHight/Placeholder"));
            Assert.Equal("text \"" + Monitorproperty.Monitorproperty.Instance().getScreenResolvingPowerX() + "\"",
                player.Show(Me + "obj_Paper4/inPut_MaxPixelWidth/Placeholder"));
            player.Do(page + "inPut_ScreenWidth 53");
            player.Do(page + "inPut_ScreenHight 30");
            player.Do(page + "inPut_MaxPixelWidth 1920");
            player.Do("click " + Me + "obj_Paper4/btn_Confirm");
            WaitMessage("请将 '最大像素高' 补充完整！");
            player.Do(Ok);
            // The wait lets the message box close before the missing field is typed.
            player.Do("wait 0.6");
            player.Do(page + "inPut_MaxPixelHight 1080");
            player.Do("click " + Me + "obj_Paper4/btn_Confirm");
            WaitMessage("数据录入成功");
            // 53 cm over 1920 pixels: 0.276 mm a pixel, 57 * 0.276 * 64 = 1006 mm.
            Assert.Equal(53 * 10f / 1920, General.InstanceGeneralClasss.pixelLengh, 5);
            // The distance is kept in centimetres, so 1006 mm becomes "100".
            Assert.Equal("100", General.InstanceGeneralClasss.distance);
            Assert.Equal("1080", PlayerPrefs.GetString("MaxPixelHight"));

            LogIn();
            // The new distance survives a fresh login and appears in the plaza tip.
            Assert.Contains("请距屏幕100厘米使用", player.Show(Tip));
        }
        finally
        {
            Environment.SetEnvironmentVariable("MONITOR_WIDTH_CM", null);
            Environment.SetEnvironmentVariable("MONITOR_HEIGHT_CM", null);
        }
    }

    [Fact]
    public void ColourMatchStepsRunAndTheirResultsAreKept()
    {
        LogIn();
        player.Do("click MainPlaza/btn_UserInfo");
        player.Do("click " + Me + "btn_BothEyes");
        player.Do("click " + Me + "obj_Paper2/btn_Match");
        Assert.StartsWith("text \"通过红蓝眼睛的红色镜片观察屏幕", player.Show("MainPlaza/obj_Match/txt_Tip"));
        // Green: one page on (255 - 16) and the fourth block (- 3 * 2); then blue, the sixth block.
        player.Do("click MainPlaza/obj_Match/btn_Right");
        player.Do("click MainPlaza/obj_Match/obj_ColorBlockParent3");
        player.Do("click MainPlaza/obj_Match/obj_ColorBlockParent5");
        WaitMessage("您已完成硬件匹配度测试");
        Assert.Equal(233, PlayerPrefs.GetInt("player1ubhalfmax"));
        Assert.Equal(245, PlayerPrefs.GetInt("player1ughalfmax"));
        Assert.Equal(55, PlayerPrefs.GetInt("player1ugmax"));
        player.Do(Ok);
        // Closing the final message also closes the colour-match panel.
        Assert.True(player.WaitFor(() => player.Find("MainPlaza/obj_Match") == null));
    }

    [Fact]
    public void GoldDiamondAndFragmentTipsShowTheirTexts()
    {
        LogIn();
        // Right after login, the shared tip shows this training text.
        Assert.StartsWith("text \"视知觉训练：2次/天", player.Show(Tip));
        player.Do("click MainPlaza/btn_GlodIntroduce");
        Assert.StartsWith("text \"可以使用金币到宠物小屋升级宠物", player.Show(Tip));
        player.Do("wait 0.6");
        player.Do("click MainPlaza/btn_GlodIntroduce");
        // A second click on the same button closes the tip.
        Assert.True(player.WaitFor(() => player.Find(Tip) == null));
        // A closed tip opens again with its text, at its own place.
        player.Do("click MainPlaza/btn_FragmentDiamondsIntroduce");
        Assert.StartsWith("text \"视知觉训练：2次/天", player.Show(Tip));
        // The fragment and diamond buttons use the same tip object, moved to a position set for
        // each button.
        Assert.Equal(new Vector2(694f, 253f), player.Find("MainPlaza/img_GlodDiamondsTip").GetComponent<RectTransform>().anchoredPosition);
        player.Do("click MainPlaza/btn_DiamondsIntroduce");
        Assert.Equal(new Vector2(415f, 253f), player.Find("MainPlaza/img_GlodDiamondsTip").GetComponent<RectTransform>().anchoredPosition);
    }

    [Fact]
    public void FeedingAPetCostsGoldRaisesItsHealthAndIsKept()
    {
        LogIn();
        player.Do("click MainPlaza/btn_PetRoom");
        player.Do("click " + Pets + "obj_Pets1");
        // Choosing a pet stores its index under player1ChoosePet.
        Assert.Equal(1, PlayerPrefs.GetInt("player1ChoosePet"));
        Pet pet = Global.PlayerInfo.pet[1];
        // For pet 1, the image index is 3 + level − 1.
        Assert.Contains("image sp_AllPetsSprite" + (3 + pet.lvl - 1), player.Show(Pets + "img_CurrentPet"));
        int gold = Global.PlayerInfo.gold.Num, hp = pet.hp;
        player.Do("click " + Pets + "btn_Feed");
        // The gold label shows the 100 gold cost. Health is checked only after this wait.
        Assert.True(player.WaitFor(() => player.Show("MainPlaza/txt_Glod") == "text \"" + (gold - 100) + "\""));
        Assert.Equal(hp + 100, pet.hp);
        // The health bar fill is health over 6000, rounded to three places as Show prints it.
        Assert.Equal("fill " + Math.Round((hp + 100) / 6000f, 3), player.Show(Pets + "img_CurrentPetHp"));
        string game = Server("core.uvgamedata.bycurrent.get");
        Assert.Contains("\"ugold\":\"" + (gold - 100) + "\"", game);
        // Pet index 1 is stored on the server as upethealth2.
        Assert.Contains("\"upethealth2\":\"" + (hp + 100) + "\"", game);
    }

    [Fact]
    public void MakingAWeaponCostsGoldRaisesItsLevelAndIsKept()
    {
        LogIn();
        // 2600 gold covers one make at 2000 and leaves the 600 checked below.
        Global.PlayerInfo.gold.Num = 2600;
        player.Do("click MainPlaza/btn_Smithy");
        player.Do("click " + Smithy + "obj_Arms2");
        int level = Global.PlayerInfo.item_lvl[2].Num;
        player.Do("click " + Smithy + "btn_Make");
        Assert.True(player.WaitFor(() => player.Show(Smithy + "txt_Glod") == "text \"600\""));
        Assert.Equal(level + 1, Global.PlayerInfo.item_lvl[2].Num);
        // The weapon image index equals the old level, that is, the new level minus one.
        Assert.Equal("image sp_AllHammer" + level, player.Show(Smithy + "obj_Arms2/Image"));
        string game = Server("core.uvgamedata.bycurrent.get");
        Assert.Contains("\"ugold\":\"600\"", game);
        // Weapon index 2 is stored on the server as uarmslevel3.
        Assert.Contains("\"uarmslevel3\":\"" + (level + 1) + "\"", game);
    }

    [Fact]
    public void RechargeOpensThePayPageAndTheBookIsToCome()
    {
        LogIn();
        // OpenURL is printed to the console, so standard output is captured for this click only
        // and restored in finally.
        TextWriter console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try { player.Do("click MainPlaza/btn_RechargeMoney"); }
        finally { Console.SetOut(console); }
        Assert.Contains("OpenURL http://www.training-portal.example/Portal/index.php?m=Home&c=Pay&a=payIndex", printed.ToString());
        player.Do("click MainPlaza/btn_Book");
        WaitMessage("敬请期待！");
    }

    // Feeding: +100 health for 100 gold; level 2 at 3000 and level 3 at 6000 (the health starts
    // again from 0); no feeding at level 3 or under 100 gold. Making: +1 level for 2000 gold, up
    // to 3. A refused upload takes the changes back.
    [Fact]
    public void FeedingAndMakingFollowTheCostsAndLevelsAndRollBackWhenRefused()
    {
        LogIn();
        player.Do("click MainPlaza/btn_PetRoom");
        Pet pet = Global.PlayerInfo.pet[0];
        Global.PlayerInfo.gold.Num = 1000;
        // 2900 + 100 reaches 3000, so the pet goes up to level 2 and its health restarts at 0.
        // Gold drops from 1000 to 900.
        pet.hp = 2900; pet.lvl = 1;
        player.Do("click " + Pets + "btn_Feed");
        Assert.Equal(new[] { 0, 2, 900 }, new[] { pet.hp, pet.lvl, Global.PlayerInfo.gold.Num });
        // 5900 + 100 = 6000 gives level 3, with gold now 800.
        pet.hp = 5900;
        player.Do("click " + Pets + "btn_Feed");
        Assert.Equal(new[] { 0, 3, 800 }, new[] { pet.hp, pet.lvl, Global.PlayerInfo.gold.Num });
        Assert.True(player.WaitFor(() => player.Find(Pets + "obj_CurrentPetLevel/lvl3/star") != null));
        // A level 3 pet cannot be fed.
        player.Do("click " + Pets + "btn_Feed");
        WaitMessage("等级已满");
        // 99 gold is under the cost of 100, so feeding changes nothing.
        pet.lvl = 1; Global.PlayerInfo.gold.Num = 99;
        player.Do("click " + Pets + "btn_Feed");
        WaitMessage("金币不足，请完成关卡任务获取");
        Assert.Equal(new[] { 0, 1, 99 }, new[] { pet.hp, pet.lvl, Global.PlayerInfo.gold.Num });

        Global.PlayerInfo.gold.Num = 3000;
        // A weapon at level 3 cannot be made again.
        Global.PlayerInfo.item_lvl[0].Num = 3;
        player.Do("click " + Pets + "btn_Close");
        player.Do("click MainPlaza/btn_Smithy");
        player.Do("click " + Smithy + "obj_Arms0");
        player.Do("click " + Smithy + "btn_Make");
        WaitMessage("武器等级已满");
        // 1999 gold is one short of the 2000 that making costs.
        Global.PlayerInfo.item_lvl[0].Num = 1; Global.PlayerInfo.gold.Num = 1999;
        player.Do("click " + Smithy + "btn_Make");
        WaitMessage("金币不足，请完成关卡任务获取");

        // The server refuses an update without a valid login.
        string auth = General.InstanceGeneralClasss.AccreditData.auth_code;
        // An invalid auth code makes the server refuse the upload. The real code is put back at
        // the end of the test.
        General.InstanceGeneralClasss.AccreditData.auth_code = "expired";
        Global.PlayerInfo.gold.Num = 2500;
        player.Do("click " + Smithy + "btn_Make");
        WaitMessage("武器升级失败！请重新登录之后尝试");
        // Level and gold are where they were before the click, so the local changes were taken
        // back.
        Assert.Equal(new[] { 1, 2500 }, new[] { Global.PlayerInfo.item_lvl[0].Num, Global.PlayerInfo.gold.Num });
        player.Do("click " + Smithy + "btn_Close");
        player.Do("click MainPlaza/btn_PetRoom");
        // 2900 health would level the pet up on feeding. The refusal keeps health, level and gold
        // as they were.
        pet.hp = 2900;
        player.Do("click " + Pets + "btn_Feed");
        WaitMessage("宠物升级失败！请重新登录之后尝试");
        Assert.Equal(new[] { 2900, 1, 2500 }, new[] { pet.hp, pet.lvl, Global.PlayerInfo.gold.Num });
        General.InstanceGeneralClasss.AccreditData.auth_code = auth;
    }

    // The distance rests on the larger screen side over the larger pixel count; a field that is
    // not a number is refused and not kept, which leaves the distance as it was.
    [Fact]
    public void DistanceComesFromTheLargerSidesAndANonNumberLeavesItAsItWas()
    {
        LogIn();
        player.Do("click MainPlaza/btn_UserInfo");
        player.Do("click " + Me + "btn_Data");
        const string page = "type " + Me + "obj_Paper4/";
        // Height 50 and 1600 pixels are the larger sides, so they set the pixel size. Width and
        // 1200 pixels do not.
        player.Do(page + "inPut_ScreenWidth 30");
        player.Do(page + "inPut_ScreenHight 50");
        player.Do(page + "inPut_MaxPixelWidth 1200");
        player.Do(page + "inPut_MaxPixelHight 1600");
        player.Do("click " + Me + "obj_Paper4/btn_Confirm");
        // 50 cm over 1600 pixels: 0.3125 mm a pixel, 57 * 0.3125 * 64 = 1140 mm.
        Assert.Equal("114", General.InstanceGeneralClasss.distance);
        // PlayerPrefs keeps the distance in millimetres, while the client shows it in centimetres.
        Assert.Equal(1140, PlayerPrefs.GetInt("distance"));
        Assert.Equal("60", General.InstanceGeneralClasss.doubleEyeDistance);
        player.Do(Ok);
        player.Do("wait 0.6");

        player.Do(page + "inPut_ScreenWidth abc");
        player.Do("click " + Me + "obj_Paper4/btn_Confirm");
        WaitMessage("请将 '屏幕宽度' 补充完整！");
        // The refused width is not kept, so the stored width stays 30 and the distance stays 114.
        Assert.Equal("30", PlayerPrefs.GetString("ScreenWidth"));
        Assert.Equal("114", General.InstanceGeneralClasss.distance);
    }
}
