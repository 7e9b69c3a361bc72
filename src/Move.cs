using UnityEngine;

/// <summary>
/// Carries a level object to and fro along Range from where it starts, one full swing every
/// 2 * PI / Speed seconds.
/// </summary>
public class Move : MonoBehaviour
{
	public float Speed = 1f;
	public Vector3 Range = new Vector3(3f, 0f, 0f);

	private Vector3 m_StartPos;
	private float m_Timer;

	private void Start()
	{
		m_StartPos = transform.localPosition;
	}

	private void Update()
	{
		m_Timer += Time.deltaTime * Speed;
		transform.localPosition = m_StartPos + Range * Mathf.Sin(m_Timer);
	}
}
