// Stand-in for the client's Unity scenes (see Scenes.cs): the plaza scene and its panels.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Builder;

public static partial class Scenes
{
    // The plaza and its panels.
    static void MainSceen()
    {
        Lengths["MainPlaza.DailyTask"] = 4;
        Kids["MainPlaza.DailyTask"] = new[] { typeof(Transform), typeof(Transform) };
        Lengths["MainPlaza.btn_Task"] = 4;
        Kids["MainPlaza.img_GlodDiamondsTip"] = new[] { typeof(Text) };
        Panel("MainPlaza.obj_UserInfo", typeof(PersonalPanel));
        Panel("MainPlaza.obj_PetRoom", typeof(PetRoomPanel));
        Panel("MainPlaza.obj_Smithy", typeof(SmithyPanel));
        Panel("MainPlaza.obj_Book", typeof(BookPanel));
        // The games' sprites: three a pet, seven pets; one hammer a level; the demonstration's pictures.
        Lengths["ResourcesManage.sp_AllPetsSprite"] = 21;
        Lengths["ResourcesManage.sp_AllEgg"] = 7;
        Lengths["ResourcesManage.sp_AllHammer"] = 3;
        Lengths["ResourcesManage.sp_AllDemonstration"] = 27;
        Root<ResourcesManage>("ResourcesManage");
        Root<PlazaMainPanel>("PlazaMainPanel");
        Root<MainPlaza>("MainPlaza");
    }
}
