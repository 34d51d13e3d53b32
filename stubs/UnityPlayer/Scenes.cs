// Stand-in for the client's Unity scenes: the scene table of the player. Each scene names its root
// objects and their scripts; Builder fills every other Inspector field. What the table says beyond
// that: which components a GameObject field carries where the code fetches one, the array lengths
// the code indexes, the objects that start hidden, the animation events their clips call, and the
// buttons the scene wires to a script.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Builder;

public static partial class Scenes
{
    public static void Register()
    {
        SceneManager.RegisterScene("StartPageScene", StartPageScene);
        SceneManager.RegisterScene("GlobalDefSceen", GlobalDefSceen);
        SceneManager.RegisterScene("LoginScene", LoginScene);
        SceneManager.RegisterScene("MainSceen", MainSceen);
        SceneManager.RegisterScene("ForestSceen", ForestSceen);
        SceneManager.RegisterScene("Whac-A-Mole", WhacAMole);
        SceneManager.RegisterScene("PetVSPet", PetVSPet);
        SceneManager.RegisterScene("FishSceen", FishSceen);
        SceneManager.RegisterScene("DoubleEye", DoubleEye);
    }

    static void Carry(string key, params Type[] components) { Carries[key] = components; }

    static void Hide(params string[] keys) { Hidden.UnionWith(keys); }

    // A panel object: the script it carries, hidden until the code shows it.
    static void Panel(string key, Type script) { Carry(key, script); Hide(key); }

    static void StartPageScene()
    {
        Lengths["StartPageMain.btn_ChangePage"] = 6;
        Carry("StartPageMain.img_StartAnimation", typeof(Animator));
        Hidden.Add("StartPageMain.img_StartAnimation");
        Inside["StartPageMain.txt_EyeSystemIndroduce"] = "obj_EyeSystem";
        Inside["StartPageMain.txt_AboutUsInduce"] = "obj_About";
        Inside["StartPageMain.btn_ProfessionPCDetail"] = "obj_More";
        Inside["StartPageMain.btn_FunDetail"] = "obj_More";
        // The guide's page animations end in the event that records the page (AnimationEventCallBack).
        Carry("StartPageMain.ani_NewGuidShow", typeof(AnimationEventCallBack));
        string[] pages = { "PCLogoAnimation", "SingleTaskAnimation", "SingleTaskTipAnimation", "IntroducePageAnimation", "PetAndHarmAnimation", "CustomHelpAnimation" };
        string[] ends = { "SetLoginPage", "SetSingleTaskPage", "SetSingleEyeTaskTipPage", "SetIntroducePage", "SetPetAndHarmPage", "SetCustomHelpPage" };
        for (int i = 0; i < pages.Length; i++) Animator.Events[pages[i]] = ends[i];
        // The platform switch turns the phone page off and the PC page (StartPageMain) on.
        Empty.Add("PlaformControlPage.obj_PC");
        PlaformControlPage platform = Root<PlaformControlPage>("PlaformControlPage");
        Root<EventSystem>("EventSystem");
        platform.obj_PC = Root<StartPageMain>("StartPageMain");
    }

    // The global canvas (message box, toast, settings, help, game HUD, progress, loading) and the
    // objects that live for the whole run: General, WebServers, GameUpdate and the game socket.
    static void GlobalDefSceen()
    {
        Games();
        Panel("GlobalDefSceen.obj_MessageBox", typeof(MessagePanel));
        Panel("GlobalDefSceen.obj_Toast", typeof(ToastPanel));
        Panel("GlobalDefSceen.obj_Set", typeof(VoiceControl));
        Panel("GlobalDefSceen.obj_Help", typeof(HelpPanel));
        Panel("GlobalDefSceen.obj_GameCommon", typeof(GameCommon));
        Panel("GlobalDefSceen.obj_Progress", typeof(ProgressPanel));
        Panel("GlobalDefSceen.obj_GameAnimation", typeof(GameAnimationPanel));
        Panel("GlobalDefSceen.obj_GameAccount", typeof(GameAccount));
        Panel("GlobalDefSceen.obj_Loading", typeof(LoadingPanel));
        Carry("VoiceControl._Camera", typeof(AudioSource));
        Carry("VoiceControl.obj_GameSound1", typeof(AudioSource));
        Carry("VoiceControl.obj_GameSound2", typeof(AudioSource));
        Carry("VoiceControl.obj_StorySound", typeof(AudioSource));
        foreach (string b in new[] { "btn_BGMusicSwitch", "btn_MusicSwitch", "btn_StorySound" })
            Kids["VoiceControl." + b] = new[] { typeof(Transform) };
        Carry("GameCommon.img_TipPet", typeof(Animator));
        Kids["GameCommon.img_TipPet"] = new[] { typeof(Text) };
        Carry("LoadingPanel.img_Load", typeof(Animator));
        Empty.UnionWith(new[] { "General.MainScene", "General.canvas" });
        Root<General>("General");
        Root<WebServers>("WebServers");
        Root<GameUpdate>("GameUpdate");
        Root<SocketHandle>("SocketHandle");
        Root<GameSocketHandle>("GameSocketHandle");
        Root<GlobalDefSceen>("GlobalDefSceen");
        GlobalDefSceenPanels();  // the settings and help panels as the plaza uses them (ScenesPlaza.cs)
    }

    // What the game scenes use of the global canvas: the birds of the game animation, and the
    // joystick's axes, read for every scene.
    static void Games()
    {
        Lengths["GameAnimationPanel.img_Birds"] = 3;
        Root<JoySticksController>("JoySticksController");
    }

    static void LoginScene()
    {
        Panel("LoginMSceen.obj_LoginPanel", typeof(LoginPanel));
        Kids["LoginMSceen.obj_PC"] = new[] { typeof(Transform), typeof(Transform) };
        Hide("LoginPanel.obj_TipChangePWPanel");
        Inside["LoginPanel.txt_Message"] = "obj_TipChangePWPanel";
        Inside["LoginPanel.btn_ChangePW"] = "obj_TipChangePWPanel";
        Inside["LoginPanel.btn_CloseTipPanel"] = "obj_TipChangePWPanel";
        Root<LoginMSceen>("LoginMSceen");
    }
}
