using System.Collections.Generic;
using privivan.gameLobbyLib;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Purchasing;

/// <summary>
/// The shop's catalogue from the server: coin offers bought with money through the store, which
/// the server credits once the store has been paid, and prize packs bought with coins.
/// </summary>
public static class IAPCore
{
	public class Coins
	{
		public IAPItem iapItem;

		/// <summary>
		/// The store's local price, or the server's when the store has none.
		/// </summary>
		public string Cost
		{
			get
			{
				Product product = store != null ? store.products.WithID(iapItem.ID) : null;
				return product != null && !string.IsNullOrEmpty(product.metadata.localizedPriceString) ? product.metadata.localizedPriceString : iapItem.price;
			}
		}

		public int IconID
		{
			get { return iapItem.iconId; }
		}

		public void Buy()
		{
			if (store == null)
			{
				listener.OnPurchaseFailed(null, PurchaseFailureReason.PurchasingUnavailable);
				return;
			}
			store.InitiatePurchase(iapItem.ID);
		}
	}

	static IStoreController store;
	static readonly Listener listener = new Listener();
	static readonly List<Coins> coinsShop = new List<Coins>();

	public static List<Coins> CoinsShop
	{
		get { return coinsShop; }
	}

	/// <summary>
	/// Null until the packs arrive.
	/// </summary>
	public static List<PrizePack> PrizePacks { get; private set; }

	/// <summary>
	/// Loads both lists and sets the store up with the coin offers; run for each new session.
	/// </summary>
	public static void Refresh()
	{
		AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetGoldItemsURL(), (www, param) =>
			{
				var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
				coinsShop.Clear();
				foreach (IAPItem item in JSONList<IAPItem>.Deserialize<IAPItemList>(www.downloadHandler.text).List)
				{
					coinsShop.Add(new Coins { iapItem = item });
					builder.AddProduct(item.ID, ProductType.Consumable);
				}
				UnityPurchasing.Initialize(listener, builder);
			});
		AutoSingleton<WebRequestHandler>.Instance.BeginRequest(ServerInfo.GetPacksURL(), (www, param) =>
			{
				PrizePacks = JSONList<PrizePack>.Deserialize<PackList>(www.downloadHandler.text).List;
			});
	}

	class Listener : IStoreListener
	{
		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			store = controller;
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			store = null;
		}

		/// <summary>
		/// The server credits the coins; the store is told the purchase is done only once the
		/// server has it.
		/// </summary>
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
			Product product = e.purchasedProduct;
			string url = ServerInfo.GetIAPPurchaseURL(ManualSingleton<GameGlobals>.Instance.LocalUser.id, product.definition.id);
			AutoSingleton<WaitingManager>.Instance.AddWhile(WaitingFor.WAITING_FOR_RESPONSE, AutoSingleton<WebRequestHandler>.Instance.BeginRequest(url, (www, param) =>
				{
					store.ConfirmPendingPurchase(product);
					ManualSingleton<LocalTeamLoader>.Instance.Team.RefreshUser();
				}, null, WebRequestErrorDialog.ShowError));
			return PurchaseProcessingResult.Pending;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
		{
			ManualSingleton<DismissableDialog>.Instance.Show(Language.Get("TITLE_ERROR"), Language.GetEnum(reason), DialogDisplayStyles.Default);
		}
	}
}
