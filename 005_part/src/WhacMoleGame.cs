/*
 * Runs rounds of a whack-a-mole game on a Unity canvas, chaining each step through iTween
 * callbacks, coroutines and Invoke. StartGame resets the squirrel and may swap in a pet egg. It
 * then places the squirrel in a random hole and grows it from height 0 to 101, after which the
 * base class's ShowImage runs. When the base class calls Result, the hammer travels to that hole,
 * strikes and returns. The success or failure branch then animates the score and calls
 * StartRealTimeImage. judgeResult, index and IsPetEgg carry round state across these asynchronous
 * steps.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using static global;

public class WhacMoleGame : GameBaseClass
{
    public RectTransform[] Rect_Hole;
    public RectTransform rect_Squirrel;
    public RectTransform rect_hammer;
    public RectTransform rect_ResultPanel;


    private Animator animator_Hammer;
    private Image[] img_Haystacks;

    public Image img_BG;
    public Image img_LightEffect;


    public Text txt_GoldNum;

    private Sprite[] secneSprite;
    private Sprite[] squirrelSprite;
    private Sprite[] squirrelSuccessSprite;
    private Sprite hammerSprite;
    private Sprite failSprite;
    private Sprite successSprite;

    /// <summary>
    /// "0" leads to SuccessResult and "1" to FailResult; any other value leads to neither, and
    /// InitGame clears it each round.
    /// </summary>
    protected string judgeResult;
    /// <summary>
    /// StartGame picks this hole, and Result and HammerAttachAnimation reuse it, so it must not
    /// change between a round's start and its strike.
    /// </summary>
    private int index;
    private int speed;
    private bool IsPetEgg;
    private int continuityCounts;
    /// <summary>
    /// Counts success results scored by IAniScore; SetRandomGetPet grants an egg only when it is
    /// exactly 100 and resets it only then.
    /// </summary>
    private int choseRightTimer;

    private Vector3 SquirreltargetPos = new Vector3(0, -40, 0);
    private Vector3 hammerTargetPos = new Vector3(100, 50);
    /// <summary>
    /// The hammer snaps back to this local position in ResetPos after each strike.
    /// </summary>
    private Vector3 hammerOriginalPos = new Vector3(-30, -293);

    void Start()
    {
        GameId = "2";
        base.Start();
        InitScence();
        InitGameSprite();
    }

    void Update()
    {

    }

    protected override void GameStart()
    {
        base.GameStart();
        StartGame();
    }


    /// <summary>
    /// Stores the outcome for ResetPos and IAniScore and starts a looping punch rotation on the
    /// squirrel image, which SuccessResult or the end of ScaleToSmall stops. It then sends the
    /// hammer to the hole chosen in StartGame, and the rest of the strike runs from iTween
    /// completion callbacks.
    /// </summary>
    protected override void Result(string result, int continuityCount)
    {
        judgeResult = result;
        continuityCounts = continuityCount;
        iTween.PunchRotation(rect_Squirrel.GetChild(0).GetChild(0).gameObject, iTween.Hash("z", 20, "time", 1, "looptype", iTween.LoopType.loop, "easetype", iTween.EaseType.easeInExpo));
        MoveToTargetPos(rect_hammer, Rect_Hole[index].localPosition);
        return;

    }

    private void JudgeClickResult(int _ClickDirection)
    {

    }


    /// <summary>
    /// IAniScore recomputes the score from judgeResult, so the value computed here takes effect
    /// only when judgeResult is neither "0" nor "1".
    /// </summary>
    private void ShowGameResult(string _ChoseResult)
    {
        int score = 0;
        if (_ChoseResult == "0")
        {
            if (continuityCounts == 0)
            {
                score = General.InstanceGeneralClasss.ScoreAddAndReduceValue;
            }
            else
            {
                score = General.InstanceGeneralClasss.ContinuityAttackGlod;
            }
        }
        else if (_ChoseResult == "1")
        {
            score = -General.InstanceGeneralClasss.ScoreAddAndReduceValue;
        }
        StartCoroutine(IAniScore(score));
    }

    /// <summary>
    /// 加载游戏素材
    /// </summary>
    private void InitGameSprite()
    {
        secneSprite = new Sprite[2];
        squirrelSprite = new Sprite[2];
        squirrelSuccessSprite = new Sprite[2];
        secneSprite[0] = LoadResources("打地鼠场景1");
        secneSprite[1] = LoadResources("打地鼠场景2");
        squirrelSprite[0] = LoadResources("地鼠1");
        squirrelSuccessSprite[0] = LoadResources("雄耗子晕");
        squirrelSprite[1] = LoadResources("地鼠2");
        squirrelSuccessSprite[1] = LoadResources("雌耗子晕");
        img_BG.sprite = LoadResources("打地鼠场景1");
        // A usex matching neither string leaves the image's current sprite here, whereas InitGame
        // falls back to index 0.
        if (Global.PlayerInfo.UserInfos.usex == "男")
        {
            rect_Squirrel.GetChild(0).GetChild(0).GetComponent<Image>().sprite = squirrelSprite[0];
        }
        else if (Global.PlayerInfo.UserInfos.usex == "女")
        {
            rect_Squirrel.GetChild(0).GetChild(0).GetComponent<Image>().sprite = squirrelSprite[1];
        }
        // Num is treated as 1-based: a hammer level of 1 selects element 0 of sp_AllHammer.
        hammerSprite = ResourcesManage.Instance().sp_AllHammer[Global.PlayerInfo.item_lvl[2].Num - 1];
        failSprite = LoadResources("失败彩带1");
        successSprite = LoadResources("恭喜过关");
        rect_hammer.GetChild(0).GetComponent<Image>().sprite = hammerSprite;
    }

    private void InitScence()
    {

        InitBaseGameScenc();
        choseRightTimer = 0;
        animator_Hammer = rect_hammer.GetChild(0).GetComponent<Animator>();
        rect_Squirrel.GetChild(1).gameObject.SetActive(false);
        rect_Squirrel.GetChild(0).GetChild(0).GetComponent<Animator>().enabled = false;


        // Child 2 of each hole is taken as its haystack image, and every haystack starts hidden.
        img_Haystacks = new Image[Rect_Hole.Length];
        for (int i = 0; i < Rect_Hole.Length; i++)
        { // 初始化草堆
            img_Haystacks[i] = Rect_Hole[i].GetChild(2).GetComponent<Image>();
        }
        for (int i = 0; i < img_Haystacks.Length; i++)
        {
            img_Haystacks[i].gameObject.SetActive(false);
        }
        Global.GlobalSC.PlayBackGroundSound("打地鼠");
        Global.GlobalSC.ShowGameAnimation();
        // The result panel waits at local x 1300 until ShowResultPanel tweens it to x 0.
        rect_ResultPanel.localPosition = new Vector3(1300, 0);
        IsPetEgg = false;


    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    private void InitGame()
    {
        IsPetEgg = false;
        rect_Squirrel.GetChild(0).GetChild(0).GetComponent<Image>().sprite = squirrelSprite[Global.PlayerInfo.UserInfos.usex == "女" ? 1 : 0];
        // Setting the height to 0 collapses the squirrel's container, so MoveToShowAnimation grows
        // it from nothing.
        rect_Squirrel.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(rect_Squirrel.GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 0);
        rect_hammer.GetChild(0).localRotation = Quaternion.identity;
        rect_Squirrel.GetChild(1).gameObject.SetActive(false);
        rect_Squirrel.GetChild(1).GetComponent<Animator>().enabled = false;
        rect_Squirrel.GetChild(1).GetComponent<Animator>().Stop();
        rect_Squirrel.GetChild(0).GetChild(0).GetComponent<Animator>().enabled = false;
        rect_Squirrel.GetChild(0).GetChild(0).GetComponent<Animator>().Stop();
        // With the result cleared, ResetPos takes neither branch until Result supplies a new one.
        judgeResult = string.Empty;

    }
    private void StartGame()
    {
        InitGame();
        SetRandomGetPet();
        // With int arguments, Random.Range excludes the maximum, so the hole index lies in 0 to
        // Rect_Hole.Length - 1 and speed in 1 to 4.
        index = SetRandomValue(0, Rect_Hole.Length);
        speed = SetRandomValue(1, 5);
        SetSquirrelAndHammerShowPos(Rect_Hole[index], rect_Squirrel, Vector3.zero);
        StartCoroutine(MoveToShowAnimation(rect_Squirrel.GetChild(0).GetComponent<RectTransform>(), speed, 0.1f));
    }

    /// <summary>
    /// 在一定情况下 出现宠物
    /// </summary>
    private void SetRandomGetPet()
    {
        // Once the player owns PetTotalCount or more pets, no egg is granted and the counter is
        // left untouched.
        if (General.InstanceGeneralClasss.PetTotalCount <= Global.PlayerInfo.pet.Count)
        {
            return;
        }
        if (choseRightTimer == 100)
        {
            choseRightTimer = 0;
            int _petTypeIndex = Global.PlayerInfo.pet.Count;
            // The new pet's first argument and the egg sprite index are both the pet count before
            // adding; with 3 pets, the egg is sp_AllEgg[3].
            Global.PlayerInfo.pet.Add(new Pet(Global.PlayerInfo.pet.Count, 0, 1));
            rect_Squirrel.GetChild(0).GetChild(0).GetComponent<Image>().sprite = ResourcesManage.Instance().sp_AllEgg[_petTypeIndex];
            IsPetEgg = true;
        }
    }
    /// <summary>
    /// 游戏结束
    /// </summary>
    private void GameEnd()
    {
        ShankeAnimation(txt_Glod.transform.parent.parent.gameObject);
        Destroy(this.gameObject);
    }
    /// <summary>
    /// 显示结算面板
    /// </summary>
    private void ShowResultPanel()
    {
        rect_ResultPanel.gameObject.SetActive(true);
        txt_GoldNum.text = string.Empty + playerScore;
        // A score of zero or less shows the fail sprite; only a positive score shows the success
        // sprite.
        if (playerScore <= 0)
        {
            rect_ResultPanel.GetChild(2).GetChild(0).GetComponent<Image>().sprite = failSprite;

        }
        else if (playerScore > 0)
        {
            rect_ResultPanel.GetChild(2).GetChild(0).GetComponent<Image>().sprite = successSprite;
        }
        MoveToResultPanel(0);
        img_LightEffect.GetComponent<Animator>().enabled = true;
        img_LightEffect.GetComponent<Animator>().Play("LightAnimation");
    }

    /// <summary>
    /// 生成随机的打地鼠
    /// </summary>
    /// <returns></returns>
    private int SetRandomValue(int minValue, int _length)
    {
        return Random.Range(minValue, _length);
    }
    private void ShankeAnimation(GameObject go)
    {
        iTween.ShakeScale(go, iTween.Hash("amount", new Vector3(0.2f, 0.2f, 0.2f), "time", 0.2f, "looptype", iTween.LoopType.loop, "ease", iTween.EaseType.linear));
        // ScaleToSmallAnimation and ScaleToLargeAnimation name each other as oncomplete callbacks,
        // so the scale alternates between 0.5 and 1 in 0.1-second steps.
        ScaleToSmallAnimation(go);
    }

    #region  动画效果
    void ScaleToLargeAnimation(GameObject go)
    { //放大动画
        // iTween calls oncomplete by name on oncompletetarget through SendMessage, so renaming
        // these methods breaks the chain without a compile error.
        iTween.ScaleTo(go, iTween.Hash("scale", Vector3.one, "time", 0.1f, "easetype", iTween.EaseType.linear, "oncomplete", "ScaleToSmallAnimation", "oncompleteparams", go, "oncompletetarget", this.gameObject));
    }
    /// <summary>
    /// 把结算面板移动到指定位置
    /// </summary>
    /// <param name="xDIRECT"></param>
    void MoveToResultPanel(float xDIRECT)
    {
        iTween.MoveTo(rect_ResultPanel.gameObject, iTween.Hash("x", xDIRECT, "time", 0.5f));
    }
    void ScaleToSmallAnimation(GameObject go)
    { //缩小动画
        iTween.ScaleTo(go, iTween.Hash("scale", new Vector3(0.5f, 0.5f, 0.5f), "time", 0.1f, "oncomplete", "ScaleToLargeAnimation", "oncompleteparams", go, "oncompletetarget", this.gameObject));
    }

    IEnumerator IAniScore(int score)
    {
        // For "0" and "1" the argument is overwritten: a first hit (continuityCounts 0) earns
        // ScoreAddAndReduceValue, a streak earns ContinuityAttackGlod, and a miss loses
        // ScoreAddAndReduceValue.
        if (judgeResult == "0")
        {
            choseRightTimer++;
            if (continuityCounts == 0)
            {
                score = General.InstanceGeneralClasss.ScoreAddAndReduceValue;
            }
            else
            {
                score = General.InstanceGeneralClasss.ContinuityAttackGlod;
            }
        }
        else if (judgeResult == "1")
        {
            score = -General.InstanceGeneralClasss.ScoreAddAndReduceValue;
        }
        // A loss when the score is already 0 is skipped entirely, with no count-down animation.
        if (score < 0 && playerScore == 0)
        {
            yield break;
        }
        // The text moves toward the new total in 12 steps, 0.01 s apart. From 50 with score -20,
        // step 1 shows 50 + (long)(-1.67) = 49, and the total ends at 30.
        float add = score / 12f;
        for (int i = 0; i < 12; i++)
        {
            txt_Glod.text = (playerScore + (long)(i * add)) + string.Empty;
            yield return new WaitForSeconds(0.01f);
        }
        playerScore += score;
        // The total never goes below 0: 10 with score -20 ends at 0.
        playerScore = playerScore <= 0 ? 0 : playerScore;
        txt_Glod.text = playerScore + string.Empty;
        // After every change, the total is saved to PlayerPrefs under the key "scorce".
        PlayerPrefs.SetFloat("scorce", playerScore);
    }

    IEnumerator ScaleToSmall(RectTransform _rectTransform, float _speed, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        float height = _rectTransform.sizeDelta.y;
        // Each step removes 10.1 to 15.15 times _speed, more while the squirrel is tall. With
        // _speed 5 from 101, the height drops to 25.25, then the next step overshoots and is
        // clamped to 0.
        height -= Mathf.Lerp(10.1f * _speed, 10.1f * _speed * 1.5f, height / 101f);
        _rectTransform.sizeDelta = new Vector2(_rectTransform.sizeDelta.x, height);
        if (_rectTransform.sizeDelta.y > 0)
        {
            // Each step starts a fresh coroutine after waitTime instead of looping.
            StartCoroutine(ScaleToSmall(_rectTransform, _speed, waitTime));
        }
        else
        {
            _rectTransform.sizeDelta = new Vector2(_rectTransform.sizeDelta.x, 0);
            // Stops the punch rotation begun in Result and straightens the image before the
            // real-time image is shown.
            iTween.Stop(rect_Squirrel.GetChild(0).GetChild(0).gameObject);
            rect_Squirrel.GetChild(0).GetChild(0).GetComponent<RectTransform>().rotation = Quaternion.identity;
            StartRealTimeImage();

        }

    }
    void PlayHammerAnimation()
    {

    }

    IEnumerator MoveToShowAnimation(RectTransform _rectTransform, float _speed, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        float height = _rectTransform.GetComponent<RectTransform>().sizeDelta.y;
        // This mirrors ScaleToSmall: with _speed 4 the height goes 0, 40.4, 88.88, then 147.06,
        // which the else branch clamps to 101.
        height += Mathf.Lerp(10.1f * _speed, 10.1f * _speed * 1.5f, height / 101f);
        _rectTransform.sizeDelta = new Vector2(_rectTransform.GetComponent<RectTransform>().sizeDelta.x, height);
        if (_rectTransform.GetComponent<RectTransform>().sizeDelta.y < 101)
        {
            StartCoroutine(MoveToShowAnimation(_rectTransform.GetComponent<RectTransform>(), _speed, waitTime));
        }
        else
        {
            _rectTransform.GetComponent<RectTransform>().sizeDelta = new Vector2(_rectTransform.GetComponent<RectTransform>().sizeDelta.x, 101);
            // A normal squirrel plays its Animator clip; an egg round shakes the image instead.
            if (!IsPetEgg)
            {
                _rectTransform.GetChild(0).GetComponent<Animator>().enabled = true;
                _rectTransform.GetChild(0).GetComponent<Animator>().Play("SqirrelAnimation");
            }
            else
            {
                iTween.ShakeScale(_rectTransform.GetChild(0).gameObject, iTween.Hash("amount", new Vector3(0.2f, 0.2f, 0.2f), "time", 0.5f, "ease", iTween.EaseType.linear));
            }
            // ShowLightImage is invoked by name after 0.5 s and only calls the base class's
            // ShowImage.
            Invoke("ShowLightImage", 0.5f);
            yield break;
        }
    }


    void ShowLightImage()
    {

        ShowImage();

    }

    /// <summary>
    /// 初始化当次游戏打地鼠
    /// </summary>
    /// <param name="_ParentRectTransforms"></param>
    /// <param name="_ActiveRectTransform"></param>
    /// <param name="_vector3"></param>
    private void SetSquirrelAndHammerShowPos(RectTransform _ParentRectTransforms, RectTransform _ActiveRectTransform, Vector3 _vector3)
    {
        // Reparenting under the chosen hole with local position zero puts the squirrel in that
        // hole; child 1, which SuccessResult shows, is placed at y 62.6.
        _ActiveRectTransform.SetParent(_ParentRectTransforms);
        _ActiveRectTransform.localPosition = _vector3;
        _ActiveRectTransform.localScale = Vector3.one;
        _ActiveRectTransform.GetChild(1).localPosition = new Vector3(0, 62.6f);
    }

    /// <summary>
    /// 锤子下落
    /// </summary>
    /// <param name="_rectTransform"></param>
    private void HammerAttachAnimation(RectTransform _rectTransform)
    {
        // Snaps the hammer to the hole's local position, overriding where the tween ended, and
        // stops its Animator before the 0.05 s swing to z 100.
        _rectTransform.localPosition = Rect_Hole[index].localPosition;
        animator_Hammer.enabled = false;
        animator_Hammer.Stop();
        animator_Hammer.GetComponent<RectTransform>().localRotation = Quaternion.identity;
        iTween.RotateTo(_rectTransform.GetChild(0).gameObject, iTween.Hash("z", 100, "time", 0.05f, "oncomplete", "HammerResetPos", "oncompleteparams", _rectTransform, "oncompletetarget", this.gameObject));
    }

    //锤子上升
    private void HammerResetPos(RectTransform _rectTransform)
    {
        Global.GlobalSC.PlayGameSound("打地鼠");
        iTween.RotateTo(_rectTransform.GetChild(0).gameObject, iTween.Hash("z", 0, "time", 0.5f));
        // ResetPos fires after 0.05 s, well before the 0.5 s rotation back finishes, so the result
        // branch starts while the hammer is still turning.
        StartCoroutine(ResetPos(_rectTransform, hammerOriginalPos));
    }
    IEnumerator ResetPos(RectTransform _rectTransform, Vector3 _vector3)
    {
        yield return new WaitForSeconds(0.05f);
        _rectTransform.localPosition = _vector3;
        // Only "0" and "1" lead anywhere; any other value ends this path without scoring or a new
        // image.
        if (judgeResult == "0")
        {
            SuccessResult();
        }
        else if (judgeResult == "1")
        {
            FailResult();
        }
        yield break;
    }

    private void SuccessResult()
    {
        rect_Squirrel.GetChild(1).gameObject.SetActive(true);
        rect_Squirrel.GetChild(1).GetComponent<Animator>().enabled = true;
        rect_Squirrel.GetChild(1).GetComponent<Animator>().Play("VertigoAnimation");
        // After 0.5 s the next round's image is requested; AnimationEventControl can also call
        // this method from an animation event.
        Invoke("ShowRealImageAndStartNextGame", 0.5f);
        // Because judgeResult is "0" here, IAniScore replaces this argument and also increments
        // choseRightTimer.
        StartCoroutine(IAniScore(General.InstanceGeneralClasss.ScoreAddAndReduceValue));
        rect_Squirrel.GetChild(0).GetChild(0).GetComponent<Animator>().Stop();
        iTween.Stop(rect_Squirrel.GetChild(0).GetChild(0).gameObject);
        rect_Squirrel.GetChild(0).GetChild(0).GetComponent<RectTransform>().rotation = Quaternion.identity;
        // Egg rounds keep the egg sprite; otherwise the stunned sprite of the player's sex is used.
        if (!IsPetEgg)
        {
            rect_Squirrel.GetChild(0).GetChild(0).GetComponent<Image>().sprite = squirrelSuccessSprite[Global.PlayerInfo.UserInfos.usex == "女" ? 1 : 0];
        }
    }
    private void FailResult()
    {
        // A miss shrinks the squirrel back into the hole at speed 5 every 0.01 s, and
        // StartRealTimeImage follows once the height reaches 0.
        StartCoroutine(ScaleToSmall(rect_Squirrel.GetChild(0).GetComponent<RectTransform>(), 5, 0.01f));
        StartCoroutine(IAniScore(-General.InstanceGeneralClasss.ScoreAddAndReduceValue));
    }
    public void ShowRealImageAndStartNextGame()
    {
        StartRealTimeImage();
    }

    private void MoveToTargetPos(RectTransform _rectTransform, Vector3 _vector3)
    {
        // The hole's local position divided by 100 becomes iTween's target position; on arrival,
        // HammerAttachAnimation receives the hammer transform as its parameter.
        iTween.MoveTo(_rectTransform.gameObject, iTween.Hash("position", _vector3 / 100f, "time", 0.5f, "oncomplete", "HammerAttachAnimation", "oncompleteparams", _rectTransform, "oncompletetarget", this.gameObject));

    }


    private Sprite LoadResources(string path)
    {
        // Sprites come from the Resources folder Whac-A-MoleRes; a missing or non-sprite asset
        // yields null through the as cast.
        return Resources.Load("Whac-A-MoleRes/" + path, typeof(Sprite)) as Sprite;
    }
    #endregion

}
