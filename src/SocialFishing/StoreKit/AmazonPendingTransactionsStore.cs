using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SocialFishing.StoreKit
{
	/// <summary>
	/// Amazon receipts that were paid for and not applied yet. The Amazon store does not report
	/// them again, so they are kept in PlayerPrefs until the purchase is finalized, and survive a
	/// restart.
	/// </summary>
	public class AmazonPendingTransactionsStore
	{
		private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(AmazonPendingTransactionsStore));
		private const string PREFS_KEY = "AMAZON_PENDING_TRANSACTIONS";
		private static AmazonPendingTransactionsStore s_instance = null;

		private Dictionary<string, AmazonReceipt> m_receipts = new Dictionary<string, AmazonReceipt>();

		public static AmazonPendingTransactionsStore GetInstance()
		{
			if (s_instance == null)
			{
				s_instance = new AmazonPendingTransactionsStore();
				s_instance.Load();
			}
			return s_instance;
		}

		public void SaveTransaction(string token, AmazonReceipt receipt)
		{
			LOG.Info("SaveTransaction: " + token);
			m_receipts[token] = receipt;
			Save();
		}

		public bool IsTransactionSaved(string token)
		{
			return m_receipts.ContainsKey(token);
		}

		public void RemoveTransaction(string token)
		{
			LOG.Info("RemoveTransaction: " + token);
			m_receipts.Remove(token);
			Save();
		}

		public List<AmazonReceipt> GetSavedTransactions()
		{
			return m_receipts.Values.ToList();
		}

		/// <summary>
		/// One receipt a line: token, a tab, sku.
		/// </summary>
		private void Load()
		{
			foreach (string line in PlayerPrefs.GetString(PREFS_KEY, string.Empty).Split('\n'))
			{
				string[] parts = line.Split('\t');
				if (parts.Length == 2)
				{
					AmazonReceipt receipt = new AmazonReceipt();
					receipt.token = parts[0];
					receipt.sku = parts[1];
					m_receipts[receipt.token] = receipt;
				}
			}
		}

		private void Save()
		{
			PlayerPrefs.SetString(PREFS_KEY, string.Join("\n", m_receipts.Values.Select(x => x.token + "\t" + x.sku).ToArray()));
			PlayerPrefs.Save();
		}
	}
}
