/*
 * Forwards Unity EventSystem pointer, drag and move callbacks to public delegate fields, so other
 * scripts can attach handlers without implementing the interfaces. Each handler ignores the event
 * data. If its field is set, it invokes the field with this component's gameObject; if the field
 * is null, the event does nothing. Assigning a field with = replaces any handler attached earlier.
 */
using UnityEngine;
using UnityEngine.EventSystems;

class ButtonEvent : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IMoveHandler
{
   public OnButtonEvent OnEnter;  //鼠标进入
    public OnButtonEvent OnExit;   //鼠标离开
    public OnButtonEvent OnDown;   //鼠标按下
    public OnButtonEvent OnUp;   //鼠标抬起
    public OnButtonEvent OnClick;   //鼠标点击
    public OnButtonEvent OnStartDrag;  //开始拖拽
    public OnButtonEvent OnDraging;  //拖拽中
    public OnButtonEvent OnOverDrag;  //拖拽结束
    public OnButtonEvent OnMove;   //滚轮滚动

    /// <summary>
    /// This is an explicit interface implementation, because the public field OnMove has the same
    /// name as the interface method.
    /// </summary>
    void IMoveHandler.OnMove(AxisEventData eventData)
    {
        if (OnMove != null)
        {
            OnMove(gameObject);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (OnOverDrag != null)
        {
            OnOverDrag(gameObject);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (OnDraging != null)
        {
            OnDraging(gameObject);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (OnStartDrag != null)
        {
            OnStartDrag(gameObject);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (OnEnter != null)
        {
            OnEnter(gameObject);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (OnExit != null)
        {
            OnExit(gameObject);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnDown != null)
        {
            OnDown(gameObject);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (OnUp != null)
        {
            OnUp(gameObject);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (OnClick != null)
        {
            OnClick(gameObject);
        }
    }

    /// <summary>
    /// Handlers get only the GameObject that raised the event, so one method shared across several
    /// buttons tells them apart by that argument.
    /// </summary>
    public delegate void OnButtonEvent(GameObject go);
}
