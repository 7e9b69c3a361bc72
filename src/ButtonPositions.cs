using UnityEngine;

/// <summary>
/// Where the HUD and menu groups stand. The menu column stands at x = -21, seen from z = -41; the
/// game view is near x = 0.5 and the HUD at z = -7.
/// </summary>
public class ButtonPositions
{
	public enum Type
	{
		HudMain,
		HudGear,
		HudSign,
		MenuMain,
		MenuHeadline,
		MenuSign,
		MenuOptions,
		MenuModes,
		MenuShop,
		SubMenu
	}

	private Vector3[] m_Positions;

	public ButtonPositions()
	{
		// One entry per Type, in the enum's order.
		m_Positions = new Vector3[]
		{
			new Vector3(0.5f, 4.0f, -7.0f),
			new Vector3(7.0f, 4.0f, -7.0f),
			new Vector3(0.5f, 4.5f, -7.0f),
			new Vector3(0.0f, -1.0f, 0.0f),
			new Vector3(-21.0f, 4.5f, 0.0f),
			new Vector3(-21.0f, 2.0f, 0.0f),
			new Vector3(-25.5f, -4.0f, 0.0f),
			new Vector3(-21.0f, -3.5f, 0.0f),
			new Vector3(-16.5f, -4.0f, 0.0f),
			new Vector3(-21.0f, 0.0f, 0.0f)
		};
	}

	public Vector3 GetPosition(Type type)
	{
		return m_Positions[(int)type];
	}
}
