/*
 * Serializable description of two screens, each with a parent name and an exception list.
 */
using UnityEngine;

[System.Serializable]
public class ScreenInfo {
	public string name;
	public string parentName;
    public string[] parentExceptions;

	public string to;
	public string toParentName;
    public string[] toParentExceptions;
}
