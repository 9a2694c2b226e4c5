/*
 * Declares the game's in-app store catalog for the Soomla store library. It defines one coin
 * currency, three coin packs bought with real money, a lifetime no-ads item, and 29 lifetime
 * characters that each cost 99 coins, plus one category that groups those goods. The items are
 * built once as static fields when the class is first used. The Get methods then pass them to the
 * store library in arrays, so every call returns the same item objects. Items refer to each other
 * only through item-ID strings, so the IDs in the constructors, the constants and the category
 * list must match exactly.
 */
using UnityEngine;
using System.Collections.Generic;

using Soomla.Store;

public class StoreAssets : IStoreAssets
{

	/// <summary>
	/// The constructors below pass the literal "currency_coins", not this constant. Changing the
	/// coin ID therefore means editing every occurrence by hand.
	/// </summary>
	public const string CURRENCY_COINS_ITEM_ID = "currency_coins";

	/// <summary>
	/// Each pack has two identifiers. The ITEM_ID names the pack inside the store library. The
	/// PRODUCT_ID is the product registered with the app market, and it is what PurchaseWithMarket
	/// uses to buy the pack.
	/// </summary>
	public const string PACKAGECOIN_1_ITEM_ID = "packagecoin_1";
	public const string PACKAGECOIN_1_PRODUCT_ID = "fliphippo.packagecoin1";

	public const string PACKAGECOIN_2_ITEM_ID = "packagecoin_2";
	public const string PACKAGECOIN_2_PRODUCT_ID = "fliphippo.packagecoin2";

	public const string PACKAGECOIN_3_ITEM_ID = "packagecoin_3";
	public const string PACKAGECOIN_3_PRODUCT_ID = "fliphippo.packagecoin3";

	/// <summary>
	/// The no-ads product ID is worded differently from its item ID. Only the product ID goes to
	/// the market.
	/// </summary>
	public const string NOADS_ITEM_ID = "noads";
	public const string NOADS_PRODUCT_ID = "fliphippo.removeads";

	/// <summary>
	/// Each character constant has the same text as the item-ID literal in its LifetimeVG
	/// constructor and in the category list. All three must stay identical, including upper case.
	/// </summary>
	public const string CHARACTER_BILL_ITEM_ID = "CHARACTER_BILL";
  public const string CHARACTER_BUDDHA_ITEM_ID = "CHARACTER_BUDDHA";
  public const string CHARACTER_HIPPO_ITEM_ID = "CHARACTER_HIPPO";
  public const string CHARACTER_BUNNY_ITEM_ID = "CHARACTER_BUNNY";
  public const string CHARACTER_COP_ITEM_ID = "CHARACTER_COP";
  public const string CHARACTER_DRACULA_ITEM_ID = "CHARACTER_DRACULA";
  public const string CHARACTER_ELVIS_ITEM_ID = "CHARACTER_ELVIS";
  public const string CHARACTER_FRANKENSTEIN_ITEM_ID = "CHARACTER_FRANKENSTEIN";
  public const string CHARACTER_GLADIATOR_ITEM_ID = "CHARACTER_GLADIATOR";
  public const string CHARACTER_HITMAN_ITEM_ID = "CHARACTER_HITMAN";
  public const string CHARACTER_MERMAID_ITEM_ID = "CHARACTER_MERMAID";
  public const string CHARACTER_MEXICAN_ITEM_ID = "CHARACTER_MEXICAN";
  public const string CHARACTER_MILEY_ITEM_ID = "CHARACTER_MILEY";
  public const string CHARACTER_MJ_ITEM_ID = "CHARACTER_MJ";
  public const string CHARACTER_TRAIN_MONITOR_ITEM_ID = "CHARACTER_TRAIN_MONITOR";
  public const string CHARACTER_MONK_ITEM_ID = "CHARACTER_MONK";
  public const string CHARACTER_MUMMY_ITEM_ID = "CHARACTER_MUMMY";
  public const string CHARACTER_NINJA_ITEM_ID = "CHARACTER_NINJA";
  public const string CHARACTER_NURSE_ITEM_ID = "CHARACTER_NURSE";
  public const string CHARACTER_PIRATE_ITEM_ID = "CHARACTER_PIRATE";
  public const string CHARACTER_PUNK_ITEM_ID = "CHARACTER_PUNK";
  public const string CHARACTER_RYU_ITEM_ID = "CHARACTER_RYU";
  public const string CHARACTER_SANTA_ITEM_ID = "CHARACTER_SANTA";
  public const string CHARACTER_SCOUT_ITEM_ID = "CHARACTER_SCOUT";
  public const string CHARACTER_SNOWMAN_ITEM_ID = "CHARACTER_SNOWMAN";
  public const string CHARACTER_SUMO_ITEM_ID = "CHARACTER_SUMO";
  public const string CHARACTER_TERMINATOR_ITEM_ID = "CHARACTER_TERMINATOR";
  public const string CHARACTER_ZOMBIE_ITEM_ID = "CHARACTER_ZOMBIE";
  public const string CHARACTER_NO_POWERMAN_ITEM_ID = "CHARACTER_NO_POWERMAN";

