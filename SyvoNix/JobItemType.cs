/*
 * Pairs a display text with a job type as a bindable object, and both setters raise Notify with
 * the property name only when the new value differs from the stored one.
 */
using System;
using ManagedInterfaces;

class JobItemType : ManagedInterfaces.BindableObject, JobLimit.IJobItemType
{
    private string _jobText;
    private JobLimit.eJobType _jobType;

    /// <summary>
    /// Fields are set directly here, so the initial values raise no notification.
    /// </summary>
    public JobItemType(string text, JobLimit.eJobType jType)
        {
        
        _jobText = text;
        _jobType = jType;
        }

    public virtual string JobText
    {
        get
        {
            return _jobText;
        }
        set
        {
            if (0 != String.Compare(_jobText, value))
            {
                _jobText = value;
                Notify("JobText");
            }
        }
    }
    
    public virtual JobLimit.eJobType JobType
    {
        get { return _jobType; }
        set
        {
            if (_jobType != value)
            {
                _jobType = value;
                Notify("JobType");
            }
        }
    }
}
