using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game server on a copy of its data made small: two images a task (four in the forest), every
/// game open without today's flags; player3 has one coin, player4 no days left, player5 is a girl,
/// player6 trains in custom mode.
/// </summary>
public class GameHarness : PlayerHarness
{
    static string data;

    public GameHarness() : base(data = Data()) { File.Delete(data); }

    static string Data()
    {
        string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        JObject d = JObject.Parse(File.ReadAllText(Path.Combine(root, "stubs/GameServer/GameServer.json")));
        foreach (JProperty t in d["tasks"]) t.Value["total"] = t.Name == "1" ? 4 : 2;
        var accounts = (JArray)d["accounts"];
        accounts[0]["newtask"]["taskinterestnumber"] = 0;
        foreach (string who in new[] { "player3", "player4", "player5", "player6" })
        {
            var a = (JObject)accounts[0].DeepClone();
            a["uaccount"] = a["user"]["uid"] = who;
            accounts.Add(a);
        }
        accounts[3]["game"]["ugold"] = "1";
        accounts[4]["purchase"]["surplus_days"] = 0;
        accounts[5]["user"]["usex"] = "女";
        accounts[6]["singletask"]["utasks"] = "0";
        string file = Path.GetTempFileName();
        File.WriteAllText(file, d.ToString());
        return file;
    }

    /// <summary>Stops (SIGSTOP) or resumes (SIGCONT) the server process.</summary>
    public void Signal(string signal) { Process.Start("kill", "-" + signal + " " + server.Id).WaitForExit(); }

    public void KillServer() { server.Kill(); }

    /// <summary>Logs in as the account unless its plaza is already up and idle.</summary>
    public void LogIn(string account = "player1")
    {
        if (global.Global.PlayerInfo.account == account && Find("MainPlaza") != null && Message() == null) return;
        // A game left by a failed test goes first, while the run it belongs to is still set.
        foreach (string scene in new[] { "ForestSceen", "Whac-A-Mole", "PetVSPet", "FishSceen" })
            UnityEngine.SceneManagement.SceneManager.UnloadScene(scene);
        Start();
        Do("click StartPageMain/btn_StartMianExe");
        Assert.True(WaitFor(() => Find("LoginMSceen/btn_Login") != null && Find("LoginMSceen/btn_Login").GetComponent<Button>().enabled));
        Do("click LoginMSceen/btn_Login");
        Do("type LoginMSceen/obj_LoginPanel/ipt_UserName " + account);
        Do("type LoginMSceen/obj_LoginPanel/ipt_PassWord eye2024");
        Do("click LoginMSceen/obj_LoginPanel/btn_Login");
        Assert.True(WaitFor(() => Show("MainPlaza/txt_UserNickName") == "text \"张明\""));
    }

    /// <summary>Clicks plaza button i (named "i" by SetDailyTask) and closes the task's prompt.</summary>
    public GameBaseClass Enter(int button, string scene)
    {
        Do("click MainPlaza/" + button);
        Assert.True(WaitFor(() => (Message() ?? "").Contains("光栅"), 30));
        Do("click GlobalDefSceen/obj_MessageBox/_btnOk");
        return Find(scene).GetComponent<GameBaseClass>();
    }

    public bool Over() { return Message() == "此任务结束"; }

    public string Coins() { return Show("GlobalDefSceen/obj_GameCommon/txt_GetGlod"); }

