/*
 * Spawns batches of bubble objects under a UI parent and animates them with iTween. Start calls
 * CreateBubble once, and CreateBubble then reschedules itself with Invoke, replacing the batch
 * held in obj_Bubble each time. Separately, Update destroys whatever obj_Bubble holds each time
 * its own timer passes 3 seconds. The two paths share obj_Bubble and run on independent clocks.
 */
using UnityEngine;

public class BubbleCtrl : MonoBehaviour
{
    //创建气泡预制体
    public GameObject obj_BubblePrefab;
    //气泡的父物体
    public GameObject obj_BubbleParent;
    //  几秒后删除气泡
    private float times;
    //每秒产生几个气泡的预制体
    public GameObject[] obj_Bubble;

    public Random random = new Random();

    void Start()
    {
        CreateBubble();
    }
    void Update()
    {
        //气泡销毁
        times += Time.deltaTime;
        if (times > 3)
        {
            // The timer is reset to 0 rather than reduced by 3, so time left over from a long
            // frame is dropped.
            times = 0;
            if (obj_Bubble != null)
            {
                for (int i = 0; i < obj_Bubble.Length; i++)
                {
                    Destroy(obj_Bubble[i]);
                }
            }

        }

    }
    //显示气泡
    void ShowBubble()
    {
        int bubbleCount = UnityEngine.Random.Range(2, 6);
        for (int i = 0; i < bubbleCount; i++)
        {
            int bubbleIndex = UnityEngine.Random.Range(0, 5);
            obj_Bubble[bubbleIndex].SetActive(true);
            ScalToLarge(obj_Bubble[i]);
        }
    }

    //创建气泡
    void CreateBubble()
    {
        // 3 or 4 bubbles per batch. The previous batch is destroyed first, so a batch the timer in
        // Update has not reached yet is not left behind when this array is replaced.
        if (obj_Bubble != null)
        {
            DestroyBubble();
        }
        int _num = UnityEngine.Random.Range(3, 5);
        obj_Bubble = new GameObject[_num];
        for (int i = 0; i < obj_Bubble.Length; i++)
        {
            obj_Bubble[i] = Instantiate(obj_BubblePrefab);
            obj_Bubble[i].GetComponent<RectTransform>().SetParent(obj_BubbleParent.GetComponent<RectTransform>());
            // _x is used as the local UI position and, divided by 100, as the target x; for
            // example, _x = 300 starts the bubble at local x 300 and sends it toward x 3.
            float _x = UnityEngine.Random.Range(-600f, 600f);
            float x = _x / 100f;

            float y = UnityEngine.Random.Range(5f, 10f);
            obj_Bubble[i].GetComponent<RectTransform>().localPosition = new Vector3(_x, -260f, 0);
            obj_Bubble[i].GetComponent<RectTransform>().localScale = new Vector3(0, 0, -0.1f);
            obj_Bubble[i].name = "bubble_" + i;
            ScalToLarge(obj_Bubble[i]);
            int j = UnityEngine.Random.Range(10, 20);
            // The integer Range excludes its upper bound, so j is 10 to 19, and the move to (x, y)
            // takes that many seconds.
            iTween.MoveTo(obj_Bubble[i], new Vector3(x, y, -0.1f), j);
        }
        int k = UnityEngine.Random.Range(3, 7);
        // The next batch comes after 3 to 6 seconds, because 7 is excluded.
        Invoke("CreateBubble", k);
    }
    void DestroyBubble()
    {
        for (int i = 0; i < obj_Bubble.Length; i++)
        {
            Destroy(obj_Bubble[i]);
        }
    }


    void ScalToLarge(GameObject go)
    {
        // Grows the bubble from the zero scale set in CreateBubble to 7 on x and y over 8 seconds.
        // iTween then calls ScalToSmall on this object and passes the bubble to it.
        iTween.ScaleTo(go, iTween.Hash("scale", new Vector3(7f, 7f), "time", 8f, "oncomplete", "ScalToSmall", "oncompleteparams", go, "oncompletetarget", this.gameObject));
    }
}
