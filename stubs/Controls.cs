// Stand-in for the Welririx framework (Welririx.UI.Web.Controls): the maker's, which can't be had.
using System.Collections.Generic;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
  /// <summary>
  /// A page of the application: keeps the commands added to it, in order, for the host to send to the browser.
  /// </summary>
  public class Page : System.Web.UI.Page
  {
    public string HeaderTitle { get; set; }
    public bool HasMenu { get; set; } = true;
    public List<Command> Commands { get; } = new List<Command>();

    public Result AddCommand(Command cmd)
    {
      Commands.Add(cmd);
      return Result.Success;
    }
  }

  public class Button : System.Web.UI.WebControls.Button
  {
  }

  public class Label : System.Web.UI.WebControls.Label
  {
  }

  public class CheckBox : System.Web.UI.WebControls.CheckBox
  {
  }

  public class NavigationBar : System.Web.UI.WebControls.WebControl
  {
  }
}
