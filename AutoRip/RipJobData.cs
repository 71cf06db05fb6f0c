/*
 * Managed view of a native recording timer for binding. Its settable properties raise no
 * notifications; UpdateJob announces every bound name at once, so call it after changing values or
 * native state. IsScheduled and StatusID read the native pointer and fall back to false and 0
 * while it is null.
 */
using ATL;
using System;
using ManagedInterfaces;

namespace AutoRip
{
    partial class RipJobData : BindableObject, IRecordingTimer {

        public unsafe CRecordingTimer* m_pUnmanagedOwner;
        private string comment;
        private string serverName;
        private DateTime startDate;
        private DateTime endDate;

        public unsafe RipJobData() {
            m_pUnmanagedOwner = null;
        }

        public void UpdateJob() {
            this.Notify("ServerID");
            this.Notify("ServerName");
            this.Notify("Comment");
            this.Notify("Status");
            this.Notify("StatusText");
            this.Notify("StartDate");
            this.Notify("EndDate");
            this.Notify("Duration");
            this.Notify("IsEditable");
            this.Notify("IsScheduled");
            this.Notify("IsRunning");
            this.Notify("HasToolTip");
            this.Notify("StatusID");
        }

        public virtual string Comment
        {
            get { return comment; }
            set { comment = value; }
        }

        public virtual string ServerName
        {
            get { return serverName; }
            set { serverName = value; }
        }

        public virtual DateTime StartDate
        {
            get { return startDate; }
            set { startDate = value; }
        }

        public virtual DateTime EndDate
        {
            get { return endDate; }
            set { endDate = value; }
        }

        public virtual unsafe bool IsScheduled
        {
            get { return m_pUnmanagedOwner != null && m_pUnmanagedOwner->state == 0; }
        }

        // the icon of a timer's state: 0 scheduled, 1 recording, 2 stopping, 3 done, 4 failed
        private static unsafe int RecStatusToIconIndex(CRecordingTimer* timer)
        {
            // A finished timer with a nonzero stopCode maps to 4. All other states are returned as
            // they are. The caller must pass a non-null timer.
            if (timer->state == 3 && timer->stopCode != 0)
            {
                return 4;
            }
            return timer->state;
        }

        public virtual unsafe int StatusID
        {
            get
            {
                if (((IntPtr)m_pUnmanagedOwner != IntPtr.Zero))
                {
                    return RecStatusToIconIndex(m_pUnmanagedOwner);
                }
                return 0;
            }
        }

        public virtual TimeSpan Duration
        {
            get
            {
                DateTime startDate = StartDate;
                DateTime endDate = EndDate;
                // This is negative when EndDate is before StartDate.
                return endDate.Subtract(startDate);
            }
        }

        public static unsafe DateTime OleDateTimeToDateTime(COleDateTime* oleDate)
        {
            // Milliseconds are always set to 0. Components outside DateTime ranges make the
            // constructor throw.
            return new DateTime(Module1.GetOleYear(oleDate), Module1.GetOleMonth(oleDate), Module1.GetOleDay(oleDate), Module1.GetOleHour(oleDate), Module1.GetOleMinute(oleDate), Module1.GetOleSecond(oleDate), 0);
        }

        // Return wall clock inervals based on minutes by rounding up seconds to nearest next minute
        private static unsafe int RoundMinutes(COleDateTimeSpan* dt)
        {
            int retval = 0;
            double fp;
            if (*((double*)dt) < 0)
                fp = -Module1.OleDateTimeHalfSecond;
            else
                fp = (Module1.OleDateTimeHalfSecond);
            // The span is read as a double and scaled by 86400, so it is treated as days. The
            // result is truncated toward zero to whole seconds.
            fp = (Int64)((*((double*)(dt)) + fp) * 86400.0);

            Int64 remainder = (Int64)fp % 60;
            Int64 minutes = (Int64)fp / 60;
            // Example: 90 seconds gives remainder 30 and 2 minutes, while 120 seconds gives 2. For
            // negative spans the remainder is never above 0, so -90 seconds gives -1.
            if (remainder > 0)
                retval = (int)minutes + 1;
            else
                retval = (int)minutes;

            return retval;
        }
    }
}
