/*
 * Code-behind for the admin home page: it turns the menu off and sets the title.
 */
using Welririx.UI.Web.Controls;
using Welririx.UI.Web;

namespace Welririx.Admin
{
  public class HomePage : Page
  {
    public HomePage()
    {
      HasMenu = false;
      HeaderTitle = "Admin Home";
    }

    private void InitializeComponent()
    {
      HasMenu = false;
    }
  }
}
