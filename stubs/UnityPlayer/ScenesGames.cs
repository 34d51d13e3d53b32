// Stand-in for the client's Unity scenes (see Scenes.cs): the game scenes, loaded additively over the
// plaza by ProgressPanel, and the double-eye demonstration.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Builder;

public static partial class Scenes
{
    // A child of parent carrying the given components (objects the scripts reach by GetChild).
    static GameObject Kid(Component parent, string name, params Type[] components)
    {
        GameObject go = Child(parent.gameObject, name);
        foreach (Type t in components) Add(go, t);
        return go;
    }

    // What every game shows the image with.
    static void Game()
    {
        Carry("GameBaseClass.img_ShowImage", typeof(SpriteRenderer));
    }

    static void ForestSceen()
    {
        Game();
        Lengths["BirdCtrl.obj_Birds"] = 9;
        Carry("BirdCtrl.obj_Birds", typeof(bird));
        Lengths["BirdCtrl.obj_otherBird"] = 2;
        Carry("BirdCtrl.obj_BowArrow", typeof(Spine.Unity.SkeletonAnimation));
        Hide("BirdCtrl.img_GoldEffect");
        Root<BirdCtrl>("BirdCtrl");
    }

    static void WhacAMole()
    {
        Game();
        Lengths["WhacMoleGame.Rect_Hole"] = 9;
        Kids["WhacMoleGame.Rect_Hole"] = new[] { typeof(Transform), typeof(Transform), typeof(Image) };
        Kids["WhacMoleGame.rect_Squirrel"] = new[] { typeof(Transform), typeof(Animator) };
        WhacMoleGame w = Root<WhacMoleGame>("WhacMoleGame");
        Kid(w.rect_Squirrel.GetChild(0), "img_Squirrel", typeof(Image), typeof(Animator));
        Kid(w.rect_hammer, "img_Hammer", typeof(Image), typeof(Animator));
    }

    // A canvas of 100 pixels a unit: the pets stand at x ±500 and the shot flies to x ±5.5 (world).
    static void PetVSPet()
    {
        Game();
        Carry("PetVSGameClass.img_GUN", typeof(BoxCollider2D), typeof(AttachPet));
        Carry("PetVSGameClass.img_leftPet", typeof(iTweenPath));
        Carry("PetVSGameClass.img_rightPet", typeof(iTweenPath));
        PetVSGameClass p = Root<PetVSGameClass>("PetVSGameClass");
        p.transform.localScale = Vector3.one * 0.01f;
        p.img_GUN.GetComponent<BoxCollider2D>().size = new Vector2(100, 50);
        foreach (Image pet in new[] { p.img_leftPet, p.img_rightPet })
        {
            Kid(pet, "Pet", typeof(Image), typeof(Animator), typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = new Vector2(200, 200);
            float side = pet == p.img_leftPet ? -1 : 1;
            pet.GetComponent<iTweenPath>().nodes.AddRange(new[] { new Vector3(side * 10, 1.5f), new Vector3(side * 5, -0.8f) });
        }
    }

    static void FishSceen()
    {
        Game();
        Lengths["FishCtrl.obj_FishPrefabs"] = 10;
        Carry("FishCtrl.obj_FishPrefabs", typeof(Fish));
        Carry("FishCtrl.obj_Gun", typeof(Spine.Unity.SkeletonAnimation));
        Lengths["OtherFishCtrl.obj_OtherFish"] = 7;
        Carry("OtherFishCtrl.obj_OtherFish", typeof(Fish));
        Root<FishCtrl>("FishCtrl");
        Root<OtherFishCtrl>("OtherFishCtrl");
    }

    // The demonstration hides until Windows_DoubleEye_Task shows it over the double-eye panel; the
    // piece to drag moves within the picture's frame.
    static void DoubleEye()
    {
        Carry("Demonstration1.img_Drag", Type.GetType("ButtonEvent, Assembly-CSharp"));
        Carry("Demonstration1.obj_DoubleEyePanel", typeof(DoubleEyePanel));
        Root<Camera>("Main Camera");
        Demonstration1 d = Root<Demonstration1>("Demonstration1");
        d.img_BookBg.rectTransform.sizeDelta = d.img_Drag.rectTransform.sizeDelta = new Vector2(600, 400);
        d.obj_DoubleEyePanel.transform.SetParent(null, false);
        d.gameObject.SetActive(false);
    }
}
