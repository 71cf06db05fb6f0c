/*
 * Outcome of a login attempt: its status and an error message text.
 */
using System;

namespace AmazonPurchase
{
    public class LoginEventArgs : EventArgs
    {
        public enum loginStatus { failed, inProgress, succeded, canceled }

        public loginStatus Status;
        public string ErrMessage;
    }
}
