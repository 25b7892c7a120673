// Stand-in for the EasyStoreKit plug-in (Apple's StoreKit): a billing stand-in that answers
// unpaid. Payments cannot be made here, no purchase ever completes, and it raises none of its
// events itself.
public delegate void ProductsLoadedEventHandler(StoreKitProduct[] products);
public delegate void TransactionPurchasedEventHandler(string productIdentifier);
public delegate void TransactionFailedEventHandler(string productIdentifier, string errorMessage);
public delegate void TransactionRestoredEventHandler(string productIdentifier);
public delegate void TransactionCancelledEventHandler(string productIdentifier);
public delegate void RestoreCompletedEventHandler();
public delegate void RestoreFailedEventHandler(string errorMessage);

public class StoreKitProduct
{
}

public static class EasyStoreKit
{
	public static event ProductsLoadedEventHandler productsLoadedEvent;
	public static event TransactionPurchasedEventHandler transactionPurchasedEvent;
	public static event TransactionFailedEventHandler transactionFailedEvent;
	public static event TransactionRestoredEventHandler transactionRestoredEvent;
	public static event TransactionCancelledEventHandler transactionCancelledEvent;
	public static event RestoreCompletedEventHandler restoreCompletedEvent;
	public static event RestoreFailedEventHandler restoreFailedEvent;

	public static void AssignIdentifiers(string[] productIdentifiers)
	{
	}

	public static void LoadProducts()
	{
	}

	public static bool CanMakePayments()
	{
		return false;
	}

	public static bool BuyProductWithIdentifier(string productIdentifier, int quantity)
	{
		return false;
	}
}
