/*
 * Flies a coin from just beside RubberScript's hit point to the main HUD position, growing from
 * nothing to a random size at a random speed, then credits it through HUDManager. Each arrival
 * starts the ScaleCoinScript pulse and plays a coin sound. The flight then restarts from the hit
 * point until HUDManager's counts show that enough coins have been given.
 */
using UnityEngine;

public class Collect : MonoBehaviour
{
	private float m_Timer;
	private float m_Speed;
    private Vector3 m_StartPos;
	private Vector3 m_TargetPos;
	private Vector3 m_TargetSize;
		
	private void Start () 
	{
	}
	
	private void Update () 
	{
		// A timer of zero marks a new flight, so start, target, size and speed are picked again
		// for each coin.
		if (m_Timer == 0)
		{
            m_StartPos = new Vector3(RubberScript.HitPoint.x + 1f, RubberScript.HitPoint.y + 1f, -4);
			m_TargetPos = new Vector3(0.35f, GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.HudMain).y - 0.1f, -7f);
			float size = Random.Range(0.7f, 1.4f);
			m_TargetSize = new Vector3(size, size, 0.01f);
			m_Speed = Random.Range(1f, 3.5f);
		}
		
		if (m_Timer < 1f)
		{
			// A speed between 1 and 3.5 makes a flight last from about 0.29 to 1 second. Mathf.Min
			// stops the timer at exactly 1, so the arrival check below matches.
			m_Timer = Mathf.Min(1f, m_Timer + Time.deltaTime * m_Speed);
			transform.position = Vector3.Lerp(m_StartPos, m_TargetPos, m_Timer);
			transform.localScale = Vector3.Lerp(Vector3.zero, m_TargetSize, m_Timer);
		}
		
		if (m_Timer == 1f)
		{
			ScaleCoinScript.Scale = true;
			// The second argument grows with speed: a speed of 3 passes 1.8.
			AudioManager.Instance.Play(AudioManager.GameAudio.CoinCollect, (1.5f + m_Speed*0.1f));
			m_Timer = 0f;

            if (HUDManager.Instance.CoinsToGive > 0)
            {
                HUDManager.Instance.AddCoin(0);
            }
            else  
            {
                HUDManager.Instance.AddCoin(1);
                gameObject.SetActive(false);
            }

            // The coin deactivates once counter times multiplier reaches CoinsToGive; for example,
            // 5 coins at multiplier 2 meet a target of 10.
            if (HUDManager.Instance.CoinCounter * HUDManager.Instance.CoinsMultiplier >= HUDManager.Instance.CoinsToGive)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
