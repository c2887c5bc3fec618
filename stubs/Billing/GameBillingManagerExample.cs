// Stand-in for the billing service: it connects and never sells, so no purchase completes and
// nothing calls ExitButton.AddCoins.
using System;

public static class GameBillingManagerExample {
	public static bool isInited { get; private set; }
	public static void init() {
		isInited = true;
		Console.WriteLine("Billing: connected; nothing is for sale");
	}
}
