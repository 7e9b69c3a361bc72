// Stand-in for the Soomla store plug-in (Soomla.Store): the catalogue types that StoreItems uses,
// SoomlaStore, StoreInventory and StoreEvents. It is a billing service that never pays: Initialize
// keeps the catalogue, BuyItem of a known item prints that the purchase was not paid and grants
// nothing, an unknown item or a store not set up throws. OnItemPurchased is raised only by a
// test's own call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public abstract class PurchaseType
	{
	}

	public class PurchaseWithMarket : PurchaseType
	{
		public string ProductId;
		public double Price;

		public PurchaseWithMarket(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}
	}

	public abstract class VirtualItem
	{
		public string Name;
		public string Description;
		public string ID;

		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ID = itemId;
		}
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount;
		public string CurrencyItemId;

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCategory
	{
		public string Name;
		public List<string> GoodItemIds;

		public VirtualCategory(string name, List<string> goodItemIds)
		{
			Name = name;
			GoodItemIds = goodItemIds;
		}
	}

	public static class SoomlaStore
	{
		internal static IStoreAssets s_Assets;

		public static bool Initialized { get { return s_Assets != null; } }

		public static void Initialize(IStoreAssets assets)
		{
			s_Assets = assets;
			Engine.Print("store: catalogue version " + assets.GetVersion() + " set up");
		}
	}

	public static class StoreInventory
	{
		public static void BuyItem(string itemId)
		{
			if (!SoomlaStore.Initialized)
			{
				throw new InvalidOperationException("the store is not set up");
			}
			List<PurchasableVirtualItem> items = new List<PurchasableVirtualItem>(SoomlaStore.s_Assets.GetCurrencyPacks());
			items.AddRange(SoomlaStore.s_Assets.GetGoods());
			PurchasableVirtualItem item = items.Find(i => i.ID == itemId);
			if (item == null)
			{
				throw new ArgumentException("no item " + itemId + " in the catalogue");
			}
			Engine.Print("store: " + item.Name + " was not paid; nothing granted");
		}
	}

	public static class StoreEvents
	{
		public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
	}
}
