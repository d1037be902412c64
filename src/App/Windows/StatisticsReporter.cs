/*
 * Records wizard events in two ways. Most Track methods append keyed events with parameters to the
 * application's AppStatistics, fetched from AppHost.Application on first use.
 * TrackFeedbackDetailed and TrackEventName instead build an HTTP GET query and send it directly;
 * the query carries the bundle short version, the event name, the request type and the serial
 * passed through Crypt.EncodeSerial. A failed send is logged and then recorded through
 * TrackException.
 */
using System;
using System.Linq;
using System.Web;
using MonoMac.Foundation;
using Util;
using Util.Cyan;
using Util.Statistics;

namespace App.Windows 
{
    internal static class StatisticsReporter 
    {
        /// <summary>
        /// Deferred so that AppHost.Application is read at first use, not when the class
        /// initializes.
        /// </summary>
        static readonly Lazy<AppStatistics> StatisticsLazy = new Lazy<AppStatistics> 
        (() => AppHost.Application.StatisticsController);
        
        /// <summary>
        /// Reads the CFBundleShortVersionString key of the main bundle's Info dictionary as the
        /// version sent with each request (empty when absent); evaluated once.
        /// </summary>
        static Lazy<string> VersionLazy = new Lazy<string>(() => NSBundle.MainBundle.ObjectForInfoDictionary("CFBundleShortVersionString")?.ToString());
        static string Version { get { return VersionLazy.Value; } } 

        /// <summary>
        /// Read on every access; it is not cached here the way Version is.
        /// </summary>
        public static string SerialNumber { get { return IOKit.SerialNumber; } }


        static AppStatistics StatisticsController  { get { return StatisticsLazy.Value; } }

        public static void TrackEvent(string functionName, string fileName)
        {
            Check.ArgumentNotEmpty(functionName, "functionName");
            Check.ArgumentNotEmpty(fileName, "fileName");
            StatisticsController.Append(EventKey.ReportUploadFiles, functionName,  EventParameter.FileName, fileName);

        }  

        public static void TrackException(Exception exception, string message = null)
        {

            StatisticsController.AppendException(exception, message);
        } 

        public static void TrackException(string exception, string message = null)
        {

            StatisticsController.AppendException(exception, message);
        } 


        public static void TrackLaunch(string name, SupportWizardLaunchReason reason)
        {
            Check.ArgumentNotEmpty(name, "name");
            // The launch reason is stored by its enum name.
            StatisticsController.Append(EventKey.SupportWizardLaunch, name, EventParameter.Reason, reason.ToString());
        }

        public static void TrackAction(EventParameter type)
        {
            StatisticsController.Append (EventKey.AppTypeOpen, type.ToString());
        }

        public static void TrackFeedback(string name, string email, string file, string error)
        {
            // Name gets the non-empty check; email, file and error get only the null check, so
            // they may be empty.
            Check.ArgumentNotEmpty(name, "name");
            Check.ArgumentNotNull(email, "email");
            Check.ArgumentNotNull(file, "file");
            Check.ArgumentNotNull(error, "error");
            StatisticsController.Append(EventKey.ReportSend, name, EventParameter.UserTextInput, email, EventParameter.Attachment, file, EventParameter.Error, error);
        }

        public static void TrackFeedbackDetailed(string name, string email, string file, string error, string deviceid) {

            Check.ArgumentNotEmpty(name, "name");
            Check.ArgumentNotNull(email, "email");
            Check.ArgumentNotNull(file, "file");
            Check.ArgumentNotNull(error, "error");
            Check.ArgumentNotNull(deviceid, "deviceid");
            // Goes out as a direct request with action SucresFeedback instead of through
            // AppStatistics.
            ReportRequest(name, "SucresFeedback", email, file, error, deviceid);
        }

        public static void TrackEventName(string name)
        {
            Check.ArgumentNotEmpty(name, "name");
            // "Event" lands in the action parameter, and the empty optional fields add nothing to
            // the query.
            ReportRequest(name, "Event", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        static void ReportRequest(string name, string typeOfRequest, string email, string file, string error, string deviceid) {
            try {
                var serial = SerialNumber;
                // Only the name and the optional fields are URL-encoded; the version, the
                // StatisticType value, the request type and the encoded serial are inserted as
                // they are.
                string request = string.Format("https://stats.example/scripts/request.php?a=save_statistic_ex&version={0}&type={1}&event={2}&action={3}&serial={4}", 
                    Version, StatisticType.Void, System.Web.HttpUtility.UrlEncode(name), typeOfRequest, Crypt.EncodeSerial(serial));

                // Selects the default encoder before the optional fields are URL-encoded below.
                System.Web.Util.HttpEncoder.Current = System.Web.Util.HttpEncoder.Default;
                // Each optional field is appended only when it is non-empty; for example, the file
                // "a b.log" becomes attr_file=a+b.log.
                if (!string.IsNullOrEmpty(file))
                {
                    request += "&attr_file=" + System.Web.HttpUtility.UrlEncode(file);
                }
                if (!string.IsNullOrEmpty(error))
                {
                    request += "&attr_comment=" + System.Web.HttpUtility.UrlEncode(error);
                }
                if (!string.IsNullOrEmpty(deviceid))
                {
                    request += "&device_id=" + System.Web.HttpUtility.UrlEncode(deviceid);
                }
                if (!string.IsNullOrEmpty(email))
                {
                    request += "&attr_email=" + System.Web.HttpUtility.UrlEncode(email);
                }
                Util.Net.Web.HttpGet(request, 15);

                Util.IO.Log.Info("Marketing report for " + typeOfRequest + " sent.");
            } 
            catch(Exception ex) {
                var message = "Failed to send marketing report for " + typeOfRequest + ".";
                Util.IO.Log.Warn(message, ex);
                // The failure is recorded in AppStatistics and not rethrown from here, so the
                // caller does not see the exception.
                TrackException(ex, message);
            }
        }  
    }
}
