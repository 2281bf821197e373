/*
 * Serializable pairing of a name with an array of key strings.
 */
using UnityEngine;

[System.Serializable]
public class AdKey
{
    public string name;
    public string[] keys;
}
