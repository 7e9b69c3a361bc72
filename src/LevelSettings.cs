/*
 * Keeps two tables of 20 worlds by 5 levels, both indexed [world, level]: basket spots are public
 * for Scene.BuildLevels to place each level's basket trigger, while ball spots are private and
 * read through GetBallPosition. Both hold only x and y. The rows repeat in short cycles, so most
 * worlds share the layout of an earlier one.
 */
using UnityEngine;

/// <summary>
/// Where each level's basket and ball spot stand, by world (0 to 19) and level (0 to 4). The ball
/// rests at z = -4.5 in front of the level.
/// </summary>
public class LevelSettings
{
	/// <summary>
	/// Rows repeat every three worlds, so world w has the baskets of world w % 3: world 4, level 1
	/// matches world 1, level 1 at (6, -1). Scene.BuildLevels writes these coordinates into the
	/// basket rows it builds, at z = -4.5.
	/// </summary>
	public static Vector2[,] BasketPosition = new Vector2[20, 5]
	{
		{new Vector2(4f, -1f), new Vector2(5f, 0f), new Vector2(6f, 1f), new Vector2(4f, -1f), new Vector2(5f, 0f)},
		{new Vector2(5f, 1f), new Vector2(6f, -1f), new Vector2(4f, 0f), new Vector2(5f, 1f), new Vector2(6f, -1f)},
		{new Vector2(6f, 0f), new Vector2(4f, 1f), new Vector2(5f, -1f), new Vector2(6f, 0f), new Vector2(4f, 1f)},
		{new Vector2(4f, -1f), new Vector2(5f, 0f), new Vector2(6f, 1f), new Vector2(4f, -1f), new Vector2(5f, 0f)},
		{new Vector2(5f, 1f), new Vector2(6f, -1f), new Vector2(4f, 0f), new Vector2(5f, 1f), new Vector2(6f, -1f)},
		{new Vector2(6f, 0f), new Vector2(4f, 1f), new Vector2(5f, -1f), new Vector2(6f, 0f), new Vector2(4f, 1f)},
		{new Vector2(4f, -1f), new Vector2(5f, 0f), new Vector2(6f, 1f), new Vector2(4f, -1f), new Vector2(5f, 0f)},
		{new Vector2(5f, 1f), new Vector2(6f, -1f), new Vector2(4f, 0f), new Vector2(5f, 1f), new Vector2(6f, -1f)},
		{new Vector2(6f, 0f), new Vector2(4f, 1f), new Vector2(5f, -1f), new Vector2(6f, 0f), new Vector2(4f, 1f)},
		{new Vector2(4f, -1f), new Vector2(5f, 0f), new Vector2(6f, 1f), new Vector2(4f, -1f), new Vector2(5f, 0f)},
		{new Vector2(5f, 1f), new Vector2(6f, -1f), new Vector2(4f, 0f), new Vector2(5f, 1f), new Vector2(6f, -1f)},
		{new Vector2(6f, 0f), new Vector2(4f, 1f), new Vector2(5f, -1f), new Vector2(6f, 0f), new Vector2(4f, 1f)},
		{new Vector2(4f, -1f), new Vector2(5f, 0f), new Vector2(6f, 1f), new Vector2(4f, -1f), new Vector2(5f, 0f)},
		{new Vector2(5f, 1f), new Vector2(6f, -1f), new Vector2(4f, 0f), new Vector2(5f, 1f), new Vector2(6f, -1f)},
		{new Vector2(6f, 0f), new Vector2(4f, 1f), new Vector2(5f, -1f), new Vector2(6f, 0f), new Vector2(4f, 1f)},
		{new Vector2(4f, -1f), new Vector2(5f, 0f), new Vector2(6f, 1f), new Vector2(4f, -1f), new Vector2(5f, 0f)},
		{new Vector2(5f, 1f), new Vector2(6f, -1f), new Vector2(4f, 0f), new Vector2(5f, 1f), new Vector2(6f, -1f)},
		{new Vector2(6f, 0f), new Vector2(4f, 1f), new Vector2(5f, -1f), new Vector2(6f, 0f), new Vector2(4f, 1f)},
		{new Vector2(4f, -1f), new Vector2(5f, 0f), new Vector2(6f, 1f), new Vector2(4f, -1f), new Vector2(5f, 0f)},
		{new Vector2(5f, 1f), new Vector2(6f, -1f), new Vector2(4f, 0f), new Vector2(5f, 1f), new Vector2(6f, -1f)}
	};

