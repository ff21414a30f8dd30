using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.UI.WebControls;
using ZenviZo.Hierarchy;

/// <summary>
/// Runs the pages of a site folder in an ASP.NET application domain of this process, with no port.
/// Requests keep the session cookie as a browser does. The assembly must be in the site's bin/.
/// </summary>
public sealed class WebHost : MarshalByRefObject
{
    private string cookie;

    public static WebHost Start(string site)
    {
        return (WebHost)ApplicationHost.CreateApplicationHost(typeof(WebHost), "/", site);
    }

    public override object InitializeLifetimeService()
    {
        return null;
    }

    /// <summary>
    /// Forgets the session cookie, like a new browser.
    /// </summary>
    public void NewSession()
    {
        cookie = null;
    }

    /// <summary>
    /// GETs the page, or POSTs the url-encoded form when there is one.
    /// </summary>
    public Reply Send(string page, string query, string form)
    {
        Request request = new Request(this, page, query, form);
        HttpRuntime.ProcessRequest(request);
        request.Done.WaitOne();
        return request.Reply;
    }

    public void Stop()
    {
        HttpRuntime.UnloadAppDomain();
    }

    /// <summary>
    /// Gives the chart the licence that the refusing provider withholds; called by the test's page.
    /// </summary>
    public static void Unlock(HierarchyWeb chart)
    {
        typeof(HierarchyWeb).GetField("hcLicense", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(chart, new TestLicense());
    }

    /// <summary>
    /// Gives the chart a web tree, as a page may: ceo over Dan O'Brien and cto, which is collapsed, over dev.
    /// </summary>
    public static void LoadWebTree(HierarchyWeb chart)
    {
        TreeNode ceo = new TreeNode("CEO", "ceo"), cto = new TreeNode("CTO", "cto");
        cto.Expanded = false;
        cto.ChildNodes.Add(new TreeNode("Dev", "dev"));
        ceo.ChildNodes.Add(new TreeNode("Dan O'Brien", "dan"));
        ceo.ChildNodes.Add(cto);
        chart.hpDataNodeCollection = new TreeNodeCollection { ceo };
    }

    private sealed class TestLicense : License
    {
        public override string LicenseKey { get { return "test"; } }

        public override void Dispose()
        {
        }
    }

    private sealed class Request : SimpleWorkerRequest
    {
        private readonly WebHost host;
        private readonly byte[] body;
        private readonly MemoryStream output = new MemoryStream();
        public readonly Reply Reply = new Reply();
        public readonly ManualResetEvent Done = new ManualResetEvent(false);

        public Request(WebHost host, string page, string query, string form)
            : base(page, query, TextWriter.Null)
        {
            this.host = host;
            this.body = form == null ? null : Encoding.ASCII.GetBytes(form);
        }

        public override string GetHttpVerbName() { return body == null ? "GET" : "POST"; }

        public override string GetKnownRequestHeader(int index)
        {
            if (index == HeaderCookie) return host.cookie;
            if (body != null && index == HeaderContentType) return "application/x-www-form-urlencoded";
            if (body != null && index == HeaderContentLength) return body.Length.ToString();
            return base.GetKnownRequestHeader(index);
        }

        public override byte[] GetPreloadedEntityBody() { return body; }

        public override bool IsEntireEntityBodyIsPreloaded() { return true; }

        public override int GetTotalEntityBodyLength() { return body == null ? 0 : body.Length; }

        public override void SendStatus(int statusCode, string statusDescription) { Reply.Status = statusCode; }

        public override void SendKnownResponseHeader(int index, string value)
        {
            SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            if (name == "Set-Cookie") host.cookie = value.Split(';')[0];
            if (name == "Content-Type") Reply.Type = value;
        }

        public override void SendResponseFromMemory(byte[] data, int length) { output.Write(data, 0, length); }

        public override void SendResponseFromMemory(IntPtr data, int length)
        {
            byte[] copy = new byte[length];
            Marshal.Copy(data, copy, 0, length);
            output.Write(copy, 0, length);
        }

        public override void EndOfRequest()
        {
            Reply.Body = output.ToArray();
            Done.Set();
        }
    }
}

/// <summary>
/// Status, content type and body of a response.
/// </summary>
[Serializable]
public sealed class Reply
{
    public int Status = 200;
    public string Type;
    public byte[] Body;

    public string Text { get { return Encoding.UTF8.GetString(Body); } }
}
