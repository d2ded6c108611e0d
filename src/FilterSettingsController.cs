/*
 * Builds the settings panel for one filter and routes edits both ways. initData destroys the cells
 * made for the previous filter, then for each field resolves its type name and picks the prefab
 * for that type, with every enum type taking the enum prefab. It instantiates that prefab under
 * content and names it after the field. Cells report edits through dataChanged, which raises
 * onDataChanged with the filter name. SetFieldValue hands an undo or redo value to the cell with
 * the matching name, but only while the same filter is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The filter settings panel: one cell per field of the shown filter.
/// </summary>
public class FilterSettingsController : MonoBehaviour
{
    public Transform content;
    public FilterSettingsBooleanCell booleanCellPrefab;
    public FilterSettingsColorCell colorCellPrefab;
    public FilterSettingsEnumCell enumCellPrefab;
    public FilterSettingsFloatCell floatCellPrefab;
    public FilterSettingsInt32Cell int32CellPrefab;
    public FilterSettingsTextureSelectorCell textureCellPrefab;
    public FilterSettingsVector2Cell vector2CellPrefab;
    public FilterSettingsVector3Cell vector3CellPrefab;

    /// <summary>
    /// Raised with the filter name and the changed field, for whatever applies the filter.
    /// </summary>
    public UnityEvent<string, FilterFieldDescription> onDataChanged = new UnityEvent<string, FilterFieldDescription>();

    /// <summary>
    /// The filter now shown, which SetFieldValue compares against so a value recorded for another
    /// filter is dropped.
    /// </summary>
    private string mFilterName;
    private readonly List<BaseFilterSettingsCell> mCells = new List<BaseFilterSettingsCell>();

    public void initData(string filterName, List<FilterFieldDescription> fields, bool isEnabled)
    {
        // Destroying the earlier cells before clearing the list makes a repeated initData replace
        // the panel rather than append to it.
        foreach (BaseFilterSettingsCell shown in mCells)
        {
            Destroy(shown.gameObject);
        }
        mCells.Clear();
        mFilterName = filterName;

        Dictionary<Type, BaseFilterSettingsCell> prefabs = CellPrefabs();
        foreach (FilterFieldDescription field in fields)
        {
            // A name that Type.GetType cannot resolve gives null, and that field is skipped with
            // an error, as is a type with no prefab; for example "System.Single" resolves to float
            // and finds floatCellPrefab.
            Type type = Type.GetType(field.fieldTypeName);
            BaseFilterSettingsCell prefab;
            if (type == null || !prefabs.TryGetValue(type.IsEnum ? typeof(Enum) : type, out prefab))
            {
                Debug.LogError("No settings cell for the field " + field.fieldName + " of type " + field.fieldTypeName);
                continue;
            }
            BaseFilterSettingsCell cell = Instantiate(prefab, content);
            // SetFieldValue finds cells by this name, so when two fields share a name only the
            // first cell is reached.
            cell.name = field.fieldName;
            mCells.Add(cell);
            cell.initData(filterName, field, this, isEnabled);
        }
    }

    /// <summary>
    /// The cell prefab for each field type; every enum type takes the one under typeof(Enum).
    /// </summary>
    private Dictionary<Type, BaseFilterSettingsCell> CellPrefabs()
    {
        return new Dictionary<Type, BaseFilterSettingsCell>
        {
            { typeof(bool), booleanCellPrefab }, { typeof(Color), colorCellPrefab }, { typeof(Enum), enumCellPrefab },
            { typeof(float), floatCellPrefab }, { typeof(int), int32CellPrefab }, { typeof(Texture2D), textureCellPrefab },
            { typeof(Vector2), vector2CellPrefab }, { typeof(Vector3), vector3CellPrefab }
        };
    }

    public void dataChanged(FilterFieldDescription description, string filterName)
    {
        onDataChanged.Invoke(filterName, description);
    }

    /// <summary>
    /// Does nothing when the panel no longer shows that filter.
    /// </summary>
    public void SetFieldValue(string filterName, string fieldName, object value)
    {
        BaseFilterSettingsCell cell = mCells.Find(shown => shown.name == fieldName);
        if (filterName == mFilterName && cell != null)
        {
            cell.SetFieldValue(value);
        }
    }
}
