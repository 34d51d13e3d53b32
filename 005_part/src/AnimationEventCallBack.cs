/*
 * Six public methods keep the page indicator on the shared StartPageMain instance in step with the
 * guide page being shown, each for one page from 1 to 6. Each one resets every page button and
 * both arrows through InitButtonState, then gives that page's own button in btn_ChangePage its
 * pressed sprite. It lights the right arrow when the stored pageNum is below the target, or the
 * left arrow when it is above, and then stores the target. All of them read
 * StartPageMain.StartPageMainInstance, which StartPageMain assigns in its Start, so none may run
 * before that.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationEventCallBack : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 回到登录页面调用
    /// </summary>
    public void SetLoginPage()
    {
        // InitButtonState must come first: it puts every page button and both arrows back on their
        // disabled sprite, so only the sprites set below stay pressed.
        StartPageMain.StartPageMainInstance.InitButtonState();
        // Page 1 uses index 0 of btn_ChangePage; each later method follows the same rule, page n
        // using index n - 1.
        StartPageMain.StartPageMainInstance.btn_ChangePage[0].image.sprite = StartPageMain.StartPageMainInstance.btn_ChangePage[0].spriteState.pressedSprite;
        // The arrow shows the direction of travel from the page still stored in pageNum. Example:
        // from pageNum 0, set when the guide tab opens, this branch lights the right arrow; for
        // any stored page above 1 the else branch lights the left arrow instead.
        if (StartPageMain.StartPageMainInstance.pageNum < 1)
        {
            StartPageMain.StartPageMainInstance.btn_Right.image.sprite = StartPageMain.StartPageMainInstance.btn_Right.spriteState.pressedSprite;
        }
        else if (StartPageMain.StartPageMainInstance.pageNum != 1)
        {
            // When pageNum already equals the target, neither arrow is lit. OnLeftPage and
            // OnRightPage in StartPageMain change pageNum before they play an animation, so a call
            // after them finds it equal; a page button click leaves pageNum unchanged.
            StartPageMain.StartPageMainInstance.btn_Left.image.sprite = StartPageMain.StartPageMainInstance.btn_Left.spriteState.pressedSprite;
        }
        // The target is stored last, because the comparisons above need the previous page.
        StartPageMain.StartPageMainInstance.pageNum = 1;
    }

    /// <summary>
    /// 回到训练项目介绍页面调用
    /// </summary>
    public void SetSingleTaskPage()
    {
        StartPageMain.StartPageMainInstance.InitButtonState();
        StartPageMain.StartPageMainInstance.btn_ChangePage[1].image.sprite = StartPageMain.StartPageMainInstance.btn_ChangePage[1].spriteState.pressedSprite;
        // Example: from pageNum 4 the else branch lights the left arrow, then pageNum becomes 2.
        if (StartPageMain.StartPageMainInstance.pageNum < 2)
        {
            StartPageMain.StartPageMainInstance.btn_Right.image.sprite = StartPageMain.StartPageMainInstance.btn_Right.spriteState.pressedSprite;
        }
        else if (StartPageMain.StartPageMainInstance.pageNum != 2)
        {
            StartPageMain.StartPageMainInstance.btn_Left.image.sprite = StartPageMain.StartPageMainInstance.btn_Left.spriteState.pressedSprite;
        }
        StartPageMain.StartPageMainInstance.pageNum = 2;
    }

    /// <summary>
    /// 回到 视知觉学习系统 页面调用
    /// </summary>
    public void SetSingleEyeTaskTipPage()
    {
        StartPageMain.StartPageMainInstance.InitButtonState();
        StartPageMain.StartPageMainInstance.btn_ChangePage[2].image.sprite = StartPageMain.StartPageMainInstance.btn_ChangePage[2].spriteState.pressedSprite;
        if (StartPageMain.StartPageMainInstance.pageNum < 3)
        {
            StartPageMain.StartPageMainInstance.btn_Right.image.sprite = StartPageMain.StartPageMainInstance.btn_Right.spriteState.pressedSprite;
        }
        else if (StartPageMain.StartPageMainInstance.pageNum != 3)
        {
            StartPageMain.StartPageMainInstance.btn_Left.image.sprite = StartPageMain.StartPageMainInstance.btn_Left.spriteState.pressedSprite;
        }
        StartPageMain.StartPageMainInstance.pageNum = 3;
    }

    /// <summary>
    /// 回到视知觉疗法简介界面调用
    /// </summary>
    public void SetIntroducePage()
    {
        StartPageMain.StartPageMainInstance.InitButtonState();
        StartPageMain.StartPageMainInstance.btn_ChangePage[3].image.sprite = StartPageMain.StartPageMainInstance.btn_ChangePage[3].spriteState.pressedSprite;
        if (StartPageMain.StartPageMainInstance.pageNum < 4)
        {
            StartPageMain.StartPageMainInstance.btn_Right.image.sprite = StartPageMain.StartPageMainInstance.btn_Right.spriteState.pressedSprite;
        }
        else if (StartPageMain.StartPageMainInstance.pageNum != 4)
        {
            StartPageMain.StartPageMainInstance.btn_Left.image.sprite = StartPageMain.StartPageMainInstance.btn_Left.spriteState.pressedSprite;
        }
        StartPageMain.StartPageMainInstance.pageNum = 4;
    }

    /// <summary>
    /// 回到效果验证界面调用
    /// </summary>
    public void SetPetAndHarmPage()
    {
        StartPageMain.StartPageMainInstance.InitButtonState();
        StartPageMain.StartPageMainInstance.btn_ChangePage[4].image.sprite = StartPageMain.StartPageMainInstance.btn_ChangePage[4].spriteState.pressedSprite;
        if (StartPageMain.StartPageMainInstance.pageNum < 5)
        {
            StartPageMain.StartPageMainInstance.btn_Right.image.sprite = StartPageMain.StartPageMainInstance.btn_Right.spriteState.pressedSprite;
        }
        else if (StartPageMain.StartPageMainInstance.pageNum != 5)
        {
            StartPageMain.StartPageMainInstance.btn_Left.image.sprite = StartPageMain.StartPageMainInstance.btn_Left.spriteState.pressedSprite;
        }
        StartPageMain.StartPageMainInstance.pageNum = 5;
    }

    /// <summary>
    /// 回到训练介绍界面调用
    /// </summary>
    public void SetCustomHelpPage()
    {
        StartPageMain.StartPageMainInstance.InitButtonState();
        StartPageMain.StartPageMainInstance.btn_ChangePage[5].image.sprite = StartPageMain.StartPageMainInstance.btn_ChangePage[5].spriteState.pressedSprite;
        if (StartPageMain.StartPageMainInstance.pageNum < 6)
        {
            StartPageMain.StartPageMainInstance.btn_Right.image.sprite = StartPageMain.StartPageMainInstance.btn_Right.spriteState.pressedSprite;
        }
        else if (StartPageMain.StartPageMainInstance.pageNum != 6)
        {
            StartPageMain.StartPageMainInstance.btn_Left.image.sprite = StartPageMain.StartPageMainInstance.btn_Left.spriteState.pressedSprite;
        }
        StartPageMain.StartPageMainInstance.pageNum = 6;
    }
}
