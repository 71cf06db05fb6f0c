/*
 * Holds one bindable entry of a job list: a display text, a numeric value and a flag marking the
 * current entry. Each setter stores the new value and raises Notify with the property name only
 * when the value actually differs, so bound views refresh only on real changes.
 */
using System;
using ManagedInterfaces;

class JobItemData : ManagedInterfaces.BindableObject, JobLimit.IJobItemData
{
    private string _itemText;
    private int _itemValue;
    private bool _bCurrent;

    public JobItemData(string s,int val) 
    {
        _itemText  = s;
        _itemValue = val;
        // The constructor sets fields directly, so the initial values raise no change
        // notification.
        _bCurrent = false;
    }

    public virtual string ItemText
    {
        get
        {
            return _itemText;
        }
        set
        {
            // String.Compare orders null before any text and returns 0 for two nulls, so switching
            // between null and text counts as a change.
            if (0 != String.Compare(_itemText, value))
            {
                _itemText = value;
                Notify("ItemText");
            }
        }
    }
    
    public virtual int ItemValue
    {
        get
        {
            return _itemValue;
        }

        set
        {
            if (_itemValue != value)
            {
                _itemValue = value;
                Notify("ItemValue");
            }
        }
    }

    public virtual bool IsCurrent
    {
        get
        {
            return _bCurrent;
        }

        set
        {
            if (_bCurrent != value)
            {
                _bCurrent = value;
                Notify("IsCurrent");
            }
        }
    }
}
