/*
 * Runs a bird-shooting round on top of GameBaseClass. Start sets up the bow skin, the background
 * sound and hidden birds, and launches decorative birds that loop on their own. GameStart picks
 * one target bird by index and flies it back and forth across the scene, with MoveBird and
 * ReturnMoveTo chaining each other through iTween callbacks while ChangeGunAngel turns the bow
 * toward it. Result plays the shot, and 0.5 s later plays a hit or a miss, resets the bow and
 * counts the score up or down. All of these steps act on the bird at the shared index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using static global;
using Message;
using System;

public class BirdCtrl : GameBaseClass
{

    /// <summary>
    /// Set by MoveBird and ReturnMoveTo from the bird's side of the scene, and read by NoJiZhong to
    /// choose where a missed bird flies off. Default until the first leg starts.
    /// </summary>
    private MoveDirection _moveDirection;

    public GameObject[] obj_Birds;

    public GameObject[] obj_otherBird;

    public GameObject obj_BowArrow;

    public Image img_GoldEffect;

    private bool isHit = false;

    /// <summary>
    /// Slot in obj_Birds of the current target bird, shared by every movement, hit and score step.
    /// </summary>
    private int index = 0;

    private bird class_bird;

    private int birdDirection;
    private float randomY;

    /// <summary>
    /// Amount picked in Result and read by Score 0.5 s later; its sign is applied in IAniScore.
    /// </summary>
    private int score = 0;

    private string choseResult;

    public GameObject bathos;

    void Start()
    {
        // Assigned before base.Start() so the value is already set when the base start-up runs.
        GameId = "1";

        base.Start();
        InitScene();
        Init();
        OtherBirdAnimation();
    }

    private void InitScene()
    {
        InitBaseGameScenc();

        // Skin name is "G" followed by the player's level in item_lvl[1]; for example, level 3
        // gives "G3".
        obj_BowArrow.GetComponent<Spine.Unity.SkeletonAnimation>().initialSkinName = "G" + Global.PlayerInfo.item_lvl[1].Num;
        obj_BowArrow.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "stop";
        obj_BowArrow.GetComponent<Spine.Unity.SkeletonAnimation>().Initialize(true);

        Global.GlobalSC.PlayBackGroundSound("树林");

        for (int i = 0; i < obj_Birds.Length; i++)
        {
            obj_Birds[i].SetActive(false);
        }
    }

    void Init()
    {
        // Scale tweens with time 0 snap every bird to 80×80, which undoes the zero scale that
        // ScalToSmall leaves on a hit bird. Any tween still attached is then stopped.
        for (int i = 0; i < obj_Birds.Length; i++)
        {
            iTween.ScaleTo(obj_Birds[i], new Vector3(80, 80, 0), 0);
            if (obj_Birds[i].GetComponent<iTween>() != null)
            {
                iTween.Stop(obj_Birds[i]);
            }
        }
    }

    override protected void HideLoadingShowObject()
    {
        base.HideLoadingShowObject();
        obj_BowArrow.SetActive(false);
        bathos.SetActive(false);
    }

    override protected void ShowLoadingShowObject()
    {
        base.ShowLoadingShowObject();
        obj_BowArrow.SetActive(true);
        bathos.SetActive(true);
    }


    override protected void GameStart()
    {
        base.GameStart();
        Init();
        Invoke("ShowPicture", 2f);
        StartGame();
    }


    /// <summary>
    /// Result "0" is a hit: the first hit in a row (continuityCount 0) earns
    /// ScoreAddAndReduceValue, and a later one earns ContinuityAttackGlod. "1" is a miss worth
    /// ScoreAddAndReduceValue, later subtracted. Any other result keeps the previous score and is
    /// counted as a loss, because choseResult is not "0".
    /// </summary>
    override protected void Result(string result, int continuityCount)
    {
        choseResult = result;
        obj_BowArrow.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "animation", false);
        Global.GlobalSC.PlayGameSound("射箭");
        if (result == "0")
        {
            Invoke("JiZhong", 0.5f);
            if (continuityCount == 0)
            {
                score = General.InstanceGeneralClasss.ScoreAddAndReduceValue;
            }
            else
            {
                score = General.InstanceGeneralClasss.ContinuityAttackGlod;
            }
        }

        else if (result == "1")
        {
            Invoke("NoJiZhong", 0.5f);
            score = General.InstanceGeneralClasss.ScoreAddAndReduceValue;
        }
        Invoke("StopAnimation", 0.5f);
        Invoke("Score", 0.5f);
    }

    private void GetLightImage()
    {
        StartRealTimeImage();

    }
    public IEnumerator IAniScore(int score)
    {
        // Only a hit adds; every other result turns the amount negative.
        if (choseResult != "0")
        {
            score = -score;
        }

        // A loss with nothing left to lose skips the count-down and goes straight to the real-time
        // image.
        if (score < 0 && playerScore == 0)
        {
            GetLightImage();
            yield break;
        }

        // Shows the total in 12 steps of 0.05 s. With 100 points and a gain of 60 it shows 100,
        // 105 … 155, then the final 160.
        float add = score / 12f;
        for (int i = 0; i < 12; i++)
        {
            txt_Glod.text = (playerScore + (long)(i * add)) + string.Empty;
            yield return new WaitForSeconds(0.05f);
        }

        playerScore = playerScore + score;
        // Clamped at zero, so 30 points and a loss of 50 give 0, not −20.
        playerScore = playerScore <= 0 ? 0 : playerScore;
        txt_Glod.text = playerScore + string.Empty;

        // The bool check on obj_Birds[index] uses Unity's test for a live object.
        if (obj_Birds[index] && obj_Birds[index].GetComponent<iTween>() != null)
        {
            iTween.Stop(obj_Birds[index]);
        }

        GetLightImage();
    }

    void Score()
    {
        StartCoroutine(IAniScore(score));
    }


    void ScalToLarge(GameObject go)
    {

        // Grows the hit bird to 100×100 over 0.5 s, then calls ScalToSmall on this object with the
        // bird.
        iTween.ScaleTo(go, iTween.Hash(
            "scale", new Vector3(100, 100, 0),
            "time", 0.5f,
            "oncomplete", "ScalToSmall",
            "oncompleteparams", go,
            "oncompletetarget", this.gameObject));
    }

    void ScalToSmall(GameObject go)
    {

        iTween.ScaleTo(go, iTween.Hash(
            "scale", new Vector3(0, 0, 0),
            "time", 0.5f,
            "oncompleteparams", go,
            "oncompletetarget", this.gameObject));

        // Parks the bird off to the side and deactivates it right after the shrink tween starts.
        obj_Birds[index].transform.localPosition = new Vector3(800, 0, -2);
        obj_Birds[index].SetActive(false);
    }


    void OnLeftClick()
    {
    }

    void OnRightClick()
    {
    }

    private void JiZhong()
    {
        // Stops the flight path so the grow tween acts on a bird that is no longer moving.
        if (obj_Birds[index] != null && obj_Birds[index].GetComponent<iTween>() != null)
        {
            iTween.Stop(obj_Birds[index]);
        }

        ScalToLarge(obj_Birds[index]);

        img_GoldEffect.gameObject.SetActive(true);

        // The gold effect appears 100 units above the bird's local position and is hidden after 1
        // s.
        img_GoldEffect.gameObject.GetComponent<RectTransform>().localPosition = obj_Birds[index].transform.localPosition + new Vector3(0, 100, 0);

        Invoke("HideGold", 1f);


    }

    void HideGold()
    {
        img_GoldEffect.gameObject.SetActive(false);
    }

    void NoJiZhong()
    {
        // A missed bird carries on to x −8 or 8 in its direction of travel. In the Default state
        // nothing moves.
        if (_moveDirection == MoveDirection.LeftDirection)
        {
            iTween.MoveTo(obj_Birds[index], iTween.Hash("x", -8f, "time", 0.5f, "easetype", iTween.EaseType.linear));
        }
        else if (_moveDirection == MoveDirection.RightDirection)
        {
            iTween.MoveTo(obj_Birds[index], iTween.Hash("x", 8f, "time", 0.5f, "easetype", iTween.EaseType.linear));
        }
    }

    private void StopAnimation()
    {
        obj_BowArrow.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "stop", false);
        obj_BowArrow.GetComponent<Spine.Unity.SkeletonAnimation>().Initialize(true);
    }

    private void StartGame()
    {
        // Stops and hides the previous target before a new index replaces it.
        if (obj_Birds[index] != null)
        {
            if (obj_Birds[index].GetComponent<iTween>() != null)
            {
                iTween.Stop(obj_Birds[index]);
            }
            if (obj_Birds[index].activeSelf)
            {
                obj_Birds[index].SetActive(false);
            }
        }

        _moveDirection = MoveDirection.Default;

        // Next(0, 9) gives 0 to 8, so obj_Birds needs at least nine entries.
        index = General.InstanceGeneralClasss.GetRandomObject().Next(0, 9);

        obj_Birds[index].SetActive(false);

        // Integer range 0–29. Values 16–29 (14 of 30) start the bird at the right edge, x 7.5, and
        // 0–15 start it at the left edge, x −7.5. Height is a random value from 0 to 1.3.
        birdDirection = UnityEngine.Random.Range(0, 30);

        randomY = UnityEngine.Random.Range(0.0f, 1.3f);

        class_bird = new bird();


        if (birdDirection > 15)
        {
            Vector3 pos = new Vector3(7.5f, randomY, 0);
            obj_Birds[index].transform.position = pos;
            class_bird.lastPos = pos;
        }
        else
        {
            Vector3 pos = new Vector3(-7.5f, randomY, 0);
            obj_Birds[index].transform.position = pos;
            class_bird.lastPos = pos;
        }

        obj_Birds[index].gameObject.SetActive(true);

        MoveBird(randomY);

    }





    void MoveBird(float _randomy)
    {

        // Path from the bird's side through the centre at the same height to the mirrored x; for
        // example −7.5 → 0 → 7.5.
        Vector3[] pathes = { obj_Birds[index].transform.position, new Vector3(0, _randomy, 0), new Vector3(-obj_Birds[index].transform.position.x, _randomy, 0) };

        // A bird starting on the left is turned 180° about Y so it faces right.
        if (obj_Birds[index].transform.position.x < 0)
        {
            obj_Birds[index].transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
            _moveDirection = MoveDirection.RightDirection;
        }
        else
        {
            obj_Birds[index].transform.rotation = Quaternion.identity;
            _moveDirection = MoveDirection.LeftDirection;
        }

        // The 4 s linear leg calls ChangeGunAngel on every update, then hands the bird to
        // ReturnMoveTo.
        iTween.MoveTo(obj_Birds[index], iTween.Hash(
            "path", pathes,
            "time", 4f,
            "easetype", iTween.EaseType.linear,
            "onupdate", "ChangeGunAngel",
            "onupdatetarget", this.gameObject,
            "onupdateparams", obj_Birds[index],
            "oncomplete", "ReturnMoveTo",
            "oncompletetarget", this.gameObject,
            "oncompleteparams", obj_Birds[index]));
    }

    void HideBird(GameObject go)
    {
        iTween.Stop(go);
        obj_Birds[index].SetActive(false);
    }

    void OtherBirdAnimation()
    {
        for (int i = 0; i < this.obj_otherBird.Length; i++)
        {
            obj_otherBird[i].SetActive(true);
            StartBirdAni(obj_otherBird[i]);
        }
    }

    private void StartBirdAni(GameObject obj)
    {
        // Values 0–24 start the bird past the right edge and fly it left. Values 25–49 do the
        // opposite and turn it 180°.
        int side = General.InstanceGeneralClasss.GetRandomObject().Next(0, 50);

        float moveDirection = 0;
        float angel = 0;
        if (side < 25)//left
        {
            // The start x is half of the screen width plus 200 pixels, divided by PixelsPerUnit,
            // which puts it 100 pixels beyond the edge.
            moveDirection = (General.InstanceGeneralClasss.SceenSize.Wight + 200) / 2 / General.InstanceGeneralClasss.PixelsPerUnit;
            angel = 0;
        }
        else//right
        {
            moveDirection = -(General.InstanceGeneralClasss.SceenSize.Wight + 200) / 2 / General.InstanceGeneralClasss.PixelsPerUnit;
            angel = 180;
        }
        obj.transform.rotation = Quaternion.Euler(new Vector3(0, angel, 0));
        obj.transform.position = new Vector2(moveDirection, UnityEngine.Random.Range(0f, 3f));

        // Flight time is random from 2 to 8 s and start delay from 5 to 20 s. On completion this
        // method is called again, so each decorative bird loops for as long as the scene runs.
        iTween.MoveTo(obj, iTween.Hash(
            "x", -moveDirection,
            "time", UnityEngine.Random.Range(2f, 8f), //速度
            "delay", UnityEngine.Random.Range(5f, 20f),
            "easetype", iTween.EaseType.linear,
            "oncomplete", "StartBirdAni",
            "oncompletetarget", this.gameObject,
            "oncompleteparams", obj));
    }


    private void ReturnMoveTo(GameObject go)
    {

        // Mirrors the current x at the current height, sending the bird back the way it came.
        Vector3[] pathes = { obj_Birds[index].transform.position, new Vector3(0, obj_Birds[index].transform.position.y, 0), new Vector3(-obj_Birds[index].transform.position.x, obj_Birds[index].transform.position.y, 0) };

        if (go.transform.position.x < 0)
        {
            obj_Birds[index].transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
            _moveDirection = MoveDirection.RightDirection;
        }
        else
        {

            obj_Birds[index].transform.rotation = Quaternion.Euler(Vector3.zero);
            _moveDirection = MoveDirection.LeftDirection;
        }

        // On completion MoveBird runs again with the stored randomY, so the target keeps crossing
        // until a tween stop ends it.
        iTween.MoveTo(go, iTween.Hash(
            "path", pathes,
            "time", 4f,
            "easetype", iTween.EaseType.linear,
            "onupdate", "ChangeGunAngel",
            "onupdatetarget", this.gameObject,
            "onupdateparams", obj_Birds[index],
            "oncomplete", "MoveBird",
            "oncompletetarget", this.gameObject,
            "oncompleteparams", randomY));
    }


    /// <summary>
    /// Reads the bird component on the moving object, and only acts when the position has changed
    /// since its last update.
    /// </summary>
    void ChangeGunAngel(GameObject go)
    {
        bird class_birds = go.GetComponent<bird>();
        if (go.transform.position != class_birds.lastPos)
        {
            //用反正切求出来的角度
            float angle = (Mathf.Atan2(class_birds.lastPos.y - obj_BowArrow.transform.position.y, class_birds.lastPos.x - obj_BowArrow.transform.position.x) * Mathf.Rad2Deg);

            //旋转这个物体。。。
            obj_BowArrow.transform.rotation = Quaternion.Slerp(obj_BowArrow.transform.rotation, Quaternion.Euler(0f, 0f, angle - 95f), 1f);

            class_birds.lastPos = go.transform.position;
        }
    }

    void ShowPicture()
    {
        // Called 2 s after GameStart and passes on to the base ShowImage.
        ShowImage();
    }

    void ShowObj()
    {
        obj_Birds[index].GetComponent<MeshRenderer>().enabled = true;
    }

    void HidePicture() { }
}

public class bird : MonoBehaviour
{
    public Vector3 lastPos;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
