/*
 * Runs the admin example end to end under xUnit. Each test opens its own in-process host through
 * AdminHost, starts the admin home and checks the readable lines printed for page commands and
 * session changes. Open creates a new application domain each time, so the static window counter
 * in VisualApplet starts again: the home gets window 1 and the menu window 2.
 */
using System.IO;
using Welririx.Example;
using Xunit;

namespace Welririx.Tests
{
  public class AdminTests
  {
    [Fact]
    public void AdminHomeShowsHomePageThenAdminMenu()
    {
      string output = AdminHost.Open().Start();
      Assert.Contains("show ~/Admin/HomePage.aspx in window 1 (Welririx.Admin.AdminHomeApplet)", output);
      Assert.Contains("show ~/Admin/AdminMenu.aspx in window 2 (Welririx.Admin.AdminMenuApplet)", output);
    }

    [Fact]
    public void MenuClicksOpenEachToolInANewWindowAndRecordTheLast()
    {
      AdminHost host = AdminHost.Open();
      host.Start();
      // The first tool opened after the home (1) and the menu (2) gets ID 3, so the menu applet's
      // click must report that window as the session's last request window.
      Assert.Contains("LastRequestWindowID: 3 (Welririx.MetaData.MetaDataApplet)", host.Click("OnSchemaManClicked"));
      string output = host.Click("OnWorkflowManClicked");
      Assert.Contains("LastRequestWindowID: 4 (Welririx.EventMaintenance.HandleEventApplet)", output);
      Assert.Contains("LastRequestDateTime: ", output);
      // CallEventProc fails for any event name with no public parameterless method that returns
      // Result on the applet.
      Assert.Contains("Failed: Welririx.Admin.AdminMenuApplet has no event OnNoSuchClicked", host.Click("OnNoSuchClicked"));
    }

    [Fact]
    public void RebuildAllFormulasCompilesAndReportsErrors()
    {
      string formulas = Path.Combine(AdminHost.Folder, "Formulas");
      Directory.CreateDirectory(Path.Combine(formulas, "Main", "Applets"));
      File.WriteAllText(Path.Combine(formulas, "Main", "Good.cs"), "public class Good { }");
      // Broken.cs sits in the Applets folder, which RebuildFormulas compiles only when
      // rebuildApplets is true, so its error is expected only from the click that posts
      // chkApplet=true.
      File.WriteAllText(Path.Combine(formulas, "Main", "Applets", "Broken.cs"), "public class Broken { int x = ; }");
      try
      {
        AdminHost host = AdminHost.Open();
        host.Start();
        Assert.Contains("open modal window \"Rebuild All Formulas\" 375x236 with ~/Admin/RebuildAllFormulaPrompt.aspx", host.Click("OnRebuildAllFormulasClicked"));
        Assert.Contains("Rebuild All Completed", host.Click("OnOKRebuildAllFormulas"));
        Assert.True(File.Exists(Path.Combine(formulas, "Main", "Good.dll")));
        Assert.Matches("Not all formulas were compiled.*Broken.cs: .+", host.Click("OnOKRebuildAllFormulas?chkApplet=true"));
      }
      finally
      {
        // The Formulas folder lies inside the application folder, so it is removed in finally to
        // keep sources and built dlls out of later runs.
        Directory.Delete(formulas, true);
      }
    }
  }
}