	/// <summary>
	/// The empty second argument is the description. The third argument is the item ID that the
	/// packs and character prices refer to.
	/// </summary>
	public static VirtualCurrency CURRENCY_COINS = new VirtualCurrency(
	"Coins", "", "currency_coins"
	);

	/// <summary>
	/// The arguments are name, description, item ID, coins credited, currency ID and market price.
	/// Here 1.99 buys 250 coins, about 126 coins per unit of money. That compares with about 150
	/// for PACKAGECOIN_2 (750 for 4.99) and about 235 for PACKAGECOIN_3 (2350 for 9.99), so larger
	/// packs give more coins per unit.
	/// </summary>
	public static VirtualCurrencyPack PACKAGECOIN_1 = new VirtualCurrencyPack(
	"250 Coins", "250 Coins", "packagecoin_1", 250, "currency_coins",
	new PurchaseWithMarket(PACKAGECOIN_1_PRODUCT_ID, 1.99));
	public static VirtualCurrencyPack PACKAGECOIN_2 = new VirtualCurrencyPack(
	"750 Coins", "750 Coins", "packagecoin_2", 750, "currency_coins",
	new PurchaseWithMarket(PACKAGECOIN_2_PRODUCT_ID, 4.99));
	public static VirtualCurrencyPack PACKAGECOIN_3 = new VirtualCurrencyPack(
	"2350 Coins", "2350 Coins", "packagecoin_3", 2350, "currency_coins",
	new PurchaseWithMarket(PACKAGECOIN_3_PRODUCT_ID, 9.99));

	/// <summary>
	/// A LifetimeVG is bought once and kept. This one is paid through the market at 1.99 rather
	/// than with coins, so buying it leaves the coin balance unchanged.
	/// </summary>
	public static VirtualGood NOADS = new LifetimeVG(
	"No Ads", "No Ads", "noads",
	new PurchaseWithMarket(NOADS_PRODUCT_ID, 1.99));

