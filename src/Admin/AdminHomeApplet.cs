/*
 * Sets up the administration home view by resetting this applet instance's page to HomePage.aspx,
 * then queuing a client script call that names AdminMenuApplet and its InitView.
 */
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using System.Web;

namespace Welririx.Admin
{
  /// <summary>
  /// AdminHomeApplet class
  /// </summary>
  public class AdminHomeApplet : VisualApplet
  {
    public override Result InitView()
    {
      Result result = Result.Success;
      result = Page.AddCommand(new CmdResetView(PagePath + "/HomePage.aspx", Context.Moniker.MonikerName, Context.InstanceId));
      result += Page.AddCommand(new CmdRenderScript("addEvent( '', 'Welririx.Admin.AdminMenuApplet', 'InitView', '', '', true );"));
      return result;
    }
  }
}
