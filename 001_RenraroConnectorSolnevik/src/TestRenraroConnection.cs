/*
 * Checks whether a web service answers the EC API GetVersion call, turning every failure into
 * false plus a message. Both public methods run the same private check: one keeps only the
 * version, the other replaces the message with a success text.
 */
using System;
using System.Xml.Linq;

namespace Renraro.Connector.Solnevik
{
    /// <summary>
    /// Checks a URL and credentials with a GetVersion call; never throws.
    /// </summary>
    public static class TestRenraroConnection
    {
        private const int timeoutInSeconds = 30;

        public static bool TestECommerceApiInstalled(string webServiceUrl, string user, string password, out string ecVersion)
        {
            // The failure message is discarded, so the caller learns only whether a version could
            // be read.
            return tryGetVersion(webServiceUrl, user, password, out ecVersion, out _);
        }

        public static bool TestConnection(string webServiceUrl, string user, string password, out string message)
        {
            // On failure the message from tryGetVersion is passed on unchanged; on success its
            // null message is replaced here.
            if (tryGetVersion(webServiceUrl, user, password, out var ecVersion, out message))
            {
                message = $"Connected to Renraro at {webServiceUrl}: EC API {ecVersion}.";
                return true;
            }
            return false;
        }

        private static bool tryGetVersion(string webServiceUrl, string user, string password, out string ecVersion, out string message)
        {
            // Assigned first because an out parameter must be set on every return path; it stays
            // null on each failure.
            ecVersion = null;
            if (string.IsNullOrEmpty(webServiceUrl))
            {
                message = "No Web Service URL is set.";
                return false;
            }

            XDocument result;
            try
            {
                result = QueryUtil.ExecuteQuery(webServiceUrl, user, password, timeoutInSeconds, ECApiMethodBuilder.BuildGetVersion());
            }
            catch (Exception ex)
            {
                message = $"Could not connect to Renraro at {webServiceUrl}: {ex.Message}";
                return false;
            }

            // A reachable service can still answer with an Error element; the message shown is its
            // Message child, or the element's whole text when that child is missing.
            var error = ECApiXDocumentHelper.GetErrorElementFromECApiResult(result);
            if (error != null)
            {
                message = $"The EC API at {webServiceUrl} answered with an error: {error.GetChildAsStringDefault("Message", error.Value)}";
                return false;
            }
            try
            {
                // A result with no readable version means something answered that is not the EC
                // API.
                ecVersion = ECApiXDocumentHelper.GetVersionFromECApiResult(result);
            }
            catch (Exception)
            {
                message = $"The web service at {webServiceUrl} gave no EC API version; is the EC API installed?";
                return false;
            }
            message = null;
            return true;
        }
    }
}
