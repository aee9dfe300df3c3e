/*
 * Code-behind for the administration menu page. It declares the labels, buttons and navigation bar
 * that the page markup binds to, and it sets the header title when the page object is built.
 */
using Welririx.UI.Web.Controls;
using Welririx.UI.Web;

namespace Welririx.Admin
{
	public class AdminMenu : Page
	{
		protected Welririx.UI.Web.Controls.Button Button2;
		protected Welririx.UI.Web.Controls.Label Label1;
		protected Welririx.UI.Web.Controls.Label Label2;
		protected Welririx.UI.Web.Controls.Label Label3;
		protected Welririx.UI.Web.Controls.Button Button1;
		protected Welririx.UI.Web.Controls.Label Label5;
		protected Welririx.UI.Web.Controls.Button Button3;
		protected Welririx.UI.Web.Controls.Label Label8;
		protected Welririx.UI.Web.Controls.Label Label7;
		protected Welririx.UI.Web.Controls.Label Label9;
		protected Welririx.UI.Web.Controls.Label Label10;
		protected Welririx.UI.Web.Controls.Label Label4;
		protected Welririx.UI.Web.Controls.Label Label11;
		protected Welririx.UI.Web.Controls.Label Label13;
		protected Welririx.UI.Web.Controls.Button Button4;
		protected Welririx.UI.Web.Controls.Label Label6;
		protected Welririx.UI.Web.Controls.Label Label14;
		protected Welririx.UI.Web.Controls.Label Label15;
		protected Welririx.UI.Web.Controls.Label Label16;
		protected Welririx.UI.Web.Controls.Label Label17;
		protected Welririx.UI.Web.Controls.Label Label12;
		protected Welririx.UI.Web.Controls.Label Label18;
		protected Welririx.UI.Web.Controls.Label Label19;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
	
		public AdminMenu()
		{
			// Set in the constructor, so the title is in place before any page lifecycle stage
			// runs.
			HeaderTitle ="Administration Home";
		}

		/// <summary>
		/// Empty: this class wires no handlers, so no button click is handled in this class.
		/// </summary>
		private void InitializeComponent()
		{
		}
	}
}
