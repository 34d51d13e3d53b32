/*
 * Drives the running client through a PlayerHarness with text commands such as click, type and
 * wait, then inspects the scene by path through Find, Show and Message. Each test class gets one
 * harness from its class fixture and calls Start in its constructor, and the classes share the
 * "Client" collection so they run one after another against that client. Printed captures what the
 * client writes to standard output by swapping file descriptor 1. Data writes a copy of the
 * server's JSON with its version changed or removed, and the two derived harnesses start against
 * those copies.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using Xunit;

[Collection("Client")]
public class StartTests : IClassFixture<PlayerHarness>
{
    readonly PlayerHarness player;

    /// <summary>
    /// xUnit builds a new instance for each test, so Start runs before every test while the harness
    /// is made once per class.
    /// </summary>
    public StartTests(PlayerHarness player)
    {
        this.player = player;
        player.Start();
    }

    /// <summary>
    /// Working on the raw descriptor catches output from any writer of descriptor 1, not only the
    /// Console class.
    /// </summary>
    [DllImport("libc")] static extern int dup(int fd);
    [DllImport("libc")] static extern int dup2(int fd, int fd2);
    [DllImport("libc")] static extern int close(int fd);

    // What the lines print on standard output (OpenURL, the win32 stand-in's ShowWindow).
    string Printed(params string[] lines)
    {
        string file = Path.GetTempFileName();
        // A copy of descriptor 1 is kept so it can be put back once the commands have run.
        int saved = dup(1);
        using (FileStream f = File.OpenWrite(file))
        {
            // Descriptor 1 now points at the temp file until the finally block restores it.
            dup2((int)f.SafeFileHandle.DangerousGetHandle(), 1);
            // Flushing before the restore makes buffered Console text land in the file, and
            // closing the saved copy releases the extra descriptor after each call.
            try { foreach (string line in lines) player.Do(line); }
            finally { Console.Out.Flush(); dup2(saved, 1); close(saved); }
        }
        // The FileStream is disposed by now, so every write has reached the file.
        return File.ReadAllText(file);
    }

    // The server stand-in's data with another version, or none (null).
    public static string Data(string version)
    {
        // Four folders above the test binary's folder is taken as the root that holds the stubs
        // folder.
        string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        string file = Path.GetTempFileName();
        // The pattern also takes the trailing comma, so passing null removes the whole version
        // entry; it expects exactly one space after the colon.
        File.WriteAllText(file, Regex.Replace(File.ReadAllText(Path.Combine(root, "stubs/GameServer/GameServer.json")),
            "\"version\": \"[^\"]*\",", version == null ? "" : "\"version\": \"" + version + "\","));
        return file;
    }

    void OpenLoginPanel()
    {
        // The login button becomes clickable only once Show reports it as a plain "button" with no
        // disabled state.
        player.Do("click StartPageMain/btn_StartMianExe");
        Assert.True(player.WaitFor(() => player.Show("LoginMSceen/btn_Login") == "button"));
        player.Do("click LoginMSceen/btn_Login");
    }

    void LogIn(string account, string password)
    {
        player.Do("type LoginMSceen/obj_LoginPanel/ipt_UserName " + account);
        player.Do("type LoginMSceen/obj_LoginPanel/ipt_PassWord " + password);
        // Nothing here waits for the outcome, so callers follow with WaitFor.
        player.Do("click LoginMSceen/obj_LoginPanel/btn_Login");
    }

    [Fact]
    public void StartPageTabsPagesLinksAndClose()
    {
        player.Do("click StartPageMain/btn_EyeSystem");
        Assert.NotNull(player.Find("StartPageMain/obj_EyeSystem"));
        Assert.Null(player.Find("StartPageMain/obj_NewUserGuide"));
        player.Do("click StartPageMain/btn_NewUserGuide");
        player.Do("click StartPageMain/btn_Right");
        Assert.Equal("animation PCLogoAnimation", player.Show("StartPageMain/ani_NewGuidShow"));
        // Page 4's animation ends in the event that records the page; the right arrow goes on to page 5.
        player.Do("click StartPageMain/IntroducePageAnimation");
        player.Do("wait 1.2");
        player.Do("click StartPageMain/btn_Right");
        Assert.Equal("animation PetAndHarmAnimation", player.Show("StartPageMain/ani_NewGuidShow"));
        // The three clicks run inside one capture, so both product addresses must appear in the
        // same output.
        string printed = Printed("click StartPageMain/btn_More", "click StartPageMain/obj_More/btn_ProfessionPCDetail", "click StartPageMain/obj_More/btn_FunDetail");
        Assert.Contains("OpenURL " + General.ProProductUrl, printed);
        Assert.Contains("OpenURL " + General.FunProductUrl, printed);
        player.Do("click StartPageMain/btn_Close");
        // Closing from the start page ends the client, which the harness reports through Quit.
        Assert.True(player.Quit);
    }

    [Fact]
    public void TheSameVersionOpensTheLoginScreenOnceAssetInfoIsRead()
    {
        player.Do("click StartPageMain/btn_StartMianExe");
        Assert.True(player.WaitFor(() => player.Find("LoginMSceen/btn_Login") != null));
        // The login button starts disabled and turns into a plain button once the asset info has
        // been read; by then the start page is gone.
        Assert.Equal("disabled, button", player.Show("LoginMSceen/btn_Login"));
        Assert.True(player.WaitFor(() => player.Show("LoginMSceen/btn_Login") == "button"));
        Assert.Null(player.Find("StartPageMain"));
    }

    [Fact]
    public void LogInOpensThePlazaWithTheUsersData()
    {
        OpenLoginPanel();
        LogIn("player1", "eye2024");
        // The plaza fills in after the server replies, so the first field is waited on and the
        // others are then read directly.
        Assert.True(player.WaitFor(() => player.Show("MainPlaza/txt_Glod") == "text \"2600\""));
        Assert.Equal("text \"张明\"", player.Show("MainPlaza/txt_UserNickName"));
        Assert.StartsWith("text \"视知觉训练：2次/天", player.Show("MainPlaza/img_GlodDiamondsTip/Text"));
    }

    [Fact]
    public void LoginShowsTheServersMessageOrThatAFieldIsEmpty()
    {
        OpenLoginPanel();
        LogIn("player1", "");
        // The empty-field message appears at once, with no wait, while the wrong password below
        // needs a server round trip and so uses WaitFor.
        Assert.Equal("用户名或密码不能为空", player.Message());
        player.Do("click GlobalDefSceen/obj_MessageBox/_btnOk");
        LogIn("player1", "wrong");
        Assert.True(player.WaitFor(() => player.Message() == "账号或密码错误"));
        // The first box's hide animation gave way to the second's show: the message stays.
        player.Do("wait 1");
        Assert.Equal("账号或密码错误", player.Message());
        Assert.Null(player.Find("MainPlaza"));
    }

    [Fact]
    public void RememberPasswordFillsTheFieldsOnTheNextStart()
    {
        // The same flow runs with the toggle off and then on, restarting the client each time to
        // see what was stored.
        foreach (bool remember in new[] { false, true })
        {
            OpenLoginPanel();
            player.Do("wait 0.1");
            if (player.Find("LoginMSceen/obj_LoginPanel/tog_RememberPassWord").GetComponent<Toggle>().isOn != remember)
                player.Do("click LoginMSceen/obj_LoginPanel/tog_RememberPassWord");
            LogIn("newuser", "123456");
            // The change-password tip appearing is the sign that this log-in went through.
            Assert.True(player.WaitFor(() => player.Find("LoginMSceen/obj_LoginPanel/obj_TipChangePWPanel") != null));
            // The password is not kept in plain text.
            Assert.DoesNotContain("123456", File.ReadAllText(Path.Combine(UnityEngine.Application.persistentDataPath, "PlayerPrefs.txt")));
            // A restart makes the login panel read what the previous session stored.
            player.Start();
            OpenLoginPanel();
            player.Do("wait 0.1");
            Assert.Equal(remember ? "input \"newuser\"" : "input \"\"", player.Show("LoginMSceen/obj_LoginPanel/ipt_UserName"));
            Assert.Equal(remember ? "input \"123456\"" : "input \"\"", player.Show("LoginMSceen/obj_LoginPanel/ipt_PassWord"));
            // Restarting again leaves the next pass of the loop with the start page rather than an
            // open login panel.
            player.Start();
        }
    }

    [Fact]
    public void AnHttpErrorOnLoginShowsAMessageAndFreesTheLoginButton()
    {
        OpenLoginPanel();
        // severURL is read and replaced by reflection on the shared General instance and put back
        // in finally, so later tests use the original address.
        var url = typeof(General).GetField("severURL");
        object api = url.GetValue(General.InstanceGeneralClasss);
        url.SetValue(General.InstanceGeneralClasss, api + "/missing");   // answered 404
        try
        {
            LogIn("player1", "eye2024");
            Assert.True(player.WaitFor(() => player.Message() == "请求失败"));
            // After the failure the log-in button must be usable again.
            Assert.True(player.Find("LoginMSceen/obj_LoginPanel/btn_Login").GetComponent<Button>().interactable);
        }
        finally { url.SetValue(General.InstanceGeneralClasss, api); }
    }

    // An error reply to the user or game data asked for after the log-in lifts the screen's mask.
    [Fact]
    public void AnErrorReplyAfterTheLoginLiftsTheMask()
    {
        OpenLoginPanel();
        var screen = player.Find("LoginMSceen").GetComponent<LoginMSceen>();
        foreach (string reply in new[] { "LoadUserInfoBack", "LoadGameDataBack" })
        {
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            // SetShowMask is private, so it is invoked by reflection to raise the mask; the reply
            // handler is then called directly with an error, and no server reply is needed.
            typeof(LoginMSceen).GetMethod("SetShowMask", flags).Invoke(screen, null);
            var back = typeof(LoginMSceen).GetMethod(reply, flags);
            // The handler's own parameter type is created, and it is used through backMessageMain,
            // so it must derive from that class.
            var error = (backMessageMain)Activator.CreateInstance(back.GetParameters()[0].ParameterType);
            error.code = "4004";
            error.message = "没有数据";
            back.Invoke(screen, new object[] { error });
            Assert.False(screen.img_MasK.gameObject.activeSelf, reply);
        }
    }

    [Fact]
    public void AMessageShownByOkOrOverATimedOneStays()
    {
        OpenLoginPanel();
        // The OK callback of the first box shows a second one; after the click and a one-second
        // wait, the second message must still be shown.
        global.Global.GlobalSC.ShowMessage("一", 0, true, () => global.Global.GlobalSC.ShowMessage("二"));
        player.Do("wait 0.5");
        player.Do("click GlobalDefSceen/obj_MessageBox/_btnOk");
        player.Do("wait 1");
        Assert.Equal("二", player.Message());
        // A message shown with 0.5 is followed at once by one without it; a second later the later
        // message must remain.
        global.Global.GlobalSC.ShowMessage("三", 0.5f);
        global.Global.GlobalSC.ShowMessage("四");
        player.Do("wait 1");
        Assert.Equal("四", player.Message());
    }

    [Fact]
    public void AFailedUpdateDownloadIsNotTakenForAFinishedOne()
    {
        OpenLoginPanel();
        // The download address points at a missing path, so the request fails; six seconds later
        // the finished-update message must not be showing.
        global.Global.GlobalSC.ShowProgress(new UnityEngine.WWW(Environment.GetEnvironmentVariable("EYE_SERVER_URL") + "/missing"), true);
        player.Do("wait 6");
        Assert.NotEqual("更新完成，请安装最新游戏", player.Message());
    }

    [Fact]
    public void RegisterForgotAndChangePasswordOpenTheirAddresses()
    {
        player.Do("click StartPageMain/btn_StartMianExe");
        Assert.True(player.WaitFor(() => player.Show("LoginMSceen/btn_Login") == "button"));
        // The login button is clicked before the forgot-password link because that link lives in
        // the login panel.
        string printed = Printed("click LoginMSceen/btn_Register", "click LoginMSceen/btn_Login", "click LoginMSceen/obj_LoginPanel/txt_ForgetPassword");
        Assert.Contains("OpenURL http://www.vision-portal.example/index.php?m=Home&c=Login&a=register", printed);
        Assert.Contains("OpenURL " + General.InstanceGeneralClasss.PASSWORD_BACK_URL, printed);
        // The default password shows the change-password tip instead of going on to the plaza.
        LogIn("newuser", "123456");
        Assert.True(player.WaitFor(() => player.Show("LoginMSceen/obj_LoginPanel/obj_TipChangePWPanel/txt_Message").Contains("首次登录")));
        // The change-password address carries the account and the password as query values.
        Assert.Contains("OpenURL " + General.InstanceGeneralClasss.CHANGE_PW_URL + "&ucode=newuser&password=123456",
            Printed("click LoginMSceen/obj_LoginPanel/obj_TipChangePWPanel/btn_ChangePW"));
    }

    [Fact]
    public void ExitAndMinimizeFromTheLoginScreenAndThePlaza()
    {
        OpenLoginPanel();
        // Minimizing shows up only as a ShowWindow line on standard output, so it is checked
        // through Printed.
        Assert.Contains("ShowWindow(", Printed("click LoginMSceen/btn_PCMinimize"));
        // Exit asks for confirmation, and OK returns to the start page instead of quitting.
        player.Do("click LoginMSceen/btn_PCExit");
        Assert.Equal("您确定退出吗？", player.Message());
        player.Do("click GlobalDefSceen/obj_MessageBox/_btnOk");
        Assert.True(player.WaitFor(() => player.Find("StartPageMain/btn_StartMianExe") != null && player.Find("LoginMSceen") == null));
        OpenLoginPanel();
        LogIn("player1", "eye2024");
        Assert.True(player.WaitFor(() => player.Find("MainPlaza/btn_Exit") != null));
        Assert.Contains("ShowWindow(", Printed("click MainPlaza/btn_Minimize"));
        player.Do("click MainPlaza/btn_Exit");
        player.Do("click GlobalDefSceen/obj_MessageBox/_btnOk");
        Assert.True(player.WaitFor(() => player.Find("StartPageMain/btn_StartMianExe") != null && player.Find("MainPlaza") == null));
    }
}

/// <summary>
/// Harness started with the server data's version set to 9.9.9.
/// </summary>
public class OtherVersionServer : PlayerHarness { public OtherVersionServer() : base(StartTests.Data("9.9.9")) { } }

/// <summary>
/// Harness started with the version entry removed from the server data.
/// </summary>
public class NoVersionServer : PlayerHarness { public NoVersionServer() : base(StartTests.Data(null)) { } }

[Collection("Client")]
public class OtherVersionTests : IClassFixture<OtherVersionServer>
{
    readonly PlayerHarness player;

    public OtherVersionTests(OtherVersionServer player)
    {
        this.player = player;
        player.Start();
    }

    [Fact]
    public void AnotherVersionLooksForTheUpdaterInTheWorkingDirectory()
    {
        player.Do("click StartPageMain/btn_StartMianExe");
        // With another version the client looks for the updater; when none is found it shows a
        // message, never opens the login screen, and quits after OK.
        Assert.True(player.WaitFor(() => player.Message() == "没有找到更新文件"));
        Assert.Null(player.Find("LoginMSceen"));
        player.Do("click GlobalDefSceen/obj_MessageBox/_btnOk");
        Assert.True(player.Quit);
    }
}

[Collection("Client")]
public class VersionErrorTests : IClassFixture<NoVersionServer>
{
    readonly PlayerHarness player;

    public VersionErrorTests(NoVersionServer player)
    {
        this.player = player;
        player.Start();
    }

    [Fact]
    public void AnErrorCodeShowsItsMessage()
    {
        player.Do("click StartPageMain/btn_StartMianExe");
        // With no version in the data, the reply's message is shown and the login screen never
        // opens.
        Assert.True(player.WaitFor(() => player.Message() == "没有此公告"));
        Assert.Null(player.Find("LoginMSceen"));
    }
}
