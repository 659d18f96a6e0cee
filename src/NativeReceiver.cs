using System;
using President;

/// <summary>
/// Receives the messages of the native side (billing, achievements, sharing, terms) and hands
/// them on as events.
/// </summary>
public class NativeReceiver : SingletonBehaviour<NativeReceiver>
{
	public event Action<string> OnBuyItem = (productId) => { };
	public event Action<string> OnFailedToBuyItem = (productId) => { };
	public event Action OnOpenTerm = () => { };
	public event Action<bool> OnSignin = (succeeded) => { };
	public event Action<bool> OnScreenShotShareSNS = (succeeded) => { };
	public event Action<string> OnReceiveAchievementUnlock = (key) => { };
	public event Action<string> OnReceivePurchaseDetail = (json) => { };

	/// <summary>
	/// The store's prices of the purchasable items, as JSON.
	/// </summary>
	public void ReceiveItemPriceData(string json)
	{
		OnReceivePurchaseDetail(json);
	}

	/// <summary>
	/// Result of signing in to the achievement service.
	/// </summary>
	public void AchievementServiceSingIn(bool succeeded)
	{
		OnSignin(succeeded);
	}
}
