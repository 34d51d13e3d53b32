/*
 * Loops background decoration with iTween. Each cloud is reset to a fixed start position and moved
 * linearly, and its oncomplete calls the same method again. One randomly picked bird at a time
 * flies in after a random delay, with the same looping.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameAnimationPanel : MonoBehaviour {
    public Image img_Cloud1;
    public Image img_Cloud2;
    public Image[] img_Birds;

	// Use this for initialization
	void Start () {
        Cloud1Move();
        Cloud2Move();
        BirdMove();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void Cloud1Move() //云朵1的移动
    {
        img_Cloud1.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-800, 249, 0);
        // The integer Random.Range excludes its upper bound, so each pass takes 8 to 19 seconds
        // before Cloud1Move restarts it.
        iTween.MoveTo(img_Cloud1.gameObject, iTween.Hash("x", 8f, "time", Random.Range(8, 20), "easetype", iTween.EaseType.linear, "oncomplete", "Cloud1Move", "oncompletetarget", this.gameObject));
    }

    void Cloud2Move()
    {
        img_Cloud2.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-788, 314, 0);
        iTween.MoveTo(img_Cloud2.gameObject, iTween.Hash("x", 7.88f, "time", Random.Range(8, 20), "easetype", iTween.EaseType.linear, "oncomplete", "Cloud2Move", "oncompletetarget", this.gameObject));
    }

    void BirdMove()
    {
          Image bird = img_Birds[Random.Range(0, img_Birds.Length)];
        // MoveFrom places the bird at x -7.04 and tweens it back to where it was. Times run 8 to
        // 14 s and delays 8 to 19 s.
        iTween.MoveFrom(bird.gameObject, iTween.Hash("x", -7.04f, "time", Random.Range(8, 15), "delay", Random.Range(8, 20), "easetype", iTween.EaseType.linear, "oncomplete", "BirdMove", "oncompletetarget", this.gameObject));
    }
}
