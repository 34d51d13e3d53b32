/*
 * Runs the pet battle round on top of GameBaseClass. Start loads the pet sprites and lays out the
 * scene, and each GameStart resets the laser and walks the pets in along their iTweenPath nodes.
 * Result picks the attacking side from "0" (left) or "1" (right), swaps which pet's child collider
 * is enabled, plays the attack clip and fires the laser across, after which the attacker replays
 * its arrival clip. Several steps chain through iTween oncomplete callbacks named by string, so
 * HideShaderPanel, SetEnemySprite and ResetDegree must keep their names.
 */
using Message;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 萌宠攻防战
/// </summary>
public class PetVSGameClass : GameBaseClass
{
    public Image img_GUN;
    public Image img_rightPet;  //右边的萌宠
    public Image img_leftPet;  //左边的萌宠
    public Image img_ShadeLeft; //左边的阴影
    public Image img_ShadeRight;//右边的阴影
    public GameObject obj_ChosePetEffect;  //选中萌宠显示的高亮图片
    public GameObject obj_ChoseEffectPre;  //选中萌宠显示的高亮预设图片
    public GameObject obj_colliderPre;   //萌宠待机的时候显示的预设图片
    Animator _animator;
    AnimatorStateInfo _animatorStateInfo;
    /// <summary>
    /// These are the final local positions that ResetDegree snaps the pets to. ResetDegree picks
    /// the side from the sign of the pet's localPosition.x when its path ends, so the left pet must
    /// finish at a negative x and the right pet at a positive one.
    /// </summary>
    public Vector3 leftPos = new Vector3(-500,-80);
    public Vector3 rightPos = new Vector3(500, -80);
    Vector3 shaderPos = new Vector3(0, -100, 0);
    Vector3 vect_ChoseEffectPos = new Vector3(0, 20, 0);
    /// <summary>
    /// Set in Awake, so it holds the most recently awoken instance.
    /// </summary>
    public static PetVSGameClass _InstancePetVSGameClass;
    /// <summary>
    /// Lerp factor per second used in Update. At 5 and 60 frames per second, each frame moves the
    /// colour about 0.083 of the way to white.
    /// </summary>
    public float smoothing = 5f;
    void Awake()
    {
        base.Awake();
        _InstancePetVSGameClass = this;
    }
    void Start()
    {
        // The id is set before base.Start runs. LoadResources must run before InitGameScenc, which
        // uses the leftSprite and myChosePetName that it fills.
        GameId = "3";
        base.Start();
        LoadResources();
        InitGameScenc();
    }
    protected override void GameStart()
    {
        base.GameStart();
        StartGame();
    }
    private void SetTipPos(GameObject go, Vector3 _vector3) {
        iTween.MoveTo(go, _vector3, General.InstanceGeneralClasss.ITweenScaleTime);
    }
    /// <summary>
    /// Called with the round's side. "0" makes the left pet attack and leaves the right pet's child
    /// collider as the only enabled target; "1" does the reverse. Any other string only stores the
    /// values and enables the laser's collider.
    /// </summary>
    protected override void Result(string result, int continuityCount)
    {
        choseResult = result;
        continuityCounts = continuityCount;
        img_GUN.GetComponent<BoxCollider2D>().enabled = true;
        switch (result)
        {
            case "0":
                SetChoseEffectPos(img_leftPet.gameObject);
                img_rightPet.rectTransform.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
                img_leftPet.rectTransform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
                //设置子弹水平翻转方向为右边
                img_GUN.rectTransform.rotation = Quaternion.identity;
                MainPetAttachAnimation(img_leftPet);//播放主动方的攻击动画
                // Left shots start at local x -400, travel to world x 5.5 in 0.5 s and stretch to
                // petLevel + 0.5 wide, so a level 2 pet's laser ends 2.5 wide. Right shots always
                // use level 1 sizing and stretch to 1.5.
                StartCoroutine(SendGun(5.5f, 0.5f, petLevel + 0.5f));//播放子弹动画
                break;
            case "1":
                SetChoseEffectPos(img_rightPet.gameObject);
                img_rightPet.rectTransform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
                img_leftPet.rectTransform.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
                //设置子弹水平翻转方向为左边
                img_GUN.rectTransform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                MainPetAttachAnimation(img_rightPet);//播放主动方的攻击动画
                StartCoroutine(SendGun(-6f, 0.5f, 1.5f));//播放子弹动画
                break;
        }
    }
    public void ShowLightImage()
    {
        ShowImage();
    }
    public void GetLightImage()
    {
        StartRealTimeImage();
    }
    Vector3 upFramePos;
    /// <summary>
    /// Turns go to face along its path. Because upFramePos is reset to the first node on each call,
    /// the angle runs from that node to the current position, plus 90 degrees. A Slerp with t = 1
    /// lands exactly on that rotation. Nothing changes once go sits on the last node.
    /// </summary>
    private void TestImageChangeDirection(GameObject go)
    {
        iTweenPath _iTweenPath = go.GetComponent<iTweenPath>();
        upFramePos = _iTweenPath.nodes[0];
        if (go.transform.position != _iTweenPath.nodes[_iTweenPath.nodes.Count - 1])
        {
            float angle = Mathf.Atan2(go.transform.position.y - upFramePos.y, go.transform.position.x - upFramePos.x) * Mathf.Rad2Deg;
            go.transform.rotation = Quaternion.Slerp(go.transform.rotation, Quaternion.Euler(0, 0, angle + 90), 1);
            upFramePos = go.transform.position;
        }
    }
    void Update() {
        // While colliderFlag is set, both child images ease back to white each frame. InitGame
        // clears the flag at every round start.
        if (colliderFlag)
        {
            img_leftPet.rectTransform.GetChild(0).GetComponent<Image>().color = Color.Lerp(img_leftPet.rectTransform.GetChild(0).GetComponent<Image>().color,Color.white,smoothing * Time.deltaTime);
            img_rightPet.rectTransform.GetChild(0).GetComponent<Image>().color = Color.Lerp(img_rightPet.rectTransform.GetChild(0).GetComponent<Image>().color, Color.white, smoothing * Time.deltaTime);
        }
    }
    /// <summary>
    /// Per-round reset run by StartGame. It stops the laser's tweens, restores its scale, full
    /// alpha and off-screen local x of -800, and disables both pet colliders so nothing can be hit
    /// until Result enables the target side.
    /// </summary>
    void InitGame()
    {
        iTween.Stop(img_GUN.gameObject);
        img_GUN.rectTransform.localScale = Vector3.one;
        img_leftPet.color = Color.white;
        img_rightPet.color = Color.white;
        colliderFlag = false;
        img_GUN.color = new Color(img_GUN.color.r, img_GUN.color.g, img_GUN.color.b, 1);
        img_rightPet.rectTransform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
        img_leftPet.rectTransform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
        img_GUN.rectTransform.localPosition = new Vector3(-800, img_GUN.rectTransform.localPosition.y);
    }
    /// <summary>
    /// One-time layout from Start. The pets are parked at local x ±1000 with their animated
    /// children hidden, the shades are hidden, and the path components are cached for the entry
    /// moves. Only the left pet's sprite is set here; the right one waits for SetEnemySprite.
    /// </summary>
    void InitGameScenc()
    {       
        img_leftPet.rectTransform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
        img_rightPet.rectTransform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
        choseResult = "0";
        img_leftPet.rectTransform.GetChild(0).gameObject.SetActive(false);
        img_rightPet.rectTransform.GetChild(0).gameObject.SetActive(false);
        img_GUN.rectTransform.localPosition = new Vector3(-800, img_GUN.rectTransform.localPosition.y);
        img_leftPet.rectTransform.localPosition = new Vector3(-1000, 150);
        img_rightPet.rectTransform.localPosition = new Vector3(1000, 150);
        img_ShadeLeft.gameObject.SetActive(false);
        img_ShadeRight.gameObject.SetActive(false);
        leftITweenPath = img_leftPet.GetComponent<iTweenPath>();
        rightITweenPath = img_rightPet.GetComponent<iTweenPath>();
        //显示自己的萌宠
        SetTwoPetSprite(img_leftPet, leftSprite, myChosePetName);
        smoothing = 5;
        myMoveFlag = false;
        InitBaseGameScenc();
        @global.Global.GlobalSC.PlayBackGroundSound("竞技");
        @global.Global.GlobalSC.ShowGameAnimation();
    }
    /// <summary>
    /// 开始游戏之前显示的动画
    /// </summary>
    void StartGame()
    {
        InitGame();
        // myMoveFlag stays false only until the first SetEnemySprite. So the first round brings
        // both pets in, while later rounds either replace the enemy after a "0" round or keep the
        // same pair.
        if (!myMoveFlag)
        {
            iTween.ScaleTo(img_ShadeRight.gameObject, iTween.Hash("scale", Vector3.zero, "time", .1f, "oncomplete", "HideShaderPanel", "oncompleteparams", img_ShadeRight.gameObject, "oncompletetarget", gameObject));
            //显示敌人的萌宠
            SetEnemySprite();
        }
        else
        {
            if (choseResult == "0")
            {
                iTween.ScaleTo(img_ShadeRight.gameObject, iTween.Hash("scale", Vector3.zero, "time", .1f, "oncomplete", "HideShaderPanel", "oncompleteparams", img_ShadeRight.gameObject, "oncompletetarget", gameObject));
                // The old enemy moves to world position (9, 1.5). When it gets there,
                // SetEnemySprite is called by name and brings in a new random enemy along the
                // right path.
                iTween.MoveTo(img_rightPet.gameObject, iTween.Hash("position", new Vector3(9, 1.5f), "time", .5f, "oncomplete", "SetEnemySprite", "oncompletetarget", gameObject));
            }
            else
            {
                // After a "1" round both pets stay in place, so the round goes straight to
                // ShowLightImage.
                ShowLightImage();
            }
        }
    }
    /// <summary>
    /// 显示敌人萌宠
    /// </summary>
    void SetEnemySprite()
    {
        // Random.Range with ints excludes the upper bound, so index covers every loaded sprite at
        // any level. An empty list would give 0, and GetSpriteByIndex would then throw.
        int index = UnityEngine.Random.Range(0, petSpriteName.Count);
        img_rightPet.rectTransform.GetChild(0).gameObject.SetActive(false);
        img_rightPet.enabled = true;
        rightSprite = GetSpriteByIndex(index);
        SetTwoPetSprite(img_rightPet, rightSprite, GetSpriteNameByIndex(index));
        //让敌人移动
        StartCoroutine(MovePetToTargetPos(.5f, img_rightPet.gameObject, rightITweenPath.nodes));
        // The left pet walks in only on the first call, after its shade shrinks away. The flag
        // keeps later rounds from moving it again.
        if (!myMoveFlag)
        {
            iTween.ScaleTo(img_ShadeLeft.gameObject, iTween.Hash("scale", Vector3.zero, "time", .5f, "oncomplete", "HideShaderPanel", "oncompleteparams", img_ShadeLeft.gameObject, "oncompletetarget", gameObject));
            StartCoroutine(MovePetToTargetPos(-1f, img_leftPet.gameObject, leftITweenPath.nodes));
            myMoveFlag = true;
        }
    }
    /// <summary>
    /// iTween oncomplete target for the shade shrink. iTween calls it by name and passes the shade
    /// as oncompleteparams.
    /// </summary>
    private void HideShaderPanel(GameObject go)
    {
        go.SetActive(false);
    }
    /// <summary>
    /// _XDirectionValue is the world x the laser travels to, and its sign picks the start side and
    /// which pet's clip is replayed. A zero value positions nothing and replays no clip.
    /// </summary>
    IEnumerator SendGun(float _XDirectionValue, float _runTime, float _xValue)
    {
        //播放子弹发射的的动画
        StartCoroutine(DelayResetAnimation(_XDirectionValue));
        yield return new WaitForSeconds(0.1f);//因为动画播放需要时间，所以子弹发射需要延时0.1秒
        if (_XDirectionValue < 0)//判断方向是不是从右到左
        {
            img_GUN.rectTransform.localPosition = new Vector3(400, -80);
            img_GUN.rectTransform.localScale = SetGunSizeByPetLevel(1);
        }
        else if (_XDirectionValue > 0) //判断方向是不是从左到右
        {
            img_GUN.rectTransform.localScale = SetGunSizeByPetLevel(petLevel);
            img_GUN.rectTransform.localPosition = new Vector3(-400, -80);
        }
        // The move targets a world x, while the start point is set in local coordinates. The alpha
        // fade between 1 and 0.6 keeps looping until InitGame stops the tweens and restores full
        // alpha.
        iTween.MoveTo(img_GUN.gameObject, iTween.Hash("x", _XDirectionValue, "time",_runTime, "easetype", iTween.EaseType.linear));//平移子弹发射时的动画
        iTween.ScaleTo(img_GUN.gameObject, iTween.Hash("x", _xValue, "time", 0.8f));//放大子弹发射时的动画
        iTween.FadeTo(img_GUN.gameObject, iTween.Hash("a", 0.6, "time", 0.2f, "looptype", iTween.LoopType.loop, "easetype", iTween.EaseType.linear));//渐变子弹发射时的透明度
        @global.Global.GlobalSC.PlayGameSound("激光");
    }
    IEnumerator DelayResetAnimation(float _XDirectionValue)//延时重置动画
    {
        // The Animator enters the state that MainPetAttachAnimation played only at its next update,
        // so the length is read a frame later, when it is the attack clip's.
        yield return null;
        float waitTime = 0;
        if (_XDirectionValue<0)//判断方向是不是从右到左
        {
            waitTime = img_rightPet.transform.GetChild(0).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;//获取动画的播放时间
        }else if (_XDirectionValue > 0) //判断方向是不是从左到右
        {
            waitTime = img_leftPet.transform.GetChild(0).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;//获取动画的播放时间
        }
        // Waiting for the attack clip's length means the "<name>Animation" state, the same one
        // played on arrival, starts only once the attack has finished.
        yield return new WaitForSeconds(waitTime);
        if (_XDirectionValue < 0)//判断方向是不是从右到左
        {
            PlayAnimation(img_rightPet.transform.GetChild(0).gameObject, img_rightPet.transform.GetChild(0).name + "Animation");
        }
        else if (_XDirectionValue > 0) //判断方向是不是从左到右
        {
            PlayAnimation(img_leftPet.transform.GetChild(0).gameObject, img_leftPet.transform.GetChild(0).name + "Animation");
        }
    }
    /// <summary>
    /// Turns on the object and its Animator before playing, because the pet children start inactive
    /// after InitGameScenc; only then is the named state played.
    /// </summary>
    private void PlayAnimation(GameObject go ,string _string)
    {
        if (!go.activeSelf)
        {
            go.SetActive(true);
        }
        if (!go.GetComponent<Animator>().enabled)
        {
            go.GetComponent<Animator>().enabled = true;
        }
       go.GetComponent<Animator>().Play(_string);
    }
    /// <summary>
    /// 显示萌宠左右两边的萌宠图片
    /// </summary>
    /// <param name="_image">上面挂有UGUI的image组件</param>
    /// <param name="_sprite">图片的资源</param>
    /// <param name="_string">图片的名字</param>
    private void SetTwoPetSprite(Image _image,Sprite _sprite,string _string)
    {
        _image.enabled = true;
        _image.sprite = _sprite;
        _image.SetNativeSize();
        _image.rectTransform.GetChild(0).GetComponent<Image>().sprite = _sprite;
        _image.rectTransform.GetChild(0).GetComponent<Image>().name = _string;
        _image.rectTransform.GetChild(0).GetComponent<Image>().SetNativeSize();
    }
    /// <summary>
    /// 播放攻击方的攻击动画
    /// </summary>
    /// <param name="_image"></param>
    private void MainPetAttachAnimation(Image _image)
    {
        PlayAnimation(_image.rectTransform.GetChild(0).gameObject, "Attach" + _image.rectTransform.GetChild(0).gameObject.name + "Animation");
    }
    public IEnumerator IAniScore(int score)
    {
        // The score argument is always replaced. A "0" round gains ScoreAddAndReduceValue when
        // continuityCounts is zero and ContinuityAttackGlod otherwise; any other round loses
        // ScoreAddAndReduceValue.
        if (choseResult == "0")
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
        else
        {
            score = -General.InstanceGeneralClasss.ScoreAddAndReduceValue;
        }
        // A loss when the score is already zero skips the count and goes straight to
        // GetLightImage.
        if (score < 0 && playerScore == 0)
        {
            GetLightImage();
            yield break;
        }
        // The shown value steps over 12 ticks of 0.01 s, truncating each step. With playerScore
        // 100 and score -30, add is -2.5 and the text reads 100, 98, 95 … 73 before the final 70.
        float add = score / 12f;
        for (int i = 0; i < 12; i++)
        {
            txt_Glod.text = (playerScore + (long)(i * add)) + string.Empty;
            yield return new WaitForSeconds(.01f);
        }
        playerScore += score;
        // Clamped at zero, so a score of 20 with a -30 loss ends at 0, not -10.
        playerScore = playerScore <= 0 ? 0 : playerScore;
        txt_Glod.text = playerScore + string.Empty;
        GetLightImage();
    }
    /// <summary>
    /// Looping 0.2 s scale shake that keeps running until iTween stops it on go.
    /// </summary>
    public void ShankeAnimation(GameObject go)
    {
        iTween.ShakeScale(go, iTween.Hash("amount", new Vector3(0.2f, 0.2f, 0.2f), "time", 0.2f, "looptype", iTween.LoopType.loop, "ease", iTween.EaseType.linear));
    }
    /// <summary>
    /// After a 0.01 s wait, moves go through every path node in 0.5 s and hands go to ResetDegree
    /// by name on arrival.
    /// </summary>
    IEnumerator MovePetToTargetPos(float _zAngel,GameObject go , List<Vector3> _vector3s)
    {
        yield return new WaitForSeconds(.01f);
        iTween.MoveTo(go, iTween.Hash("path", _vector3s.ToArray(), "time", .5f, "oncomplete", "ResetDegree", "oncompleteparams", go, "oncompletetarget", gameObject));
    }
    private Vector3 SetGunSizeByPetLevel(int _level)
    {
        // Level 1 gives scale 1 and each further level adds 0.5 on x and y, so level 3 gives 2.
        return new Vector3(1 + (_level - 1) * 0.5f, 1+(_level-1)*0.5f);
    }
    /// <summary>
    /// Moves the highlight holder under the attacking pet at its centre. It then gives the holder a
    /// fresh child from obj_ChoseEffectPre, scaled to 300 by 150 and placed 100 below centre at z
    /// -2.
    /// </summary>
    private void SetChoseEffectPos(GameObject go)
    {
        obj_ChosePetEffect.GetComponent<RectTransform>().SetParent(go.GetComponent<RectTransform>());
        obj_ChosePetEffect.GetComponent<RectTransform>().localPosition = Vector3.zero;
        // The round before's highlight goes, so one instance stays under the effect.
        if (choseEffect != null)
        {
            Destroy(choseEffect.gameObject);
        }
        Transform _transform = Instantiate(obj_ChoseEffectPre.transform);
        choseEffect = _transform;
        _transform.SetParent(obj_ChosePetEffect.transform);
        _transform.localScale = new Vector3(300,150,1);
        _transform.localPosition = new Vector3(0,-100,-2);
        obj_ChosePetEffect.GetComponent<RectTransform>().localPosition = Vector3.zero;
    }
    /// <summary>
    /// Arrival handler for the entry path. A pet ending left of centre faces forward at leftPos;
    /// one on the right is mirrored around Y at rightPos and also triggers ShowLightImage. Either
    /// way its shade starts a looping pulse, the flat Image is hidden and the child plays its
    /// arrival clip, so the animated child takes over the display.
    /// </summary>
    private void ResetDegree(GameObject go)
    {
        iTween.Stop(go);
        if (go.transform.localPosition.x < 0)
        {
            go.transform.rotation = Quaternion.identity;
            go.GetComponent<RectTransform>().localPosition = leftPos;
            SetShaderPos(img_ShadeLeft.rectTransform, go.GetComponent<RectTransform>());//显示萌宠的阴影
            iTween.PunchScale(img_ShadeLeft.gameObject, iTween.Hash("amount", new Vector3(.3f, .3f), "time", General.InstanceGeneralClasss.ITweenMoveTime, "looptype", iTween.LoopType.loop, "easetype", iTween.EaseType.linear));
        }
        else
        {
            ShowLightImage();
            go.transform.rotation = Quaternion.Euler(new Vector3(0,180,0));
            go.GetComponent<RectTransform>().localPosition = rightPos;
            SetShaderPos(img_ShadeRight.rectTransform, go.GetComponent<RectTransform>());//显示萌宠的阴影
            iTween.PunchScale(img_ShadeRight.gameObject, iTween.Hash("amount", new Vector3(.3f, .3f), "time", General.InstanceGeneralClasss.ITweenMoveTime, "looptype", iTween.LoopType.loop, "easetype", iTween.EaseType.linear));
        }
        go.GetComponent<Image>().enabled = false;
        PlayAnimation(go.transform.GetChild(0).gameObject, go.transform.GetChild(0).name+"Animation");//到达位置以后的播放动画
    }
    private void SetShaderPos(RectTransform _ChildrectTransform, RectTransform _parenTransform)
    {
        // Shows the shade at full size again, undoing the shrink to zero that StartGame and
        // SetEnemySprite apply before hiding it.
        _ChildrectTransform.gameObject.SetActive(true);
        _ChildrectTransform.localScale = Vector3.one;
        iTween.ScaleTo(_ChildrectTransform.gameObject, iTween.Hash("scale", Vector3.one, "time", .1f));
    }
    /// <summary>
    /// 生成资源数据
    /// </summary>
    /// <param name="_index"></param>
    /// <returns></returns>
    private Sprite GetSpriteByIndex(int _index)
    {
        return petSprites[_index];
    }
    /// <summary>
    /// 资源数据的名字
    /// </summary>
    /// <param name="_index"></param>
    /// <returns></returns>
    private string GetSpriteNameByIndex(int _index)
    {
        return petSpriteName[_index];
    }
    public Image img_Test;
    private static Dictionary<string, int> fh;
    /// <summary>
    /// 加载资源
    /// </summary>
    void LoadResources()
    {
        // Both lists are filled in the same order, so one index picks matching entries in each.
        petSprites = new List<Sprite>();
        petSpriteName = new List<string>();

        for (int i = 0; i < ResourcesManage.Instance().sp_AllPetsSprite.Length; i++)
        {
            petSprites.Add(ResourcesManage.Instance().sp_AllPetsSprite[i]);
            petSpriteName.Add(ResourcesManage.Instance().sp_AllPetsSprite[i].name);
        }
        // The chosen pet index is stored per account under account + "ChoosePet" and defaults to
        // 0. The sprite index treats the array as three entries per pet, so pet 2 at level 3 reads
        // sprite 2*3 + 3 - 1 = 8.
        int index = PlayerPrefs.GetInt(@global.Global.PlayerInfo.account + "ChoosePet", 0);
        petLevel = @global.Global.PlayerInfo.pet[index].lvl;
        leftSprite = ResourcesManage.Instance().sp_AllPetsSprite[index*3+petLevel-1];
        myChosePetName = leftSprite.name;
        successSprite = GetResource("Whac-A-MoleRes/胜彩带");
        failSprite = GetResource("Whac-A-MoleRes/失败彩带1");
    }
    /// <summary>
    /// Resources.Load returns null when no Sprite exists at path, so successSprite and failSprite
    /// can be null.
    /// </summary>
    private Sprite GetResource(string path)
    {
        return (UnityEngine.Sprite)Resources.Load(path, typeof(UnityEngine.Sprite));
    }

    private List<Sprite> petSprites;
    private List<string> petSpriteName;
    private iTweenPath leftITweenPath;
    private iTweenPath rightITweenPath;
    private Sprite leftSprite;
    private Sprite rightSprite;
    private Sprite failSprite;
    private Sprite successSprite;
    private string myChosePetName;
    private Transform choseEffect;
    private bool myMoveFlag;
    [HideInInspector]
    public bool colliderFlag;
    /// <summary>
    /// "0" when the left pet attacks and "1" when the right one does. InitGameScenc starts it at
    /// "0", and StartGame reads it to decide whether a new enemy comes in.
    /// </summary>
    public string choseResult;
    private int failCount;
    private int successCount;
    /// <summary>
    /// Consecutive-hit count stored by Result. Zero selects the plain score gain in IAniScore.
    /// </summary>
    private int continuityCounts;
    private int petLevel;
}
