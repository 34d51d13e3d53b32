// Stand-in for the client's Unity scenes (see Scenes.cs): the game scenes, loaded additively over the
// plaza by ProgressPanel.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Builder;

public static partial class Scenes
{
    static void ForestSceen()
    {
    }

    static void WhacAMole()
    {
    }

    static void PetVSPet()
    {
    }

    static void FishSceen()
    {
    }

    static void DoubleEye()
    {
    }
}
