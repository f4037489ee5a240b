// Stand-in for the OUYA SDK: it stands for the console, so IsOUYA() is true, and for its store,
// which is ready at once and answers unpaid: every receipts request gets an empty list and every
// purchase request a cancel. Nothing here can make a purchase succeed. Only the members the game's
// scripts and the host call.
using System.Collections.Generic;

public static class OuyaSDK {
	public interface IMenuButtonUpListener {
		void OuyaMenuButtonUp();
	}

	public interface IPurchaseListener {
		void OuyaPurchaseOnSuccess(Product product);
		void OuyaPurchaseOnFailure(int errorCode, string errorMessage);
		void OuyaPurchaseOnCancel();
	}

	public interface IGetReceiptsListener {
		void OuyaGetReceiptsOnSuccess(List<Receipt> receipts);
		void OuyaGetReceiptsOnFailure(int errorCode, string errorMessage);
		void OuyaGetReceiptsOnCancel();
	}

	public class Purchasable {
		public Purchasable(string productId) {
		}
	}

	public class Product {
	}

	public class Receipt {
		public string identifier;

		public override string ToString() {
			return "Receipt " + identifier;
		}
	}

	static readonly List<IMenuButtonUpListener> _menuListeners = new List<IMenuButtonUpListener>();
	static readonly List<IPurchaseListener> _purchaseListeners = new List<IPurchaseListener>();
	static readonly List<IGetReceiptsListener> _receiptsListeners = new List<IGetReceiptsListener>();

	public static bool IsOUYA() {
		return true;
	}

	public static bool isIAPInitComplete() {
		return true;
	}

	public static void registerMenuButtonUpListener(IMenuButtonUpListener listener) {
		_menuListeners.Add(listener);
	}

	public static void unregisterMenuButtonUpListener(IMenuButtonUpListener listener) {
		_menuListeners.Remove(listener);
	}

	public static void registerPurchaseListener(IPurchaseListener listener) {
		_purchaseListeners.Add(listener);
	}

	public static void unregisterPurchaseListener(IPurchaseListener listener) {
		_purchaseListeners.Remove(listener);
	}

	public static void registerGetReceiptsListener(IGetReceiptsListener listener) {
		_receiptsListeners.Add(listener);
	}

	public static void unregisterGetReceiptsListener(IGetReceiptsListener listener) {
		_receiptsListeners.Remove(listener);
	}

	public static void requestReceiptList() {
		foreach (IGetReceiptsListener listener in _receiptsListeners.ToArray()) {
			listener.OuyaGetReceiptsOnSuccess(new List<Receipt>());
		}
	}

	public static void requestPurchase(Purchasable purchasable) {
		foreach (IPurchaseListener listener in _purchaseListeners.ToArray()) {
			listener.OuyaPurchaseOnCancel();
		}
	}

	/// <summary>The host presses the console's menu button.</summary>
	public static void PressMenuButton() {
		foreach (IMenuButtonUpListener listener in _menuListeners.ToArray()) {
			listener.OuyaMenuButtonUp();
		}
	}
}
