/*
 * Builds the scene and every resource the game loads from string tables, each row split on '|'
 * into path, components, position, scale and tag and handed to Make. Make resolves the path with
 * Walk, creating missing parents, adds each listed component by type name through reflection in
 * Add, then sets text, local position, scale and tag. Build makes the scene objects, sound sources
 * and checkpoint covers, then the prefabs and BuildLevels' level templates while Engine.Prefab is
 * true, registering them in Engine.Resources under their load paths, and last the clips and
 * materials. Each settings tweak follows the Make calls for its object, since Find and Child only
 * look up what already exists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The scene and the resources, as Unity would load them: the objects the game finds by path, name
/// or tag with the components it asks of them, and every path it loads, blank.
/// </summary>
public static class Scene
{
	// path | components | position | scale | tag
	static readonly string[] s_Objects =
	{
		"Main Camera|Camera|0.5,6,-41||MainCamera",
		"SkyboxCamera|Skybox|||SkyboxCam",
		"Music|AudioSource Analysis",
		"GameManager|GameManager",
		"BallShadow|Renderer|0,-5.4,-4.5",
		"CameraSprite|Renderer|0,0,-30",
		"Splash|Renderer Splash|0,0,-35",
		"dreamloPrefab|dreamloLeaderBoard",
		"IAPHandler|IAPHandler",
		"Front|Collider|0.5,2,10|40,30,1",
		"Scenery/Dancer|Renderer Dance|-8,-3,5",
		"Scenery/Wheel|Renderer Dance RotateScript|9,4,5",
		"/CONSTANTS/OTHER/Floor|Collider Renderer|0.5,-6,0|60,1,20",
		"/CONSTANTS/OTHER/PLAY_Clone|Renderer",
		"/CONSTANTS/OTHER/BACKBUTTON|Collider Renderer",
		"/CONSTANTS/WALLS|Renderer",
		"/CONSTANTS/HUD/BackPrint|Renderer||5,5,0.01",
		"/CONSTANTS/HUD/CHECKPOINT_TEXT|tk2dTextMesh:CHECKPOINT!",
		"/CONSTANTS/HUD/COINFLIP|Renderer",
		"/CONSTANTS/HUD/GEAR|Collider Renderer",
		"/CONSTANTS/HUD/GEAR/HIGHSCORE|tk2dTextMesh",
		"/CONSTANTS/HUD/MAIN_HUD/LIVES|tk2dTextMesh Renderer Dance ParticleSystem",
		"/CONSTANTS/HUD/MAIN_HUD/LIVES/MAXLIVES|tk2dTextMesh",
		"/CONSTANTS/HUD/MAIN_HUD/BOMBS|tk2dTextMesh Renderer Dance ParticleSystem",
		"/CONSTANTS/HUD/MAIN_HUD/BOMBS/MAXBOMBS|tk2dTextMesh",
		"/CONSTANTS/HUD/MAIN_HUD/BOMBS/bombastic|Collider",
		"/CONSTANTS/HUD/MAIN_HUD/COMBOHUD|tk2dTextMesh ParticleSystem",
		"/CONSTANTS/HUD/MAIN_HUD/COMBOHUD/ComboText|tk2dTextMesh",
		"/CONSTANTS/HUD/MAIN_HUD/COMBOHUD/CoinIcon|Renderer ScaleCoinScript",
		"/CONSTANTS/HUD/MAIN_HUD/ExtraBomb|Renderer Dance",
		"/CONSTANTS/HUD/MAIN_HUD/ExtraLife|Renderer Dance",
		"/CONSTANTS/HUD/MAIN_HUD/FT_LEADERBOARD|Collider Renderer",
		"/CONSTANTS/HUD/MAIN_HUD/GearUp|Collider Renderer",
		"/CONSTANTS/HUD/MAIN_HUD/Level_Switch/NEXT_LEVEL|Collider Renderer",
		"/CONSTANTS/HUD/MAIN_HUD/Level_Switch/PREVIOUS_LEVEL|Collider Renderer",
		"/CONSTANTS/HUD/MAIN_HUD/STARS/Star0|Renderer",
		"/CONSTANTS/HUD/MAIN_HUD/STARS/Star1|Renderer",
		"/CONSTANTS/HUD/MAIN_HUD/STARS/Star2|Renderer",
		"/CONSTANTS/HUD/MAIN_HUD/STARS/StarParticles|ParticleSystem",
		"/CONSTANTS/HUD/MAIN_HUD/STARS/ThunderParticles|ParticleSystem",
		"/CONSTANTS/HUD/MAIN_HUD/STARS/THUNDER_HUD|Renderer",
		"/CONSTANTS/HUD/SCORESIGN/SIGN|Renderer Dance ParticleSystem",
		"/CONSTANTS/HUD/SCORESIGN/SIGN/SIGN_COL|Collider",
		"/CONSTANTS/HUD/SCORESIGN/SIGN/SCORE|tk2dTextMesh",
		"/CONSTANTS/HUD/SCORESIGN/SIGN/SCORECLONE|tk2dTextMesh Renderer",
		"/CONSTANTS/HUD/SCORESIGN/SIGN/LevelNum|tk2dTextMesh",
		"/CONSTANTS/PARTICLES/BONUSROUND|ParticleSystem",
		"/CONSTANTS/PARTICLES/BonusParticles|ParticleSystem",
		"/CONSTANTS/PARTICLES/GoalParticles|ParticleSystem",
		"/CONSTANTS/PARTICLES/GoalParticles/Burst|ParticleSystem",
		"/CONSTANTS/PARTICLES/HighscoreParticles|ParticleSystem",
		"/CONSTANTS/MENU/MAIN/PLAY|Collider Renderer",
		"/CONSTANTS/MENU/MAIN/RESTART|Collider Renderer|-23,0.5,0",
		"/CONSTANTS/MENU/MAIN/MAIN_SHUFFLE/SHUFFLE|Collider",
		"/CONSTANTS/MENU/MAIN/MAIN_SHUFFLE/SHUFFLE/Symbol|Renderer",
		"/CONSTANTS/MENU/MAIN/MAIN_SHUFFLE/SHUFFLE/Label|tk2dTextMesh:SHUFFLE",
		"/CONSTANTS/MENU/MAIN/MAIN_SHUFFLE/EXTRA_SHUFFLE|Collider tk2dTextMesh",
		"/CONSTANTS/MENU/MAIN/MAIN_SHUFFLE/EXTRA_SHUFFLE/Jelly0|Renderer",
		"/CONSTANTS/MENU/MAIN/MAIN_SHUFFLE/EXTRA_SHUFFLE/Jelly1|Renderer",
		"/CONSTANTS/MENU/MAIN/MAIN_SHUFFLE/EXTRA_SHUFFLE/Sparks|ParticleSystem",
		"/CONSTANTS/MENU/MAIN/UNLOCK|Collider Renderer|-21,-2,0",
		"/CONSTANTS/MENU/MAIN/UNLOCK/Text|tk2dTextMesh:UNLOCK",
		"/CONSTANTS/MENU/MAIN/ProBanner|Renderer|-21,-2,0",
		"/CONSTANTS/MENU/MAIN/ProBanner/GET_PRO|Collider",
		"/CONSTANTS/MENU/MAIN/ProBanner/Price|tk2dTextMesh",
		"/CONSTANTS/MENU/MAIN/FREE_STARS|Renderer|-21,2.5,0",
		"/CONSTANTS/MENU/MAIN/FREE_STARS/NumStars|tk2dTextMesh",
		"/CONSTANTS/MENU/MAIN/FREE_STARS/NumThunders|tk2dTextMesh",
		"/CONSTANTS/MENU/MAIN_HEADLINE/HEADLINE|tk2dTextMesh",
		"/CONSTANTS/MENU/MAIN_HEADLINE/NEW_BEST|tk2dTextMesh",
		"/CONSTANTS/MENU/MAIN_HEADLINE/LeaderboardIcon|Collider Renderer",
		"/CONSTANTS/MENU/MAIN_HEADLINE/LeaderboardIcon/Position|tk2dTextMesh",
		"/CONSTANTS/MENU/MAIN_SIGN/ARROW_NEXT|Collider Renderer||2,2,1",
		"/CONSTANTS/MENU/MAIN_SIGN/ARROW_PREVIOUS|Collider Renderer||2,2,1",
		"/CONSTANTS/MENU/MAIN_SIGN/SIGN|Collider Renderer||3.3,3.3,1",
		"/CONSTANTS/MENU/MAIN_SIGN/SIGN/Score|tk2dTextMesh:0",
		"/CONSTANTS/MENU/MAIN_OPTIONS/OptionsButton|Collider Renderer",
		"/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS/StatsButton|Collider Renderer",
		"/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS/MusicButton/MusicOn|Collider Renderer",
		"/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS/MusicButton/MusicOff|Collider Renderer",
		"/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS/MusicButton/SkipTrack|Collider Renderer",
		"/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS/SoundButton/SfxOn|Collider Renderer",
		"/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS/SoundButton/SfxOff|Collider Renderer",
		"/CONSTANTS/MENU/MAIN_MODES/ChangeMode|Collider Renderer Dance RotateScript",
		"/CONSTANTS/MENU/MAIN_SHOP/SHOP|Collider Renderer",
		"/CONSTANTS/MENU/MAIN_SHOP/Coins|tk2dTextMesh",
		"/CONSTANTS/MENU/MenuBalls|Renderer",
		"/CONSTANTS/MENU/REVIEW_BUTTON|Collider Renderer|-16.5,3,0|2.2,2.2,1",
		"/CONSTANTS/SUBMENU/STORE/TOTALCOINS|Collider tk2dTextMesh",
		"/CONSTANTS/SUBMENU/STORE/PermaLives|tk2dTextMesh",
		"/CONSTANTS/SUBMENU/STORE/PermaBombs|tk2dTextMesh",
		"/CONSTANTS/SUBMENU/STORE/PermaLuck|tk2dTextMesh",
		"/CONSTANTS/SUBMENU/STORE/ShopLife_Particles|ParticleSystem",
		"/CONSTANTS/SUBMENU/STORE/ShopBomb_Particles|ParticleSystem",
		"/CONSTANTS/SUBMENU/STORE/ShopLuck_Particles|ParticleSystem",
		"/CONSTANTS/SUBMENU/STORE/BuyLife|Collider Renderer",
		"/CONSTANTS/SUBMENU/STORE/BuyLife/Life_Price|tk2dTextMesh",
		"/CONSTANTS/SUBMENU/STORE/BuyBomb|Collider Renderer",
		"/CONSTANTS/SUBMENU/STORE/BuyBomb/Bomb_Price|tk2dTextMesh",
		"/CONSTANTS/SUBMENU/STORE/BuyLuck|Collider Renderer",
		"/CONSTANTS/SUBMENU/STORE/BuyLuck/Luck_Price|tk2dTextMesh",
		"/CONSTANTS/SUBMENU/STORE/MAX_LIVES|tk2dTextMesh",
		"/CONSTANTS/SUBMENU/STORE/MAX_BOMBS|tk2dTextMesh",
		"/CONSTANTS/SUBMENU/STORE/MAX_LUCK|tk2dTextMesh",
		"/CONSTANTS/SUBMENU/STORE/CONSUMABLES/LivesPack|Collider Renderer",
		"/CONSTANTS/SUBMENU/STORE/CONSUMABLES/LivesPack/Lock|Renderer",
		"/CONSTANTS/SUBMENU/STORE/CONSUMABLES/LivesPack/Equipped|Renderer",
		"/CONSTANTS/SUBMENU/STORE/CONSUMABLES/LivesPack/Open/Num|tk2dTextMesh",
		"/CONSTANTS/SUBMENU/STORE/CONSUMABLES/BombPack|Collider Renderer",
		"/CONSTANTS/SUBMENU/STORE/CONSUMABLES/BombPack/Lock|Renderer",
		"/CONSTANTS/SUBMENU/STORE/CONSUMABLES/BombPack/Equipped|Renderer",
		"/CONSTANTS/SUBMENU/STORE/CONSUMABLES/BombPack/Open/Num|tk2dTextMesh",
		"/CONSTANTS/SUBMENU/IN_APP_STORE/SuperPack/SuperPack|Collider Renderer",
		"/CONSTANTS/SUBMENU/IN_APP_STORE/SuperPack/SuperPack/Price|tk2dTextMesh:0.99",
		"/CONSTANTS/SUBMENU/IN_APP_STORE/MegaPack/MegaPack|Collider Renderer",
		"/CONSTANTS/SUBMENU/IN_APP_STORE/MegaPack/MegaPack/Price|tk2dTextMesh:1.99",
		"/CONSTANTS/SUBMENU/IN_APP_STORE/UltraPack/UltraPack|Collider Renderer",
		"/CONSTANTS/SUBMENU/IN_APP_STORE/UltraPack/UltraPack/Price|tk2dTextMesh:4.99",
		"/CONSTANTS/SUBMENU/IN_APP_STORE/TeraPack/TeraPack|Collider Renderer",
		"/CONSTANTS/SUBMENU/STATS/StatsText|tk2dTextMesh",
		"/CONSTANTS/SUBMENU/STATS/Clock|Collider Renderer",
		"/CONSTANTS/SUBMENU/STATS/Clock/Time|tk2dTextMesh",
		"/CONSTANTS/SUBMENU/STATS/InfoButton|Collider Renderer",
		"/CONSTANTS/SUBMENU/CREDITS|tk2dTextMesh:CREDITS",
		"/CONSTANTS/SUBMENU/CREDITS/SFX|Collider Renderer",
		"/CONSTANTS/SUBMENU/SFX_CREDITS|tk2dTextMesh:SOUND CREDITS",
		"/CONSTANTS/SUBMENU/TOP100/YourPosition|tk2dTextMesh",
		"/CONSTANTS/SUBMENU/TOP100/YourBest|tk2dTextMesh",
		"/CONSTANTS/SUBMENU/TOP100/PlayIcon|Collider Renderer",
		"/CONSTANTS/SUBMENU/TOP100/PlayIcon/PlayText|tk2dTextMesh:GOOGLE\nPLAY",
		"/CONSTANTS/SUBMENU/TOP100/PlayIcon/GoogleLb|Collider Renderer",
		"/CONSTANTS/SUBMENU/TOP100/PlayIcon/GoogleAchiev|Collider Renderer",
	};

	/// <summary>
	/// Each name becomes an AudioSource object under /CONSTANTS/SOUNDS whose clip is named Sounds/
	/// plus that name.
	/// </summary>
	static readonly string[] s_Sounds =
	{
		"GoalSound", "AddLife", "HighScoreSound", "ReloadSound", "SignHit", "EnterBasket", "BonusRoundSound", "OpenFloor",
		"Switch", "LevelLand", "Paint", "RemoveBackprint", "CoinSound", "BallSound", "FireworksSound", "ClickSound",
		"GameOverSound", "SpinSound", "EndSpinSound", "CoinsGoUp", "CoinsStop", "Checkpoint", "Purchase", "BombsScale",
		"ShuffleOn", "ShuffleOff", "ExtraOn", "Drumroll"
	};

	/// <summary>
	/// The first column is the Engine.Resources key; the rest follows the s_Objects layout. The
	/// first row for a key makes the root, and later rows with that key go under it: Walk skips
	/// their path's first segment, which names the root, so PopUp/Text becomes the root's Text
	/// child.
	/// </summary>
	static readonly string[] s_Prefabs =
	{
		"Prefabs/PopUp|PopUp|Collider Renderer",
		"Prefabs/PopUp|PopUp/Text|tk2dTextMesh",
		"Prefabs/RubberBalls/The_Tiger|The_Tiger|RubberScript Rigidbody Collider Renderer|0,0,-4.5|1.15,1.15,1.15|Ball",
		"Prefabs/RubberBalls/The_Tiger|The_Tiger/Trail|TrailRenderer",
		"Prefabs/RubberBalls/The_Tiger|The_Tiger/ShockWave|ParticleSystem",
		"Prefabs/Skull|Skull|Renderer",
		"Prefabs/Coin|Coin|Collect Renderer",
		"Prefabs/Spot|Spot|Renderer",
		"Prefabs/BonusAidPro|BonusAidPro|Collider Renderer RotateScript|0,0,-7|1.2,1.2,0.1",
		"Prefabs/BonusAidVid|BonusAidVid|Collider Renderer RotateScript|0,0,-7|1.2,1.2,0.1",
		"Prefabs/0+|DanceDude|Renderer Dance",
		"Prefabs/Bonus_0|Bonus_0|Renderer Dance",
		"Prefabs/Bonus_1|Bonus_1|Renderer Dance",
		"Prefabs/Bonus_2|Bonus_2|Renderer Dance",
		"Prefabs/Bonus_3|Bonus_3|Renderer Dance",
		"Prefabs/Bonus_4|Bonus_4|Renderer Dance",
		"Prefabs/CURSOR|CURSOR|Renderer",
		"Prefabs/MapCursor|MapCursor|Renderer",
		"Prefabs/OptionsCursor|OptionsCursor|Renderer",
		"Prefabs/ArrowCursor|ArrowCursor|Renderer",
		"Prefabs/ModeCursor|ModeCursor|Renderer",
		"Prefabs/BombCursor|BombCursor|Renderer",
	};

	// The level objects, each in a level a player can reach: world, level, then as above. The
	// gravity field of world 7, level 0 is left at zero: a weightless level, in a world that
	// TransitionManager.Reload builds again on a retry.
	static readonly string[] s_LevelObjects =
	{
		"0|0|Level/Flower|Renderer Dance|-2,-4,0",
		"0|2|Level/VacuumZone|Collider Vacuum|0,-3,-4.5|4,2,1",
		"0|3|Level/SlowTimeZone|Collider SlowTime|0,0,-4.5|4,4,1",
		"0|4|Level/ShrinkZone|Collider Shrink|0,-3,-4.5|4,2,1",
		"5|0|Level/AntiBounceZone|Collider AntiBounce|0,-3,-4.5|4,2,1",
		"5|1|Level/LockedBall|LockBalls Rigidbody Collider Renderer|-2,-2,-4.5",
		"5|2|Level/Platform|Move Renderer|0,-3,0",
		"5|2|Level/Platform/ArkanoidZone|Collider Arkanoid|0,0,-4.5|4,2,1",
		"5|3|Level/CloneBall|CloneBallBehaviour Rigidbody Collider Renderer|-5,0,-4.5",
		"5|4|Level/Crate|Shadow Renderer Collider|1,-4,-4.5",
		"7|0|Level/GravityField|Gravity",
	};

	public static void Build()
	{
		// Engine.Prefab is false for the scene objects, true only around the prefab and level
		// templates, and false again before the clips and materials.
		Engine.Prefab = false;
		foreach (string line in s_Objects)
		{
			Make(line.Split('|'), null);
		}
		foreach (string sound in s_Sounds)
		{
			// Sound rows are built as strings so they pass through the same Make path as the table
			// rows.
			GameObject source = Make(("/CONSTANTS/SOUNDS/" + sound + "|AudioSource").Split('|'), null);
			source.GetComponent<AudioSource>().clip = new AudioClip("Sounds/" + sound, 1f);
		}
		for (int i = 0; i < 10; i++)
		{
			// Ten covers in a 5-by-2 grid: i % 5 picks the column and i / 5 the row, so COVER_7
			// stands at (-27 + 6, 3 - 3) = (-21, 0), and the columns run from x = -27 to -15.
			Make(("/CONSTANTS/CHECKPOINTS/COVER_" + i + "|Collider Renderer|" + (-27 + 3 * (i % 5)) + "," + (3 - 3 * (i / 5)) + ",0").Split('|'), null);
			foreach (string text in new[] { "Score", "Lives", "Bombs" })
			{
				Make(("/CONSTANTS/CHECKPOINTS/COVER_" + i + "/" + text + "|tk2dTextMesh").Split('|'), null);
			}
		}
		// Find returns null for a missing path, so these lines need the rows above to have made
		// the objects.
		Find("Scenery/Dancer").GetComponent<Dance>().Scale = true;
		Find("Scenery/Dancer").GetComponent<Dance>().Rotate = true;
		Find("Scenery/Dancer").GetComponent<Dance>().Move = true;
		Find("Scenery/Wheel").GetComponent<RotateScript>().Speed = 30f;
		Find("/CONSTANTS/MENU/MAIN_MODES/ChangeMode").GetComponent<RotateScript>().Speed = 4f;
		Find("/CONSTANTS/MENU/MAIN_MODES/ChangeMode").GetComponent<RotateScript>().ModeSwitch = true;
		ScaleCoinScript coin = Find("/CONSTANTS/HUD/MAIN_HUD/COMBOHUD/CoinIcon").GetComponent<ScaleCoinScript>();
		coin.TargetScale = new Vector3(1.3f, 1.3f, 1f);
		coin.TargetRot = new Vector3(0f, 0f, 15f);
		Find("SkyboxCamera").GetComponent<Skybox>().material = new Material("Skybox");

		Engine.Prefab = true;
		Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		foreach (string line in s_Prefabs)
		{
			string[] parts = line.Split('|');
			GameObject root;
			// TryGetValue leaves root null for the first row of a key; that row's object is then
			// stored as the root in both prefabs and Engine.Resources.
			prefabs.TryGetValue(parts[0], out root);
			// Skip drops the key column, leaving the s_Objects layout.
			GameObject go = Make(Skip(parts), root);
			if (root == null)
			{
				prefabs[parts[0]] = go;
				Engine.Resources[parts[0]] = go;
			}
		}
		// The ball settings go on the registered prefab itself, once all its rows are made.
		RubberScript ball = prefabs["Prefabs/RubberBalls/The_Tiger"].GetComponent<RubberScript>();
		ball.ConstForce = 2000f;
		ball.TimeCoef = 0.5f;
		ball.DistanceCoef = 0.05f;
		ball.GetComponent<Rigidbody>().drag = 0.5f;
		// Runs before Engine.Prefab is reset, so the level templates are made in the same mode as
		// the prefabs.
		BuildLevels();
		Engine.Prefab = false;

		// Three pop clips, seven soundtracks and six materials go straight into Engine.Resources
		// with no scene object.
		for (int i = 0; i < 3; i++)
		{
			Engine.Resources["Sounds/POP_" + i] = new AudioClip("Sounds/POP_" + i, 0.5f);
		}
		for (int i = 0; i < 7; i++)
		{
			Engine.Resources["Sounds/Soundtracks/" + i] = new AudioClip("Sounds/Soundtracks/" + i, 30f);
		}
		foreach (string material in new[] { "StarEmpty", "StarHalf", "StarFull", "Bomb", "Life", "Tick" })
		{
			Engine.Resources["Materials/" + material] = new Material(material);
		}
	}

	/// <summary>
	/// A hundred levels, each with its basket trigger at the level's basket position, and the
	/// world's materials, each world with its own colour.
	/// </summary>
	static void BuildLevels()
	{
		// 20 worlds of 5 levels give a hundred templates under Levels/World w/l/Level, matching
		// the bounds of LevelSettings.BasketPosition.
		for (int w = 0; w < 20; w++)
		{
			Material background = new Material("BackGround");
			// Red rises and green falls with the world while blue cycles every five worlds: world
			// 10 gives (0.65, 0.6, 0.5) and world 19 gives (0.965, 0.33, 0.58).
			background.color = new Color(0.3f + 0.035f * w, 0.9f - 0.03f * w, 0.5f + 0.02f * (w % 5), 1f);
			Engine.Resources["Levels/World " + w + "/Materials/BackGround"] = background;
			Engine.Resources["Levels/World " + w + "/Materials/BackPrint"] = new Material("BackPrint");
			Material floor = new Material("LevelFloor");
			// The floor runs from (0.2, 0.2, 0.8) in world 0 to (0.96, 0.2, 0.04) in world 19.
			floor.color = new Color(0.2f + 0.04f * w, 0.2f, 0.8f - 0.04f * w, 1f);
			Engine.Resources["Levels/World " + w + "/Materials/LevelFloor"] = floor;
			for (int l = 0; l < 5; l++)
			{
				// Each level gets its own root; passed to Make, it is what the Level segment of
				// Level/Basket names, so Basket becomes its child.
				GameObject level = new GameObject("Level");
				Vector2 basket = LevelSettings.BasketPosition[w, l];
				// Num writes the coordinates with a '.' decimal point so Vector can read them
				// back; world 0, level 1 gives position 5,0,-4.5 with scale 2,1,1.
				GameObject goal = Make(("Level/Basket|Collider GoalScript|" + Num(basket.x) + "," + Num(basket.y) + ",-4.5|2,1,1").Split('|'), level);
				// GoalScript scores from OnTriggerEnter, which needs the basket collider set as a
				// trigger.
				goal.GetComponent<Collider>().isTrigger = true;
				foreach (string line in s_LevelObjects)
				{
					string[] parts = line.Split('|');
					// The first two columns are compared as strings; every matching row is made,
					// so world 5, level 2 gets both Platform and its ArkanoidZone child.
					if (parts[0] == w.ToString() && parts[1] == l.ToString())
					{
						// Two Skips drop the world and level columns.
						Make(Skip(Skip(parts)), level);
					}
				}
				Engine.Resources["Levels/World " + w + "/" + l + "/Level"] = level;
			}
		}
		// These run once every template is registered; Child returns null for a missing name, so
		// each object named here must come from the matching row of s_LevelObjects.
		Child("Levels/World 0/2/Level", "VacuumZone").GetComponent<Vacuum>().Force = new Vector2(0f, -300f);
		Child("Levels/World 0/2/Level", "VacuumZone").GetComponent<Vacuum>().Bounciness = 0.3f;
		Child("Levels/World 5/1/Level", "LockedBall").GetComponent<Rigidbody>().isKinematic = true;
		Child("Levels/World 5/3/Level", "CloneBall").GetComponent<Rigidbody>().isKinematic = true;
		Child("Levels/World 5/3/Level", "CloneBall").GetComponent<CloneBallBehaviour>().ForceModifier = -1f;
		Child("Levels/World 0/0/Level", "Flower").GetComponent<Dance>().Rotate = true;
	}

	static GameObject Child(string resource, string name)
	{
		// GetComponentsInChildren<Transform> includes the root's own Transform, so the search
		// covers the root and every descendant at any depth, returning the first match in that
		// order.
		foreach (Transform child in ((GameObject)Engine.Resources[resource]).GetComponentsInChildren<Transform>())
		{
			if (child.name == name)
			{
				return child.gameObject;
			}
		}
		return null;
	}

	static string[] Skip(string[] parts)
	{
		// Returns the parts without the first element; parts must hold at least one.
		string[] rest = new string[parts.Length - 1];
		Array.Copy(parts, 1, rest, 0, rest.Length);
		return rest;
	}

	static string Num(float f)
	{
		// Invariant culture keeps '.' as the decimal point; a ',' would clash with the separators
		// Vector splits on.
		return f.ToString(CultureInfo.InvariantCulture);
	}

	static Vector3 Vector(string text, Vector3 otherwise)
	{
		// A missing or empty field keeps the given value, so a row such as
		// SkyboxCamera|Skybox|||SkyboxCam sets only components and tag.
		if (string.IsNullOrEmpty(text))
		{
			return otherwise;
		}
		// Expects three comma-separated numbers: extra ones are ignored and fewer throw
		// IndexOutOfRangeException.
		string[] v = text.Split(',');
		return new Vector3(float.Parse(v[0], CultureInfo.InvariantCulture), float.Parse(v[1], CultureInfo.InvariantCulture), float.Parse(v[2], CultureInfo.InvariantCulture));
	}

	public static GameObject Find(string path)
	{
		// Looks up without creating, so the result is null as soon as any segment is missing.
		return Walk(path, null, false);
	}

	static GameObject Walk(string path, GameObject root, bool create)
	{
		// Leading and trailing slashes are trimmed, so /CONSTANTS/HUD and CONSTANTS/HUD name the
		// same object.
		string[] names = path.Trim('/').Split('/');
		GameObject current = null;
		if (root != null)
		{
			current = root;
		}
		else
		{
			// The first parentless object of that name in Engine.Objects is used; a new root is
			// made only when creating.
			foreach (GameObject go in Engine.Objects)
			{
				if (go.transform.parent == null && go.name == names[0])
				{
					current = go;
					break;
				}
			}
			if (current == null && create)
			{
				current = new GameObject(names[0]);
			}
		}
		for (int i = 1; i < names.Length && current != null; i++)
		{
			GameObject next = null;
			// GetComponentsInChildren returns every descendant, so the parent test keeps direct
			// children only; with no break, the last child of that name wins.
			foreach (Transform child in current.GetComponentsInChildren<Transform>())
			{
				if (child.parent == current.transform && child.name == names[i])
				{
					next = child.gameObject;
				}
			}
			if (next == null && create)
			{
				// Parents made along the way sit at their parent's origin with unit scale, so they
				// do not shift the place or size a row gives its child.
				next = new GameObject(names[i]);
				next.transform.parent = current.transform;
				next.transform.localPosition = Vector3.zero;
				next.transform.localScale = Vector3.one;
			}
			current = next;
		}
		return current;
	}

	/// <summary>
	/// Makes the object at the path (its parents too, where missing) with its components, place,
	/// scale and tag; components ending in ":TEXT" start their text mesh with that text.
	/// </summary>
	static GameObject Make(string[] parts, GameObject root)
	{
		// Walk reuses an object that already exists, so a second row with the same path adds
		// components to it and may overwrite its place, scale and tag.
		GameObject go = Walk(parts[0], root, true);
		if (parts.Length > 1 && parts[1].Length > 0)
		{
			// Splits at the first ':' only, so the text may contain ':'; the object needs a
			// tk2dTextMesh by then, as in tk2dTextMesh:CHECKPOINT!.
			string[] componentsAndText = parts[1].Split(new[] { ':' }, 2);
			// Names are separated by single spaces; Add throws for any it cannot find.
			foreach (string component in componentsAndText[0].Split(' '))
			{
				Add(go, component);
			}
			if (componentsAndText.Length > 1)
			{
				go.GetComponent<tk2dTextMesh>().text = componentsAndText[1];
			}
		}
		// Position and scale are local, relative to the parent Walk found or made.
		go.transform.localPosition = Vector(parts.Length > 2 ? parts[2] : null, go.transform.localPosition);
		go.transform.localScale = Vector(parts.Length > 3 ? parts[3] : null, go.transform.localScale);
		if (parts.Length > 4)
		{
			// The tag is set only when a fifth field exists.
			go.tag = parts[4];
		}
		return go;
	}

	static Component Add(GameObject go, string typeName)
	{
		// The name is looked up in the assembly holding GameManager, first as given and then with
		// the UnityEngine. prefix, so Collider resolves to UnityEngine.Collider when that assembly
		// has no type named plainly Collider.
		Type type = typeof(GameManager).Assembly.GetType(typeName) ?? typeof(GameManager).Assembly.GetType("UnityEngine." + typeName);
		if (type == null)
		{
			throw new ArgumentException("no component " + typeName);
		}
		// AddComponent<T> is called through reflection because the type is known only at run time.
		return (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
	}
}
