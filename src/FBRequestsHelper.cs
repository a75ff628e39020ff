/*
 * Fetches profile data through FBCommonBinding's graph calls and deletes app requests through a
 * REST endpoint on a balanced server pool. A lazily created singleton reads the access token from
 * the binding. RequestProfileFields builds a "fields=" query, sends it through graphRequest, and
 * turns the reply into either a dictionary for resultHandler or a GraphRequestError. The error is
 * chosen by the reply's error code, by required fields missing from the reply, or by the transport
 * error text. IsNetworkErrorDescription is shared by both request paths and sorts connectivity
 * failures from other failures.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31;
using IxleNor;
using IxleNor.Common;
using IxleNor.Statistics.Google.Transport;
using SocialFishing;

public class FBRequestsHelper
{
#region singleton
	private static FBRequestsHelper _instance = null;
	public static FBRequestsHelper instance
	{
		get
		{
			// Created on first access; later calls return the same object.
			if (_instance == null)
				_instance = new FBRequestsHelper();
			return _instance;			
		}
	}
#endregion	
	
   public string accessToken {
      get {
         // Read from the binding on every access, not cached, so it always reflects the binding's
         // current token.
         return FBCommonBinding.Shared().getAccessToken();
      } 
   }
   
    public FBRequestsHelper ()
	{
	}
	
	/*---------------public methods-----------------*/

	public static string GetUserAvatarUrl(string userID, int width, int height)
	{
		return userID;
	}



	public static void CloseFriendRequest(string requestId, MonoBehaviour monoBehaviour)
	{
		string accessToken = instance.accessToken;
		// The script path comes from this config and is appended to a pooled server address.
		ConfigReader configReader = new ConfigReader("_Configs/rest_del");
		string scriptPath = configReader.GetValue("script_path");
		// Captured in a local so the error callback removes exactly the address this request used.
		string serverAddr = Balancer.GetInstance().ApacheServerSSLPool.GetAddress();
		
		// The two values are concatenated with nothing between them, so any slash has to come from
		// one of them.
		string restHost = serverAddr + scriptPath;
		
		WWWSender sender = WWWSender.CreateInstance();
		sender.RequestUrl(
			string.Format("{0}?object_id={1}&access_token={2}", restHost, requestId, accessToken), new Dictionary<string, string>(),
			delegate (string result) {
				LOG.Debug("Deleting apprequest successful: " + requestId);
				// The sender is released in both callbacks and must not be used after either
				// one runs.
				sender.DestroyInstance();
			},
			delegate (string error) {
				if (IsNetworkErrorDescription(error))
					LOG.Warn("Deleting apprequest failed: " + requestId + ", " + error);
				else 
					LOG.Error("Deleting apprequest failed: " + requestId + ", " + error);
				
				// Any failure, network or not, drops this address from the pool, so later requests
				// take another address.
				Balancer.GetInstance().ApacheServerSSLPool.RemoveAddress(serverAddr);	
				sender.DestroyInstance();
			}
		);
	}

	public void RequestProfileFields(string graphPath, 
									string[] fields, 
									Action<Dictionary<string, object>> resultHandler, 
									Action<GraphRequestError> errorHandler)
	{
		// Passing null means only the required fields are requested and checked.
		RequestProfileFields(graphPath, fields, null, resultHandler, errorHandler);
	}
	
	public void RequestProfileFields(string graphPath, 
									string[] fields, 
									string[] optionalFields, 
									Action<Dictionary<string, object>> resultHandler, 
									Action<GraphRequestError> errorHandler)
	{	
		LOG.Debug("RequestProfileFields, name: " + graphPath);
		string parameters = string.Empty;
		string fieldsString = string.Empty;
		// For example, fields {"id","name"} with optional {"email"} give "fields=id,name,email";
		// optional {"email"} alone gives "fields=email".
		if (fields != null && fields.Length > 0)
		{			
			parameters += "fields=";
			fieldsString = string.Join(",", fields);
			parameters += fieldsString;
		}
		if (optionalFields != null && optionalFields.Length > 0)
		{
			if (fieldsString.Equals(string.Empty))
			{
				fieldsString = string.Join(",", optionalFields);
				parameters += "fields=";
				parameters += fieldsString;
			}
			else 
			{
				// This overwrites fieldsString with only the optional names. The log at the
				// missing-field check then shows those names, while the check itself still uses
				// the fields array.
				fieldsString = string.Join(",", optionalFields);
				parameters += "," + fieldsString;
			}
		}

		// graphPath goes as the graph path, and the built parameters as the query parameters.
		graphRequest(graphPath, parameters, 
			delegate(string result){
				LOG.Debug("RequestProfileFields complete");
				if (result != null && !result.Equals(string.Empty))
				{
					LOG.Debug("RequestProfileFields, Text: " + result);
					Dictionary<string, object> resultTable = result.dictionaryFromJson();

					Dictionary<string, object> error = null;
					// The error object may sit under "error" or be the top-level table itself;
					// both shapes are checked against the same codes.
					if (resultTable.ContainsKey("error") && resultTable["error"] is Dictionary<string, object>)
						error = resultTable["error"] as Dictionary<string, object>;
					else
						error = resultTable;
					
					// Code 190 with subcode 460 maps to PasswordWasChanged. Both values are parsed
					// from their string form, so a non-numeric value throws inside the callback.
					if (error != null && error.ContainsKey("code") && int.Parse(error["code"].ToString()) == 190 && error.ContainsKey("error_subcode") && int.Parse(error["error_subcode"].ToString()) == 460)
					{
						LOG.Warn("RequestProfileFields failed due to changed password, code = 190, error_subcode = 460");
						errorHandler(new GraphRequestError(GraphRequestError.ErrorCode.PasswordWasChanged));
					}
					else if (error != null && error.ContainsKey("code") && int.Parse(error["code"].ToString()) == 100 && error.ContainsKey("type") && error["type"] is string && ((string)error["type"]).Equals("GraphMethodException")) 
					{
						LOG.Warn("RequestProfileFields failed due to access rights");
						errorHandler(new GraphRequestError(GraphRequestError.ErrorCode.Denieded));
					}
					else if (!fieldsString.Equals(string.Empty) && fields != null && Array.Exists(fields, field => !resultTable.ContainsKey(field))) 
					{
						string resultText = "RequestProfileFields failed, some of the requested field have not been received";
						LOG.Warn(resultText);
						LOG.Warn("RequestProfileFields, requested fields: " + fieldsString);
						LOG.Error("RequestProfileFields, received table: " + HashtableHelper.DictionaryToString(resultTable));
						errorHandler(new GraphRequestError(resultText));
					}
					else
					{
						LOG.Debug("RequestProfileFields successful");
						resultHandler(resultTable);
					}			
				}
				else
				{
					string resultText = "RequestProfileFields failed, empty result has been received";
					LOG.Warn(resultText);
					errorHandler(new GraphRequestError(resultText));
				}
			},
			delegate(string error){
				// The network check runs first, so text it matches, such as "404 not found",
				// becomes NetworkError before the token checks below are tried.
				if (IsNetworkErrorDescription(error))
				{
					errorHandler(new GraphRequestError(GraphRequestError.ErrorCode.NetworkError, error));	
				}
				else if (error.ToLower().Contains("400 bad request") || error.ToLower().Contains("403 forbidden") || error.ToLower().Contains("invalid argument")) 
				{
					errorHandler(new GraphRequestError(GraphRequestError.ErrorCode.TokenExpired, error));	
				}
				else
				{
					errorHandler(new GraphRequestError(error));	
				}
			});
	}
	
	public void graphRequest(string path, string parameters, Action<string> succesHandler, Action<string> errorHandler) 
	{	
		// The callbacks go to the binding unchanged, so their threading and timing are the
		// binding's.
		FBCommonBinding.Shared().graphRequest(path, parameters, succesHandler, errorHandler);
	}

	public static bool IsNetworkErrorDescription(string error)
	{
		// Matching is by substring. Exception class names are compared case-sensitively, while the
		// phrases are lowercased first. HTTP 404, 500 and 503 texts also count as network errors
		// here.
		return 	error.Contains("FileNotFoundException")
			|| 	error.ToLower().Contains("timed out")
			|| 	error.ToLower().Contains("time out")
			|| 	error.ToLower().Contains("hostname could not be found")
			|| 	error.ToLower().Contains("reset by peer")
			|| 	error.Contains("UnknownHostException")
			|| 	error.Contains("SocketTimeoutException")
			|| 	error.ToLower().Contains("internet connection appears to be offline")
			|| 	error.Contains("SSL error")
			|| 	error.Contains("ConnectException")
			|| 	error.ToLower().Contains("connection was lost")
			|| 	error.ToLower().Contains("404 not found")
			|| 	error.Contains("IOException")
			|| 	error.ToLower().Contains("could not connect to the server")
			|| 	error.ToLower().Contains("bad file descriptor")
			|| 	error.ToLower().Contains("problem communicating with the secure web proxy server")
			|| 	error.Contains("EOFException")
			|| 	error.Contains("SocketException")
			||	error.ToLower().Contains("rejected because no crossdomain.xml policy file was found")
			||	error.Contains("SSLHandshakeException")
			||	error.ToLower().Contains("500 internal server error")
			||	error.Contains("SSLException")
			||	error.Contains("SSLProtocolException")
			||	error.ToLower().Contains("503 service unavailable")
			||	error.ToLower().Contains("problem establishing a secure tunnel through the web proxy server")
			|| 	error.ToLower().Contains("failed downloading")
			|| 	error.ToLower().Contains("server with the specified hostname could not be found");
	}
	
	/// <summary>
	/// Shared by the static and instance methods for all logging in this class.
	/// </summary>
	private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(FBRequestsHelper));
}
