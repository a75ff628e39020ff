/*
 * Turns a payments transactions JSON reply into FBTransaction objects. ParseJson parses the text
 * into the JM model classes, and the private FBTransactionsList constructor wraps every entry of
 * data in an FBTransaction. Each FBTransaction reduces its actions to the latest one to set Type
 * and Status, and matches its single item's product URL against catalog products to find
 * ProductId.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using IxleNor;
using Newtonsoft.Json;
using log4net;
using SocialFishing.Catalog;
using SocialFishing.FBPayments.JSONModel;


namespace SocialFishing.FBPayments
{
	public class FBTransaction
	{
		public enum FBTransactionStatus
		{
			Initiated,
			Completed,
			Failed,
			Unknown
		}

		public enum FBTransactionType
		{
			Charge,
			Refund,
			Chargeback,
			ChargebackReversal,
			Unknown
		}

		private SocialFishing.FBPayments.JSONModel.JMDatum JMModel;

		private SocialFishing.FBPayments.JSONModel.JMAction LastAction;

		public FBTransactionType Type { private set; get; }
		public FBTransactionStatus Status { private set; get; }
		public String TransactionId { get { return JMModel.id; } }
		public String ProductId { private set; get; }

		public FBTransaction(SocialFishing.FBPayments.JSONModel.JMDatum json)
		{
			Debug.Assert(json.actions.Count > 0,
				@"Unexpected fb transaction actions count: " + json.actions.Count);

			Debug.Assert(json.items.Count == 1,
				@"Unexpected fb transaction items count: " + json.items.Count);

			JMModel = json;

			// Find the latest action
			System.DateTime latest = DateTime.MinValue;
			// Uses <= so that among actions with equal time_updated the last one in list order
			// wins; DateTime.Parse throws FormatException on an unparsable time, which ParseJson
			// does not catch. Type and Status below compare the chosen action's strings
			// case-sensitively and map anything unmatched to Unknown.
			foreach (JMAction action in JMModel.actions)
			{
				DateTime time = DateTime.Parse(action.time_updated);
				if (latest.CompareTo(time) <= 0)
				{
					latest = time;
					LastAction = action;
				}
			}

			// Dispatch by type
			if (LastAction.type.Equals("charge"))
				Type = FBTransactionType.Charge;
			else if (LastAction.type.Equals("refund"))
				Type = FBTransactionType.Refund;
			else if (LastAction.type.Equals("chargeback"))
				Type = FBTransactionType.Chargeback;
			else if (LastAction.type.Equals("chargeback_reversal"))
				Type = FBTransactionType.ChargebackReversal;
			else
				Type = FBTransactionType.Unknown;

			// Dispatch by status
			if (LastAction.status.Equals("initiated"))
				Status = FBTransactionStatus.Initiated;
			else if (LastAction.status.Equals("completed"))
				Status = FBTransactionStatus.Completed;
			else if (LastAction.status.Equals("failed"))
				Status = FBTransactionStatus.Failed;
			else
				Status = FBTransactionStatus.Unknown;

			string fb_item_description_template = CatalogManager.Shared.ConstantsManager.GetStringConstant("const.fb_item_description_file_template");

			ProductId = null;
			//Find the product id which was ordered
			foreach (PurchaseProduct product in CatalogManager.Shared.PurchaseProductsManager.GetAllProducts())
			{
				// Each product's FB id is put into the template and compared with the last path
				// segment of the item's product URL; with no '/', LastIndexOf gives -1 and the
				// whole string is compared. When several products match, the last one in catalog
				// order sets ProductId.
				String str_to_find = String.Format(fb_item_description_template, product.XmlModel.FBId.ProductId);
				String productFileName = JMModel.items[0].product;
				productFileName = productFileName.Substring(productFileName.LastIndexOf('/') + 1);
				if (str_to_find.Equals(productFileName))
					ProductId = product.XmlModel.FBId.ProductId;
			}

			Debug.Assert(ProductId != null, "Unexpected product url has been received from FB: " + JMModel.items[0].product);
		}

		public override string ToString() 
		{
			return TransactionId + "/" + Status + "/" + Type + "/" + JMModel.created_time;
		}
	}

	public class FBTransactionsList
	{

		private SocialFishing.FBPayments.JSONModel.JMFBTransactions JMModel;

		private FBTransactionsList(SocialFishing.FBPayments.JSONModel.JMFBTransactions json)
		{
			JMModel = json;
			// ToArray runs every FBTransaction constructor right away, so a bad entry surfaces
			// during ParseJson rather than on later access.
			Transactions = JMModel.data.Select<SocialFishing.FBPayments.JSONModel.JMDatum, FBTransaction>(
				(JMDatum jmTransaction) => 
				{ return new FBTransaction(jmTransaction); }
			).ToArray();
		}

		public FBTransaction[] Transactions;

		static ILog LOG = LogManager.GetLogger(typeof(FBTransactionsList));

		public static FBTransactionsList ParseJson(string json)
		{
			// Empty or whitespace-only text returns null with a warning instead of reaching the
			// parser.
			if (json.Equals(string.Empty) ||
			    json.Trim().Equals(string.Empty))
			{
				LOG.Warn("Empty fb transactions string");
				return null;
			}

			JObject msg = null;
			try
			{
				msg = JObject.Parse(json);
				if (msg != null)
				{
					return new FBTransactionsList(new SocialFishing.FBPayments.JSONModel.JMFBTransactions(msg));
				}
			}
			catch (JsonReaderException jsonEx)
			{
				// Only JSON syntax errors and invalid casts become null; other exceptions, such as
				// those from the FBTransaction constructor, propagate to the caller.
				LOG.WarnFormat("Json parsing error, json: {0}, exception: {1}", json, jsonEx);
			}
			catch (InvalidCastException ex)
			{
				LOG.WarnFormat("Json parsing error, json: {0}, exception: {1}", json, ex);
			}
			return null;
		}
	}
}
