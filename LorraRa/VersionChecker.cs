/*
 * Compares the running application's version with the version a remote web service reports, and
 * builds an update form when one is needed. CheckForUpdatedVersion fetches both versions and
 * copies their parts, feature texts and URL into a VersionCheckerResponse, or returns null when
 * the service gives no version. DisplayUpdateRequired takes that response and fills an UpdateForm
 * only when it says an update is required.
 */
using System;
using System.Windows.Forms;
using Melvefen.Logging;
using Melvefen.WebServices.Exceptions;
using LorraRa.VersionControlService;

namespace LorraRa
{
    static class VersionChecker
    {
        public static Version GetApplicationVersion()
        {
            Version version = new Version(Application.ProductVersion);
            return version;
        }

        private static ApplicationVersion GetWebApplicationVersion()
        {
            ApplicationVersion version = null;

            try
            {
                var versionControl = new AppUtilityServiceWse();
                version = versionControl.GetAppComponentVersion(1);
            }
            catch (Exception e)
            {
                // Only an error nested two levels deep is treated as an authorisation failure: its
                // innermost message is mapped to an error type and rethrown to the caller; any
                // other failure is logged and null is returned.
                if ((e.InnerException != null) && (e.InnerException.InnerException != null))
                {
                    AuthorisationErrorType error = AuthorisationExceptionHandler.processException(e.InnerException.InnerException.Message);
                    throw new Exception(error.ToString());
                }
                else
                {
                    Log.Exception("Version Control Checker: GetWebApplicationVersion", e);
                }
            }

            return version;
        }

        public static VersionCheckerResponse CheckForUpdatedVersion()
        {
            VersionCheckerResponse response = null;

            try
            {
                ApplicationVersion WebVersion = GetWebApplicationVersion();
                Version applicationVersion = GetApplicationVersion();

                // A null web version means the service call failed and was logged, so the method
                // returns null instead of a partial response.
                if (WebVersion != null && applicationVersion != null)
                {

                    response = new VersionCheckerResponse();
                    response.ApplicationVersion.MajorVersion = applicationVersion.Major;
                    response.ApplicationVersion.MinorVersion = applicationVersion.Minor;
                    response.ApplicationVersion.Revision = applicationVersion.Revision;
                    response.ApplicationVersion.Build = applicationVersion.Build;
                    response.WebVersion.MajorVersion = WebVersion.VersionNo.Major;
                    response.WebVersion.MinorVersion = WebVersion.VersionNo.Minor;
                    response.WebVersion.Revision = WebVersion.VersionNo.Revision;
                    response.Feature1 = WebVersion.Feature1;
                    response.Feature2 = WebVersion.Feature2;
                    response.Feature3 = WebVersion.Feature3;
                    response.URL = WebVersion.URL;
                }

            }
            catch (Exception e)
            {
                throw e;
            }

            return response;
        }

        public static UpdateForm DisplayUpdateRequired(VersionCheckerResponse VersionResponse)
        {
            // VersionResponse must not be null, and CheckForUpdatedVersion can return null, so
            // callers check first.
            if (VersionResponse.UpdateRequired)
            {
                UpdateForm updateForm = new UpdateForm();

                updateForm.Version = VersionResponse.WebVersion.MajorVersion.ToString() + "." +
                    VersionResponse.WebVersion.MinorVersion.ToString() + "." +
                    VersionResponse.WebVersion.Build.ToString() + "." +
                    VersionResponse.WebVersion.Revision.ToString();

                updateForm.Feature1 = VersionResponse.Feature1;
                updateForm.Feature2 = VersionResponse.Feature2;
                updateForm.Feature3 = VersionResponse.Feature3;

                return updateForm;
            }
            else
            {
                // Null tells the caller that no form should be shown.
                return null;
            }

        }
    }
}
