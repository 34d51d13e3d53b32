/*
 * Runs the start page: a launch animation on first run, four tab panels shown one at a time, a
 * six-page guide played through Animator states, and a start button that leads to the login scene.
 * Start sets frame rate and resolution, registers this instance, names the page buttons, wires the
 * clicks and opens the guide tab. pageNum, shared with AnimationEventCallBack, is 0 when the guide
 * tab has just opened and 1 to 6 on a guide page. Starting loads the global scene if needed,
 * checks the server version, then updates or loads LoginScene and unloads this scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using static global;
using Monitorproperty;
using ResolutionLibrary;
using UnityEngine.SceneManagement;
using System;

public class StartPageMain : MonoBehaviour {

    /// <summary>
    /// 记录当前页面
    /// </summary>
    [HideInInspector]
    public int pageNum = 0;

    /// <summary>
    /// 启动Animation
    /// </summary>
    public Image img_StartAnimation;

    /// <summary>
    /// 新手指引按钮
    /// </summary>
    public Button btn_NewUserGuide;

    /// <summary>
    /// 视知觉学习系统按钮
    /// </summary>
    public Button btn_EyeSystem;

    /// <summary>
    /// 产品按钮
    /// </summary>
    public Button btn_More;

    /// <summary>
    /// 公司按钮
    /// </summary>
    public Button btn_AboutUs;

    /// <summary>
    /// 退出按钮
    /// </summary>
    public Button btn_Close;

    /// <summary>
    /// 进入主程序按钮
    /// </summary>
    public Button btn_StartMianExe;

    /// <summary>
    /// 专业版产品详情按钮
    /// </summary>
    public Button btn_ProfessionPCDetail;

    /// <summary>
    /// X友我爱版产品详情按钮
    /// </summary>
    public Button btn_FunDetail;

    /// <summary>
    ///  从iPhone logo  -> 单病件训练按钮区  -> 视知觉疗法简介
    /// (02/05/added)
    /// -------------------------------------
    /// From iPhone logo page ->  play some animation to jump 
    /// to the page which has single training items.  ->  to the page that 
    /// has several button to open other introduction pages. 
    /// </summary>
    public Button[] btn_ChangePage;

    /// <summary>
    /// 分页右边箭头
    /// </summary>
    public Button btn_Right;

    /// <summary>
    /// 分页左边箭头
    /// </summary>
    public Button btn_Left;

    /// <summary>
    /// 移动左右图片
    /// </summary>
    public Button btn_Move;

    /// <summary>
    /// 进度动画
    /// </summary>
    public LoadProgress obj_Load;

    /// <summary>
    /// 新手指引面板
    /// </summary>
    public GameObject obj_NewUserGuide;

    /// <summary>
    /// 视知觉学习系统面板
    /// </summary>
    public GameObject obj_EyeSystem;

    /// <summary>
    /// 产品介绍面板
    /// </summary>
    public GameObject obj_More;

    /// <summary>
    /// 关于我们面板
    /// </summary>
    public GameObject obj_About;

    /// <summary>
    /// 新手指引动画
    /// </summary>
    public Animator ani_NewGuidShow;

    /// <summary>
    /// 视知觉介绍文本
    /// </summary>
    public Text txt_EyeSystemIndroduce;

    /// <summary>
    /// 关于我们文本
    /// </summary>
    public Text txt_AboutUsInduce;

    /// <summary>
    /// 视知觉学习法介绍
    /// </summary>
    private readonly string eyeSystemIntroduce = "<size=18><b>1、视知觉学习是什么？</b></size> 　　视知觉学习是指经过大量视觉任务的练习引起的视知觉能力的提升。视知觉学习过程中，视觉神经系统会发生相应的改变。\n　　视知觉学习法的作用原理是使用具备特定视觉特征的刺激，通过精心设计的任务模式，强制性调用大脑视皮层内特定的神经细胞群，增强这部分细胞群的功能，进而使相关的视觉功能得到改善或提高。视知觉学习过程中，大脑视皮层内的神经细胞在形态、结构和功能等多方面均会发生改变。这一改变也被称为“神经可塑性”，常表现为神经细胞数量的改变、神经细胞间突触连接密度的调整、神经细胞附近毛细血管数量的变化等多种形式。\n\n<size=18><b>2、为什么视知觉学习法治疗弱视效果更好？</b></size>\n　　弱视是一种发育性眼科疾病，临床上多表现为眼部无器质性病变但视力等视觉功能低于正常水平。弱视患者的视觉神经系统存在功能性障碍，主要是由大脑视皮层的发育滞后所导致。大量的科学研究表明，弱视患者的视觉神经系统内存在着相当可观的可塑性，合理利用这些可塑性可实现弱视的治疗。视知觉学习法利用神经系统可塑性的效率远远高于普通方法，因而治疗弱视的效果也更好。也正因为如此，对于神经可塑性较低的成人弱视患者，普通的治疗方法疗效甚微，而使用视知觉学习法依然可以获得良好的治疗效果。\n\n<size=18><b>3、视知觉学习法的核心特点</b></size>\n　（1）足够强度的治疗模式\n　（2）极限处治疗方法\n　（3）最匹配的视觉信号刺激\n\n<size=18><b>4、视知觉学习疗法的治疗效果</b></size>\n　　视知觉学习疗法是目前唯一有明确理论依据和临床验证的、可以有效治疗大龄儿童和成人弱视的方法。这主要是因为相较于仍处于视觉发育期内的儿童弱视患者，大龄儿童和成人弱视患者的神经可塑性较低，普通的治疗方法疗效甚微，而视知觉学习法利用神经系统可塑性的效率远远高于普通方法，因而治疗弱视的效果也更好。\n　　临床研究表明，使用视知觉学习疗法治疗弱视的效率接近普通治疗方法的10倍。对于成年弱视患者而言，早一天治愈弱视，早一天拥有正常的视觉功能，就能够早一天进入正常的生活和工作状态。对于儿童弱视患者而言，治愈弱视除了能够让孩子及早进入正常的生活和学习状态，更重要的是防止孩子因为弱视而造成大脑的发育障碍引起阅读能力、计算能力、注意力、记忆力等各项认知功能的低下。";

    /// <summary>
    /// 关于我们介绍
    /// </summary>
    private readonly string abountUsIntroduce = "<size=18><b>公司介绍：</b></size>\n　示例视觉科技有限公司是一家以互联网服务为主要营运方式的新型医疗服务企业，致力于为用户提供全世界最优质、最高效的视觉康复服务。\n　　示例视知觉学习治疗软件应用的弱视视知觉学习疗法来自中国科学技术大学视觉研究实验室。示例视觉科技有限公司依托中国科学技术大学视觉研究实验室、中国科学院脑功能与脑疾病重点实验室和中国科学技术大学先进技术研究院,致力于国际最先进科研成果的转化工作，拥有着视知觉领域国际领先的核心技术。视觉研究实验室在弱视的视功能损伤机制和视功能恢复途径方面进行了多年的探索和研究，相关成果曾被中央电视台、《纽约时报》等国内外媒体广泛报导。\n\n　在移动互联网应用环境快速发展的今天，我们力争以卓越的产品设计和先进的网络技术服务，为全世界用户提供全新的视觉康复体验。\n\n<size=18><b>我们的优势：</b></size>\n　1. 科研团队：中国科学技术大学视觉研究实验室等国际领先科研机构\n　2. 适用对象：覆盖全年龄段，唯一一款可以治疗成人弱视的产品\n　3. 技术创新：视知觉学习技术 + 互联网云服务技术\n　4. 治疗体系：检测—评估—治疗方案—实时监控\n　5. 软件平台：电脑客户端、移动端（iOS、android）\n　6. 售后服务：贴心周到的服务体系，客服全天在线\n\n<size=18><b>联系我们：</b></size>\n　联系电话：400-000-0000   13800000000\n　客服QQ：10000000";

    /// <summary>
    /// 总页数
    /// </summary>
    private readonly int totalPageNum = 6;

    /// <summary>
    /// 静态实例
    /// </summary>
    public static StartPageMain StartPageMainInstance;

    void Awake()
    {
        
    }

    // Use this for initialization
    void Start () {
        
        // Low priority for background loading favors frame rate over loading speed for the
        // asynchronous scene loads started later.
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        Application.targetFrameRate = 60;
        
        try
        {
            // Tries the monitor's reported resolution in full screen; if that call throws,
            // ScreenResolution supplies the width and height instead.
            Screen.SetResolution(Monitorproperty.Monitorproperty.Instance().getScreenResolvingPowerX(),
                Monitorproperty.Monitorproperty.Instance().getScreenResolvingPowerY(), true);
        }
        catch (Exception)
        {

            Screen.SetResolution(ScreenResolution.GetWidth(),
                ScreenResolution.GetHeight(), true);
        }
        // The loader stays hidden until the start button is pressed.
        obj_Load.gameObject.SetActive(false);

        /*
         * 只在app第一次启动的时候显示启动动画
         */
        if (GlobalDef.isFirstLoad)
        {
            // Clearing the static flag means a later reload of this scene skips the launch
            // animation.
            GlobalDef.isFirstLoad = false;
            img_StartAnimation.gameObject.SetActive(true);
        }
        // AnimationEventCallBack reads the page state through this field, so it must not be called
        // before this line runs.
        StartPageMainInstance = this;
        //加载页面设置
        InitScene();
        // The delay is the length in seconds of the current state on layer 0 of the launch image's
        // Animator, so the image is hidden once that clip has played through.
        Invoke("HideStartAnimation", img_StartAnimation.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        AddListenEvent();
        btn_NewUserGuide.Select();
        // Opens the guide tab first, which also sets pageNum to 0.
        OnNewUserGuide();
    }
	
	// Update is called once per frame
	void Update () {
    
    }

    /// <summary>
    /// 加载页面设置
    /// </summary>
    void InitScene()
    {

        // Indices 1 to 5 are named here and index 0 by PlaformControlPage; OnLeftPage and
        // OnRightPage play the state whose name matches, so each name must be a state of
        // ani_NewGuidShow and the array needs at least six entries.
        btn_ChangePage[1].name = "SingleTaskAnimation";
        btn_ChangePage[2].name = "SingleTaskTipAnimation";
        btn_ChangePage[3].name = "IntroducePageAnimation";
        btn_ChangePage[4].name = "PetAndHarmAnimation";
        btn_ChangePage[5].name = "CustomHelpAnimation";

        // The texts carry size and bold rich-text tags, which render only on Text components with
        // rich text turned on.
        txt_EyeSystemIndroduce.text = eyeSystemIntroduce;
        txt_AboutUsInduce.text = abountUsIntroduce;
    }

    /// <summary>
    /// 隐藏启动动画
    /// </summary>
    void HideStartAnimation()
    {
        img_StartAnimation.gameObject.SetActive(false);
    }

    /// <summary>
    /// 注册界面事件
    /// </summary>
    void AddListenEvent()
    {
        btn_AboutUs.onClick.AddListener(OnAboutUs);
        btn_EyeSystem.onClick.AddListener(OnEyeSystem);
        btn_More.onClick.AddListener(OnMoreProduct);
        btn_NewUserGuide.onClick.AddListener(OnNewUserGuide);
        btn_StartMianExe.onClick.AddListener(OnStartExe);
        btn_Close.onClick.AddListener(() => { Application.Quit(); });
        // Page buttons play their animation directly and leave pageNum unchanged.
        btn_ChangePage[0].onClick.AddListener(OnClickIphoneLogoAnimation);
        btn_ChangePage[1].onClick.AddListener(OnClickSingleTaskAnimation);
        btn_ChangePage[2].onClick.AddListener(OnClickSingleTaskTipAnimation);
        btn_ChangePage[3].onClick.AddListener(OnClickIntroducePageAnimation);
        btn_ChangePage[4].onClick.AddListener(OnClickPetAndHarmAnimation);
        btn_ChangePage[5].onClick.AddListener(OnClickCustomHelpAnimation);
        btn_Left.onClick.AddListener(OnLeftPage);
        btn_Right.onClick.AddListener(OnRightPage);
        btn_ProfessionPCDetail.onClick.AddListener(OnClickProDetail);
        btn_FunDetail.onClick.AddListener(OnClickFunDetail);
    }

    private void OnMove(GameObject goGameObject)
    {
        Debug.Log("移动++++++++++++++++++++++++++++");
    }

    /// <summary>
    /// 跳转专业版介绍界面
    /// </summary>
    private void OnClickProDetail()
    {
        // Both detail buttons open a URL taken from General in the system browser.
        Application.OpenURL(General.ProProductUrl);
    }

    /// <summary>
    /// 跳转家庭通用版介绍界面
    /// </summary>
    private void OnClickFunDetail()
    {
        Application.OpenURL(General.FunProductUrl);
    }

    /// <summary>
    /// 初始化按钮颜色
    /// </summary>
    private void InitBtnSprite()
    {
        // Clears the EventSystem selection and gives all four tab buttons their disabled sprite;
        // each tab handler then sets its own button to the pressed sprite.
        EventSystem.current.SetSelectedGameObject(null);
        btn_NewUserGuide.image.sprite = btn_NewUserGuide.spriteState.disabledSprite;
        btn_AboutUs.image.sprite = btn_AboutUs.spriteState.disabledSprite;
        btn_EyeSystem.image.sprite = btn_EyeSystem.spriteState.disabledSprite;
        btn_More.image.sprite = btn_More.spriteState.disabledSprite;
    }

    /// <summary>
    /// 新手指引界面
    /// </summary>
    private void OnNewUserGuide()
    {
        InitBtnSprite();
        // Only the guide tab resets pageNum; with 0 stored, the right arrow next goes to page 1
        // and the left arrow does nothing.
        pageNum = 0;
        btn_NewUserGuide.image.sprite = btn_NewUserGuide.spriteState.pressedSprite;
        obj_NewUserGuide.SetActive(true);
        obj_About.SetActive(false);
        obj_EyeSystem.SetActive(false);
        obj_More.SetActive(false);
    }

    /// <summary>
    /// 视知觉学习系统界面
    /// </summary>
    private void OnEyeSystem()
    {
        InitBtnSprite();
        // The other three tab handlers follow the same pattern and leave pageNum as it is.
        btn_EyeSystem.image.sprite = btn_EyeSystem.spriteState.pressedSprite;
        obj_NewUserGuide.SetActive(false);
        obj_About.SetActive(false);
        obj_EyeSystem.SetActive(true);
        obj_More.SetActive(false);
    }

    /// <summary>
    /// 更多产品
    /// </summary>
    private void OnMoreProduct()
    {
        InitBtnSprite();
        btn_More.image.sprite = btn_More.spriteState.pressedSprite;
        obj_NewUserGuide.SetActive(false);
        obj_About.SetActive(false);
        obj_EyeSystem.SetActive(false);
        obj_More.SetActive(true);
    }

    /// <summary>
    /// 关于我们界面
    /// </summary>
    private void OnAboutUs()
    {
        InitBtnSprite();
        btn_AboutUs.image.sprite = btn_AboutUs.spriteState.pressedSprite;
        obj_NewUserGuide.SetActive(false);
        obj_About.SetActive(true);
        obj_EyeSystem.SetActive(false);
        obj_More.SetActive(false);
    }

    /// <summary>
    /// 左移一页
    /// </summary>
    private void OnLeftPage()
    {
        // Page 1 is the lowest the left arrow reaches, so pageNum 0 or 1 is ignored.
        if (pageNum <= 1)
        {
            return;
        }
        pageNum--;
        // The state name comes from the button for the new page, at index pageNum - 1. Example:
        // from page 3, pageNum becomes 2 and btn_ChangePage[1], named SingleTaskAnimation, is
        // played.
        ani_NewGuidShow.Play(btn_ChangePage[pageNum - 1].name);
    }

    /// <summary>
    /// 右移一页
    /// </summary>
    private void OnRightPage()
    {
        // Only equality with totalPageNum stops the move. Example: from pageNum 0 it becomes 1 and
        // btn_ChangePage[0], named PCLogoAnimation by PlaformControlPage, is played; at 6 nothing
        // happens.
        if (pageNum == totalPageNum)
        {
            return;
        }
        pageNum++;
        ani_NewGuidShow.Play(btn_ChangePage[pageNum - 1].name);
    }

    /// <summary>
    /// 进入主程序
    /// </summary>
    void OnStartExe()
    {
        // Disabled so repeated clicks cannot start several loads; a failed version check
        // re-enables it.
        btn_StartMianExe.interactable = false;
        ShowGloabScene();
    }

    /// <summary>
    /// 进度条显示
    /// </summary>
    void ShowGloabScene()
    {
        // Shows the loader object; the spinner itself starts only when LoadLoginScene is called.
        obj_Load.gameObject.SetActive(true);
        // A null GlobalSC means the global scene is not loaded yet: it is loaded additively first,
        // about a second after the spinner starts, and GetVersionNum runs when it is done;
        // otherwise the version request starts at once.
        if (global.Global.GlobalSC == null)
        {
            obj_Load.LoadLoginScene("GlobalDefSceen", GetVersionNum);
        }
        else
        {
            GetVersionNum();
        }
    }

    #region 页码设置动画
    /// <summary>
    /// 点击iPhone logo按钮
    /// (02/05/added)
    /// </summary>
    void OnClickIphoneLogoAnimation()
    {
        // Each of these handlers plays the fixed state name that matches its page button's name.
        ani_NewGuidShow.Play("PCLogoAnimation");
    }

    /// <summary>
    /// 点击训练项目按钮
    /// </summary>
    void OnClickSingleTaskAnimation()
    {
        ani_NewGuidShow.Play("SingleTaskAnimation");
    }

    /// <summary>
    /// 点击训练项目介绍按钮
    /// </summary>
    void OnClickSingleTaskTipAnimation()
    {
        ani_NewGuidShow.Play("SingleTaskTipAnimation");
    }

    /// <summary>
    /// 点击视知觉学习按钮
    /// </summary>
    void OnClickIntroducePageAnimation()
    {
        ani_NewGuidShow.Play("IntroducePageAnimation");
    }

    /// <summary>
    /// 点击效果验证按钮
    /// </summary>
    void OnClickPetAndHarmAnimation()
    {
        ani_NewGuidShow.Play("PetAndHarmAnimation");
    }

    /// <summary>
    /// 点击训练介绍按钮
    /// </summary>
    void OnClickCustomHelpAnimation()
    {
        ani_NewGuidShow.Play("CustomHelpAnimation");
    }
    #endregion
    public void ShowOwn()
    {
        // Turns this page's object back on.
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 获取版本号
    /// </summary>
    private void GetVersionNum()
    {
        // A five-second timer that GetVersionBack cancels, so the weak-network message appears
        // only when no reply has arrived by then.
        Invoke("NoticeWebNetBad", 5f);
        if (WebServers.Instance() != null)
        {
            if (Global.GlobalSC != null)
            {
                // The global scene is also asked for its config before the version request is
                // sent.
                Global.GlobalSC.GetConfigInfo();
            }
            WebServers.Instance().GetConfigInfo(GetVersionBack);
        }
    }

    private void NoticeWebNetBad()
    {
        Global.GlobalSC.ShowMessage("当前网络状况太差了\n请换个时间再开始吧！", 0, true);
    }

    /// <summary>
    /// 获取版本回答
    /// </summary>
    private void GetVersionBack(umVersionBack back)
    {
        // Any reply, whatever its code, stops the timeout and hides the toast first.
        CancelInvoke("NoticeWebNetBad");
        Global.GlobalSC.HideToast();
        // Any code other than "2000" shows the server message and stops here, leaving the login
        // scene unloaded and the start button ready for another try.
        if (back.code != General.InstanceGeneralClasss.rightCode)
        {
            btn_StartMianExe.interactable = true;
            Global.GlobalSC.ShowMessage(back.message, 0, true);
            return;
        }
        // The notice is shown while nothing is stored (or "No1"); it is then replaced with
        // "NoNo1" so the notice appears once.
        if (PlayerPrefs.GetString("No1", "No1").Equals("No1"))
        {
            Global.GlobalSC.ShowMessage("为保证训练顺利，请卸载或关闭360等检测工具！", 0, true);
            PlayerPrefs.SetString("No1", "NoNo1");
        }
        //如果版本号不同则更新
        if (back.data != General.InstanceGeneralClasss.Version && General.InstanceGeneralClasss.Version != string.Empty)
        {
            // Reached when the server's version differs from the local one and the local one is
            // not empty. Example: local 1.0 against server 1.1 starts the update coroutine and
            // skips the login scene; an empty local version always goes to login.
            StartCoroutine(GameUpdate.Instance().PCUpdate());
        }
        else
        {
            Global.GlobalSC.ShowLoading("正在加载登录场景中。。。");
            // LoginScene is added alongside this scene; HideOwnAndInitInfo runs once it has
            // loaded.
            obj_Load.LoadLoginScene("LoginScene", HideOwnAndInitInfo);
        }
    }

    /// <summary>
    /// 隐藏本对象
    /// </summary>
    public void HideOwnAndInitInfo()
    {
        // The spinner and loader are turned off and the loading message hidden before the unload,
        // since unloading this scene destroys this object.
        obj_Load.ani_img_LoadProgress.gameObject.SetActive(false);
        obj_Load.enabled = false;
		Global.GlobalSC.HideLoading ();
        // Unloads the scene that holds this object, leaving the additively loaded scenes in place.
        SceneManager.UnloadScene(this.gameObject.scene.name);
        // Frees assets no longer referenced after the unload, then runs a garbage collection.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    ///  动画结束回调
    /// </summary>
    public void InitButtonState()
    {
        // Clears the UI selection, then puts every page button and both arrows back on their
        // disabled sprite; the AnimationEventCallBack methods call this first and then press one
        // button and at most one arrow.
        EventSystem.current.SetSelectedGameObject(null);
        for (int i = 0; i < btn_ChangePage.Length; i++)
        {
            btn_ChangePage[i].image.sprite = btn_ChangePage[i].spriteState.disabledSprite;
        }
        btn_Right.image.sprite = btn_Right.spriteState.disabledSprite;
        btn_Left.image.sprite = btn_Left.spriteState.disabledSprite;
    }

    /// <summary>
    /// 加载全局场景
    /// </summary>
    void LoadGlobalSceen()
    {
        // Adds GlobalDefSceen through the older Application API, unlike the asynchronous load in
        // ShowGloabScene.
        Application.LoadLevelAdditive("GlobalDefSceen");
    }
}
