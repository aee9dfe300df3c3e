// Stand-in for the Welririx framework (Welririx.UI.Web): the maker's, which can't be had.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Web.Compilation;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web
{
  public class Moniker
  {
    public string MonikerName { get; set; }
  }

  public class AppletContext
  {
    public Moniker Moniker { get; set; }
    public string InstanceId { get; set; }
  }

  public class VisualDelegate
  {
    public string AppletID { get; set; }
    public string Moniker { get; set; }
  }

  public static class SessionConstants
  {
    public const string LastRequestWindowID = "LastRequestWindowID";
    public const string LastRequestDateTime = "LastRequestDateTime";
    public const string CurrentUser = "CurrentUser";
  }

  /// <summary>
  /// An applet: a window of the application, whose events the host calls by name.
  /// A plain VisualApplet stands for a window of the rest of the Welririx product.
  /// </summary>
  public class VisualApplet
  {
    private static readonly Dictionary<string, VisualApplet> instances = new Dictionary<string, VisualApplet>();
    private static int lastInstanceId;

    public AppletContext Context { get; private set; }
    public Page Page { get; private set; }
    public ArrayList ChildDelegates { get; } = new ArrayList();

    /// <summary>The web folder of the applet's pages: Welririx.Admin gives ~/Admin.</summary>
    protected string PagePath => "~/" + GetType().Namespace.Substring("Welririx.".Length).Replace('.', '/');

    protected IAccessUser CurrentUser => (IAccessUser)Page.Session[SessionConstants.CurrentUser];

    public virtual Result InitView() => Result.Success;

    protected virtual Result InitialLoad() => Result.Success;

    /// <summary>The kept applet of a window, or null.</summary>
    public static VisualApplet Find(string appletID) => instances.TryGetValue(appletID, out VisualApplet applet) ? applet : null;

    /// <summary>
    /// Calls an event of the applet appletID, or of a new applet of that moniker when appletID is empty.
    /// </summary>
    public static Result CallEventProc(ref string appletID, string moniker, string eventName, object[] args, object state, Page page)
    {
      Result result = Result.Success;
      VisualApplet applet;
      if (string.IsNullOrEmpty(appletID))
      {
        Type type = BuildManager.GetReferencedAssemblies().Cast<Assembly>().Select(a => a.GetType(moniker)).FirstOrDefault(t => t != null && typeof(VisualApplet).IsAssignableFrom(t));
        applet = type == null ? new VisualApplet() : (VisualApplet)Activator.CreateInstance(type);
        appletID = (++lastInstanceId).ToString();
        applet.Context = new AppletContext { Moniker = new Moniker { MonikerName = moniker }, InstanceId = appletID };
        applet.Page = page;
        instances[appletID] = applet;
        if (type == null)
          return result;
        result = applet.InitialLoad();
      }
      else if ((applet = Find(appletID)) == null)
        return Result.Fail("No applet window " + appletID);
      applet.Page = page;
      MethodInfo method = applet.GetType().GetMethod(eventName, Type.EmptyTypes);
      if (method == null || method.ReturnType != typeof(Result))
        return Result.Fail(moniker + " has no event " + eventName);
      return result + (Result)method.Invoke(applet, args);
    }

    protected Result KillAppletInstance(string appletID, string moniker, string eventName)
    {
      instances.Remove(appletID);
      return Result.Success;
    }

    protected Result SetViewPage(string path) => Page.AddCommand(new CmdResetView(path, Context.Moniker.MonikerName, Context.InstanceId));

    protected Result OpenModalWindow(string path, int width, int height, string title) => Page.AddCommand(new CmdOpenModalWindow(path, width, height, title));

    protected Result OpenMessageBox(string text) => OpenMessageBox(text, CmdShowMessageBox.MessageBoxType.Unknown, 0, 0, false, "");

    protected Result OpenMessageBox(string text, CmdShowMessageBox.MessageBoxType type, int width, int height, bool modal, string title)
      => Page.AddCommand(new CmdShowMessageBox(text, type, width, height, modal, title));

    /// <summary>The value posted with the request under the first key that contains name.</summary>
    protected T GetControlValContaining<T>(string name)
    {
      NameValueCollection form = System.Web.HttpContext.Current.Request.Form;
      string key = form.AllKeys.FirstOrDefault(k => k != null && k.Contains(name));
      return key == null ? default(T) : (T)Convert.ChangeType(form[key], typeof(T));
    }
  }

  /// <summary>A command that the page sends to the browser, as one readable line.</summary>
  public abstract class Command
  {
    private readonly string text;

    protected Command(string text)
    {
      this.text = text;
    }

    public override string ToString() => text;
  }

  public class CmdResetView : Command
  {
    public CmdResetView(string viewPath, string monikerName, string instanceId)
      : base("show " + viewPath + " in window " + instanceId + " (" + monikerName + ")") { }
  }

  public class CmdRenderScript : Command
  {
    public CmdRenderScript(string script) : base("run script " + script) { }
  }

  public class CmdOpenModalWindow : Command
  {
    public CmdOpenModalWindow(string path, int width, int height, string title)
      : base("open modal window \"" + title + "\" " + width + "x" + height + " with " + path) { }
  }
}

namespace Welririx.UI.Web.Events
{
  public class CmdShowMessageBox : Command
  {
    public enum MessageBoxType { Unknown }

    public CmdShowMessageBox(string message, MessageBoxType type, int width, int height, bool modal, string title)
      : base("show message box \"" + title + "\" " + width + "x" + height + ": " + message) { }
  }
}
