using UnityEngine;

/// <summary>
/// A lazily created plain class rather than a component, so its Update runs only when other code
/// calls it. It plays one press animation at a time.
/// </summary>
public class LerpButtonManager {

	public enum Button { LivesPack, BombsPack, PermaLife, PermaBomb, PermaLuck, ProButton, ExtraLife, ExtraBomb, Leaderboard, PlayIcon, FT_Leaderboard, GoogleLb, GoogleAchiev }
	
	private static LerpButtonManager s_Instance;
	private bool m_Activated = false;
	private GameObject m_TargetObject;
	private float m_Timer = 0f;
	private Vector3 m_StartScale;
	private Vector3 m_TargetScale;

	public static LerpButtonManager Instance {
		get {
			if (s_Instance == null) {
				s_Instance = new LerpButtonManager();
			}
			return s_Instance;
		}
	}

	/// <summary>
	/// This must be called once per frame, and it does nothing until Set starts an animation.
	/// </summary>
	public void Update () {
		if (m_Activated) {
			Scale();
		}
	}

	/// <summary>
	/// Calls made while an animation is running are dropped, so the start scale is always taken
	/// from a button at rest.
	/// </summary>
	public void Set (Button button) {	
		if (m_Activated) {
			return;
		}
			
		switch (button) {
		case Button.PermaLife:
			m_TargetObject = ShopManager.Instance.BuyLife;
			break;
		case Button.PermaBomb:
			m_TargetObject = ShopManager.Instance.BuyBomb;
			break;
		case Button.PermaLuck:
			m_TargetObject = ShopManager.Instance.BuyLuck;
			break;
		case Button.ProButton:
			m_TargetObject = MenuManager.Instance.GetProButton;
			break;
		case Button.LivesPack:
		case Button.ExtraLife:
			m_TargetObject = ShopManager.Instance.ExtraLives.Main;
			break;
		case Button.BombsPack:
		case Button.ExtraBomb:
			m_TargetObject = ShopManager.Instance.ExtraBombs.Main;
			break;
		case Button.Leaderboard:
			m_TargetObject = MenuManager.Instance.LeaderboardIcon;
			break;
		case Button.FT_Leaderboard:
			m_TargetObject = HUDManager.Instance.FT_Leaderboard;
			break;
		case Button.PlayIcon:
			m_TargetObject = GooglePlayManager.Instance.PlayIcon;
			break;
		case Button.GoogleLb:
			m_TargetObject = GooglePlayManager.Instance.LeaderboardIcon;
			break;
		case Button.GoogleAchiev:
			m_TargetObject = GooglePlayManager.Instance.AchievementIcon;
			break;
		}
		
		// The button shrinks to 80% of its current scale, so (1,1,1) becomes (0.8,0.8,0.8).
		m_StartScale = m_TargetObject.transform.localScale;
		m_TargetScale = m_TargetObject.transform.localScale * 0.8f;
			
		m_Activated = true;
	}

	/// <summary>
	/// The timer advances 8 units per second, so each half takes about 0.125 s: from 0 to 1 the
	/// button shrinks, and from 1 to 2 it grows back.
	/// </summary>
	private void Scale () {
		if (m_Timer < 1f) {
			m_Timer = Mathf.Min(1f, m_Timer + Time.deltaTime * 8f);
			m_TargetObject.transform.localScale = Vector3.Lerp(m_StartScale, m_TargetScale, m_Timer);
		}

		// Moving from 1 to 1.1 lets the grow-back branch run in this same call, starting from lerp
		// 0.1 plus this frame's step.
		if (m_Timer == 1f) {
			m_Timer = 1.1f;
		}
		
		if (m_Timer > 1f) {
			m_Timer = Mathf.Min(2f, m_Timer + Time.deltaTime * 8f);
			m_TargetObject.transform.localScale = Vector3.Lerp(m_TargetScale, m_StartScale, m_Timer - 1f);
		}
		
		// Mathf.Min clamps the timer to exactly 2, so this equality test ends the animation and
		// lets Set accept the next press.
		if (m_Timer == 2f) {
			m_Timer = 0f;
			m_Activated = false;
		}
	}
}
