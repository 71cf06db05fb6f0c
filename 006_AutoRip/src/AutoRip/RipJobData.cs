using ATL;
using System;
using ManagedInterfaces;

namespace AutoRip
{
    partial class RipJobData : BindableObject, IRecordingTimer {

        public unsafe CRecordingTimer* m_pUnmanagedOwner;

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
            set
            {
            }
        }

        public virtual string ServerName
        {
            set
            {
            }
        }

        public virtual DateTime StartDate
        {
            set
            {
            }
        }

        public virtual DateTime EndDate
        {
            set
            {
            }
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
                TimeSpan zero = TimeSpan.Zero;
                TimeSpan span2;
                DateTime dateTime2 = StartDate;
                DateTime e = EndDate;
                zero = e.Subtract(dateTime2);
                span2 = zero;
                return span2;
            }
        }

        public static unsafe DateTime OleDateTimeToDateTime(COleDateTime* oleDate)
        {
                DateTime time = new DateTime(Module1.dfh(oleDate), Module1.dfi(oleDate), Module1.dfj(oleDate), Module1.dfk(oleDate), Module1.dfl(oleDate), Module1.dfm(oleDate), 0);
            return time;
        }

        // Return wall clock inervals based on minutes by rounding up seconds to nearest next minute
        private static unsafe int RoundMinutes(COleDateTimeSpan* dt)
        {
            int retval = 0;
            double fp;
            if (*((double*)dt) < 0)
                fp = -Module1.alx;
            else
                fp = (Module1.alx);
            fp = (Int64)((*((double*)(dt)) + fp) * 86400.0);

            Int64 remainder = (Int64)fp % 60;
            Int64 minutes = (Int64)fp / 60;
            if (remainder > 0)
                retval = (int)minutes + 1;
            else
                retval = (int)minutes;

            return retval;
        }
    }
}
