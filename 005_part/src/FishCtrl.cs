/*
 * Runs a one-target shooting round. One fish from obj_FishPrefabs is picked at random, placed off
 * one side and sent back and forth along a straight horizontal path, while the gun's Spine object
 * turns to follow it. GameStart begins a round. Result receives the shot outcome and schedules the
 * hit or miss reaction, the gun reset and the score animation through Invoke. The fields index,
 * moveDirection, choseResult and continuityCounts carry the current fish and outcome between these
 * delayed, name-invoked steps, so they must hold this round's values when the callbacks fire.
 */
using UnityEngine;
using System.Collections;
using static General;
using System.Collections.Generic;
using System;
using UnityEngine.UI;


    public class FishCtrl : GameBaseClass
    {
        /// <summary>
        /// Set by MoveFish and ReturnMoveTo from the side the fish starts on; NoJiZhong reads it to
        /// send the fish off in the direction it is already heading.
        /// </summary>
        private MoveDirection moveDirection;
        /// <summary>
        /// Index of the current fish in obj_FishPrefabs; the tween callbacks use it in place of
        /// their own argument in several places, so it must not change while that fish is moving.
        /// </summary>
        int index;
        public GameObject[] obj_FishPrefabs;
        public GameObject obj_FishParent;
        GameObject obj_Fish;
        public GameObject obj_Gun;
        public Image img_Gold;
        /// <summary>
        /// Outcome string of the last shot; IAniScore rewards only "0" and deducts for any other
        /// value.
        /// </summary>
        string choseResult;
        /// <summary>
        /// A value above zero makes a hit pay ContinuityAttackGlod instead of
        /// ScoreAddAndReduceValue.
        /// </summary>
        int continuityCounts;
        bool isHit;
        Fish class_Fish;
        /// <summary>
        /// Integer in 0..29; values above 15 start the fish on the right at x = 8, the rest on the
        /// left at x = -8.
        /// </summary>
        int birdDirection;
        float randomY;
        public GameObject img_Batterys;



        /// <summary>
        /// Order matters here: GameId is set before base.Start runs, then Init resets the fish
        /// scales and hides the gold, then InitScene prepares the scene.
        /// </summary>
        void Start()
        {
            GameId = "4";
            base.Start();
            Init();
            InitScene();
        }

        /// <summary>
        /// Hides every fish, then rebuilds the gun with the player's first item level as its skin
        /// name; Initialize(true) re-creates the skeleton so the new skin and animation name take
        /// effect.
        /// </summary>
        void InitScene()
        {
            for (int i = 0; i < obj_FishPrefabs.Length; i++)
            {
                obj_FishPrefabs[i].SetActive(false);
            }
            InitBaseGameScenc();
            obj_Gun.GetComponent<Spine.Unity.SkeletonAnimation>().initialSkinName = @global.Global.PlayerInfo.item_lvl[0].Num + "";
            obj_Gun.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "jinzhi";
            obj_Gun.GetComponent<Spine.Unity.SkeletonAnimation>().Initialize(true);
            @global.Global.GlobalSC.PlayBackGroundSound("捕鱼");
        }
        /// <summary>
        /// Each round starts here after the base class handling.
        /// </summary>
        protected override void GameStart()
        {
            base.GameStart();
            StartGame();
        }
        /// <summary>
        /// Adds to the base behavior: the gun and battery image are hidden here and shown again in
        /// ShowLoadingShowObject.
        /// </summary>
        protected override void HideLoadingShowObject()
        {
            base.HideLoadingShowObject();
            obj_Gun.SetActive(false);
            img_Batterys.SetActive(false);
        }
        protected override void ShowLoadingShowObject()
        {
            base.ShowLoadingShowObject();
            obj_Gun.SetActive(true);
            img_Batterys.SetActive(true);
        }
        /// <summary>
        /// Timeline per shot: at 0 s the one-shot "animation" and the sound play; at 0.5 s JiZhong
        /// runs for "0" or NoJiZhong for "1"; at 1 s HuiFu and Score run. Any other string gets no
        /// fish reaction but is still scored as a deduction.
        /// </summary>
        protected override void Result(string result, int continuityCount)
        {

            choseResult = result;
            continuityCounts = continuityCount;
            {
                obj_Gun.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "animation", false);
            }
            @global.Global.GlobalSC.PlayGameSound("开炮");

            if (result == "0")
            {
                Invoke("JiZhong", 0.5f);
            }
            if (result == "1")
            {
                Invoke("NoJiZhong", 0.5f);
            }
            Invoke("HuiFu", 1f);
            Invoke("Score", 1f);
        
        
        }

        /// <summary>
        /// Resets all fish scales, hides the previous fish and stops its tween before a new one is
        /// chosen; ShowPicture follows 2 s later.
        /// </summary>
        void StartGame()
        {
            Init();
            if (obj_FishPrefabs[index].activeSelf)
            {
                obj_FishPrefabs[index].SetActive(false);
                if (obj_FishPrefabs[index].GetComponent<iTween>() != null)
                {
                    iTween.Stop(obj_FishPrefabs[index]);
                }
            }
            Invoke("ShowPicture", 2);

            // Next(0, 10) yields 0..9, so obj_FishPrefabs must hold at least ten entries.
            index = InstanceGeneralClasss.GetRandomObject().Next(0, 10);

            obj_FishPrefabs[index].SetActive(true);

            birdDirection = UnityEngine.Random.Range(0, 30);

            randomY = UnityEngine.Random.Range(0f, 1.3f);

            class_Fish = new Fish();

            // Example: birdDirection 20 and randomY 0.7 put the fish at (8, 0.7, 0) with lastPos
            // equal to it; MoveFish then runs it through (0, 0.7, 0) to (-8, 0.7, 0).
            if (birdDirection > 15)
            {
                class_Fish.lastPos = obj_FishPrefabs[index].transform.position = new Vector3(8, randomY, 0);
            }
            else
            {
                class_Fish.lastPos = obj_FishPrefabs[index].transform.position = new Vector3(-8, randomY, 0);
            }

            MoveFish(randomY);

        }

        /// <summary>
        /// Called after each score update, including the early exit when nothing can be deducted.
        /// </summary>
        void GetLightImage()
        {
            StartRealTimeImage();
        }

        /// <summary>
        /// The zero-time ScaleTo snaps each fish to 60 and undoes the shrink to zero from
        /// ScalToSmall.
        /// </summary>
        void Init()
        {
            for (int i = 0; i < obj_FishPrefabs.Length; i++)
            {
                iTween.ScaleTo(obj_FishPrefabs[i], new Vector3(60, 60, 0), 0);
            }
            img_Gold.gameObject.SetActive(false);

        }

        /// <summary>
        /// On a miss, starts a 0.5 s linear move to x = 12 or x = -12 in the current heading;
        /// without a direction nothing moves.
        /// </summary>
        void NoJiZhong()
        {
            if (moveDirection == MoveDirection.LeftDirection)
            {
                iTween.MoveTo(obj_FishPrefabs[index], iTween.Hash("x", -12, "time", 0.5f, "easetype", iTween.EaseType.linear));
            }
            else if (moveDirection == MoveDirection.RightDirection)
            {
                iTween.MoveTo(obj_FishPrefabs[index], iTween.Hash("x", 12, "time", 0.5f, "easetype", iTween.EaseType.linear));
            }
            else
            {

            }
        }

        /// <summary>
        /// On a hit, stops the path tween and starts the grow-then-shrink sequence, then shows the
        /// gold image 100 units above the fish for 0.6 s.
        /// </summary>
        void JiZhong()
        {
            if (obj_FishPrefabs[index] == null)
            {
                return;
            }
            if (obj_FishPrefabs[index].GetComponent<iTween>() != null)
            {
                iTween.Stop(obj_FishPrefabs[index]);
            }
            ScalToLarge(obj_FishPrefabs[index]);

            img_Gold.gameObject.SetActive(true);
            img_Gold.gameObject.GetComponent<RectTransform>().localPosition = obj_FishPrefabs[index].transform.localPosition + new Vector3(0, 100, 0);
            Invoke("HideGold", 0.6f);
        }

        void HideGold()
        {
            img_Gold.gameObject.SetActive(false);
        }

        /// <summary>
        /// The score argument is ignored and recomputed from choseResult and continuityCounts.
        /// </summary>
        public IEnumerator IAniScore(int score)
        {
            
            if (choseResult == "0")
            {
                if (continuityCounts > 0)
                {
                    score = InstanceGeneralClasss.ContinuityAttackGlod;
                }
                else
                {
                    score = InstanceGeneralClasss.ScoreAddAndReduceValue;
                }
            }
            else
            {
                score = -InstanceGeneralClasss.ScoreAddAndReduceValue;
            }
            //扣分均匀过度，倒一个数字界面显示扣分后的值，最多扣到0
            if (score < 0 && playerScore == 0)
            {
                GetLightImage();
                yield break;
            }
            // The change is shown in 12 steps of 0.01 s. Example: playerScore 100 and score -30
            // give add -2.5, so the text runs 100, 98, 95, … 73, and then the final line shows 70.
            float add = (float)score / 12;
            for (int i = 0; i < 12; i++)
            {
                txt_Glod.text = playerScore + (long)(i * add) + "";
                yield return new WaitForSeconds(0.01f);
            }
            // The stored score never falls below zero, even if the deduction is larger than the
            // current score.
            playerScore += score;
            playerScore = playerScore <= 0 ? 0 : playerScore;
            txt_Glod.text = playerScore + "";
            GetLightImage();
        }

        /// <summary>
        /// Invoked by name from Result; the argument 0 is replaced inside IAniScore.
        /// </summary>
        void Score()
        {
            StartCoroutine(IAniScore(0));
        }

        /// <summary>
        /// Grows the fish to 80 over 0.5 s; iTween then calls ScalToSmall on this object with the
        /// fish as its parameter.
        /// </summary>
        void ScalToLarge(GameObject go)
        {
            iTween.ScaleTo(go, iTween.Hash("scale", new Vector3(80, 80, 0), "time", 0.5f, "oncomplete", "ScalToSmall", "oncompleteparams", go, "oncompletetarget", gameObject));
        }

        /// <summary>
        /// Starts a 0.5 s shrink to zero, then in the same call moves the current fish to local x
        /// 900 and deactivates it; Init restores the scale next round.
        /// </summary>
        void ScalToSmall(GameObject go)
        {
            iTween.ScaleTo(go, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 0.5f, "oncompleteparams", go, "oncompletetarget", gameObject));
            obj_FishPrefabs[index].transform.localPosition = new Vector3(900, 0, 0);
            obj_FishPrefabs[index].SetActive(false);
        }

        /// <summary>
        /// Runs 2 s after StartGame through Invoke.
        /// </summary>
        void ShowPicture()
        {
            ShowImage();
        }

        void ShowObj()
        {
            obj_FishPrefabs[index].GetComponent<MeshRenderer>().enabled = true;
        }

        /// <summary>
        /// Builds a three-point path from the current position through x = 0 to the mirrored x at
        /// the same height. Example: a fish at (-8, 0.5, 0) moves through (0, 0.5, 0) to (8, 0.5,
        /// 0).
        /// </summary>
        void MoveFish(float _randomy)
        {
            Vector3[] later = new Vector3[3] { obj_FishPrefabs[index].transform.transform.position, 
                new Vector3(0, obj_FishPrefabs[index].transform.transform.position.y, 0),
            new Vector3(-obj_FishPrefabs[index].transform.transform.position.x, obj_FishPrefabs[index].transform.transform.position.y,
                obj_FishPrefabs[index].transform.transform.position.z)};
            // Lerp with t = 1 returns the target angles exactly, so a fish starting on the left is
            // turned 180° around Y and marked as moving right.
            if (obj_FishPrefabs[index].transform.position.x < 0)
            {
                obj_FishPrefabs[index].transform.rotation = Quaternion.Euler(Vector3.Lerp(obj_FishPrefabs[index].transform.rotation.eulerAngles, new Vector3(0, 180, 0), 1.0f));
                {
                    moveDirection = MoveDirection.RightDirection;
                }
            }
            else
            {
                obj_FishPrefabs[index].transform.rotation = Quaternion.Euler(Vector3.Lerp(obj_FishPrefabs[index].transform.rotation.eulerAngles, new Vector3(0, 0, 0), 1.0f));
                moveDirection = MoveDirection.LeftDirection;
            }

                // A 4 s linear tween calls ChangeGunAngel on every update and ReturnMoveTo when it
                // ends, so the fish keeps going back and forth until the tween is stopped.
                iTween.MoveTo(obj_FishPrefabs[index], iTween.Hash("path", later, "time", 4, "easetype", iTween.EaseType.linear, "onupdate", "ChangeGunAngel", "onupdatetarget", gameObject,
                 "onupdateparams", obj_FishPrefabs[index],
                "oncomplete", "ReturnMoveTo", "oncompletetarget", gameObject, "oncompleteparams", obj_FishPrefabs[index]));
            
        }

        /// <summary>
        /// Mirror of MoveFish starting from the far end; Slerp with t = 1 sets the target rotation
        /// directly.
        /// </summary>
        void ReturnMoveTo(GameObject go)
        {
            Vector3[] later;
            later = new Vector3[3] { go.transform.position, 
                new Vector3(0, go.transform.position.y, 0),
            new Vector3(-go.transform.position.x, go.transform.position.y, go.transform.position.z)};
            if (go.transform.position.x < 0)
            {
                obj_FishPrefabs[index].transform.rotation = Quaternion.Slerp(obj_FishPrefabs[index].transform.rotation, Quaternion.Euler(new Vector3(0, 180, 0)), 1.0f);
                moveDirection = MoveDirection.RightDirection;
            }
            else
            {
                obj_FishPrefabs[index].transform.rotation = Quaternion.Slerp(obj_FishPrefabs[index].transform.rotation, Quaternion.Euler(new Vector3(0, 0, 0)), 1.0f);
                
                moveDirection = MoveDirection.LeftDirection;
            }
            // On completion this calls MoveFish with randomY, which closes the back-and-forth
            // loop.
            iTween.MoveTo(go, iTween.Hash("path", later, "time", 4, "easetype", iTween.EaseType.linear, "onupdate", "ChangeGunAngel", "onupdatetarget", gameObject,
                 "onupdateparams", obj_FishPrefabs[index],
                "oncomplete", "MoveFish", "oncompletetarget", gameObject, "oncompleteparams", randomY));
           
        }

        /// <summary>
        /// 隐藏鱼方法
        /// </summary>
        /// <param name="go"></param>
        void HideFish(GameObject go)
        {
            iTween.Stop(go);
            obj_FishPrefabs[index].SetActive(false);
        }

        /// <summary>
        /// Aims the gun at the fish's previous position and only acts when the fish has moved since
        /// the last update. The fish must carry a Fish component.
        /// </summary>
        void ChangeGunAngel(GameObject go)
        {
            Fish MoveFish = go.GetComponent<Fish>();
            if (go.transform.position != MoveFish.lastPos)
            {
                // Example: gun at (0, -4) and lastPos (4, 0) give atan2(4, 4) = 45°, so the gun's
                // Z rotation becomes -50°.
                float rotationZ =
                    Mathf.Atan2(MoveFish.lastPos.y - obj_Gun.transform.position.y, MoveFish.lastPos.x - obj_Gun.transform.position.x) * Mathf.Rad2Deg;
                obj_Gun.transform.rotation =
                    Quaternion.Slerp(obj_Gun.transform.rotation,
                        Quaternion.Euler(0, 0, rotationZ - 95), 1.0f);
                MoveFish.lastPos = go.transform.position;
            }
        }

        /// <summary>
        /// Switches the gun back to "jinzhi" after the one-shot fire animation; Initialize(true)
        /// rebuilds the skeleton so the change applies.
        /// </summary>
        void HuiFu()
        {
            {
            obj_Gun.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "jinzhi";
            obj_Gun.GetComponent<Spine.Unity.SkeletonAnimation>().Initialize(true);
            }
        }
    }
