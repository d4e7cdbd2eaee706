/*
 * Builds and starts one POST request. A caller first sets the URL and fills dicJsonCollection,
 * then calls MakeSendWWW. That method serializes the dictionary to JSON, posts it as the form
 * field "msg", and hands this object to WebNetworkSendManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class WebSendCommand
{
    private string m_strSendUrl = string.Empty;

    private WWW m_www;

    /// <summary>
    /// Each key and value becomes one property of the JSON object posted in "msg". The setter
    /// replaces the whole dictionary rather than merging into it.
    /// </summary>
    private Dictionary<string, string> m_dicJsonCollection = new Dictionary<string, string>();

    public WWWForm wwwfrom;

    public void SetUrl(string strURL)
    {
        m_strSendUrl = strURL;
    }

    public WWW www
    {
        get
        {
            return m_www;
        }
    }

    public void MakeSendWWW()
    {
        // An empty URL is only logged here, and the request is built regardless.
        if (m_strSendUrl == string.Empty)
        {
            Debug.Log("eee");
        }

        string jsonStr = Newtonsoft.Json.JsonConvert.SerializeObject(m_dicJsonCollection);

        wwwfrom = new WWWForm();

        wwwfrom.AddField("msg", jsonStr);
        // Creating the Unity WWW object starts the request, so the form and URL must be complete
        // before this line.
        m_www = new WWW(m_strSendUrl, wwwfrom);

        WebNetworkSendManager.instance.AddWWWProcessList(this);

        Debug.Log("MakeWWW - " + m_www.url + " === " + WWW.UnEscapeURL(System.Text.Encoding.UTF8.GetString(wwwfrom.data)));
    }

    public Dictionary<string, string> dicJsonCollection
    {
        get
        {
            return m_dicJsonCollection;
        }
        set
        {
            m_dicJsonCollection = value;
        }
    }
}
