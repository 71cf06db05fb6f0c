using BelsaTra.Utils;
using AutoTag;

class GetCoverHelper
{
    string id;
    CoverResultDelegate resultCallback;

    public GetCoverHelper(string amazonID, CoverResultDelegate deleg)
    {
        id = amazonID;
        resultCallback = deleg;
    }
}