	/// <summary>
	/// Every character is a lifetime good priced at 99 units of "currency_coins". The 250 coins of
	/// PACKAGECOIN_1 buy two characters with 52 coins left over. The 2350 coins of PACKAGECOIN_3
	/// buy 23 characters with 73 left over.
	/// </summary>
	public static VirtualGood CHARACTER_BILL = new LifetimeVG(
	"Kill Bill", "Kill Bill", "CHARACTER_BILL",
	new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_BUDDHA = new LifetimeVG(
	"Buddha", "Buddha", "CHARACTER_BUDDHA",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_HIPPO = new LifetimeVG(
	"Hippo", "Hippo", "CHARACTER_HIPPO",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_BUNNY = new LifetimeVG(
	"Playboy Bunny", "Playboy Bunny", "CHARACTER_BUNNY",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_COP = new LifetimeVG(
	"Cop", "Cop", "CHARACTER_COP",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_DRACULA = new LifetimeVG(
	"Dracula", "Dracula", "CHARACTER_DRACULA",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_ELVIS = new LifetimeVG(
	"Elvis", "Elvis", "CHARACTER_ELVIS",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_FRANKENSTEIN = new LifetimeVG(
	"Frankenstein", "Frankenstein", "CHARACTER_FRANKENSTEIN",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_GLADIATOR = new LifetimeVG(
	"Gladiator", "Gladiator", "CHARACTER_GLADIATOR",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_HITMAN = new LifetimeVG(
	"Hitman", "Hitman", "CHARACTER_HITMAN",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_MERMAID = new LifetimeVG(
	"Mermaid", "Mermaid", "CHARACTER_MERMAID",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_MEXICAN = new LifetimeVG(
	"Mexican", "Mexican", "CHARACTER_MEXICAN",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_MILEY = new LifetimeVG(
	"Miley", "Miley", "CHARACTER_MILEY",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_MJ = new LifetimeVG(
	"MJ", "MJ", "CHARACTER_MJ",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_TRAIN_MONITOR = new LifetimeVG(
	"Train Monitor", "Train Monitor", "CHARACTER_TRAIN_MONITOR",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_MONK = new LifetimeVG(
	"Monk", "Monk", "CHARACTER_MONK",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_MUMMY = new LifetimeVG(
	"Mummy", "Mummy", "CHARACTER_MUMMY",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_NINJA = new LifetimeVG(
	"Ninja", "Ninja", "CHARACTER_NINJA",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_NURSE = new LifetimeVG(
	"Nurse", "Nurse", "CHARACTER_NURSE",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_PIRATE = new LifetimeVG(
	"Pirate", "Pirate", "CHARACTER_PIRATE",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_PUNK = new LifetimeVG(
	"Punk", "Punk", "CHARACTER_PUNK",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_RYU = new LifetimeVG(
	"Ryu", "Ryu", "CHARACTER_RYU",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_SANTA = new LifetimeVG(
	"Santa", "Santa", "CHARACTER_SANTA",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_SCOUT = new LifetimeVG(
	"Scout", "Scout", "CHARACTER_SCOUT",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_SNOWMAN = new LifetimeVG(
	"Snowman", "Snowman", "CHARACTER_SNOWMAN",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_SUMO = new LifetimeVG(
	"Sumo", "Sumo", "CHARACTER_SUMO",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_TERMINATOR = new LifetimeVG(
	"Terminator", "Terminator", "CHARACTER_TERMINATOR",
  new PurchaseWithVirtualItem("currency_coins", 99));
  public static VirtualGood CHARACTER_ZOMBIE = new LifetimeVG(
	"Zombie", "Zombie", "CHARACTER_ZOMBIE",
  new PurchaseWithVirtualItem("currency_coins", 99));
  /// <summary>
  /// This is the last of the 29 characters, and it is also last in the constants, in GetGoods and
  /// in the category list, so the three orderings line up.
  /// </summary>
  public static VirtualGood CHARACTER_NO_POWERMAN = new LifetimeVG(
	"No Powerman", "No Powerman", "CHARACTER_NO_POWERMAN",
  new PurchaseWithVirtualItem("currency_coins", 99));

	/// <summary>
	/// The category names its members by ID string. It holds "noads" and all 29 characters, the
	/// same 30 goods that GetGoods returns, but not the currency or the packs. A good added to
	/// GetGoods belongs to this category only if its ID is also added to this list.
	/// </summary>
	public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
	"General", new List<string>( new string[] {"noads", "CHARACTER_BILL",
	"CHARACTER_BUDDHA", "CHARACTER_HIPPO", "CHARACTER_BUNNY",
	"CHARACTER_COP", "CHARACTER_DRACULA", "CHARACTER_ELVIS",
	"CHARACTER_FRANKENSTEIN", "CHARACTER_GLADIATOR", "CHARACTER_HITMAN",
	"CHARACTER_MERMAID", "CHARACTER_MEXICAN", "CHARACTER_MILEY",
	"CHARACTER_MJ", "CHARACTER_TRAIN_MONITOR", "CHARACTER_MONK",
	"CHARACTER_MUMMY", "CHARACTER_NINJA", "CHARACTER_NURSE",
	"CHARACTER_PIRATE", "CHARACTER_PUNK", "CHARACTER_RYU",
	"CHARACTER_SANTA", "CHARACTER_SCOUT", "CHARACTER_SNOWMAN",
	"CHARACTER_SUMO", "CHARACTER_TERMINATOR",
	"CHARACTER_ZOMBIE", "CHARACTER_NO_POWERMAN"
	}
	)
	);

	//The version of the IStoreInfo schema.  This is used when upgrading
	// StoreInfo from a previous version.
	public int GetVersion(){
		// The version is a fixed value and does not change when items above are added or removed.
		return 0;
	}

	//These are all of the virtual currencies in the game.
	public VirtualCurrency[] GetCurrencies(){
		// Each call builds a new array, but the array always holds the same static CURRENCY_COINS
		// object.
		return new VirtualCurrency[] {CURRENCY_COINS};
	}

	//These are the currency packs available for purchase in the game.
	public VirtualCurrencyPack[] GetCurrencyPacks(){
		// The packs are listed in ascending size and price: 250, 750 and 2350 coins.
		return new VirtualCurrencyPack[]
			{PACKAGECOIN_1,PACKAGECOIN_2, PACKAGECOIN_3};
	}

	//These are all of the goods available in the game.
	public VirtualGood[] GetGoods(){
		// There are thirty goods: NOADS first, then the 29 characters in the order of their
		// constants. A good left out of this array is not handed to the store, even though its
		// static field still exists.
		return new VirtualGood[]{NOADS, CHARACTER_BILL, CHARACTER_BUDDHA,
			CHARACTER_HIPPO, CHARACTER_BUNNY, CHARACTER_COP, CHARACTER_DRACULA,
			CHARACTER_ELVIS, CHARACTER_FRANKENSTEIN, CHARACTER_GLADIATOR,
			CHARACTER_HITMAN, CHARACTER_MERMAID, CHARACTER_MEXICAN,
			CHARACTER_MILEY, CHARACTER_MJ, CHARACTER_TRAIN_MONITOR,
			CHARACTER_MONK, CHARACTER_MUMMY, CHARACTER_NINJA,
			CHARACTER_NURSE, CHARACTER_PIRATE, CHARACTER_PUNK,
			CHARACTER_RYU, CHARACTER_SANTA, CHARACTER_SCOUT,
			CHARACTER_SNOWMAN, CHARACTER_SUMO, CHARACTER_TERMINATOR,
      CHARACTER_ZOMBIE, CHARACTER_NO_POWERMAN};
	}

	//These are all of the virtual categories in the game.
	public VirtualCategory[] GetCategories(){
		// GENERAL_CATEGORY is the only category, so every good it lists is grouped under
		// "General".
		return new VirtualCategory[] {GENERAL_CATEGORY};
	}

}
