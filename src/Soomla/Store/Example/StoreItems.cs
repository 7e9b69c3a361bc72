using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

namespace Soomla.Store.Example
{
    /// <summary>
    /// Catalogue registered with Soomla. Packs grant coins bought through the platform market, at
    /// the given prices.
    /// </summary>
    public class StoreItems : IStoreAssets
    {
        public const string COIN_CURRENCY_ITEM_ID = "currency_coin";
        public const string SUPER_PACK_PRODUCT_ID = "super_coin_pack";
        public const string MEGA_PACK_PRODUCT_ID = "mega_coin_pack";
        public const string ULTRA_PACK_PRODUCT_ID = "ultra_coin_pack";
        public const string TERA_PACK_PRODUCT_ID = "tera_coin_pack";
        public const string SOME_ID = "some_id";
        public const string PRO_ID = "pro_unlock";

        /** Virtual Currencies **/
        
        public static VirtualCurrency COIN_CURRENCY = new VirtualCurrency(
            "Coins",                               // name
            "",                                  // description
            COIN_CURRENCY_ITEM_ID                // item id
            );

        /** Virtual Currency Packs **/

        public static VirtualCurrencyPack SUPER_PACK = new VirtualCurrencyPack(
            "Super_Coin_Pack",                               // name
            "5.000 Coins",                                  // description
            "Super_Coin_Pack",         // item id
            5000,      // number of currencies in the pack
            COIN_CURRENCY_ITEM_ID,     // the currency associated with this pack
            new PurchaseWithMarket(SUPER_PACK_PRODUCT_ID, 0.99)
            );


        public static VirtualCurrencyPack MEGA_PACK = new VirtualCurrencyPack(
            "Mega_Coin_Pack",                               // name
            "20.000 Coins",                                  // description
            "Mega_Coin_Pack",         // item id
            20000,      // number of currencies in the pack
            COIN_CURRENCY_ITEM_ID,     // the currency associated with this pack
            new PurchaseWithMarket(MEGA_PACK_PRODUCT_ID, 1.99)
            );


        public static VirtualCurrencyPack ULTRA_PACK = new VirtualCurrencyPack(
            "Ultra_Coin_Pack",                               // name
            "50.000 Coins",                                  // description
            "Ultra_Coin_Pack",         // item id
            50000,      // number of currencies in the pack
            COIN_CURRENCY_ITEM_ID,     // the currency associated with this pack
            new PurchaseWithMarket(ULTRA_PACK_PRODUCT_ID, 4.99)
            );


        public static VirtualCurrencyPack TERA_PACK = new VirtualCurrencyPack(
            "Tera_Coin_Pack",                               // name
            "100.000 Coins",                                  // description
            "Tera_Coin_Pack",         // item id
            100000,      // number of currencies in the pack
            COIN_CURRENCY_ITEM_ID,     // the currency associated with this pack
            new PurchaseWithMarket(TERA_PACK_PRODUCT_ID, 7.99)
            );

        /** Virtual Categories **/
        public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
            "General", new List<string>(new string[] { SOME_ID })
            );
        
        /// <summary>
        /// A lifetime good is owned permanently once bought, and is bought through the market
        /// product id PRO_ID.
        /// </summary>
        public static VirtualGood PRO_UPGRADE = new LifetimeVG(
            "Pro_Upgrade",                               // name
            "Pro!",                           // description
            "Pro_Upgrade",                     // item id
            new PurchaseWithMarket(PRO_ID, 1.69)
            );


        /// <summary>
        /// Soomla uses this number to detect catalogue changes, so raise it whenever items change.
        /// </summary>
        public int GetVersion()
        {
			return 1;
        }

        public VirtualCurrency[] GetCurrencies()
        {
            return new VirtualCurrency[]{COIN_CURRENCY};
        }
        
        public VirtualGood[] GetGoods()
        {                         
			return new VirtualGood[]{PRO_UPGRADE};
        }
        
        public VirtualCurrencyPack[] GetCurrencyPacks()
        {
            // The four coin packs grant 5000, 20000, 50000 and 100000 coins. That is about 5051
            // coins per unit of price for the cheapest pack, up to about 12516 for the largest.
            return new VirtualCurrencyPack[]{SUPER_PACK, MEGA_PACK, ULTRA_PACK, TERA_PACK};
        }
        
        public VirtualCategory[] GetCategories()
        {
            return new VirtualCategory[]{GENERAL_CATEGORY};
        }

    }
}