	/// <summary>
	/// Even worlds rest the ball at y = -3 and odd worlds at y = -2, with x = -5 on even levels and
	/// -4 on odd ones; world 0, level 3 is the one exception, at (-1, -0.5). GetBallPosition(3, 2)
	/// therefore gives (-5, -2).
	/// </summary>
	private static Vector2[,] s_BallPosition = new Vector2[20, 5]
	{
		{new Vector2(-5f, -3f), new Vector2(-4f, -3f), new Vector2(-5f, -3f), new Vector2(-1f, -0.5f), new Vector2(-5f, -3f)},
		{new Vector2(-5f, -2f), new Vector2(-4f, -2f), new Vector2(-5f, -2f), new Vector2(-4f, -2f), new Vector2(-5f, -2f)},
		{new Vector2(-5f, -3f), new Vector2(-4f, -3f), new Vector2(-5f, -3f), new Vector2(-4f, -3f), new Vector2(-5f, -3f)},
		{new Vector2(-5f, -2f), new Vector2(-4f, -2f), new Vector2(-5f, -2f), new Vector2(-4f, -2f), new Vector2(-5f, -2f)},
		{new Vector2(-5f, -3f), new Vector2(-4f, -3f), new Vector2(-5f, -3f), new Vector2(-4f, -3f), new Vector2(-5f, -3f)},
		{new Vector2(-5f, -2f), new Vector2(-4f, -2f), new Vector2(-5f, -2f), new Vector2(-4f, -2f), new Vector2(-5f, -2f)},
		{new Vector2(-5f, -3f), new Vector2(-4f, -3f), new Vector2(-5f, -3f), new Vector2(-4f, -3f), new Vector2(-5f, -3f)},
		{new Vector2(-5f, -2f), new Vector2(-4f, -2f), new Vector2(-5f, -2f), new Vector2(-4f, -2f), new Vector2(-5f, -2f)},
		{new Vector2(-5f, -3f), new Vector2(-4f, -3f), new Vector2(-5f, -3f), new Vector2(-4f, -3f), new Vector2(-5f, -3f)},
		{new Vector2(-5f, -2f), new Vector2(-4f, -2f), new Vector2(-5f, -2f), new Vector2(-4f, -2f), new Vector2(-5f, -2f)},
		{new Vector2(-5f, -3f), new Vector2(-4f, -3f), new Vector2(-5f, -3f), new Vector2(-4f, -3f), new Vector2(-5f, -3f)},
		{new Vector2(-5f, -2f), new Vector2(-4f, -2f), new Vector2(-5f, -2f), new Vector2(-4f, -2f), new Vector2(-5f, -2f)},
		{new Vector2(-5f, -3f), new Vector2(-4f, -3f), new Vector2(-5f, -3f), new Vector2(-4f, -3f), new Vector2(-5f, -3f)},
		{new Vector2(-5f, -2f), new Vector2(-4f, -2f), new Vector2(-5f, -2f), new Vector2(-4f, -2f), new Vector2(-5f, -2f)},
		{new Vector2(-5f, -3f), new Vector2(-4f, -3f), new Vector2(-5f, -3f), new Vector2(-4f, -3f), new Vector2(-5f, -3f)},
		{new Vector2(-5f, -2f), new Vector2(-4f, -2f), new Vector2(-5f, -2f), new Vector2(-4f, -2f), new Vector2(-5f, -2f)},
		{new Vector2(-5f, -3f), new Vector2(-4f, -3f), new Vector2(-5f, -3f), new Vector2(-4f, -3f), new Vector2(-5f, -3f)},
		{new Vector2(-5f, -2f), new Vector2(-4f, -2f), new Vector2(-5f, -2f), new Vector2(-4f, -2f), new Vector2(-5f, -2f)},
		{new Vector2(-5f, -3f), new Vector2(-4f, -3f), new Vector2(-5f, -3f), new Vector2(-4f, -3f), new Vector2(-5f, -3f)},
		{new Vector2(-5f, -2f), new Vector2(-4f, -2f), new Vector2(-5f, -2f), new Vector2(-4f, -2f), new Vector2(-5f, -2f)}
	};

	/// <summary>
	/// No range check is made: a world outside 0 to 19 or a level outside 0 to 4 throws
	/// IndexOutOfRangeException from the array lookup.
	/// </summary>
	public static Vector2 GetBallPosition(int world, int level)
	{
		return s_BallPosition[world, level];
	}
}
