// Stand-in for Unibill (in-app purchases): billing answers unpaid; only a test's MarkBought buys an item.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem
{
	public string Id { get; private set; }
	public PurchasableItem(string id) { Id = id; }
}

public class PurchaseEvent
{
	public PurchasableItem PurchasedItem { get; private set; }
	public PurchaseEvent(PurchasableItem item) { PurchasedItem = item; }
}

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<bool> onTransactionsRestored;

	public static bool Initialised { get; private set; }
	static Dictionary<string, int> bought = new Dictionary<string, int>();

	// Ready at once (onBillerReady is raised before this returns).
	public static void Initialise()
	{
		Initialised = true;
		Debug.Log("Unibill: store ready (stand-in, nothing can be paid)");
		if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
	}

	public static int GetPurchaseCount(string itemId)
	{
		int n;
		return bought.TryGetValue(itemId, out n) ? n : 0;
	}

	public static void initiatePurchase(string itemId)
	{
		Debug.Log("Unibill: purchase of " + itemId + " failed (no payment here)");
		if (onPurchaseFailed != null) onPurchaseFailed(new PurchasableItem(itemId));
	}

	// Restores nothing: the purchase counts stay as they are.
	public static void restoreTransactions()
	{
		if (onTransactionsRestored != null) onTransactionsRestored(true);
	}

	// For tests only.
	public static void MarkBought(string itemId) { bought[itemId] = GetPurchaseCount(itemId) + 1; }

	// For tests: not initialised, nothing bought, no listeners.
	public static void Reset()
	{
		Initialised = false;
		bought.Clear();
		onBillerReady = null;
		onPurchaseCompleteEvent = null;
		onPurchaseCancelled = onPurchaseFailed = null;
		onTransactionsRestored = null;
	}
}
