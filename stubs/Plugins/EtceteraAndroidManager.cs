// Stand-in for the Android utility plugin's event manager (EtceteraAndroidManager): dialog and album picker events.
using System;

/// <summary>
/// In the real plugin these events come from the Android side; here they fire only through the
/// Raise methods below.
/// </summary>
public static class EtceteraAndroidManager {
	public static event Action<string> alertButtonClickedEvent;
	public static event Action alertCancelledEvent;
	public static event Action<string> albumChooserPathSucceededEvent;
	public static event Action albumChooserCancelledEvent;

	internal static void RaiseAlertButtonClicked(string pButton) {
		if (alertButtonClickedEvent != null) alertButtonClickedEvent(pButton);
	}

	internal static void RaiseAlertCancelled() {
		if (alertCancelledEvent != null) alertCancelledEvent();
	}

	internal static void RaiseAlbumChooserPathSucceeded(string pPath) {
		if (albumChooserPathSucceededEvent != null) albumChooserPathSucceededEvent(pPath);
	}

	internal static void RaiseAlbumChooserCancelled() {
		if (albumChooserCancelledEvent != null) albumChooserCancelledEvent();
	}
}
