/*
 * Collects the device's physical screen size and maximum pixel resolution, saves them, and derives
 * a per-pixel length from them. Start wires the confirm button and fills the input placeholders,
 * from PlayerPrefs when values were saved earlier, otherwise from Monitorproperty when it reports
 * four nonzero values. On confirm, CheckInput must pass first. Then the four texts are saved, a
 * success message is shown, and the larger screen dimension times 10 divided by the larger pixel
 * count is stored on General. That value also sets its perfect distances.
 */
using UnityEngine;
using UnityEngine.UI;

// Please enter the hardware information of the device
public class HardwareInputPanel : PanelBase
{
    /// <summary>
    /// All four inputs and the button must be assigned before Start, which dereferences every one
    /// of them.
    /// </summary>
    public Button btn_Confirm;
    public InputField inPut_ScreenWidth;
    public InputField inPut_ScreenHight;
    public InputField inPut_MaxPixelWidth;
    public InputField inPut_MaxPixelHight;

    public HardwareInputPanel()
    {
    }


    private void Start()
    {
        btn_Confirm.onClick.AddListener(OnConfirmInputInfo);
        // The "0" default means nothing has been saved yet; CheckInput rejects zero, so a value
        // saved by this panel never equals "0".
        string maxPixelHight = PlayerPrefs.GetString("MaxPixelHight","0");
        if (maxPixelHight.Equals("0"))
        {
            // Monitorproperty values are used only when all four are nonzero; otherwise the
            // placeholders keep their designed text.
            if ((((Monitorproperty.Monitorproperty.Instance().SizeHight != 0)
                  && (Monitorproperty.Monitorproperty.Instance().SizeWidth != 0))
                 && (Monitorproperty.Monitorproperty.Instance().getScreenResolvingPowerX() != 0))
                && (Monitorproperty.Monitorproperty.Instance().getScreenResolvingPowerY() != 0))
            {
                // Only placeholder text is set, not the field text, so these values are hints and
                // CheckInput still sees empty fields until the user types.
                inPut_MaxPixelHight.placeholder.GetComponent<Text>().text = Monitorproperty.Monitorproperty.Instance().getScreenResolvingPowerY().ToString();
                inPut_MaxPixelWidth.placeholder.GetComponent<Text>().text = Monitorproperty.Monitorproperty.Instance().getScreenResolvingPowerX().ToString();
                inPut_ScreenHight.placeholder.GetComponent<Text>().text = Monitorproperty.Monitorproperty.Instance().SizeHight.ToString();
                inPut_ScreenWidth.placeholder.GetComponent<Text>().text = Monitorproperty.Monitorproperty.Instance().SizeWidth.ToString();
            }
        }
        else
        {
            inPut_MaxPixelHight.placeholder.GetComponent<Text>().text = maxPixelHight;
            // These three keys are read without a default; OnConfirmInputInfo writes them together
            // with MaxPixelHight, so they exist whenever it does.
            inPut_MaxPixelWidth.placeholder.GetComponent<Text>().text = PlayerPrefs.GetString("MaxPixelWidth");
            inPut_ScreenHight.placeholder.GetComponent<Text>().text = PlayerPrefs.GetString("ScreenHight");
            inPut_ScreenWidth.placeholder.GetComponent<Text>().text = PlayerPrefs.GetString("ScreenWidth");
        }
    }

    private void Update()
    {

    }
    private int GetMaxValue(int firtValue,int secondValue)
    {
        return firtValue >= secondValue ? firtValue : secondValue;
    }

    private float GetMaxValue(float firtValue, float secondValue)
    {
        return firtValue >= secondValue ? firtValue : secondValue;
    }

    private float GetInputScreenMaxValue()
    {
        float maxValue = 0;
        // CheckInput has let through only numbers other than zero.
        maxValue = GetMaxValue(float.Parse(inPut_ScreenHight.text), float.Parse(inPut_ScreenWidth.text));
        return maxValue;
    }

    private float GetInputScreenMaxPixelMaxValue()
    {
        float maxValue = 0;
        // As with the screen pair, parsing depends on CheckInput having passed, so a zero or
        // non-numeric divisor cannot reach the division in OnConfirmInputInfo.
        maxValue = GetMaxValue(float.Parse(inPut_MaxPixelHight.text), float.Parse(inPut_MaxPixelWidth.text));
        return maxValue;
    }

    private bool CheckInput()
    {
        bool valueResult = true;
        float value;
        // Fields are checked in order and only the first gap is reported. Text that is not a
        // number, or is zero in any form ("0", "0.0", "00"), counts as a gap.
        if(string.IsNullOrEmpty(inPut_ScreenWidth.text) || !float.TryParse(inPut_ScreenWidth.text, out value) || value == 0)
        {
            valueResult = false;
            @global.Global.GlobalSC.ShowMessage("请将 '屏幕宽度' 补充完整！", 0);
        }
        else if(string.IsNullOrEmpty(inPut_ScreenHight.text)|| !float.TryParse(inPut_ScreenHight.text, out value) || value == 0)
        {
            valueResult = false;
            @global.Global.GlobalSC.ShowMessage("请将 '屏幕高度' 补充完整！", 0);
        }
        else if (string.IsNullOrEmpty(inPut_MaxPixelWidth.text) || !float.TryParse(inPut_MaxPixelWidth.text, out value) || value == 0)
        {
            valueResult = false;
            @global.Global.GlobalSC.ShowMessage("请将 '最大像素宽' 补充完整！", 0);
        }
        else if (string.IsNullOrEmpty(inPut_MaxPixelHight.text) || !float.TryParse(inPut_MaxPixelHight.text, out value) || value == 0)
        {
            valueResult = false;
            @global.Global.GlobalSC.ShowMessage("请将 '最大像素高' 补充完整！", 0);
        }
        return valueResult;
    }

    private void OnConfirmInputInfo()
    {
        if (CheckInput() == false)
        {
            return;
        }
        // The raw typed text is stored, so Start shows it back exactly as entered, for example
        // "15.60" rather than a reformatted number.
        PlayerPrefs.SetString("MaxPixelHight", inPut_MaxPixelHight.text);
        PlayerPrefs.SetString("MaxPixelWidth", inPut_MaxPixelWidth.text);
        PlayerPrefs.SetString("ScreenHight", inPut_ScreenHight.text);
        PlayerPrefs.SetString("ScreenWidth", inPut_ScreenWidth.text);
        // This only shows the success message, which appears before the calculation below runs.
        OnClosePanel();

        // The larger screen size is paired with the larger pixel count whatever the orientation.
        // Example: width 30, height 20, pixels 1920 by 1080 gives 30 * 10 / 1920 = 0.15625.
        float PixelHight = GetInputScreenMaxValue() * 10f / GetInputScreenMaxPixelMaxValue();
        General.InstanceGeneralClasss.pixelLengh = PixelHight;
        // The same per-pixel value feeds both General distance helpers, and their two results go
        // together to SetPerfectDistance.
        General.InstanceGeneralClasss.SetPerfectDistance(General.InstanceGeneralClasss.GetSingleEyeDistanceByPixel(PixelHight), General.InstanceGeneralClasss.GetDoubleEyeDistanceByPixel(PixelHight));

    }

    private void OnClosePanel()
    {
        @global.Global.GlobalSC.ShowMessage("数据录入成功", 0);
    }
}
