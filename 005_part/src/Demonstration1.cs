/*
 * Runs a drag-to-align exercise on a panel. Show, reached through onMessage, hides
 * obj_DoubleEyePanel, opens this panel, loads a texture set chosen by the task code and places
 * img_Drag at (300, 0). The player moves img_Drag by mouse drag through ButtonEvent callbacks or
 * with the arrow keys, and Update clamps it inside img_BookBg's rectangle. Each move calls
 * ControlOverlapMaterial, which passes img_Drag's offset to OverlapMaterial as fractions of its
 * size. Ending a drag shows a confirmation message whose callback, Close, hides the panel and
 * brings back obj_DoubleEyePanel, while img_Drag and img_BGTip fade in and out in a loop.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Message;
using static global;
using System.Security.Cryptography;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;


    public class Demonstration1 : PanelBase
    {
        public Image img_BookBg;
        public Image img_Drag;
        public Image img_BGTip;
        /// <summary>
        /// Show sets this material's _BGImage and _DrageImage textures, and ControlOverlapMaterial
        /// drives its _LeftRight and _UpDown floats.
        /// </summary>
        public Material OverlapMaterial;
        public GameObject obj_DoubleEyePanel;
        public GameObject obj_SlidePanel;
        public Button btn_SlideTure;

        private static Dictionary<string, int> ch;

        /// <summary>
        /// Offset from img_Drag's anchored position to the pointer when a drag starts, set in
        /// OnStartDraging. OnDrag subtracts it so the image keeps the point where it was grabbed
        /// under the pointer.
        /// </summary>
        Vector3 clickDistance = Vector3.zero;
        // Use this for initialization
        void Start()
        {
            // Connects the three ButtonEvent callbacks on img_Drag to the handlers below.
            img_Drag.GetComponent<ButtonEvent>().OnStartDrag = OnStartDraging;
            img_Drag.GetComponent<ButtonEvent>().OnDraging = OnDrag;
            img_Drag.GetComponent<ButtonEvent>().OnOverDrag = OnOverDrag;
            btn_SlideTure.onClick.AddListener(OnSlideTure);
            // Starts the fade loop, in which DragImagePositionRemind and
            // DragImagePositionRemindOver call each other through iTween oncomplete.
            DragImagePositionRemind();
        }

        // Update is called once per frame
        void Update()
        {
            // Clamps img_Drag to img_BookBg's anchored position plus or minus half its sizeDelta
            // on each axis. For example, a book at (0, 0) sized 800x600 limits x to -400..400 and
            // y to -300..300. Each corrected edge calls ControlOverlapMaterial so the shader
            // follows the clamped value.
            if (img_Drag.GetComponent<RectTransform>().anchoredPosition.x > (img_BookBg.GetComponent<RectTransform>().anchoredPosition.x + (img_BookBg.GetComponent<RectTransform>().sizeDelta.x / 2)))
            {
               
                img_Drag.GetComponent<RectTransform>().anchoredPosition = new Vector2((img_BookBg.GetComponent<RectTransform>().anchoredPosition.x + (img_BookBg.GetComponent<RectTransform>().sizeDelta.x / 2)),img_Drag.GetComponent<RectTransform>().anchoredPosition.y);
                ControlOverlapMaterial();
            }
            if(img_Drag.GetComponent<RectTransform>().anchoredPosition.x < (img_BookBg.GetComponent<RectTransform>().anchoredPosition.x - (img_BookBg.GetComponent<RectTransform>().sizeDelta.x / 2)))
            {
                img_Drag.GetComponent<RectTransform>().anchoredPosition = new Vector2((img_BookBg.GetComponent<RectTransform>().anchoredPosition.x - (img_BookBg.GetComponent<RectTransform>().sizeDelta.x / 2)), img_Drag.GetComponent<RectTransform>().anchoredPosition.y);
                ControlOverlapMaterial();

            }
            if (img_Drag.GetComponent<RectTransform>().anchoredPosition.y > (img_BookBg.GetComponent<RectTransform>().anchoredPosition.y + (img_BookBg.GetComponent<RectTransform>().sizeDelta.y / 2)))
            {
                img_Drag.GetComponent<RectTransform>().anchoredPosition = new Vector2(img_Drag.GetComponent<RectTransform>().anchoredPosition.x, (img_BookBg.GetComponent<RectTransform>().anchoredPosition.y + (img_BookBg.GetComponent<RectTransform>().sizeDelta.y / 2)));
                ControlOverlapMaterial();

            }
           
          
            if (img_Drag.GetComponent<RectTransform>().anchoredPosition.y < (img_BookBg.GetComponent<RectTransform>().anchoredPosition.y - (img_BookBg.GetComponent<RectTransform>().sizeDelta.y / 2)))
            {
               
               img_Drag.GetComponent<RectTransform>().anchoredPosition = new Vector2(img_Drag.GetComponent<RectTransform>().anchoredPosition.x, (img_BookBg.GetComponent<RectTransform>().anchoredPosition.y - (img_BookBg.GetComponent<RectTransform>().sizeDelta.y / 2)));
                ControlOverlapMaterial();
            }

            if (gameObject.activeSelf)
            {
                // Each held arrow key moves img_Drag 1 unit per frame, so the speed depends on
                // frame rate; at 60 fps that is 60 units a second.
                if (Input.GetKey(KeyCode.LeftArrow))
                {
                    img_Drag.GetComponent<RectTransform>().anchoredPosition = new Vector2(img_Drag.GetComponent<RectTransform>().anchoredPosition.x - 1, img_Drag.GetComponent<RectTransform>().anchoredPosition.y);
                    ControlOverlapMaterial();
                }
                if (Input.GetKey(KeyCode.RightArrow))
                {
                    img_Drag.GetComponent<RectTransform>().anchoredPosition = new Vector2(img_Drag.GetComponent<RectTransform>().anchoredPosition.x + 1, img_Drag.GetComponent<RectTransform>().anchoredPosition.y);
                    ControlOverlapMaterial();
                }
                if (Input.GetKey(KeyCode.UpArrow))
                {
                    img_Drag.GetComponent<RectTransform>().anchoredPosition = new Vector2(img_Drag.GetComponent<RectTransform>().anchoredPosition.x, img_Drag.GetComponent<RectTransform>().anchoredPosition.y + 1);
                    ControlOverlapMaterial();
                }
                if (Input.GetKey(KeyCode.DownArrow))
                {
                    img_Drag.GetComponent<RectTransform>().anchoredPosition = new Vector2(img_Drag.GetComponent<RectTransform>().anchoredPosition.x, img_Drag.GetComponent<RectTransform>().anchoredPosition.y - 1);
                    ControlOverlapMaterial();

                }
            }

        }
        private void OnSlideTure()
        {
            // Only hides obj_SlidePanel and leaves the exercise itself as it is.
            obj_SlidePanel.SetActive(false);

        }
        void DragImagePositionRemind()
        {

            // Fades both images to alpha 0 over 1 second. Only the img_Drag tween has an
            // oncomplete, so that tween alone drives the loop into DragImagePositionRemindOver,
            // which fades both back to 1 and calls this method again.
            iTween.FadeTo(img_Drag.gameObject, iTween.Hash("alpha", 0f, "time", 1f, "easetype", iTween.EaseType.linear, "oncomplete", "DragImagePositionRemindOver", "oncompletetarget", this.gameObject));
            iTween.FadeTo(img_BGTip.gameObject, iTween.Hash("alpha", 0f, "time", 1f, "easetype", iTween.EaseType.linear));

        }
        void DragImagePositionRemindOver()
        {

            iTween.FadeTo(img_Drag.gameObject, iTween.Hash("alpha", 1f, "time", 1f, "easetype", iTween.EaseType.linear, "oncomplete", "DragImagePositionRemind", "oncompletetarget", this.gameObject));
            iTween.FadeTo(img_BGTip.gameObject, iTween.Hash("alpha", 1f, "time", 1f, "easetype", iTween.EaseType.linear));
       
        }


        public override void onMessage(int uMsg, object pMsgObj, object wParam, object lParam)
        {
            // The int is cast to MessageDefine; only Windows_DoubleEye_Task is handled, and other
            // ids are ignored.
            switch ((MessageDefine)uMsg)
            {
                case MessageDefine.Windows_DoubleEye_Task:
                    {
                        Show();
                    }
                    break;
            }
        }

        public void Show()
        {
            obj_DoubleEyePanel.SetActive(false);
            ShowPanel(null, true);
            // Records in PlayerPrefs, under "DoubleEyeFirstTime" followed by the account, that
            // this panel has been shown.
            PlayerPrefs.SetString("DoubleEyeFirstTime" + global.Global.PlayerInfo.account, "True");
            // For a base index n in sp_AllDemonstration, the dragged texture is n, the background
            // n+1 and the sprite used by both images n+2; for example, "d2" uses 21, 22 and 23. A
            // code that matches no case leaves the textures and sprites from the previous call in
            // place.
            switch (General.InstanceGeneralClasss.Udoubleeyetask)
            {
                case "d1":
                    OverlapMaterial.SetTexture("_BGImage", ResourcesManage.Instance().sp_AllDemonstration[1]);
                    OverlapMaterial.SetTexture("_DrageImage", ResourcesManage.Instance().sp_AllDemonstration[0]);
                    img_BGTip.GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ResourcesManage.Instance().sp_AllDemonstration[2]);
                    img_Drag.GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ResourcesManage.Instance().sp_AllDemonstration[2]);

                    break;
                case "d2":
                    OverlapMaterial.SetTexture("_BGImage", ResourcesManage.Instance().sp_AllDemonstration[22]);
                    OverlapMaterial.SetTexture("_DrageImage", ResourcesManage.Instance().sp_AllDemonstration[21]);
                    img_BGTip.GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ResourcesManage.Instance().sp_AllDemonstration[23]);
                    img_Drag.GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ResourcesManage.Instance().sp_AllDemonstration[23]);

                    break;
                case "d3":
                    OverlapMaterial.SetTexture("_BGImage", ResourcesManage.Instance().sp_AllDemonstration[10]);
                    OverlapMaterial.SetTexture("_DrageImage", ResourcesManage.Instance().sp_AllDemonstration[9]);
                    img_BGTip.GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ResourcesManage.Instance().sp_AllDemonstration[11]);
                    img_Drag.GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ResourcesManage.Instance().sp_AllDemonstration[11]);

                    break;
                case "d4":
                    OverlapMaterial.SetTexture("_BGImage", ResourcesManage.Instance().sp_AllDemonstration[7]);
                    OverlapMaterial.SetTexture("_DrageImage", ResourcesManage.Instance().sp_AllDemonstration[6]);
                    img_BGTip.GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ResourcesManage.Instance().sp_AllDemonstration[8]);
                    img_Drag.GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ResourcesManage.Instance().sp_AllDemonstration[8]);

                    break;
                case "dd1":
                    OverlapMaterial.SetTexture("_BGImage", ResourcesManage.Instance().sp_AllDemonstration[25]);
                    OverlapMaterial.SetTexture("_DrageImage", ResourcesManage.Instance().sp_AllDemonstration[24]);
                    img_BGTip.GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ResourcesManage.Instance().sp_AllDemonstration[26]);
                    img_Drag.GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ResourcesManage.Instance().sp_AllDemonstration[26]);

                    break;
                case "dd2":
                    OverlapMaterial.SetTexture("_BGImage", ResourcesManage.Instance().sp_AllDemonstration[19]);
                    OverlapMaterial.SetTexture("_DrageImage", ResourcesManage.Instance().sp_AllDemonstration[18]);
                    img_BGTip.GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ResourcesManage.Instance().sp_AllDemonstration[20]);
                    img_Drag.GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ResourcesManage.Instance().sp_AllDemonstration[20]);

                    break;
                case "dd3":
                    OverlapMaterial.SetTexture("_BGImage", ResourcesManage.Instance().sp_AllDemonstration[16]);
                    OverlapMaterial.SetTexture("_DrageImage", ResourcesManage.Instance().sp_AllDemonstration[15]);
                    img_BGTip.GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ResourcesManage.Instance().sp_AllDemonstration[17]);
                    img_Drag.GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ResourcesManage.Instance().sp_AllDemonstration[17]);

                    break;
                case "dd4":
                    OverlapMaterial.SetTexture("_BGImage", ResourcesManage.Instance().sp_AllDemonstration[13]);
                    OverlapMaterial.SetTexture("_DrageImage", ResourcesManage.Instance().sp_AllDemonstration[12]);
                    img_BGTip.GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ResourcesManage.Instance().sp_AllDemonstration[14]);
                    img_Drag.GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ResourcesManage.Instance().sp_AllDemonstration[14]);

                    break;
                case "dd5":
                    OverlapMaterial.SetTexture("_BGImage", ResourcesManage.Instance().sp_AllDemonstration[4]);
                    OverlapMaterial.SetTexture("_DrageImage", ResourcesManage.Instance().sp_AllDemonstration[3]);
                    img_BGTip.GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ResourcesManage.Instance().sp_AllDemonstration[5]);
                    img_Drag.GetComponent<Image>().sprite = General.InstanceGeneralClasss.GetSpriteByTexture2D(ResourcesManage.Instance().sp_AllDemonstration[5]);

                    break;

            }
            // The start position is reset on every Show. The ControlOverlapMaterial call at the
            // end pushes it to the shader, because setting anchoredPosition alone does not update
            // the material.
            img_Drag.GetComponent<RectTransform>().anchoredPosition = new Vector2(300, 0);
            // The same prompt text goes to voice playback, run as a coroutine, and to the message
            // box.
            StartCoroutine(WebServers.Instance().PlayStoryVoice("请拖动绿色光圈位置显示的图到红色光圈位置，使图片完整？"));
            Global.GlobalSC.ShowMessage("请拖动绿色光圈位置显示的图到红色光圈位置，使图片完整？", 0f, true, null, false, null);
            ControlOverlapMaterial();
        }
        /// <summary>
        /// Reverses Show's first two steps. It is passed to ShowMessage as its callback in
        /// OnOverDrag.
        /// </summary>
        void Close()
        {
            HidePanel(null, true);
            obj_DoubleEyePanel.SetActive(true);
        }
        void OnDrag(GameObject obj)
        {
            // Turns the mouse position into viewport coordinates (0..1), then into a world point
            // through the main camera, then multiplies by PixelsPerUnit to get anchored units and
            // subtracts the grab offset. With PixelsPerUnit 100, world (2, 1) and clickDistance
            // (20, 10), the result is anchored (180, 90). Clamping to the book happens in the next
            // Update, not here.
            Vector3 v3 = Camera.main.ViewportToWorldPoint(new Vector3(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height, 0));
            obj.GetComponent<RectTransform>().anchoredPosition = new Vector3(v3.x * General.InstanceGeneralClasss.PixelsPerUnit, v3.y * General.InstanceGeneralClasss.PixelsPerUnit) - clickDistance;
            ControlOverlapMaterial();
        }
        void OnOverDrag(GameObject obj)
        {
            // Makes no check of where img_Drag was left; the player confirms through the message,
            // and Close runs as its callback. The same text is also played as voice.
            Global.GlobalSC.ShowMessage("您确定已经恢复完成了吗？\n那我们继续吧！", 0f, true, Close, true, null);
            StartCoroutine(WebServers.Instance().PlayStoryVoice("您确定已经恢复完成了吗？\n那我们继续吧！"));
        }
        void OnStartDraging(GameObject obj)
        {
            // Stores pointer minus anchoredPosition3D. For example, grabbing 40 units right of the
            // image's position gives x 40, so the image stays 40 units left of the pointer while
            // dragging. This method scales by a literal 100 where OnDrag uses PixelsPerUnit, and
            // the offset lines up when the two are equal.
            Vector3 v3 = Camera.main.ViewportToWorldPoint(new Vector3(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height, 0));
            Vector3 clickPos = new Vector3(v3.x * 100, v3.y * 100, 0);
            clickDistance = clickPos - obj.GetComponent<RectTransform>().anchoredPosition3D;
        }
        void ControlOverlapMaterial()
        {
            // Sends the negated offset of img_Drag as a fraction of its own size. At anchored
            // (300, 0) with size 600x400, _LeftRight is -0.5 and _UpDown is 0. A zero sizeDelta
            // component gives an infinite or NaN float rather than an exception.
            OverlapMaterial.SetFloat("_LeftRight", -img_Drag.GetComponent<RectTransform>().anchoredPosition.x / img_Drag.GetComponent<RectTransform>().sizeDelta.x);
            OverlapMaterial.SetFloat("_UpDown", -img_Drag.GetComponent<RectTransform>().anchoredPosition.y / img_Drag.GetComponent<RectTransform>().sizeDelta.y);
        }
    }
