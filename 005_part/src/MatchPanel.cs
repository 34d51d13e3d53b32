/*
 * Runs a screen-matching test for red-blue glasses: rows of colored blocks are painted, the user
 * picks the faintest block they can see, and the chosen channel value is recorded. The matchType
 * field selects the current step; SetMatchPanel paints that step, OnLeft and OnRight page the
 * block values, Update refreshes the arrow buttons and tip text, and TrueBlock records the pick
 * and moves to the next step. Show and OnReStart start at No3, so a normal run goes No3 then No4.
 * No4 saves the values to PlayerPrefs and shows a message whose callback is Close.
 * ClickTexture2D[i] is the texture shown by block i, so the two arrays are indexed in step.
 */
using static global;
using System;
using UnityEngine;
using UnityEngine.UI;

public class MatchPanel : PanelBase
{
    /// <summary>
    /// Rewritten in place by PaintNo3Color as alternating red and black rows, so it must be a
    /// readable texture that SetPixel can write.
    /// </summary>
    public Texture2D matchBGTexture2D;
    /// <summary>
    /// One texture per color block. Steps No3 and No4 rewrite these pixels directly, and the paging
    /// code reads pixel (0,0) back to learn a block's current level.
    /// </summary>
    public Texture2D[] ClickTexture2D;
    public Image img_Mask;

    //文本标题
    public Text txt_Tip;

    // 按钮重新检测
    public Button btn_ReStart;
    // 向左
    public Button btn_Left;
    //向右
    public Button btn_Right;

    //色块图片预设
    public Image img_ColorPra;
    /// <summary>
    /// Highlight frame moved onto a block while the pointer is over it and hidden when the pointer
    /// leaves.
    /// </summary>
    public Image img_Frame;

    // 背景父级物体
    public GameObject obj_BGParent;

    //色块的父副物体
    public GameObject[] obj_ColorBlockParent;

    /// <summary>
    /// Step indicators styled by SetStepButtonSprite; they are set non-interactable there, so they
    /// only show progress.
    /// </summary>
    public Button[] btn_StepButton;

    /// <summary>
    /// Sprite for steps not yet reached; SetStepButtonSprite puts it on every step button first.
    /// </summary>
    public Sprite sp_CanClick;
    /// <summary>
    /// Sprite for the steps before the current one, counted by the integer value of matchType.
    /// </summary>
    public Sprite sp_CanNotClick;

    /// <summary>
    /// Current step. It selects what SetMatchPanel paints, how the arrows page, what TrueBlock
    /// records and which tip Update shows.
    /// </summary>
    private MatchCheckpoint matchType;

    // 匹配度
    private byte VrCritical = 200;
    /// <summary>
    /// Blocks and backgrounds are scaled by 1 / _temp, so the value 1 leaves them at scale 1. A
    /// value of zero would give an infinite scale.
    /// </summary>
    private float _temp = 1;

    // 硬件匹配度
    int ugmax;//红色比较暗的值
    /// <summary>
    /// TrueBlock fills these from the chosen block, one per step. ubhalfmax and ughalfmax are then
    /// written to PlayerPrefs.
    /// </summary>
    int ubmax;//蓝色比较亮的值
    int ubhalfmax;//蓝色刚好可以看到的值
    int ughalfmax;//蓝色刚好可以看到的值

    /// <summary>
    /// Brightness gap between neighboring blocks. A page shift moves every block by ColorSpacing
    /// times the block count, so with 6 blocks a page moves by 12 and no value from the old page is
    /// shown again.
    /// </summary>
    private const byte ColorSpacing = 2; //色块亮度间隔
    //文本标题
    private const String Test1_1 = "通过红蓝眼睛的蓝色镜片观察屏幕\n请选择出您能看清的最浅色块\n点击左右按钮可呈现更多色块";
    private const String Test1_2 = "通过红蓝眼睛的蓝色镜片观察屏幕\n请选择出您能看清的最浅色块\n点击左右按钮可呈现更多色块";
    private const String Test2_1 = "通过红蓝眼睛的红色镜片观察屏幕\n请选择出您能看清的最浅色块\n点击左右按钮可呈现更多色块";
    private const String Test2_2 = "通过红蓝眼睛的红色镜片观察屏幕\n请选择出您能看清的最浅色块\n点击左右按钮可呈现更多色块";

    public Image img_MatchMask;

    /// <summary>
    /// The block last released. OnColorBlockParent stores it so that TrueBlock can read its child
    /// image.
    /// </summary>
    GameObject buttonObj;


