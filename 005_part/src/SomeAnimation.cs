/*
 * Loops each bird image across the top of the screen; every flight ends by calling StartBirdAni
 * again for the same bird.
 */
using UnityEngine;
using UnityEngine.UI;
using static global;
using System;

public class SomeAnimation : MonoBehaviour {

    //飞翔的鸟
    public Image[] img_Bird;

    void Start()
    {
        for (int i = 0; i < img_Bird.Length; i++)
        {
            StartBirdAni(img_Bird[i].gameObject);
        }

    }

    // Update is called once per frame
    void Update () {
		
	}
    private void StartBirdAni(GameObject obj)
    {

        // Random.Range with int arguments excludes the maximum, so the height is 211 to 310.
        obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(obj.GetComponent<RectTransform>().anchoredPosition.x, UnityEngine.Random.Range(211, 311));

        // MoveFrom starts the bird at an x left of its set position, half of the screen width plus
        // the bird's width, in world units. It flies linearly to its set position in 2 seconds,
        // after a 5 to 19 second delay.
        iTween.MoveFrom(obj, iTween.Hash("x", -(General.InstanceGeneralClasss.SceenSize.Wight + obj.GetComponent<RectTransform>().sizeDelta.x)/2f/ General.InstanceGeneralClasss.PixelsPerUnit, "time", 2f, "delay", UnityEngine.Random.Range(5, 20), "easetype", iTween.EaseType.linear, "oncomplete", "StartBirdAni", "oncompletetarget", this.gameObject, "oncompleteparams", obj));
    }
}
