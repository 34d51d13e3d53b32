/*
 * In Awake, hides both the iPhone and PC start pages, then shows and enables only the PC one.
 */
using UnityEngine;

public class PlaformControlPage : MonoBehaviour {

    public StartPageMain obj_Iphone;
    public StartPageMain obj_PC;

    // Use this for initialization
    void Awake () {
        ControlPlatform();
    }

    // Update is called once per frame
    void Start () {
	}

    void Update()
    {

    }

    void ControlPlatform()
    {
        obj_Iphone.gameObject.SetActive(false);
        obj_PC.gameObject.SetActive(false);
        obj_PC.gameObject.SetActive(true);
        obj_PC.enabled = true;
        // Names the first page button after the Animator state that StartPageMain's right arrow
        // plays for page 1.
        obj_PC.btn_ChangePage[0].name = "PCLogoAnimation";
    }
}