    void Start()
    {
        // The frame stays hidden until the pointer first enters a block.
        img_Frame.gameObject.SetActive(false);
        for (int i = 0; i < obj_ColorBlockParent.Length; i++)
        {
            // Every block parent must carry a ButtonEvent; without one GetComponent returns null
            // and this line throws. Hover moves the frame, and release picks the block.
            obj_ColorBlockParent[i].GetComponent<ButtonEvent>().OnEnter = OnEnterColorBlockParent;
            obj_ColorBlockParent[i].GetComponent<ButtonEvent>().OnExit = OnExitColorBlockParent;
            obj_ColorBlockParent[i].GetComponent<ButtonEvent>().OnUp = OnColorBlockParent;
        }
        btn_Left.onClick.AddListener(OnLeft);
        btn_Right.onClick.AddListener(OnRight);
        btn_ReStart.onClick.AddListener(OnReStart);
    }

    void OnReStart()
    {
        // Restarts at the same step Show uses. Values captured earlier stay in the fields until a
        // later pick overwrites them.
        matchType = MatchCheckpoint.No3;
        SetMatchPanel();
    }


    //当点击左按钮时
    void OnLeft()
    {
        // Each case pages the blocks toward the brighter end of that step's range. If a full page
        // would pass the limit, the row is reset to start at the limit instead.
        switch (matchType)
        {
            case MatchCheckpoint.No1:
                // The test uses block 0, the brightest, as the row's reference. With 5 blocks at
                // 245..237, 245 + 10 = 255 is not above 255, so every block gains 10 and the row
                // becomes 255..247.
                if (obj_ColorBlockParent[0].transform.GetChild(0).GetComponent<Image>().color.r * 255 + ColorSpacing * obj_ColorBlockParent.Length > 255)
                {
                    for (int i = 0; i < obj_ColorBlockParent.Length; i++)
                    {
                        for (int j = 0; j < obj_ColorBlockParent[i].transform.childCount; j++)
                        {
                            // Reset row: block i gets 255 - 2i, the same layout PaintNo1Color
                            // starts with.
                            obj_ColorBlockParent[i].transform.GetChild(j).GetComponent<Image>().color = new Color32((byte)(255 - ColorSpacing * i), 0, 0, 255);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < obj_ColorBlockParent.Length; i++)
                    {
                        for (int j = 0; j < obj_ColorBlockParent[i].transform.childCount; j++)
                        {
                            // Each block's own red value gains the full page step, so the spacing
                            // between blocks stays the same.
                            obj_ColorBlockParent[i].transform.GetChild(j).GetComponent<Image>().color = new Color32((byte)(obj_ColorBlockParent[i].transform.GetChild(j).GetComponent<Image>().color.r * 255 + ColorSpacing * obj_ColorBlockParent.Length), 0, 0, 255);
                        }
                    }
                }
                break;
            case MatchCheckpoint.No2:
                // In step No2 the first block is the darkest and the row climbs by ColorSpacing,
                // so "left" lowers it toward the floor of 130. For example, with 5 blocks and a
                // first block of 140, 140 - 10 = 130 is not below 130, so the row becomes
                // 130..138.
                if (obj_ColorBlockParent[0].transform.GetChild(0).GetComponent<Image>().color.r * 255 - ColorSpacing * obj_ColorBlockParent.Length < 130)
                {
                    for (int i = 0; i < obj_ColorBlockParent.Length; i++)
                    {
                        for (int j = 0; j < obj_ColorBlockParent[i].transform.childCount; j++)
                        {
                            // Reset row: block i gets 130 + 2i, the same layout PaintNo2Color
                            // starts with.
                            obj_ColorBlockParent[i].transform.GetChild(j).GetComponent<Image>().color = new Color32((byte)(130 + ColorSpacing * i), 0, 0, 255);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < obj_ColorBlockParent.Length; i++)
                    {
                        for (int j = 0; j < obj_ColorBlockParent[i].transform.childCount; j++)
                        {
                            obj_ColorBlockParent[i].transform.GetChild(j).GetComponent<Image>().color = new Color32((byte)(obj_ColorBlockParent[i].transform.GetChild(j).GetComponent<Image>().color.r * 255 - ColorSpacing * obj_ColorBlockParent.Length), 0, 0, 255);
                        }
                    }
                }
                break;
            case MatchCheckpoint.No3:
                // For the texture steps, the block level is read from pixel (0,0) of the first
                // texture, and the same value is written to every pixel of that texture.
                if (ClickTexture2D[0].GetPixel(0, 0).g * 255 + ColorSpacing * obj_ColorBlockParent.Length > 255)
                {
                    for (int i = 0; i < ClickTexture2D.Length; i++)
                    {
                        for (int j = 0; j < ClickTexture2D[i].width; j++)
                        {
                            for (int k = 0; k < ClickTexture2D[i].height; k++)
                            {
                                // Each pixel keeps its own red value, so the interlaced red rows
                                // stay in place and only green changes. Texture i gets green 255 -
                                // 2i.
                                ClickTexture2D[i].SetPixel(j, k, new Color32((byte)(ClickTexture2D[i].GetPixel(j, k).r * 255), (byte)(255 - ColorSpacing * i), 0, 255));
                            }
                        }

                        // Apply(true) uploads the pixel changes and rebuilds mipmaps. A fresh
                        // sprite is then made so the block image shows the new texture.
                        ClickTexture2D[i].Apply(true);
                        obj_ColorBlockParent[i].transform.GetChild(0).GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ClickTexture2D[i]);
                    }
                }
                else
                {
                    for (int i = 0; i < ClickTexture2D.Length; i++)
                    {
                        for (int j = 0; j < ClickTexture2D[i].width; j++)
                        {
                            for (int k = 0; k < ClickTexture2D[i].height; k++)
                            {
                                // Adds the page step to green and keeps each pixel's red value.
                                ClickTexture2D[i].SetPixel(j, k, new Color32((byte)(ClickTexture2D[i].GetPixel(j, k).r * 255), (byte)(ClickTexture2D[i].GetPixel(j, k).g * 255 + ColorSpacing * obj_ColorBlockParent.Length), 0, 255));
                            }
                        }
                        ClickTexture2D[i].Apply(true);
                        obj_ColorBlockParent[i].transform.GetChild(0).GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ClickTexture2D[i]);
                    }
                }
                break;
            case MatchCheckpoint.No4:
                // Same paging as No3, but on the blue channel.
                if (ClickTexture2D[0].GetPixel(0, 0).b * 255 + ColorSpacing * obj_ColorBlockParent.Length > 255)
                {
                    for (int i = 0; i < ClickTexture2D.Length; i++)
                    {
                        for (int j = 0; j < ClickTexture2D[i].width; j++)
                        {
                            for (int k = 0; k < ClickTexture2D[i].height; k++)
                            {
                                ClickTexture2D[i].SetPixel(j, k, new Color32((byte)(ClickTexture2D[i].GetPixel(j, k).r * 255), 0, (byte)(255 - ColorSpacing * i), 255));
                            }
                        }
                        ClickTexture2D[i].Apply(true);
                        obj_ColorBlockParent[i].transform.GetChild(0).GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ClickTexture2D[i]);
                    }
                }
                else
                {
                    for (int i = 0; i < ClickTexture2D.Length; i++)
                    {
                        for (int j = 0; j < ClickTexture2D[i].width; j++)
                        {
                            for (int k = 0; k < ClickTexture2D[i].height; k++)
                            {
                                ClickTexture2D[i].SetPixel(j, k, new Color32((byte)(ClickTexture2D[i].GetPixel(j, k).r * 255), 0, (byte)(ClickTexture2D[i].GetPixel(j, k).b * 255 + ColorSpacing * obj_ColorBlockParent.Length), 255));
                            }
                        }
                        ClickTexture2D[i].Apply(true);
                        obj_ColorBlockParent[i].transform.GetChild(0).GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ClickTexture2D[i]);
                    }
                }
                break;
            default:
                break;
        }
    }
    //当点击右按钮时
    void OnRight()
    {
        // Each case pages toward the darker end of that step's range. When a full page would pass
        // the limit, the row is rebuilt from the last block backward so that the last block sits
        // exactly on the limit.
        switch (matchType)
        {
            case MatchCheckpoint.No1:
                // The last block is the dimmest in No1. With 5 blocks at 255..247, 247 - 10 = 237
                // is not below 200, so all blocks drop by 10 and the row becomes 245..237.
                if (obj_ColorBlockParent[obj_ColorBlockParent.Length - 1].transform.GetChild(0).GetComponent<Image>().color.r * 255 - ColorSpacing * obj_ColorBlockParent.Length < 200)
                {
                    for (int i = 0; i < obj_ColorBlockParent.Length; i++)
                    {
                        for (int j = 0; j < obj_ColorBlockParent[obj_ColorBlockParent.Length - i - 1].transform.childCount; j++)
                        {
                            // The row is filled from the end: the last block gets 200, the one
                            // before it 202, and so on.
                            obj_ColorBlockParent[obj_ColorBlockParent.Length - i - 1].transform.GetChild(j).GetComponent<Image>().color = new Color32((byte)(200 + ColorSpacing * i), 0, 0, 255);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < obj_ColorBlockParent.Length; i++)
                    {
                        for (int j = 0; j < obj_ColorBlockParent[i].transform.childCount; j++)
                        {
                            obj_ColorBlockParent[i].transform.GetChild(j).GetComponent<Image>().color = new Color32((byte)(obj_ColorBlockParent[i].transform.GetChild(j).GetComponent<Image>().color.r * 255 - ColorSpacing * obj_ColorBlockParent.Length), 0, 0, 255);
                        }
                    }
                }
                break;
            case MatchCheckpoint.No2:
                // In No2 the last block is the brightest, and "right" raises the row toward a
                // ceiling of 200. Reset gives the last block 200 and each earlier block 2 less.
                if (obj_ColorBlockParent[obj_ColorBlockParent.Length - 1].transform.GetChild(0).GetComponent<Image>().color.r * 255 + ColorSpacing * obj_ColorBlockParent.Length > 200)
                {
                    for (int i = 0; i < obj_ColorBlockParent.Length; i++)
                    {
                        for (int j = 0; j < obj_ColorBlockParent[obj_ColorBlockParent.Length - i - 1].transform.childCount; j++)
                        {
                            obj_ColorBlockParent[obj_ColorBlockParent.Length - i - 1].transform.GetChild(j).GetComponent<Image>().color = new Color32((byte)(200 - ColorSpacing * i), 0, 0, 255);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < obj_ColorBlockParent.Length; i++)
                    {
                        for (int j = 0; j < obj_ColorBlockParent[i].transform.childCount; j++)
                        {
                            obj_ColorBlockParent[i].transform.GetChild(j).GetComponent<Image>().color = new Color32((byte)(obj_ColorBlockParent[i].transform.GetChild(j).GetComponent<Image>().color.r * 255 + ColorSpacing * obj_ColorBlockParent.Length), 0, 0, 255);
                        }
                    }
                }
                break;
            case MatchCheckpoint.No3:
                // If the last texture's green minus a page would drop below zero, the row is
                // rebuilt so that the last block has green 0 and each earlier block has 2 more.
                if (ClickTexture2D[ClickTexture2D.Length - 1].GetPixel(0, 0).g * 255 - ColorSpacing * obj_ColorBlockParent.Length < 0)
                {
                    for (int i = 0; i < ClickTexture2D.Length; i++)
                    {
                        // Loops over ClickTexture2D but indexes it by the block-parent count,
                        // which relies on the two arrays having the same length.
                        for (int j = 0; j < ClickTexture2D[obj_ColorBlockParent.Length - i - 1].width; j++)
                        {
                            for (int k = 0; k < ClickTexture2D[obj_ColorBlockParent.Length - i - 1].height; k++)
                            {
                                // Texture Length - 1 - i gets green 2i and keeps its per-pixel red
                                // values.
                                ClickTexture2D[obj_ColorBlockParent.Length - i - 1].SetPixel(j, k, new Color32((byte)(ClickTexture2D[obj_ColorBlockParent.Length - i - 1].GetPixel(j, k).r * 255), (byte)(0 + ColorSpacing * i), 0, 255));
                            }
                        }
                        ClickTexture2D[obj_ColorBlockParent.Length - i - 1].Apply(true);
                        obj_ColorBlockParent[obj_ColorBlockParent.Length - i - 1].transform.GetChild(0).GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ClickTexture2D[obj_ColorBlockParent.Length - i - 1]);
                    }
                }
                else
                {
                    for (int i = 0; i < ClickTexture2D.Length; i++)
                    {
                        for (int j = 0; j < ClickTexture2D[i].width; j++)
                        {
                            for (int k = 0; k < ClickTexture2D[i].height; k++)
                            {
                                ClickTexture2D[i].SetPixel(j, k, new Color32((byte)(ClickTexture2D[i].GetPixel(j, k).r * 255), (byte)(ClickTexture2D[i].GetPixel(j, k).g * 255 - ColorSpacing * obj_ColorBlockParent.Length), 0, 255));
                            }
                        }
                        ClickTexture2D[i].Apply(true);
                        obj_ColorBlockParent[i].transform.GetChild(0).GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ClickTexture2D[i]);
                    }
                }
                break;
            case MatchCheckpoint.No4:
                // Same backward rebuild as No3, but on the blue channel, with a floor of 0.
                if (ClickTexture2D[ClickTexture2D.Length - 1].GetPixel(0, 0).b * 255 - ColorSpacing * obj_ColorBlockParent.Length < 0)
                {
                    for (int i = 0; i < ClickTexture2D.Length; i++)
                    {
                        for (int j = 0; j < ClickTexture2D[obj_ColorBlockParent.Length - i - 1].width; j++)
                        {
                            for (int k = 0; k < ClickTexture2D[obj_ColorBlockParent.Length - i - 1].height; k++)
                            {
                                ClickTexture2D[obj_ColorBlockParent.Length - i - 1].SetPixel(j, k, new Color32((byte)(ClickTexture2D[obj_ColorBlockParent.Length - i - 1].GetPixel(j, k).r * 255), 0, (byte)(0 + ColorSpacing * i), 255));
                            }
                        }
                        ClickTexture2D[obj_ColorBlockParent.Length - i - 1].Apply(true);
                        obj_ColorBlockParent[obj_ColorBlockParent.Length - i - 1].transform.GetChild(0).GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ClickTexture2D[obj_ColorBlockParent.Length - i - 1]);
                    }
                }
                else
                {
                    for (int i = 0; i < ClickTexture2D.Length; i++)
                    {
                        for (int j = 0; j < ClickTexture2D[i].width; j++)
                        {
                            for (int k = 0; k < ClickTexture2D[i].height; k++)
                            {
                                ClickTexture2D[i].SetPixel(j, k, new Color32((byte)(ClickTexture2D[i].GetPixel(j, k).r * 255), 0, (byte)(ClickTexture2D[i].GetPixel(j, k).b * 255 - ColorSpacing * obj_ColorBlockParent.Length), 255));
                            }
                        }
                        ClickTexture2D[i].Apply(true);
                        obj_ColorBlockParent[i].transform.GetChild(0).GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ClickTexture2D[i]);
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The parameter shadows the buttonObj field, so leaving a block only hides the frame and does
    /// not change the stored pick.
    /// </summary>
    void OnExitColorBlockParent(GameObject buttonObj)
    {
        img_Frame.gameObject.SetActive(false);
    }

    /// <summary>
    /// Puts the highlight frame over the hovered block by copying the block's world position.
    /// </summary>
    void OnEnterColorBlockParent(GameObject buttonObj)
    {
        img_Frame.gameObject.SetActive(true);
        img_Frame.transform.position = buttonObj.transform.position;
    }

    /// <summary>
    /// 当点击到子物体时
    /// </summary>
    /// <param name="buttonObj"></param>
    void OnColorBlockParent(GameObject buttonObj)
    {
        // Stores the released block so that TrueBlock can read its first child image.
        this.buttonObj = buttonObj;
        TrueBlock();
    }

    /// <summary>
    /// Reads the chosen block's value for the current step, stores it, then advances matchType and
    /// repaints. No4 ends the run instead of repainting.
    /// </summary>
    void TrueBlock()
    {
        switch (matchType)
        {
            case MatchCheckpoint.No1:
                matchType = MatchCheckpoint.No2;
                // No1 and No2 blocks are plain tinted images, so the level comes from the image
                // color's red channel, scaled to 0..255.
                ugmax = (int)(255 * buttonObj.transform.GetChild(0).GetComponent<Image>().color.r);
                SetMatchPanel();
                break;
            case MatchCheckpoint.No2:
                matchType = MatchCheckpoint.No3;
                ubmax = (int)(255 * buttonObj.transform.GetChild(0).GetComponent<Image>().color.r);
                SetMatchPanel();
                break;
            case MatchCheckpoint.No3:
                matchType = MatchCheckpoint.No4;
                // No3 blocks are textured, so the level is read from the sprite's texture at pixel
                // (0,0). That pixel lies on an even row, which carries red as well, but only green
                // is read.
                ubhalfmax = (int)(255 * buttonObj.transform.GetChild(0).GetComponent<Image>().sprite.texture.GetPixel(0, 0).g);
                SetMatchPanel();
                break;
            case MatchCheckpoint.No4:
                matchType = MatchCheckpoint.No3;
                // matchType goes back to No3, so a later Show or repaint starts the texture steps
                // again.
                ughalfmax = (int)(255 * buttonObj.transform.GetChild(0).GetComponent<Image>().sprite.texture.GetPixel(0, 0).b);
                PlayerPrefs.SetInt(global.Global.PlayerInfo.account + "ugmax", 55);
                PlayerPrefs.SetInt(global.Global.PlayerInfo.account + "ubmax", 70);
                // Each key is the account string plus the field name, so every account keeps its
                // own values.
                PlayerPrefs.SetInt(global.Global.PlayerInfo.account + "ubhalfmax", ubhalfmax);
                PlayerPrefs.SetInt(global.Global.PlayerInfo.account + "ughalfmax", ughalfmax);
                Debug.Log("ubhalfmax = " + ubhalfmax);
                Debug.Log("ughalfmax = " + ughalfmax);
                // The message is given Close as its callback, which clears the blocks and hides
                // the panel once the message is handled.
                global.Global.GlobalSC.ShowMessage("您已完成硬件匹配度测试", 0, true, Close);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Runs every frame, so the arrow visibility and tip text follow any paging or step change
    /// without other code updating them.
    /// </summary>
    void Update()
    {
        SetLeftRightButton();
    }
    /// <summary>
    /// Each case shows an arrow only while another page exists in that direction, and only when the
    /// block parent has a child. The child check guards against an empty parent right after
    /// clearing.
    /// </summary>
    void SetLeftRightButton()
    {
        switch (matchType)
        {
            case MatchCheckpoint.No1:
                // No1 range is 200..255: left is hidden once the first block reaches 255, and
                // right is hidden once the last block is at or below 200.
                btn_Left.gameObject.SetActive(obj_ColorBlockParent[0].transform.childCount > 0 ? (byte)(obj_ColorBlockParent[0].transform.GetChild(0).GetComponent<Image>().color.r * 255) >= 255 ? false : true : false);
                btn_Right.gameObject.SetActive(obj_ColorBlockParent[obj_ColorBlockParent.Length - 1].transform.childCount > 0 ? (byte)(obj_ColorBlockParent[obj_ColorBlockParent.Length - 1].transform.GetChild(0).GetComponent<Image>().color.r * 255) <= 200 ? false : true : false);
                txt_Tip.text = Test1_1;
                break;
            case MatchCheckpoint.No2:
                // No2 range is 130..200: left is hidden at or below 130, and right is hidden at or
                // above 200.
                btn_Left.gameObject.SetActive(obj_ColorBlockParent[0].transform.childCount > 0 ? (byte)(obj_ColorBlockParent[0].transform.GetChild(0).GetComponent<Image>().color.r * 255) <= 130 ? false : true : false);
                btn_Right.gameObject.SetActive(obj_ColorBlockParent[obj_ColorBlockParent.Length - 1].transform.childCount > 0 ? (byte)(obj_ColorBlockParent[obj_ColorBlockParent.Length - 1].transform.GetChild(0).GetComponent<Image>().color.r * 255) >= 200 ? false : true : false);
                txt_Tip.text = Test1_1;
                break;
            case MatchCheckpoint.No3:
                // The texture steps read levels from the textures themselves; the full 0..255
                // green range is used.
                btn_Left.gameObject.SetActive(obj_ColorBlockParent[0].transform.childCount > 0 ? (byte)(ClickTexture2D[0].GetPixel(0, 0).g * 255) >= 255 ? false : true : false);
                btn_Right.gameObject.SetActive(obj_ColorBlockParent[obj_ColorBlockParent.Length - 1].transform.childCount > 0 ? (byte)(ClickTexture2D[obj_ColorBlockParent.Length - 1].GetPixel(0, 0).g * 255) <= 0 ? false : true : false);
                txt_Tip.text = Test2_1;
                break;
            case MatchCheckpoint.No4:
                btn_Left.gameObject.SetActive(obj_ColorBlockParent[0].transform.childCount > 0 ? (byte)(ClickTexture2D[0].GetPixel(0, 0).b * 255) >= 255 ? false : true : false);
                btn_Right.gameObject.SetActive(obj_ColorBlockParent[obj_ColorBlockParent.Length - 1].transform.childCount > 0 ? (byte)(ClickTexture2D[obj_ColorBlockParent.Length - 1].GetPixel(0, 0).b * 255) <= 0 ? false : true : false);
                txt_Tip.text = Test2_1;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 显示色块检测面板
    /// </summary>
    public void Show()
    {
        // A normal run starts at the texture steps, No3 and then No4.
        matchType = MatchCheckpoint.No3;
        SetMatchPanel();
        // The masking image shown here is hidden again by Close.
        ShowPanel(null);
        img_MatchMask.gameObject.SetActive(true);
    }

    /// <summary>
    /// 设置匹配度面板
    /// </summary>
    void SetMatchPanel()
    {
        // Dispatches to the painter for the current step; any other value paints nothing.
        switch (matchType)
        {
            case MatchCheckpoint.No1:
                PaintNo1Color();
                break;
            case MatchCheckpoint.No2:
                PaintNo2Color();
                break;
            case MatchCheckpoint.No3:
                PaintNo3Color();
                break;
            case MatchCheckpoint.No4:
                PaintNo4Color();
                break;
            default:
                break;
        }
    }

    // 设置步骤按钮样式
    void SetStepButtonSprite()
    {
        // Every step button is reset first, so the second loop only needs to mark the steps before
        // the current one.
        for (int i = 0; i < btn_StepButton.Length; i++)
        {
            btn_StepButton[i].GetComponent<Image>().sprite = sp_CanClick;
            btn_StepButton[i].interactable = false;
        }

        // The loop bound is the integer value of matchType, so btn_StepButton must have at least
        // that many entries.
        for (int i = 0; i < (int)matchType; i++)
        {
            btn_StepButton[i].GetComponent<Image>().sprite = sp_CanNotClick;
            btn_StepButton[i].interactable = false;
        }
    }

    //关闭色块检测面板按钮事件
    public void Close()
    {
        // Destroys the generated background and blocks before hiding, so the next Show repaints
        // from scratch.
        ClearBG();
        ClearColorBlock();
        HidePanel(null);
        img_MatchMask.gameObject.SetActive(false);
    }

    //第一组图片
    void PaintNo1Color()
    {
        // The mask is shown while the blocks are rebuilt and hidden again at the end of this same
        // call.
        img_Mask.gameObject.SetActive(true);
        ClearBG();
        ClearColorBlock();

        // Full-screen 1280x720 background in red VrCritical, placed under obj_BGParent.
        Image bgImage = GameObject.Instantiate(img_ColorPra);
        bgImage.transform.parent = obj_BGParent.transform;
        bgImage.GetComponent<Image>().color = new Color32(VrCritical, 0, 0, 255);
        bgImage.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 720);
        // Setting the parent keeps the world transform, so the scale and anchored position are
        // reset afterward to sit the image centered in its parent.
        bgImage.GetComponent<RectTransform>().localScale = new Vector3(1 / _temp, 1 / _temp, 1f);
        bgImage.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, 0f);

        // Blocks start at full red and step down by ColorSpacing; with 5 blocks that gives 255,
        // 253, 251, 249, 247.
        byte red = 255;
        for (int i = 0; i < obj_ColorBlockParent.Length; i++)
        {
            Image colorImage = GameObject.Instantiate(img_ColorPra);
            colorImage.transform.parent = obj_ColorBlockParent[i].transform;
            colorImage.GetComponent<Image>().color = new Color32((byte)(red - ColorSpacing * i), 0, 0, 255);
            colorImage.GetComponent<RectTransform>().sizeDelta = new Vector2(140, 360);
            colorImage.GetComponent<RectTransform>().localScale = new Vector3(1 / _temp, 1 / _temp, 1f);
            colorImage.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, 0f);

        }
        img_Mask.gameObject.SetActive(false);
    }

    //第二组图片
    void PaintNo2Color()
    {
        // Keeps the background from No1; only the blocks are replaced.
        img_Mask.gameObject.SetActive(true);

        ClearColorBlock();

        // Blocks climb from 130, so the first block is the darkest; with 5 blocks that gives
        // 130..138.
        byte red = 130;
        for (int i = 0; i < obj_ColorBlockParent.Length; i++)
        {
            Image colorImage = GameObject.Instantiate(img_ColorPra);
            colorImage.transform.parent = obj_ColorBlockParent[i].transform;
            colorImage.GetComponent<Image>().color = new Color32((byte)(red + ColorSpacing * i), 0, 0, 255);
            colorImage.GetComponent<RectTransform>().sizeDelta = new Vector2(140, 360);
            colorImage.GetComponent<RectTransform>().localScale = new Vector3(1 / _temp, 1 / _temp, 1f);
            colorImage.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, 0f);
        }
        img_Mask.gameObject.SetActive(false);
    }

    //第三组图片
    void PaintNo3Color()
    {
        // Clears both layers, because this step replaces the plain background with a textured one.
        img_Mask.gameObject.SetActive(true);
        ClearBG();
        ClearColorBlock();

        // Even rows are red 200 and odd rows are black, so only every other row carries red.
        for (int i = 0; i < matchBGTexture2D.width; i++)
        {
            for (int j = 0; j < matchBGTexture2D.height; j++)
            {
                if (j % 2 == 0)
                {
                    matchBGTexture2D.SetPixel(i, j, new Color32(200, 0, 0, 255));
                }
                else
                {
                    matchBGTexture2D.SetPixel(i, j, new Color32(0, 0, 0, 255));
                }
            }
        }
        matchBGTexture2D.Apply(true);

        Image bgImage = GameObject.Instantiate(img_ColorPra);
        bgImage.transform.parent = obj_BGParent.transform;
        bgImage.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 720);
        bgImage.GetComponent<RectTransform>().localScale = new Vector3(1 / _temp, 1 / _temp, 1f);
        bgImage.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, 0f);
        bgImage.GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(matchBGTexture2D);

        // Block i gets green 255 - 2i on every row. Even rows also carry red VrCritical, which
        // matches the background's red rows.
        byte green = 0xff;

        for (int i = 0; i < ClickTexture2D.Length; i++)
        {
            for (int j = 0; j < ClickTexture2D[i].width; j++)
            {
                for (int k = 0; k < ClickTexture2D[i].height; k++)
                {
                    if (k % 2 == 0)
                    {
                        ClickTexture2D[i].SetPixel(j, k, new Color32(VrCritical, (byte)(green - ColorSpacing * i), 0, 255));
                    }
                    else
                    {
                        ClickTexture2D[i].SetPixel(j, k, new Color32(0, (byte)(green - ColorSpacing * i), 0, 255));
                    }
                }
            }
            ClickTexture2D[i].Apply(true);
            // Logs the green level, 0..255, that block i now shows.
            Debug.Log(ClickTexture2D[i].GetPixel(0, 0).g * 255);
            Image colorImage = GameObject.Instantiate(img_ColorPra);
            colorImage.transform.parent = obj_ColorBlockParent[i].transform;
            colorImage.GetComponent<RectTransform>().sizeDelta = new Vector2(140, 360);
            colorImage.GetComponent<RectTransform>().localScale = new Vector3(1 / _temp, 1 / _temp, 1f);
            colorImage.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, 0f);
            colorImage.GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ClickTexture2D[i]);
        }

        img_Mask.gameObject.SetActive(false);
    }

    //第四组图片
    void PaintNo4Color()
    {
        img_Mask.gameObject.SetActive(true);
        // Keeps the interlaced background from No3 and replaces only the blocks.
        ClearColorBlock();
        byte blue = 0xff;
        for (int i = 0; i < ClickTexture2D.Length; i++)
        {
            for (int j = 0; j < ClickTexture2D[i].width; j++)
            {
                for (int k = 0; k < ClickTexture2D[i].height; k++)
                {
                    if (k % 2 == 0)
                    {
                        // Same row pattern as No3, with blue 255 - 2i in place of green.
                        ClickTexture2D[i].SetPixel(j, k, new Color32(VrCritical, 0, (byte)(blue - ColorSpacing * i), 255));
                    }
                    else
                    {
                        ClickTexture2D[i].SetPixel(j, k, new Color32(0, 0, (byte)(blue - ColorSpacing * i), 255));
                    }
                }
            }
            ClickTexture2D[i].Apply(true);
            Image colorImage = GameObject.Instantiate(img_ColorPra);
            colorImage.transform.parent = obj_ColorBlockParent[i].transform;
            colorImage.GetComponent<RectTransform>().sizeDelta = new Vector2(140, 360);
            colorImage.GetComponent<RectTransform>().localScale = new Vector3(1 / _temp, 1 / _temp, 1f);
            colorImage.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, 0f);
            colorImage.GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ClickTexture2D[i]);
        }
        img_Mask.gameObject.SetActive(false);
    }


    // 清空背景
    void ClearBG()
    {
        // Destroy takes effect at the end of the frame, so childCount does not shrink while this
        // loop runs and every child is reached.
        for (int i = 0; i < obj_BGParent.transform.childCount; i++)
        {
            Destroy(obj_BGParent.transform.GetChild(i).gameObject);
        }
    }

    // 清空色块
    void ClearColorBlock()
    {
        // Removes every image under each block parent; the parents and their ButtonEvent callbacks
        // stay in place.
        for (int i = 0; i < obj_ColorBlockParent.Length; i++)
        {
            for (int j = 0; j < obj_ColorBlockParent[i].transform.childCount; j++)
            {
                Destroy(obj_ColorBlockParent[i].transform.GetChild(j).gameObject);
            }
        }
    }
}
