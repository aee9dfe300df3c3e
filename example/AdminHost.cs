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
  /// <summary>
  /// CreateApplicationHost builds this object in the new application's AppDomain and returns a
  /// proxy, which requires MarshalByRefObject.
  /// </summary>
  public class AdminHost : MarshalByRefObject
  {
    private const string MenuMoniker = "Welririx.Admin.AdminMenuApplet";
    /// <summary>
    /// One item collection serves every request, so the user and the LastRequest values persist
    /// between clicks.
    /// </summary>
    private readonly SessionStateItemCollection session = new SessionStateItemCollection();
    /// <summary>
    /// menuID stays empty until Start sees the menu's addEvent. lastWindowID starts null, so the
    /// first recorded window is printed.
    /// </summary>
    private string menuID = "", lastWindowID;
    private object lastDateTime;

    public AdminHost()
    {
      session[SessionConstants.CurrentUser] = new AccessUser("admin", "Main");
    }

    /// <summary>The folder of the ASP.NET application: the one above the bin/ folder that holds this assembly.</summary>
    public static string Folder => Path.GetDirectoryName(Path.GetDirectoryName(new Uri(typeof(AdminHost).Assembly.CodeBase).LocalPath));

    /// <summary>
    /// AdminHost's assembly must sit in Folder's bin/ for the new AppDomain to load it.
    /// </summary>
    public static AdminHost Open() => (AdminHost)ApplicationHost.CreateApplicationHost(typeof(AdminHost), "/", Folder);

    /// <summary>
    /// A null lease keeps the proxy from expiring when the host sits idle.
    /// </summary>
    public override object InitializeLifetimeService() => null;

    /// <summary>Starts the admin home and sends each addEvent of the scripts it renders, as the browser would.</summary>
    public string Start()
    {
      string homeID = "";
      string text = Send(ref homeID, "Welririx.Admin.AdminHomeApplet", "InitView", "");
      StringBuilder output = new StringBuilder(text);
      // The groups are applet id, moniker and event name. Each must be single-quoted, with no
      // space before its comma.
      foreach (Match addEvent in Regex.Matches(text, @"addEvent\(\s*'([^']*)',\s*'([^']*)',\s*'([^']*)'"))
      {
        string appletID = addEvent.Groups[1].Value;
        output.Append(Send(ref appletID, addEvent.Groups[2].Value, addEvent.Groups[3].Value, ""));
        // Click sends to this window, so the menu stays one instance across clicks.
        if (addEvent.Groups[2].Value == MenuMoniker)
          menuID = appletID;
      }
      return output.ToString();
    }

    /// <summary>Sends "EventName[?name=value&amp;...]" to the admin menu, with those values posted.</summary>
    public string Click(string request)
    {
      // At most two parts. "OnOKRebuildAllFormulas?chkApplet=true" gives the event and
      // "chkApplet=true", and any later '?' stays in the form.
      string[] parts = request.Split(new[] { '?' }, 2);
      StringBuilder output = new StringBuilder(Send(ref menuID, MenuMoniker, parts[0], parts.Length > 1 ? parts[1] : ""));
      // These are read after Send, because the event writes them into the shared session.
      string windowID = (string)session[SessionConstants.LastRequestWindowID];
      object dateTime = session[SessionConstants.LastRequestDateTime];
      if (windowID != lastWindowID)
        output.AppendLine("  session LastRequestWindowID: " + windowID + " (" + VisualApplet.Find(windowID).Context.Moniker.MonikerName + ")");
      if (!Equals(dateTime, lastDateTime))
        output.AppendLine("  session LastRequestDateTime: " + dateTime);
      lastWindowID = windowID;
      lastDateTime = dateTime;
      return output.ToString();
    }

    private string Send(ref string appletID, string moniker, string eventName, string form)
    {
      // A fresh context per call means Request.Form holds only this call's form.
      HttpContext.Current = new HttpContext(new PostRequest(form, new StringWriter()));
      SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("example", session,
        new HttpStaticObjectsCollection(), 20, false, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
      // A new page per call means Commands lists only this event's commands.
      Page page = new Page();
      Result result = VisualApplet.CallEventProc(ref appletID, moniker, eventName, null, null, page);
      StringBuilder output = new StringBuilder().AppendLine(eventName + " to " + moniker + " (window " + appletID + "): " + result);
      foreach (Command command in page.Commands)
        output.AppendLine("  " + command);
      return output.ToString();
    }

    /// <summary>A request that posts the form values name=value&amp;...</summary>
    private class PostRequest : SimpleWorkerRequest
    {
      private readonly byte[] body;

      public PostRequest(string form, TextWriter output) : base("Default.aspx", "", output)
      {
        // The form is sent as given, so it must already be URL-encoded.
        body = Encoding.UTF8.GetBytes(form);
      }

      public override string GetHttpVerbName() => "POST";
      public override byte[] GetPreloadedEntityBody() => body;
      public override bool IsEntireEntityBodyIsPreloaded() => true;

      public override string GetKnownRequestHeader(int index)
      {
        // This content type makes Request.Form parse the body. The length is the byte count, which
        // is 0 for an empty form.
        if (index == HeaderContentType)
          return "application/x-www-form-urlencoded";
        return index == HeaderContentLength ? body.Length.ToString() : base.GetKnownRequestHeader(index);
      }
    }
  }
}
