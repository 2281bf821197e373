/*
 * Serializable strings plus ParamType fields, with a separate success data, value and type group.
 */
using UnityEngine;

[System.Serializable]
public class Achievement
{
    public string id, data, target;    
    public ParamType type;
    public string onSuccessData, onSuccessValue;
    public ParamType onSuccessType;
}
