using UnityEngine;

/// <summary>
/// Turns one touch swipe into a left or right callback. Only the last touch in Input.touches is
/// followed, and only while fewer than ten fingers are down.
/// </summary>
public class TouchEvent : MonoBehaviour
{

    /// <summary>
    /// 当前滑动位点
    /// </summary>
    Vector2 currentPos = Vector2.zero;

    /// <summary>
    /// 最终滑动位点
    /// </summary>
    Vector2 endPos = Vector2.zero;

    /// <summary>
    /// 触屏滑动类型
    /// </summary>
    private TouchMoveType touchMoveType;

    /// <summary>
    /// 触屏滑动类型
    /// </summary>
    enum TouchMoveType
    {
        /// <summary>
        /// 无方向
        /// </summary>
        Default,
        /// <summary>
        /// 向左滑动
        /// </summary>
        Left,
        /// <summary>
        /// 向右滑动
        /// </summary>
        Right
    }

    /// <summary>
    /// 触屏滑动代理
    /// </summary>
    public delegate void TouchMoveEvent();

    /// <summary>
    /// 触屏滑动方法引用
    /// </summary>
    public TouchMoveEvent LeftTouchMoveEvent;
    public TouchMoveEvent RightTouchMoveEvent;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

        // No touches, or ten or more at once, are ignored entirely.
        if (Input.touchCount > 0 && Input.touchCount < 10)
        {

            // The start point is kept across frames until the matching touch ends.
            if (Input.touches[Input.touchCount - 1].phase == TouchPhase.Began)
            {
                currentPos = Input.touches[Input.touchCount - 1].position;
            }

            if (Input.touches[Input.touchCount - 1].phase == TouchPhase.Ended)
            {

                // Only the sign of the horizontal move counts, so any sideways distance, even one
                // pixel, counts as a swipe.
                if ((Input.touches[Input.touchCount - 1].position - currentPos).x > 0)
                {
                    Debug.Log("点击右方向++++++++++++++++++++++++++++++++++" + Input.touches[Input.touchCount - 1].position);
                    touchMoveType = TouchMoveType.Right;
                    currentPos = Input.touches[Input.touchCount - 1].position;
                }
                else if ((Input.touches[Input.touchCount - 1].position - currentPos).x < 0)
                {
                    Debug.Log("点击左方向-------------------------------------" + Input.touches[Input.touchCount - 1].position);
                    touchMoveType = TouchMoveType.Left;
                    currentPos = Input.touches[Input.touchCount - 1].position;
                }

                // touchMoveType is cleared once handled, so a touch ending with no horizontal
                // movement turns no page.
                if (touchMoveType == TouchMoveType.Left)
                {
                    OnLeftPage();
                }
                else if (touchMoveType == TouchMoveType.Right)
                {
                    OnRightPage();
                }
                touchMoveType = TouchMoveType.Default;
            }
        }
    }

    /// <summary>
    /// 点击左滑动区域
    /// </summary>
    void OnLeftPage()
    {
        // With no handler assigned the swipe is ignored.
        if (LeftTouchMoveEvent != null)
        {
            LeftTouchMoveEvent();
        }
    }

    /// <summary>
    /// 点击右滑动区域
    /// </summary>
    void OnRightPage()
    {
        if (RightTouchMoveEvent != null)
        {
            RightTouchMoveEvent();
        }
    }
}
