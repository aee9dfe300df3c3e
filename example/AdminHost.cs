// The host's part, which the Welririx framework does in the product: an ASP.NET application opened in-process on the
// folder above bin/, one session with a signed-in user, a shell page per request, and the browser's addEvent calls.
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Example
{
  public class AdminHost : MarshalByRefObject
  {
    private const string MenuMoniker = "Welririx.Admin.AdminMenuApplet";
    private readonly SessionStateItemCollection session = new SessionStateItemCollection();
    private string menuID = "", lastWindowID;
    private object lastDateTime;

    public AdminHost()
    {
      session[SessionConstants.CurrentUser] = new AccessUser("admin", "Main");
    }

    public static AdminHost Open()
    {
      string folder = Path.GetDirectoryName(Path.GetDirectoryName(new Uri(typeof(AdminHost).Assembly.CodeBase).LocalPath));
      return (AdminHost)ApplicationHost.CreateApplicationHost(typeof(AdminHost), "/", folder);
    }

    public override object InitializeLifetimeService() => null;

    /// <summary>Starts the admin home and sends each addEvent of the scripts it renders, as the browser would.</summary>
    public string Start()
    {
      string homeID = "";
      StringBuilder output = new StringBuilder();
      string text = Send(ref homeID, "Welririx.Admin.AdminHomeApplet", "InitView", "", output);
      foreach (Match addEvent in Regex.Matches(text, @"addEvent\(\s*'([^']*)',\s*'([^']*)',\s*'([^']*)'"))
      {
        string appletID = addEvent.Groups[1].Value;
        Send(ref appletID, addEvent.Groups[2].Value, addEvent.Groups[3].Value, "", output);
        if (addEvent.Groups[2].Value == MenuMoniker)
          menuID = appletID;
      }
      return output.ToString();
    }

    /// <summary>Sends "EventName[?name=value&amp;...]" to the admin menu, with those values posted.</summary>
    public string Click(string request)
    {
      string[] parts = request.Split(new[] { '?' }, 2);
      StringBuilder output = new StringBuilder();
      Send(ref menuID, MenuMoniker, parts[0], parts.Length > 1 ? parts[1] : "", output);
      string windowID = (string)session[SessionConstants.LastRequestWindowID];
      if (windowID != lastWindowID)
        output.AppendLine("  session LastRequestWindowID: " + windowID + " (" + VisualApplet.Find(windowID).Context.Moniker.MonikerName + ")");
      if (!Equals(session[SessionConstants.LastRequestDateTime], lastDateTime))
        output.AppendLine("  session LastRequestDateTime: " + session[SessionConstants.LastRequestDateTime]);
      lastWindowID = windowID;
      lastDateTime = session[SessionConstants.LastRequestDateTime];
      return output.ToString();
    }

    private string Send(ref string appletID, string moniker, string eventName, string form, StringBuilder output)
    {
      int start = output.Length;
      HttpContext.Current = new HttpContext(new PostRequest(form, new StringWriter()));
      SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("example", session,
        new HttpStaticObjectsCollection(), 20, false, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
      Page page = new Page();
      Result result = VisualApplet.CallEventProc(ref appletID, moniker, eventName, null, null, page);
      output.AppendLine(eventName + " to " + moniker + " (window " + appletID + "): " + result);
      foreach (Command command in page.Commands)
        output.AppendLine("  " + command);
      return output.ToString(start, output.Length - start);
    }

    /// <summary>A request that posts the form values name=value&amp;...</summary>
    private class PostRequest : SimpleWorkerRequest
    {
      private readonly byte[] body;

      public PostRequest(string form, TextWriter output) : base("Default.aspx", "", output)
      {
        body = Encoding.UTF8.GetBytes(form);
      }

      public override string GetHttpVerbName() => "POST";
      public override byte[] GetPreloadedEntityBody() => body;
      public override bool IsEntireEntityBodyIsPreloaded() => true;

      public override string GetKnownRequestHeader(int index)
      {
        if (index == HeaderContentType)
          return "application/x-www-form-urlencoded";
        return index == HeaderContentLength ? body.Length.ToString() : base.GetKnownRequestHeader(index);
      }
    }
  }
}
