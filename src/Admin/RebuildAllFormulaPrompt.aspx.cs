using System;
using System.ComponentModel;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web;

namespace Welririx.Admin
{
  public class RebuildAllFormulaPrompt : Page
  {
    protected Welririx.UI.Web.Controls.Label Label1;
    protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
    /// <summary>
    /// The two option checkboxes; this page itself never reads them.
    /// </summary>
    protected Welririx.UI.Web.Controls.CheckBox chkComp;
    protected Welririx.UI.Web.Controls.CheckBox chkApplet;

    protected void Page_Load(object sender, System.EventArgs e)
    {
    }

    protected override void OnInit(EventArgs e)
    {
      //
      // CODEGEN: This call is required by the ASP.NET Web Form Designer.
      //
      InitializeComponent();
      // InitializeComponent must come first so Page_Load is attached before the base
      // initialization continues.
      base.OnInit(e);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.Load += new System.EventHandler(this.Page_Load);
    }

  }
}
