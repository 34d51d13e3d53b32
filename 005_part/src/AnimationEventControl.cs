/*
 * Passes an animation event on to the linked WhacMoleGame so it shows the real image and starts
 * the next round.
 */
using UnityEngine;

public class AnimationEventControl : MonoBehaviour {

    public WhacMoleGame _WhacMoleGame;
    public AnimationEventControl()
    {

    }
    void Start() {}

    void Update() {}

    public void ShowImageAndStart()
    {
        _WhacMoleGame.ShowRealImageAndStartNextGame();
    }
}
