/*
 * Pages through tip images one at a time: each arrow hides them all, then shows the one at index,
 * which wraps between 0 and 4.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImportantTipAnimation : MonoBehaviour
{

    public Image[] img_ImportantTip;

    public Button btn_ChageLeft;
    public Button btn_ChangeRight;
    int index;
    // Use this for initialization
    void Start()
    {
        Addlistener();
        InitImage();
        // index starts at 0, matching the image shown first.
        img_ImportantTip[0].gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Addlistener()
    {
        btn_ChageLeft.onClick.AddListener(OnChangeLeft);
        btn_ChangeRight.onClick.AddListener(OnChangeRight);
    }

    void InitImage()
    {
        //全部隐藏
        for (int i = 0; i < img_ImportantTip.Length; i++)
        {
            img_ImportantTip[i].gameObject.SetActive(false);
        }
    }

    void OnChangeLeft()
    {
        InitImage();
        if (index < 1)
        {
            // Wraps left from 0 to 4 and right from 4 to 0, so the array needs at least five
            // images, and any beyond index 4 are never shown.
            index = 4;
        }
        else
        {
            index--;
        }
        img_ImportantTip[index].gameObject.SetActive(true);
    }

    void OnChangeRight()
    {
        InitImage();
        if (index > 3)
        {
            index = 0;
        }
        else
        {
            index++;
        }
        img_ImportantTip[index].gameObject.SetActive(true);

    }
}
