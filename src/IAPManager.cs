using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases through the store. The offers of PurchaseConfig and the paid packs of
/// DiscountConfig are asked for by id; AllGoods holds what the store lists. A paid purchase goes on
/// to the game server with the store's token, which checks it and answers the order. The pay mask
/// covers the screens while the store is asked; a purchase the store does not complete is told
/// with a message label.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
	[Serializable]
	private class Receipt
	{
		public string Store;

		public string TransactionID;

		public string Payload;
	}

	public Dictionary<int, PurchaserItem> AllGoods = new Dictionary<int, PurchaserItem>();

	public bool IsInitialized;

	private IStoreController controller;

	private const int PurchaseFailedWord = 1009800;

	public void InitIAP()
	{
		if (IsInitialized)
		{
			return;
		}
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (int id in Globals.MDataTableManager.GetConfig<PurchaseConfig>()._dictPurchaseObject.Keys)
		{
			builder.AddProduct(id.ToString(), ProductType.Consumable);
		}
		foreach (DiscountConfig.DiscountObject discount in Globals.MDataTableManager.GetConfig<DiscountConfig>()._dictDiscountObject.Values)
		{
			if (discount.Price != 0)
			{
				builder.AddProduct(discount.ID.ToString(), ProductType.Consumable);
			}
		}
		UnityPurchasing.Initialize(this, builder);
	}

	public void BuyGoods(int id)
	{
		if (!IsInitialized || !AllGoods.ContainsKey(id))
		{
			Debug.LogError("IAP: goods " + id + " not available");
			return;
		}
		Globals.MUIManager.AddUI<UI_PayMask>();
		controller.InitiatePurchase(id.ToString());
	}

	public void OnInitialized(IStoreController storeController, IExtensionProvider extensions)
	{
		controller = storeController;
		AllGoods.Clear();
		foreach (Product product in controller.products.all)
		{
			PurchaserItem item = new PurchaserItem();
			item.Price = (double)product.metadata.localizedPrice;
			item.PriceStr = product.metadata.localizedPriceString;
			AllGoods[int.Parse(product.definition.id)] = item;
		}
		IsInitialized = true;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.LogError("IAP: store not available, " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		int id = int.Parse(e.purchasedProduct.definition.id);
		SDKReceiver.CloseMask();
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			NetSender.Instance.IOSOrderReq(id, JsonUtility.FromJson<Receipt>(e.purchasedProduct.receipt).Payload);
		}
		else
		{
			NetSender.Instance.GoogleOrderReq(id, e.purchasedProduct.transactionID);
		}
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		Debug.Log("IAP: purchase of " + product.definition.id + " failed, " + reason);
		SDKReceiver.CloseMask();
		Globals.MUIManager.CreatMessageLabel(PurchaseFailedWord);
	}
}
