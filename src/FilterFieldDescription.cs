using System;
using UnityEngine;

/// <summary>
/// One field of a filter as the settings panel shows it; only the current* value of the field's type
/// is used.
/// </summary>
[Serializable]
public class FilterFieldDescription
{
    public string fieldName;
    /// <summary>
    /// Read with Type.GetType, so a type outside System.Private.CoreLib needs its assembly-qualified name.
    /// </summary>
    public string fieldTypeName;
    public bool currentBooleanValue;
    public Color currentColorValue;
    public int currentEnumValue;
    public float currentFloatValue;
    public float minFloatValue;
    public float maxFloatValue;
    public int currentIntValue;
    public int minIntValue;
    public int maxIntValue;
    /// <summary>
    /// The name of the LUT in LutTextureContainer.
    /// </summary>
    public string currentTexture2DValue;
    public Vector2 currentVector2Value;
    public Vector3 currentVector3Value;
}
