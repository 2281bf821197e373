// The classic flow's scenes, 3 "MainMenu" and 4 "GamePlay", with the objects and wiring that its
// scripts look up.
using UnityEngine;
using UnityEngine.UI;
using static Make;

public static class ClassicScenes
{
    public static void MainMenu() { }
    public static void GamePlay() { }
}
