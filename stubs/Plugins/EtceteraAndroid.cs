// Stand-in for the Android utility plugin (EtceteraAndroid): dialogs, mail composer (to the outbox folder), web view,
// gallery (the gallery folder), photo album picker and rating prompts. Answers reach the game on a later frame.
using System;
using System.IO;
using System.Text;
using UnityEngine;

public static class EtceteraAndroid {
	private static string[] mAlertButtons = null;
	private static bool mAlbumOpen = false;

	public static void showAlert(string pTitle, string pMessage, string pButton) {
		OpenAlert(pTitle, pMessage, new string[] { pButton });
	}

	public static void showAlert(string pTitle, string pMessage, string pPositiveButton, string pNegativeButton) {
		OpenAlert(pTitle, pMessage, new string[] { pPositiveButton, pNegativeButton });
	}

	private static void OpenAlert(string pTitle, string pMessage, string[] pButtons) {
		mAlertButtons = pButtons;
		// Nothing appears on screen here, only a logged line, whereas the plugin opens a native
		// Android alert; AnswerAlert then acts as the tap.
		PluginLog.Line("[Dialog] " + pTitle + ": " + pMessage + " [" + string.Join("] [", pButtons) + "] (answer: alert BUTTON|cancel)");
	}

	// The user's answer to the open dialog: a button's text, or "cancel" (back key / outside).
	public static void AnswerAlert(string pButtonTextOrCancel) {
		if (mAlertButtons == null) {
			PluginLog.Line("[Dialog] no dialog is open");
			return;
		}
		if (pButtonTextOrCancel == "cancel") {
			mAlertButtons = null;
			PluginLog.Line("[Dialog] cancelled");
			EngineHost.Post(EtceteraAndroidManager.RaiseAlertCancelled);
			return;
		}
		string lButton = Array.Find(mAlertButtons, b => b == pButtonTextOrCancel)
			?? Array.Find(mAlertButtons, b => string.Equals(b, pButtonTextOrCancel, StringComparison.OrdinalIgnoreCase));
		if (lButton == null) {
			PluginLog.Line("[Dialog] no button \"" + pButtonTextOrCancel + "\"; buttons: [" + string.Join("] [", mAlertButtons) + "]");
			return;
		}
		mAlertButtons = null;
		PluginLog.Line("[Dialog] clicked " + lButton);
		EngineHost.Post(() => EtceteraAndroidManager.RaiseAlertButtonClicked(lButton));
	}

	// Writes the mail to DataFolder/outbox/mail-N.txt, with the attachment copied beside it.
	public static void showEmailComposer(string pToAddress, string pSubject, string pText, bool pIsHTML, string pAttachmentFilePath) {
		// Writes a text file under the data folder, where the plugin would open the device's mail
		// composer.
		string lOutbox = Path.Combine(EngineHost.DataFolder, "outbox");
		Directory.CreateDirectory(lOutbox);
		int lNumber = 1;
		while (File.Exists(Path.Combine(lOutbox, "mail-" + lNumber + ".txt"))) {
			lNumber++;
		}
		string lMailPath = Path.Combine(lOutbox, "mail-" + lNumber + ".txt");
		string lAttachment = "(none)";
		if (!string.IsNullOrEmpty(pAttachmentFilePath)) {
			if (File.Exists(pAttachmentFilePath)) {
				lAttachment = "mail-" + lNumber + "-" + Path.GetFileName(pAttachmentFilePath);
				File.Copy(pAttachmentFilePath, Path.Combine(lOutbox, lAttachment), true);
			} else {
				lAttachment = "(missing: " + pAttachmentFilePath + ")";
			}
		}
		StringBuilder lMail = new StringBuilder();
		lMail.Append("To: ").Append(pToAddress ?? string.Empty).Append('\n');
		lMail.Append("Subject: ").Append(pSubject ?? string.Empty).Append('\n');
		lMail.Append("HTML: ").Append(pIsHTML ? "true" : "false").Append('\n');
		lMail.Append("Attachment: ").Append(lAttachment).Append('\n');
		lMail.Append('\n').Append(pText ?? string.Empty).Append('\n');
		File.WriteAllText(lMailPath, lMail.ToString(), new UTF8Encoding(false));
		PluginLog.Line("[Mail] to " + (string.IsNullOrEmpty(pToAddress) ? "(nobody)" : pToAddress) + ": \"" + pSubject + "\", attachment " + lAttachment + " -> " + lMailPath);
	}

	public static void showWebView(string pUrl) {
		// Only logs the address; the plugin opens a web view.
		PluginLog.Line("[WebView] " + pUrl);
	}

	// Copies the image into DataFolder/gallery under the title; false when the image is missing.
	public static bool saveImageToGallery(string pPathToPhoto, string pTitle) {
		if (string.IsNullOrEmpty(pPathToPhoto) || !File.Exists(pPathToPhoto)) {
			PluginLog.Line("[Gallery] image not found: " + pPathToPhoto);
			return false;
		}
		string lGallery = Path.Combine(EngineHost.DataFolder, "gallery");
		Directory.CreateDirectory(lGallery);
		string lTarget = Path.Combine(lGallery, pTitle + Path.GetExtension(pPathToPhoto));
		File.Copy(pPathToPhoto, lTarget, true);
		PluginLog.Line("[Gallery] saved " + lTarget);
		return true;
	}

	public static void promptForPictureFromAlbum(int pDesiredWidth, int pDesiredHeight, string pImageName) {
		mAlbumOpen = true;
		PluginLog.Line("[Album] choose a picture (answer: pick PATH|cancel)");
	}

	// The user's choice in the open album picker: an image path, or "cancel".
	public static void AnswerAlbum(string pPathOrCancel) {
		if (!mAlbumOpen) {
			PluginLog.Line("[Album] no picker is open");
			return;
		}
		mAlbumOpen = false;
		if (pPathOrCancel == "cancel") {
			PluginLog.Line("[Album] cancelled");
			EngineHost.Post(EtceteraAndroidManager.RaiseAlbumChooserCancelled);
			return;
		}
		string lPath = string.IsNullOrEmpty(pPathOrCancel) ? string.Empty : Path.GetFullPath(pPathOrCancel);
		// The picker hands over only an image it could read; a missing or unreadable file ends it as cancelled.
		if (!File.Exists(lPath) || !new Texture2D(2, 2).LoadImage(File.ReadAllBytes(lPath))) {
			PluginLog.Line("[Album] no readable image at " + lPath + ", cancelled");
			EngineHost.Post(EtceteraAndroidManager.RaiseAlbumChooserCancelled);
			return;
		}
		PluginLog.Line("[Album] picked " + lPath);
		EngineHost.Post(() => EtceteraAndroidManager.RaiseAlbumChooserPathSucceeded(lPath));
	}

	public static void askForReview(int pLaunchesUntilPrompt, int pHoursUntilFirstPrompt, int pHoursBetweenPrompts, string pTitle, string pMessage, bool pIsAmazonAppStore) {
		PluginLog.Line("[Rating] prompt scheduled: " + pTitle);
	}

	public static void askForReviewNow(string pTitle, string pMessage, bool pIsAmazonAppStore) {
		// Only logs; the plugin shows a rating dialog.
		PluginLog.Line("[Rating] " + pTitle + ": " + pMessage);
	}

	public static void resetAskForReview() {
		PluginLog.Line("[Rating] prompt schedule reset");
	}
}
