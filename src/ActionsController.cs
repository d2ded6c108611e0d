using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Undo and redo of the filter settings: each finished edit of a field is one record.
/// </summary>
public class ActionsController : MonoBehaviour
{
    public static ActionsController Instance;

    public FilterSettingsController settings;

    private class FieldChange
    {
        public string filterName;
        public string fieldName;
        public object oldValue;
        public object newValue;
    }

    private readonly Stack<FieldChange> mUndo = new Stack<FieldChange>();
    private readonly Stack<FieldChange> mRedo = new Stack<FieldChange>();

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// A null oldValue comes from a cell that is being initialised, an equal one from a control that
    /// was selected and left unchanged: neither is recorded.
    /// </summary>
    public void ChangeFieldValue(string filterName, string fieldName, object oldValue, object newValue)
    {
        if (oldValue == null || oldValue.Equals(newValue))
        {
            return;
        }
        mUndo.Push(new FieldChange { filterName = filterName, fieldName = fieldName, oldValue = oldValue, newValue = newValue });
        mRedo.Clear();
    }

    public void Undo()
    {
        if (mUndo.Count > 0)
        {
            FieldChange change = mUndo.Pop();
            mRedo.Push(change);
            settings.SetFieldValue(change.filterName, change.fieldName, change.oldValue);
        }
    }

    public void Redo()
    {
        if (mRedo.Count > 0)
        {
            FieldChange change = mRedo.Pop();
            mUndo.Push(change);
            settings.SetFieldValue(change.filterName, change.fieldName, change.newValue);
        }
    }
}
