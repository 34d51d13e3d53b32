/*
 * Turns joystick axis input into column moves. Each frame getAxis picks the first of six axes
 * pushed past 0.3, gated by Can, and SetMoveDirection maps its value to a direction.
 * ConfirmClickDirection then posts a left or right message through MsgManager and clears the axis
 * and direction for the next frame. Only the X and 5th axes can produce a message; up and down
 * directions are computed but not posted.
 */
using UnityEngine;
using System.Collections;

public class JoySticksController : MonoBehaviour
{

    /// <summary>
    /// Name of a held joystick button, written by getButton.
    /// </summary>
    string currentButtons;
    /// <summary>
    /// Name of the axis picked this frame, or empty when none passed the gate.
    /// </summary>
    string currentAxis;
    float axisInput;

    /// <summary>
    /// Direction for this frame; ConfirmClickDirection resets it to Default after each use.
    /// </summary>
    moveType MoveType;

    bool isCan = true;

    // Use this for initialization
    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        GetClickDirectionUpdate();
    }

    void SetIsCanResponse()
    {
        isCan = true;
    }

    /// <summary>
    /// Reopens the gate after delayResponseClickTime as a coroutine, with the same effect as the
    /// Invoke of SetIsCanResponse that Can uses.
    /// </summary>
    System.Collections.IEnumerator SetIsCanResponseIenumerator()
    {
        yield return new WaitForSeconds(General.InstanceGeneralClasss.delayResponseClickTime);
        isCan = true;
    }
    /// <summary>
    /// Debounce gate, open at first: a true call closes the gate, and further calls return false
    /// until SetIsCanResponse reopens it delayResponseClickTime after the last of them.
    /// </summary>
    public bool Can()
    {
        if (isCan == false)
        {
            // A repeat call while the reopen is pending starts its delay afresh; holding the
            // stick keeps the gate shut.
            if (IsInvoking("SetIsCanResponse") == true)
            {
                CancelInvoke();
            }
            Invoke("SetIsCanResponse", General.InstanceGeneralClasss.delayResponseClickTime);
            return false;
        }
        isCan = false;
        Invoke("SetIsCanResponse", General.InstanceGeneralClasss.delayResponseClickTime);
        return true;
    }
    void SetMoveDirection()
    {
        // Only values beyond 0.5, up to the ±1 range of an axis, count as a push. For example, 0.8
        // on the 5th axis gives rightMove and -0.4 gives Default. The X and 5th axes map to left
        // and right, Y and 6th to up and down.
        if (currentAxis == "X axis" || currentAxis == "5th axis")
        {
            if (axisInput > 0.5 && axisInput <= 1)
            {
                MoveType = moveType.rightMove;             
            }
            else if (axisInput < -0.5 && axisInput >= -1)
            {
                MoveType = moveType.leftMove;
            }
            else
            {
                MoveType = moveType.Default;
            }
        }
        else if (currentAxis == "6th axis")
        {
            if (axisInput > 0.5 && axisInput <= 1)
            {
                MoveType = moveType.upMove;
            }
            else if (axisInput < -0.5 && axisInput >= -1)
            {
                MoveType = moveType.downMove;
            }
            else
            {
                MoveType = moveType.Default;
            }
        }
        else if (currentAxis == "Y axis")
        {
            if (axisInput > 0.5 && axisInput <= 1)
            {
                MoveType = moveType.upMove;
            }
            else if (axisInput < -0.5 && axisInput >= -1)
            {
                MoveType = moveType.downMove;
            }
            else
            {
                MoveType = moveType.Default;
            }
        }
    }

    void ConfirmClickDirection()
    {
        // Only left and right are sent; an upMove or downMove is dropped by the reset below.
        if (MoveType == moveType.leftMove)
        {
            MsgManager.instance.PostMessage(Msg.MSG_MAIN_COLUMN_LEFT, null, null, null);
            General.CustomDebug("左方向←《《《《《《《《《《《《《《《《");
        }
        else if (MoveType == moveType.rightMove)
        {
            MsgManager.instance.PostMessage(Msg.MSG_MAIN_COLUMN_RIGHT, null, null, null);
            General.CustomDebug("右方向→《《《《《《《《《《《《《《《《");
        }
        // Reset every frame so one push posts one message; the next message needs getAxis to pass
        // the gate again.
        MoveType = moveType.Default;
        currentAxis = string.Empty;
    }

    void GetClickDirectionUpdate()
    {
        // Order matters: getAxis fills currentAxis and axisInput, SetMoveDirection reads them, and
        // ConfirmClickDirection consumes and clears them.
        getAxis();
        SetMoveDirection();
        ConfirmClickDirection();
    }

    //二版
    void getAxis()
    {
        // Axes are tried in the order X, Y, 3rd, 4th, 5th, 6th, and the first past 0.3 wins; for
        // example, X at 0.1 and 5th at 0.9 picks the 5th. A push between 0.3 and 0.5 still closes
        // the gate through Can, yet yields no direction and so no message.
        if (Input.GetAxis("X axis") > 0.3 || Input.GetAxis("X axis") < -0.3)
        {
            if (Input.GetAxis("X axis") > 0 || Input.GetAxis("X axis") < 0)
            {
                // When the gate is shut the method returns without setting currentAxis, which
                // ConfirmClickDirection cleared last frame, so nothing is posted, and later axes
                // are not tried either.
                if (Can() == false)
                {
                    return;
                }
                currentAxis = "X axis";
                axisInput = Input.GetAxis("X axis");
                return;
            }
        }
        if (Input.GetAxis("Y axis") > 0.3 || Input.GetAxis("Y axis") < -0.3)
        {
            if (Input.GetAxis("Y axis") > 0 || Input.GetAxis("Y axis") < 0)
            {
                if (Can() == false)
                {
                    return;
                }
                currentAxis = "Y axis";
                axisInput = Input.GetAxis("Y axis");
                return;
            }
        }
        if (Input.GetAxis("3rd axis") > 0.3 || Input.GetAxis("3rd axis") < -0.3)
        {
            if (Input.GetAxis("3rd axis") > 0 || Input.GetAxis("3rd axis") < 0)
            {
                if (Can() == false)
                {
                    return;
                }
                currentAxis = "3rd axis";
                axisInput = Input.GetAxis("3rd axis");
                return;
            }
        }
        if (Input.GetAxis("4th axis") > 0.3 || Input.GetAxis("4th axis") < -0.3)
        {            
            if (Input.GetAxis("4th axis") > 0 || Input.GetAxis("4th axis") < 0)
            {
                if (Can() == false)
                {
                    return;
                }
                currentAxis = "4th axis";
                axisInput = Input.GetAxis("4th axis");
                return;
            }
        }
        if (Input.GetAxis("5th axis") > 0.3 || Input.GetAxis("5th axis") < -0.3)
        {           
            if (Input.GetAxis("5th axis") > 0 || Input.GetAxis("5th axis") < 0)
            {
                if (Can() == false)
                {
                    return;
                }
                currentAxis = "5th axis";
                axisInput = Input.GetAxis("5th axis");
                return;
            }
        }
        if (Input.GetAxis("6th axis") > 0.3 || Input.GetAxis("6th axis") < -0.3)
        {
            if (Input.GetAxis("6th axis") > 0 || Input.GetAxis("6th axis") < 0)
            {
                if (Can() == false)
                {
                    return;
                }
                currentAxis = "6th axis";
                axisInput = Input.GetAxis("6th axis");
                return;
            }
        }
        // With no axis past 0.3, nothing is picked and Can is not called, so a pending reopen is
        // not pushed back and the gate can reopen.
        currentAxis = string.Empty;

    }

    void getButton()
    {

        #region 按钮
        // Checks run in order from 0 to 19 without an early exit, so with several buttons held the
        // highest number wins; for example, buttons 2 and 5 give "joystick button 5". If none is
        // held, the previous name stays.
        if (Input.GetButton("joystick button 0"))
        {
            currentButtons = "joystick button 0";
        }
        if (Input.GetButton("joystick button 1"))
        {
            currentButtons = "joystick button 1";
        }
        if (Input.GetButton("joystick button 2"))
        {
            currentButtons = "joystick button 2";
        }
        if (Input.GetButton("joystick button 3"))
        {
            currentButtons = "joystick button 3";
        }
        if (Input.GetButton("joystick button 4"))
        {
            currentButtons = "joystick button 4";
        }
        if (Input.GetButton("joystick button 5"))
        {
            currentButtons = "joystick button 5";
        }
        if (Input.GetButton("joystick button 6"))
        {
            currentButtons = "joystick button 6";
        }
        if (Input.GetButton("joystick button 7"))
        {
            currentButtons = "joystick button 7";
        }
        if (Input.GetButton("joystick button 8"))
        {
            currentButtons = "joystick button 8";
        }
        if (Input.GetButton("joystick button 9"))
        {
            currentButtons = "joystick button 9";
        }
        if (Input.GetButton("joystick button 10"))
        {
            currentButtons = "joystick button 10";
        }
        if (Input.GetButton("joystick button 11"))
        {
            currentButtons = "joystick button 11";
        }
        if (Input.GetButton("joystick button 12"))
        {
            currentButtons = "joystick button 12";
        }
        if (Input.GetButton("joystick button 13"))
        {
            currentButtons = "joystick button 13";
        }
        if (Input.GetButton("joystick button 14"))
        {
            currentButtons = "joystick button 14";
        }
        if (Input.GetButton("joystick button 15"))
        {
            currentButtons = "joystick button 15";
        }
        if (Input.GetButton("joystick button 16"))
        {
            currentButtons = "joystick button 16";
        }
        if (Input.GetButton("joystick button 17"))
        {
            currentButtons = "joystick button 17";
        }
        if (Input.GetButton("joystick button 18"))
        {
            currentButtons = "joystick button 18";
        }
        if (Input.GetButton("joystick button 19"))
        {
            currentButtons = "joystick button 19";
        }
        #endregion
    }
}
