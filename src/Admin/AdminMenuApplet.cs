/*
 * Drives the administration menu. InitView points the applet at AdminMenu.aspx. Most button
 * handlers name a target applet moniker and pass it to OnClickedBase, which starts that applet's
 * InitView and records the new window id and the time in the session. Rebuilding formulas takes
 * two steps: OnRebuildAllFormulasClicked opens the RebuildAllFormulaPrompt modal page, and
 * OnOKRebuildAllFormulas runs the rebuild with the prompt's chkApplet value and reports the
 * outcome in a message box. CloseAllTabs first queues a client script that clears tasks, then
 * kills each child applet and stops at the first failure.
 */
using System;
using System.Collections;
using System.Web;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.AccessControl;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.Admin
{
  /// <summary>
  /// The AdminMenuApplet:
  /// </summary>
  public class AdminMenuApplet : VisualApplet
  {
    /// <summary>
    /// Only sets the view page. AdminHomeApplet queues an addEvent script that names this applet
    /// and InitView.
    /// </summary>
    public override Result InitView()
    {
      Result result = Result.Success;
      result += SetViewPage(PagePath + "/AdminMenu.aspx");
      return result;
    }

    /// <summary>
    /// Perform initial processing setting up this applet.  Define controls for display, compute states for processing, etc.
    /// </summary>  
    protected override Result InitialLoad()
    {
      Result result = Result.Success;
      // Adds no setup of its own, so the result is whatever the base applet's initial load
      // returns.
      result = base.InitialLoad();
      return result;
    }

    #region OnUpdateAccessClicked summary="Button change access control clicked."
    /// <summary>
    /// Each moniker handler below differs only in its string. To add a menu entry, copy one and
    /// change the moniker, because OnClickedBase does the opening and the session bookkeeping.
    /// </summary>
    public Result OnUpdateAccessClicked()
    {
      string appletMoniker = "Welririx.Core.AccessControl.RightApplet";
      Result result = OnClickedBase(appletMoniker);
      return result;
    }
    #endregion OnCreateMethodSignatureClicked summary="Button create method signature clicked."
    public Result OnCreateMethodSignatureClicked()
    {
      string appletMoniker = "Welririx.EventMaintenance.AddMethodSignatureApplet";
      Result result = OnClickedBase(appletMoniker);
      return result;
    }

    #region OnClickLookupCorrespondenceSetup summary="Button lookup correspondence setup clicked."
    public Result OnClickLookupCorrespondenceSetup()
    {
      string appletMoniker = "Welririx.Core.Correspondence.CorrespondenceSetupLookupApplet";
      Result result = OnClickedBase(appletMoniker);
      return result;
    }
    #endregion OnClickCreditRatingSetupApplet summary="Button click credit rating setup."
    public Result OnClickCreditRatingSetupApplet()
    {
      string appletMoniker = "Welririx.Resources.CreditRatingSetupApplet";
      Result result = OnClickedBase(appletMoniker);
      return result;
    }
    #region OnClickLookupCorrespondenceSchedule summary="Button lookup correspondence schedule clicked."
    public Result OnClickLookupCorrespondenceSchedule()
    {
      string appletMoniker = "Welririx.Core.Correspondence.LookupCorrespondenceScheduleApplet";
      Result result = OnClickedBase(appletMoniker);
      return result;
    }
    #endregion OnLookupMethodSignatureClicked summary="Button look up method signature clicked."
    public Result OnLookupMethodSignatureClicked()
    {
      string appletMoniker = "Welririx.EventMaintenance.MethodSignatureLookUpApplet";
      Result result = OnClickedBase(appletMoniker);
      return result;
    }

    #region OnExportMetaDataClicked summary="Button export clicked."
    public Result OnExportMetaDataClicked()
    {
      string appletMoniker = "Welririx.MetaData.DBInstallApplet";
      Result result = OnClickedBase(appletMoniker);
      return result;
    }
    #endregion OnImportMetaDataClicked summary="Button import clicked."

    public Result OnImportMetaDataClicked()
    {
      string appletMoniker = "Welririx.MetaData.InstallerApplet";
      Result result = OnClickedBase(appletMoniker);
      return result;
    }
    #region OnKeywordRuleManagerClicked summary="Button keyword and rule manager clicked."
    public Result OnKeywordRuleManagerClicked()
    {
      string appletMoniker = "Welririx.Core.DataOutput.ManageKeywordAndRuleApplet";
      Result result = OnClickedBase(appletMoniker);
      return result;
    }
    #endregion OnContentManClicked summary="Button Content clicked."
    public Result OnContentManClicked()
    {
      string appletMoniker = "Welririx.Admin.ContentManager.ContentManagerApplet";
      Result result = OnClickedBase(appletMoniker);
      return result;
    }

    #region OnReportsManClicked summary="Button Reports clicked."
    public Result OnReportsManClicked()
    {
      string appletMoniker = "Welririx.Core.Reports.ReportsManagerApplet";
      Result result = OnClickedBase(appletMoniker);
      return result;
    }
    #endregion OnSchemaManClicked summary="Button Schema clicked."

    public Result OnSchemaManClicked()
    {
      string appletMoniker = "Welririx.MetaData.MetaDataApplet";
      Result result = OnClickedBase(appletMoniker);
      return result;
    }

    #region OnWorkflowManClicked summary="Button Workflow clicked."
    public Result OnWorkflowManClicked()
    {
      string appletMoniker = "Welririx.EventMaintenance.HandleEventApplet";
      Result result = OnClickedBase(appletMoniker);
      return result;
    }
    #endregion OnWorkflowLookUpClicked summary="Button Workflow Look Up clicked."
    public Result OnWorkflowLookUpClicked()
    {
      string appletMoniker = "Welririx.EventMaintenance.WorkflowLookUpApplet";
      Result result = OnClickedBase(appletMoniker);
      return result;
    }
    #region OnBatchManClicked summary="Button Batch clicked."

    /// <summary>
    /// Returns Success without opening any applet and without touching the session, unlike the
    /// moniker handlers around it.
    /// </summary>
    public Result OnBatchManClicked()
    {
      return Result.Success;
    }

    #endregion OnBatchProcessingClicked summary="Button Batch Processing Clicked clicked."
    public Result OnBatchProcessingClicked()
    {
      string appletMoniker = "Welririx.Core.BatchProcessing.BatchProcessingApplet";
      Result result = OnClickedBase(appletMoniker);
      return result;
    }
    #region OnBatchLogClicked summary="Button Batch Log clicked."

    public Result OnBatchLogClicked()
    {
      string appletMoniker = "Welririx.Core.BatchProcessing.BatchLogApplet";
      Result result = OnClickedBase(appletMoniker);
      return result;
    }

    #endregion OnCodeSnippetsClicked summary="Button code snippets clicked."
    public Result OnCodeSnippetsClicked()
    {
      string appletMoniker = "Welririx.Core.Snippets.SnippetApplet";
      Result result = OnClickedBase(appletMoniker);
      return result;
    }
    #region OnAccessControlClicked summary="Button access control clicked."
    public Result OnAccessControlClicked()
    {
      string appletMoniker = "Welririx.Core.AccessControl.AccessApplet";
      Result result = OnClickedBase(appletMoniker);
      return result;
    }
    #endregion OnAddLicenseClicked summary="Button add license clicked."
    public Result OnAddLicenseClicked()
    {
      string appletMoniker = "Welririx.Core.License.AddLicenseApplet";
      Result result = OnClickedBase(appletMoniker);
      return result;
    }
    #region OnServerLicenseClicked summary="Button server license clicked."
    public Result OnServerLicenseClicked()
    {
      string appletMoniker = "Welririx.Core.License.ServerLicenseApplet";
      Result result = OnClickedBase(appletMoniker);
      return result;
    }
    #endregion OnConfServerLicenseClicked summary="Button configuration server license clicked."
    public Result OnConfServerLicenseClicked()
    {
      string appletMoniker = "Welririx.Core.License.ServerConfigApplet";
      Result result = OnClickedBase(appletMoniker);
      return result;
    }
    #region OnUserLicenseClicked summary="Button user license clicked."
    public Result OnUserLicenseClicked()
    {
      string appletMoniker = "Welririx.Core.License.UserLicenseApplet";
      Result result = OnClickedBase(appletMoniker);
      return result;
    }
    #endregion OnUserLicenseAuditingClicked summary="Button user license auditing clicked."
    public Result OnUserLicenseAuditingClicked()
    {
      string appletMoniker = "Welririx.Core.License.Audit.AuditUsersApplet";
      Result result = OnClickedBase(appletMoniker);
      return result;
    }

    /// <summary>
    /// Shared by the menu handlers. It opens the applet named by the moniker by calling
    /// CallEventProc with the event name InitView, null for the next two arguments and this
    /// applet's Page.
    /// </summary>
    protected Result OnClickedBase(string appletMoniker)
    {
      Result result = Result.Success;
      // Passed by ref so that CallEventProc can hand back the id of the applet instance it opened.
      // That id is stored below only on success.
      string appletID = "";
      result = VisualApplet.CallEventProc(ref appletID, appletMoniker, "InitView", null, null, Page);
      if (result.IsSuccess)
      {
        // The session holds just the most recent window id and request time. Each successful click
        // overwrites both, and a failed call leaves the earlier values in place.
        Page.Session[SessionConstants.LastRequestWindowID] = appletID;
        Page.Session[SessionConstants.LastRequestDateTime] = DateTime.Now;
      }

      return result;
    }

    public Result OnOKRebuildAllFormulas()
    {
      Result result = Result.Success;
      // The rebuild is built from the server application path, the current user's provider name
      // and the user name taken from the session.
      string providerName = CurrentUser.GetProvider().Name;
      // The cast expects the CurrentUser session entry to be an IAccessUser. Another type throws
      // InvalidCastException, and a null entry gives a NullReferenceException on UserName.
      Welririx.Core.IRebuildFormulas rebuildFormulas = new Welririx.Core.RebuildFormulas(ServerApplication.Path, providerName, ((Welririx.Core.AccessControl.IAccessUser)Page.Session[SessionConstants.CurrentUser]).UserName);
      if (rebuildFormulas != null)
      {
        string failedMsg = "";
        // failedMsg collects compile errors, and the flag comes from the value looked up under
        // "chkApplet", a checkbox that the prompt page declares. This result is returned whether
        // or not any errors were reported.
        result = rebuildFormulas.RebuildAllFormulas(out failedMsg, GetControlValContaining<bool>("chkApplet"));
        if (failedMsg.Length > 0)
        {
          // Line breaks become <br /> so that each error shows on its own line in the HTML message
          // box. NewLine is replaced first, so on Windows "a\r\nb\nc" becomes "a<br />b<br />c"
          // with no stray \r.
          failedMsg = failedMsg.Replace(Environment.NewLine, "<br />").Replace("\n", "<br />");
          // Shows the errors in a 600 by 600 box titled Rebuild All Formulas. An empty failedMsg
          // takes the else branch and shows only the completion message.
          OpenMessageBox("Not all formulas were compiled.  Refer to the following errors" + failedMsg, CmdShowMessageBox.MessageBoxType.Unknown, 600, 600, true, "Rebuild All Formulas");
        }
        else
        {
          OpenMessageBox("Rebuild All Completed");
        }
      }
      return result;
    }

    /// <summary>
    /// First step of the rebuild. It only opens the 375 by 236 prompt page, and the rebuild itself
    /// is done by OnOKRebuildAllFormulas.
    /// </summary>
    public Result OnRebuildAllFormulasClicked()
    {
      Result result = Result.Success;
      OpenModalWindow(PagePath + "/RebuildAllFormulaPrompt.aspx", 375, 236, "Rebuild All Formulas");
      return result;
    }

    public Result OnEDMSProviderAppletClicked()
    {
      string appletMoniker = "Welririx.Core.Attachments.EDMSProvider_LookupApplet";
      Result result = OnClickedBase(appletMoniker);
      return result;
    }
    #region OnClickLookupMessagingLogsApplet summary="Message Log Button clicked."

    public Result OnClickLookupMessagingLogsApplet()
    {
      string appletMoniker = "Welririx.Core.Messaging.LookupMessagingLogApplet";
      Result result = OnClickedBase(appletMoniker);
      return result;
    }

    #endregion
    /// <summary>
    /// Works in two stages: it queues the ClearAllTasksExceptFirst script, and it kills child
    /// applets only if queuing that script succeeded.
    /// </summary>
    private Result CloseAllTabs()
    {
      Result result = Result.Success;

      //Clear all tasks but the first task
      result = this.Page.AddCommand(new CmdRenderScript("ClearAllTasksExceptFirst();"));
      if (result.IsSuccess)
      {
        //Kill all child applets
        System.Collections.ArrayList childDelegates = new System.Collections.ArrayList();
        // Copies ChildDelegates into a separate list first, so the kill loop is independent of any
        // change KillAppletInstance makes to ChildDelegates.
        foreach (Welririx.UI.Web.VisualDelegate childDelegate in this.ChildDelegates)
        {
          childDelegates.Add(childDelegate);
        }

        foreach (Welririx.UI.Web.VisualDelegate childDelegate in childDelegates)
        {
          // Each child is killed with the ChildClosed event name. The loop stops at the first
          // failure, leaves any later children untouched and returns that failed result.
          result = this.KillAppletInstance(childDelegate.AppletID, childDelegate.Moniker, "ChildClosed");
          if (result.HasFailed)
            break;
        }
      }

      return result;
    }
  }
}
