/*
 * Downloads one cover image on a BackgroundWorker thread and hands the id and the bytes, or null
 * after a web failure, to the callback given at construction.
 */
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

    // the cover server's address for an id; the program's settings may point it elsewhere
    public const string DefaultCoverUrl = "http://images.amazon.com/images/P/{0}.01.LZZZZZZZ.jpg";

    public unsafe void DoWorkOnThread(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
        // The configured CoverUrl, or the default, is a format string whose {0} receives the id.
        // Exceptions other than WebException are not caught here, so they end the worker without
        // calling the callback.
        string url = string.Format(RSConfig.Instance()->GetSection("Covers")->GetKey("CoverUrl", DefaultCoverUrl)->GetString(), id);
        byte[] cover = null;
        try
        {
            using (System.Net.WebClient client = new System.Net.WebClient())
            {
                cover = client.DownloadData(url);
            }
        }
        catch (System.Net.WebException ex)
        {
            Logger.Instance().WriteLog(LogLevels.WARNING, "No cover for " + id + ": " + ex.Message);
        }
        resultCallback(id, cover);
    }
}
