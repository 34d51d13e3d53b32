/*
 * Makes the buttons act as a radio group. A click sets every button's Image to sprites[0] and the
 * clicked one to sprites[1], and the first button starts selected.
 */
using UnityEngine;
using UnityEngine.UI;

//该脚本用于group按钮添加事件，以及改变sprite
public class ButtonGroup : MonoBehaviour
{
    public Sprite[] sprites;
    public Button[] buttons;
    void Start()
    {
        foreach (Button button in buttons)
        {
            // Every button needs a ButtonEvent component; otherwise GetComponent returns null and
            // this line throws.
            button.GetComponent<ButtonEvent>().OnClick = OnButton;
        }
        OnButton(buttons[0].gameObject);
    }

    void OnButton(GameObject obj)
    {
        foreach (Button button in buttons)
        {
            button.GetComponent<Image>().sprite = sprites[0];
        }
        obj.GetComponent<Image>().sprite = sprites[1];
    }
    // Update is called once per frame
    void Update()
    {

    }
}
