using UnityEngine;

/// <summary>
/// Sits on the splash screen object, which CameraManager hides once the camera is set up.
/// </summary>
public class Splash : MonoBehaviour
{
	private static Splash s_Instance;

	private void Awake()
	{
		s_Instance = this;
	}

	public static void Hide()
	{
		if (s_Instance != null)
		{
			s_Instance.gameObject.SetActive(false);
		}
	}
}
