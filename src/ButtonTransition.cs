/*
 * Holds one flag that Mode and StoryMode turn on for unlocked buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class ButtonTransition : MonoBehaviour {

    public bool useTransition = true;

}
