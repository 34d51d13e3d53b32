/*
 * Moves background fish from obj_OtherFish along vertical three-point lanes between y = 5 and y =
 * -5, turning each one to face its direction of travel. Start resets every fish that has an
 * iTween, builds 24 random lanes and launches a first group. Each path tween names MoveToFish as
 * its completion callback with its own fish as the parameter. MoveToFish rebuilds the lanes,
 * resets that fish and launches another group. FishChangeDirection runs on every tween update and
 * uses each fish's Fish component lastPos.
 */
using UnityEngine;
using System;
using static General;
using UnityEngine.UI;

    public class OtherFishCtrl : MonoBehaviour
    {
        public GameObject[] obj_OtherFish;
        Vector3[] startPosition;
        Vector3[] midPosition;
        Vector3[] endPosition;
        float fishLife;
        /// <summary>
        /// Only non-null fish that already have an iTween component are stopped, hidden and moved
        /// back to the origin.
        /// </summary>
        void Start()
        {
            for (int i = 0; i < obj_OtherFish.Length; i++)
            {
                if (obj_OtherFish[i] != null && obj_OtherFish[i].GetComponent<iTween>() != null)
                {
                    iTween.Stop(obj_OtherFish[i]);
                    obj_OtherFish[i].SetActive(false);
                    obj_OtherFish[i].GetComponent<RectTransform>().rotation = Quaternion.identity;
                    obj_OtherFish[i].transform.position = Vector3.zero;
                    obj_OtherFish[i].GetComponent<Fish>().lastPos = Vector3.zero;
                }
            }
            InitData();
            MoveToFish();
        }
        /// <summary>
        /// Every lane starts at y = 5, crosses y = 0 and ends at y = -5, with each of the three x
        /// values drawn independently from -6 to 6.
        /// </summary>
        void InitData()
        {
            startPosition = new Vector3[24];
            midPosition = new Vector3[24];
            endPosition = new Vector3[24];
            for (int i = 0; i < startPosition.Length; i++)
            {
                float x = UnityEngine.Random.Range(-6f, 6f);
                startPosition[i] = new Vector3(x, 5f, 0);
                float midX = UnityEngine.Random.Range(-6f, 6f);
                midPosition[i] = new Vector3(midX, 0, 0);
                float endX = UnityEngine.Random.Range(-6f, 6f);
                endPosition[i] = new Vector3(endX, -5, 0);
            }
        }
        int GetRandomValue(GameObject upObj, GameObject nextObj)
        {
            int value = 0;
           value = InstanceGeneralClasss.GetRandomObject().Next(0, 7);
            if (upObj == nextObj)
            {
                return GetRandomValue(upObj, nextObj);
            }
            return value;
        }

        /// <summary>
        /// With no argument, as from Start, the reset step is skipped. The lanes are redrawn on
        /// every call.
        /// </summary>
        void MoveToFish(GameObject go = null)
        {
            InitData();
            if (go != null)
            {
                iTween.Stop(go);
                go.SetActive(false);
                go.GetComponent<RectTransform>().rotation = Quaternion.identity;
                go.transform.position = Vector3.zero;
                go.GetComponent<Fish>().lastPos = Vector3.zero;
            }
            // Next(3, 5) gives 3 or 4 picks. A pick whose fish already has an iTween is skipped,
            // and so is a repeated pick within the group, so fewer fish may start.
            int fishCount = InstanceGeneralClasss.GetRandomObject().Next(3, 5);
            System.Random random = InstanceGeneralClasss.GetRandomObject();
            // One duration from 15 to 25 s is shared by every fish in this group.
            fishLife = UnityEngine.Random.Range(15f, 25f);
            for (int i = 0; i < fishCount; i++)
            { 
               // Indexes 0..6, so obj_OtherFish needs at least seven entries.
               int fishIndex = random.Next(0, 7);
                if (obj_OtherFish[fishIndex].GetComponent<iTween>() == null)
                {
                    // Next(0, 23) picks from lanes 0 to 22.
                    int posIndex = random.Next(0, 23);
                    int birdDirection = UnityEngine.Random.Range(0, 30);
                    Vector3[] later;
                    // Values 16..29 start the fish at the top and swim it down; 0..15 reverse the
                    // lane and start it at the bottom.
                    if (birdDirection > 15)
                    {
                        later = new Vector3[3] { startPosition[posIndex], midPosition[posIndex], endPosition[posIndex] };
                        obj_OtherFish[fishIndex].GetComponent<RectTransform>().position = startPosition[posIndex];
                    }
                    else
                    {
                        later = new Vector3[3] { endPosition[posIndex], midPosition[posIndex], startPosition[posIndex] };
                        obj_OtherFish[fishIndex].GetComponent<RectTransform>().position = endPosition[posIndex];
                    }
                    // The lanes are world positions; lastPos is compared with the local position.
                    obj_OtherFish[fishIndex].GetComponent<Fish>().lastPos = obj_OtherFish[fishIndex].GetComponent<RectTransform>().localPosition;
                    obj_OtherFish[fishIndex].SetActive(true);
                    iTween.MoveTo(obj_OtherFish[fishIndex], iTween.Hash("path", later, "time", fishLife, "looptype", iTween.LoopType.loop, "easetype", iTween.EaseType.linear,
                        "oncomplete", "MoveToFish", "oncompletetarget", gameObject, "oncompleteparams", obj_OtherFish[fishIndex],
                        "onupdate", "FishChangeDirection", "onupdatetarget", gameObject, "onupdateparams", obj_OtherFish[fishIndex]));
                }
            }
        }
        void FishIsBack()
        {
            int fishCount = UnityEngine.Random.Range(2, 3);
            for (int i = 0; i < fishCount; i++)
            {
                int fishIndex = UnityEngine.Random.Range(0, 6);
                int posIndex = UnityEngine.Random.Range(0, 11);
            }
        }
        /// <summary>
        /// Turns the fish toward its movement since the previous update; Slerp with t = 1 applies
        /// the target angle directly.
        /// </summary>
        void FishChangeDirection(GameObject go)
        {
            Fish MoveFish = go.GetComponent<Fish>();
            if (go.GetComponent<RectTransform>().localPosition != MoveFish.lastPos)
            {
                // Example: a move from local (0, 0) to (-1, -1) gives atan2(-1, -1) = -135°, which
                // is set as the Z rotation.
                float rotationZ =
                    Mathf.Atan2(go.GetComponent<RectTransform>().localPosition.y - MoveFish.lastPos.y,
                    go.GetComponent<RectTransform>().localPosition.x - MoveFish.lastPos.x) * Mathf.Rad2Deg;
                go.GetComponent<RectTransform>().rotation = Quaternion.Slerp(go.GetComponent<RectTransform>().rotation, Quaternion.Euler(0, 0, rotationZ), 1.0f);
                MoveFish.lastPos = go.GetComponent<RectTransform>().localPosition;
            }
        }
    }