    /// <summary>Waits for the next image and answers it (right or not) through input(0 left, 1 right);
    /// false once the task is over.</summary>
    public bool Answer(GameBaseClass game, bool right, Action<int> input)
    {
        if (!WaitFor(() => Over() || game.img_ShowImage.activeSelf, 20) || Over()) return false;
        var image = (GamePassData)typeof(GameBaseClass).GetField("_gamePassData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
        input(right ? image.horizontal : 1 - image.horizontal);
        Assert.True(WaitFor(() => !game.img_ShowImage.activeSelf));
        return true;
    }

    /// <summary>Answers every image right, ends on the account panel and goes back to the plaza, which
    /// shows the coins won added.</summary>
    public void PlayToEnd(GameBaseClass game, Action<int> input)
    {
        while (Answer(game, true, input)) { }
        Do("click GlobalDefSceen/obj_MessageBox/_btnOk");
        Assert.True(WaitFor(() => Find("GlobalDefSceen/obj_GameAccount/btn_BackPlaza") != null));
        string coins = Coins();
        Assert.Equal("image sp_Win", Show("GlobalDefSceen/obj_GameAccount/img_Result"));
        Do("click GlobalDefSceen/obj_GameAccount/btn_BackPlaza");
        Assert.True(WaitFor(() => Show("MainPlaza/txt_Glod") == coins && game == null));
    }

    public void Key(int lr) { Do("key " + (lr == 0 ? "LeftArrow" : "RightArrow")); }
}

[Collection("Client")]
public class GameTests : IClassFixture<GameHarness>
{
    readonly GameHarness player;

    public GameTests(GameHarness player) { this.player = player; }

    // The button the game was entered by, as the server recorded it (what today's list and
    // MainPlaza.bindConsume read), once the plaza has reloaded the list.
    int RecordedButton(int count)
    {
        Assert.True(player.WaitFor(() => General.InstanceGeneralClasss.historyData.dataList.Count == count));
        return General.InstanceGeneralClasss.historyData.dataList.Last().ubuttonid;
    }

    [Fact]
    public void ForestPlaysToItsEndWithTheArrowKeys()
    {
        player.LogIn();
        int played = General.InstanceGeneralClasss.historyData.dataList.Count;
        GameBaseClass game = player.Enter(0, "BirdCtrl");
        Assert.Equal("G2", game.GetComponent<BirdCtrl>().obj_BowArrow.GetComponent<Spine.Unity.SkeletonAnimation>().initialSkinName);
        // The settings open over the game and go back to it.
        player.Do("click GlobalDefSceen/obj_GameCommon/btn_Set");
        Assert.True(player.WaitFor(() => player.Find("GlobalDefSceen/obj_Set/btn_BackGame") != null));
        Assert.Null(player.Find("GlobalDefSceen/obj_Set/btn_BackLogin"));
        player.Do("click GlobalDefSceen/obj_Set/btn_BackGame");
        Assert.True(player.WaitFor(() => player.Find("GlobalDefSceen/obj_Set") == null));
        player.PlayToEnd(game, player.Key);
        Assert.Equal(0, RecordedButton(played + 1));
    }

