/*
 * Search progress report: the state plus the current result number and the total number of
 * results.
 */
using System;

namespace AmazonPurchase
{
    public class SearchStatusEventArgs : EventArgs
    {
        public enum searchState { starting, progress, ended, stoped, error }

        public searchState State;
        public int CurrentResult;
        public int TotalResults;
    }
}
