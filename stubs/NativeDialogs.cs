// Stand-in for the mobile native dialogs plug-in (MNFeaturePreview, MobileNativeRateUs,
// MobileNativeDialog, MobileNativeMessage, MNP, MNDialogResult), a device's own dialogs: a dialog
// is printed with its title, message and buttons when it shows (RateUs on Start, Dialog and
// Message when made) and stays open until the host answers it (NativeDialogs.Answer).
using System;
using UnityEngine;

public enum MNDialogResult
{
	RATED,
	REMIND,
	DECLINED,
	YES,
	NO
}

public class MNFeaturePreview : MonoBehaviour
{
}

/// <summary>
/// The open dialog, which the host answers.
/// </summary>
public static class NativeDialogs
{
	static string[] s_Buttons;
	static Action<string> s_Answer;

	internal static void Show(string kind, string title, string message, string[] buttons, Action<string> answer)
	{
		s_Buttons = buttons;
		s_Answer = answer;
		Engine.Print("dialog: " + kind + " \"" + title + "\" \"" + message + "\" [" + string.Join(" ", buttons) + "]");
	}

	/// <summary>
	/// Picks a button of the open dialog; false when none is open or it has no such button.
	/// </summary>
	public static bool Answer(string result)
	{
		if (s_Answer == null || Array.IndexOf(s_Buttons, result) < 0)
		{
			return false;
		}
		Action<string> answer = s_Answer;
		s_Answer = null;
		Engine.Print("dialog: answered " + result);
		answer(result);
		return true;
	}
}

public class MobileNativeRateUs
{
	string m_Title;
	string m_Message;
	public event Action<MNDialogResult> OnComplete = delegate { };

	public MobileNativeRateUs(string title, string message)
	{
		m_Title = title;
		m_Message = message;
	}

	public void SetAppleId(string appleId) { }
	public void SetAndroidAppUrl(string url) { }

	public void Start()
	{
		NativeDialogs.Show("rate", m_Title, m_Message, new[] { "RATED", "REMIND", "DECLINED" }, r => OnComplete((MNDialogResult)Enum.Parse(typeof(MNDialogResult), r)));
	}
}

public class MobileNativeDialog
{
	public event Action<MNDialogResult> OnComplete = delegate { };

	public MobileNativeDialog(string title, string message)
	{
		NativeDialogs.Show("dialog", title, message, new[] { "YES", "NO" }, r => OnComplete((MNDialogResult)Enum.Parse(typeof(MNDialogResult), r)));
	}
}

public class MobileNativeMessage
{
	public event Action OnComplete = delegate { };

	public MobileNativeMessage(string title, string message)
	{
		NativeDialogs.Show("message", title, message, new[] { "OK" }, r => OnComplete());
	}
}

public static class MNP
{
	public static void ShowPreloader(string title, string message)
	{
		Engine.Print("dialog: preloader \"" + title + "\" \"" + message + "\" shown");
	}

	public static void HidePreloader()
	{
		Engine.Print("dialog: preloader hidden");
	}
}
