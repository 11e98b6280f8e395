// Stand-in for the Google in-app billing plugin: there is no store here. Nothing is bought unless a
// test's own call records a purchase.
using System.Collections.Generic;

public class GoogleIAB
{
	static readonly GoogleIAB instance = new GoogleIAB();
	readonly HashSet<string> purchases = new HashSet<string>();

	public static GoogleIAB Instance() { return instance; }

	public void Purchase(string productId) { purchases.Add(productId); }
	public bool IsPurchased(string productId) { return purchases.Contains(productId); }
	public void Consume(string productId) { purchases.Remove(productId); }
}
