/*
 * Wraps a dialog error reply. ParseJson turns JSON text into an error model and records whether
 * parsing worked and whether an error code was present. Text that isn't valid JSON or fails to
 * parse is kept as the message with status ParsingError. The accessors return 0 or an empty string
 * for absent fields.
 */
using System;
using log4net;
using Newtonsoft.Json.Linq;
using JsonCSharpClassGenerator;

namespace SocialFishing.FBDialogs
{
    public class BaseFBDialogError
    {
        public enum FBDialogErrorParsingStatus
        {
            ParsingError,
            ErrorCodeIsEmpty,
            ParsedCorrectly,
        }

        private JSONModel.JMFBDialogError JMModel;

        /// <summary>
        /// Fallback for unparsable input: the raw text becomes the message.
        /// </summary>
        private BaseFBDialogError(string error_message)
        {
            JMModel = new JSONModel.JMFBDialogError();
            JMModel.error_message = error_message;
            ParsingStatus = FBDialogErrorParsingStatus.ParsingError;
        }

        private BaseFBDialogError(JSONModel.JMFBDialogError json)
        {
            JMModel = json;
            // Valid JSON without an error_code still yields an object, just flagged
            // ErrorCodeIsEmpty.
            if (JMModel.error_code == null)
            {
                ParsingStatus = FBDialogErrorParsingStatus.ErrorCodeIsEmpty;
            }
            else
            {
                ParsingStatus = FBDialogErrorParsingStatus.ParsedCorrectly;
            }
        }

        private static readonly ILog LOG = LogManager.GetLogger(typeof(BaseFBDialogError));

        public static BaseFBDialogError ParseJson(string json)
        {
            if (!JsonClassHelper.IsValidJson(json))
            {
                return new BaseFBDialogError(json);
            }
            // The validity check passed, but parsing or reading fields can still throw; both
            // caught types are logged and fall through to the raw-text fallback.
            JObject jobj = null;
            try
            {
                jobj = JObject.Parse(json);
                if (jobj != null)
                {
                    return new BaseFBDialogError(new JSONModel.JMFBDialogError(jobj));
                }
            }
            catch (Newtonsoft.Json.JsonReaderException ex)
            {
                LOG.WarnFormat("Json parsing error, json: {0}, exception: {1}", json, ex);
            }
            catch (InvalidCastException ex)
            {
                LOG.WarnFormat("Json parsing error, json: {0}, exception: {1}", json, ex);
            }
            return new BaseFBDialogError(json);
        }

        public FBDialogErrorParsingStatus ParsingStatus { get; private set; }

        public int ErrorCode
        {
            get
            {
                if (JMModel.error_code != null)
                {
                    return JMModel.error_code.Value;
                }
                // An absent code reads as 0, so check ParsingStatus to tell it apart from a real
                // 0.
                return 0;
            }
        }

        public string ErrorMessage
        {
            get
            {
                if (JMModel.error_message != null)
                {
                    return JMModel.error_message;
                }
                return string.Empty;
            }
        }

        public override string ToString()
        {
            // For example ErrorCodeIsEmpty/some text/0.
            return this.ParsingStatus + "/" + this.ErrorMessage + "/" + this.ErrorCode;
        }
    }
}