    [Fact]
    public void WhacAMoleGivesAnEggAndANewPetOnThe100thHit()
    {
        player.LogIn();
        int played = General.InstanceGeneralClasss.historyData.dataList.Count;
        var game = (WhacMoleGame)player.Enter(1, "WhacMoleGame");
        Assert.Equal("image sp_AllHammer0", player.Show("WhacMoleGame/rect_hammer/img_Hammer"));
        typeof(WhacMoleGame).GetField("choseRightTimer", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(game, 99);
        Action<int> joystick = lr => player.Do("key JoystickButton" + (lr == 0 ? 4 : 5));
        Assert.True(player.Answer(game, true, joystick));
        Assert.True(player.WaitFor(() => game.img_ShowImage.activeSelf));
        Assert.Equal("sp_AllEgg2", game.rect_Squirrel.GetChild(0).GetChild(0).GetComponent<Image>().sprite.name);
        player.PlayToEnd(game, joystick);
        Assert.Equal(1, RecordedButton(played + 1));
        Assert.True(player.WaitFor(() => global.Global.PlayerInfo.pet.Count == 3));   // reloaded from the server
    }

    [Fact]
    public void PetVSScoresWhenTheShotHitsThePet()
    {
        player.LogIn();
        var game = (PetVSGameClass)player.Enter(2, "PetVSGameClass");
        string coins = player.Coins();
        // The joystick's axis: each tilt answers, the first after the scene loads too.
        Action<int> axis = lr => player.Do("axis X axis " + (lr == 0 ? -1 : 1));
        Assert.True(player.Answer(game, true, axis));
        Assert.True(player.WaitFor(() => game.colliderFlag));
        Assert.Equal(4f, player.Find("PetVSGameClass/obj_colliderPre(Clone)").transform.position.x);   // the enemy on the right is hit
        Assert.True(player.WaitFor(() => player.Coins() == "text \"" + (int.Parse(coins.Split('"')[1]) + 1) + "\""));
        player.PlayToEnd(game, axis);
    }

    [Fact]
    public void WhacAMoleShowsAGirlTheFemaleCritter()
    {
        player.LogIn("player5");
        var game = (WhacMoleGame)player.Enter(1, "WhacMoleGame");
        Image critter = game.rect_Squirrel.GetChild(0).GetChild(0).GetComponent<Image>();
        Assert.True(player.WaitFor(() => game.img_ShowImage.activeSelf));
        Assert.Equal("地鼠2", critter.sprite.name);
        Assert.True(player.Answer(game, true, player.Key));
        Assert.True(player.WaitFor(() => critter.sprite.name == "雌耗子晕"));   // hit: stunned
        player.PlayToEnd(game, player.Key);
    }

    // In custom mode the client ends the task after CustomPraticeNum images.
    [Fact]
    public void CustomModeEndsAfterItsLastImage()
    {
        player.LogIn("player6");
        player.Do("click MainPlaza/btn_Task0");   // the forest; no task flags name the buttons
        Assert.True(player.WaitFor(() => (player.Message() ?? "").Contains("光栅"), 30));
        player.Do("click GlobalDefSceen/obj_MessageBox/_btnOk");
        GameBaseClass game = player.Find("BirdCtrl").GetComponent<GameBaseClass>();
        Assert.True(player.Answer(game, true, player.Key));
        typeof(GameBaseClass).GetField("continueNum", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(game, General.InstanceGeneralClasss.CustomPraticeNum);
        Assert.False(player.Answer(game, true, player.Key));
        player.PlayToEnd(game, player.Key);
    }

    [Fact]
    public void FishingPlaysToItsEndWithTheScreenButtons()
    {
        player.LogIn();
        GameBaseClass game = player.Enter(3, "FishCtrl");
        Assert.Equal("1", game.GetComponent<FishCtrl>().obj_Gun.GetComponent<Spine.Unity.SkeletonAnimation>().initialSkinName);
        player.PlayToEnd(game, lr => player.Do("click GlobalDefSceen/obj_GameCommon/" + (lr == 0 ? "btn_Left" : "btn_Right")));
    }

    // A miss takes one coin, never below zero; a hit gives one, each further hit of a streak four.
    // The pet tip (allowed every 50 s) shows once and the image it comes with is scored once.
    [Fact]
    public void ScoringStreaksMissesAndThePetTip()
    {
        player.LogIn("player3");
        GameBaseClass game = player.Enter(0, "BirdCtrl");
        Assert.Equal("text \"1\"", player.Coins());
        game.SendMessage("ControlTipAnimation");
        // A miss with the key pressed twice: the pet tip shows and the image counts once.
        Assert.True(player.Answer(game, false, lr => { player.Key(lr); player.Key(lr); }));
        Assert.True(player.WaitFor(() => player.Find("GlobalDefSceen/obj_GameCommon/img_TipPet/Text") != null));
        Assert.True(player.WaitFor(() => game.img_ShowImage.activeSelf));
        Assert.Equal("text \"25%\"", player.Show("GlobalDefSceen/obj_GameCommon/txt_Progress"));
        Assert.Equal("text \"0\"", player.Coins());
        // Then a miss at zero, a hit, and a hit of a streak.
        foreach (var step in new[] { Tuple.Create(false, "0"), Tuple.Create(true, "1"), Tuple.Create(true, "5") })
        {
            Assert.True(player.Answer(game, step.Item1, player.Key));
            Assert.True(player.WaitFor(() => player.Over() || game.img_ShowImage.activeSelf));
            Assert.Equal("text \"" + step.Item2 + "\"", player.Coins());
        }
        Assert.True(player.Over());
    }

    [Fact]
    public void AServerErrorShowsItsMessageAndLeaves()
    {
        player.LogIn("player4");
        player.Do("click MainPlaza/0");
        Assert.True(player.WaitFor(() => player.Message() == "您好，您次数不足请充值", 30));
        player.Do("wait 1");
        player.Do("click GlobalDefSceen/obj_MessageBox/_btnOk");
        Assert.True(player.WaitFor(() => player.Find("BirdCtrl") == null && player.Find("MainPlaza") != null));
    }

    // Nothing in the client loads "DoubleEye" or posts Windows_DoubleEye_Task: the test does both, as
    // ProgressPanel and the message would.
    [Fact]
    public void DoubleEyeDemonstrationMovesThePieceWithinItsFrame()
    {
        player.LogIn();
        global.Global.GlobalSC.ShowProgress("DoubleEye");
        Assert.True(player.WaitFor(() => PlayerLoop.FindByPath("Demonstration1", true) != null));
        var demo = PlayerLoop.FindByPath("Demonstration1", true).GetComponent<Demonstration1>();
        demo.onMessage((int)MessageDefine.Windows_DoubleEye_Task, null, null, null);
        Assert.True(player.WaitFor(() => (player.Message() ?? "").StartsWith("请拖动")));
        player.Do("click GlobalDefSceen/obj_MessageBox/_btnOk");
        player.Do("drag Demonstration1/img_Drag -200 0");
        Assert.InRange(demo.img_Drag.rectTransform.anchoredPosition.x, 0f, 299f);
        Assert.True(player.WaitFor(() => player.Message() == "您确定已经恢复完成了吗？\n那我们继续吧！"));
        player.Do("click GlobalDefSceen/obj_MessageBox/_btnCancel");
        player.Do("drag Demonstration1/img_Drag 1000 0");
        player.Do("wait 0.1");
        Assert.Equal(300f, demo.img_Drag.rectTransform.anchoredPosition.x);
        Assert.Equal(-0.5f, demo.OverlapMaterial.GetFloat("_LeftRight"));
        player.Do("key LeftArrow");
        Assert.Equal(299f, demo.img_Drag.rectTransform.anchoredPosition.x);
        player.Do("click GlobalDefSceen/obj_MessageBox/_btnOk");
        Assert.True(player.WaitFor(() => player.Find("Demonstration1") == null && player.Find("obj_DoubleEyePanel") != null));
    }
}

[Collection("Client")]
public class ReconnectTests : IClassFixture<GameHarness>
{
    readonly GameHarness player;

    public ReconnectTests(GameHarness player) { this.player = player; }

    [Fact]
    public void LosingTheServerReconnectsAndResumesThenTimesOutAfterFiveTries()
    {
        player.LogIn();
        GameBaseClass game = player.Enter(0, "BirdCtrl");
        Assert.True(player.Answer(game, true, player.Key));
        Assert.True(player.WaitFor(() => game.img_ShowImage.activeSelf));
        // The server stops answering: after TimeOutTime the client drops the line and connects again.
        player.Signal("STOP");
        Assert.True(player.Answer(game, true, player.Key));
        Assert.True(player.WaitFor(() => player.Show("GlobalDefSceen/obj_Loading/txt_loading") == "text \"网络断开，正在重新连接.....\"", 20));
        player.Signal("CONT");
        Assert.True(player.WaitFor(() => game.img_ShowImage.activeSelf, 20));
        Assert.Equal("text \"50%\"", player.Show("GlobalDefSceen/obj_GameCommon/txt_Progress"));
        // The server is gone: five failed connects, two seconds apart, end in the timeout message.
        player.KillServer();
        Assert.True(player.WaitFor(() => player.Message() == "连接服务器超时", 30));
    }
}
