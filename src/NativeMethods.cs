using UnityEngine;

/// <summary>
/// The calls into the phone app around the game; each hands its arguments on to the app.
/// </summary>
public static class NativeMethods {

	public static void UpdateMood (int mood) {
		NativeApp.Call ("UpdateMood", mood);
	}

	public static void UpdateMoney (int money) {
		NativeApp.Call ("UpdateMoney", money);
	}

	public static void OpenProductView (string json) {
		NativeApp.Call ("OpenProductView", json);
	}

	public static void WarnBeforeWorking (int status) {
		NativeApp.Call ("WarnBeforeWorking", status);
	}

	public static void OpenPresentView (int itemId) {
		NativeApp.Call ("OpenPresentView", itemId);
	}

	public static void ReadyForCooking () {
		NativeApp.Call ("ReadyForCooking");
	}

	public static void OpenRecordView () {
		NativeApp.Call ("OpenRecordView");
	}
}
