/*
 * Builds the store catalogue in two steps: CheckDB fetches the server's purchase list, then
 * CheckNative asks the native layer for purchase details, which arrive later through the
 * NativeReceiver event handled by DeserializeNative. Matching entries by productId, each server
 * item receives its native market data. A server error ends the chain silently, and a parse
 * failure with no earlier native list retries, up to three native requests in all.
 */
namespace President
{
	using President.Models;
	using MiniJSON;
	using System.Collections.Generic;
	using System;
	using System.Linq;

	public class PurchaseListManager: Singleton<PurchaseListManager>
	{
		const string ANDROID_LIST_KEY = "ItemList";

		private List<PurchaseDetailModel> m_nativeList;
		private List<PurchaseModel> m_purchaseList;
		private PurchaseListResult m_purchaseResult;

		private int retry;
		
		public List<PurchaseDetailModel> nativeList
		{
			get
			{
				return m_nativeList;
			}
		}
		public List<PurchaseModel> purchaseList
		{
			get
			{
				return m_purchaseList;
			}
		}
		public PurchaseListResult purchaseResult
		{
			get
			{
				return m_purchaseResult;
			}
		}
		public List<string> productIds
		{
			get
			{
				// Throws until CheckDB has succeeded, since purchaseList stays null before that.
				return purchaseList.Select(x=>x.productId).ToList();
			}
		}
		
		public void SetListData()
		{
			CheckDB();
		}
		private void CheckDB()
		{
			Singleton<HttpManager>.Current.PurchaseList( (e, m)=>
			{
				if(!e.hasError)
				{
					m_purchaseResult = m;
					m_purchaseList = m_purchaseResult.items;
					retry = 0;
					CheckNative();
				}
			});
		}
		private void CheckNative()
		{
			if( retry < 3 )
			{
				SingletonBehaviour<NativeReceiver>.Instance.OnReceivePurchaseDetail += DeserializeNative;
				Native.Instance.GetPurchaseData();
			}
		}
		private void DeserializeNative( string json )
		{
			if(!string.IsNullOrEmpty( json ))
			{
				Dictionary<string, object> jsonDictionary = null;
				
				try
				{
					jsonDictionary = Json.Deserialize(json) as Dictionary<string, object>;
					var itemsJson = jsonDictionary[ ANDROID_LIST_KEY ];
					m_nativeList = ObjSerializer.Deserialize<List<PurchaseDetailModel>>( itemsJson );
				}
				catch(Exception e)
				{
					ExceptionDebugger.DetectUnsupportedException( e );
					// With a list from an earlier reply, the merge goes ahead on that older list
					// instead of retrying.
					if( m_nativeList == null )
					{
						retry++;
						CheckNative();
						return;
					}
				}
				foreach(var n in nativeList)
				{
					var p = purchaseList.Find(x=>x.productId == n.productId);
					if(p != null)
					{
						p.SetMarketData(n);
					}
				}
			}
		}
	}
}
