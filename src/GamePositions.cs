/*
 * Holds the player spawn points and headings for three maps, and switches on a random subset of
 * the scene's coin objects for collect levels. GameManager.SetStats passes a map's position and
 * direction for the same index, so each Pos method pairs with the Dir method of its map.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class GamePositions : MonoBehaviour {
	public List <GameObject> coins;

	/// <summary>
	/// Picks count distinct coins. Each chosen coin is enabled and removed from the list, so it
	/// cannot be picked again and the list shrinks for later calls. count must not exceed
	/// coins.Count.
	/// </summary>
	public void EnableCoins (int count) {
		for (int i = 0; i < count; i++) {
			int randomIndex = Random.Range (0, coins.Count);
			coins [randomIndex].SetActive (true);
			coins.Remove (coins [randomIndex]);
		}	
	}

	/// <summary>
	/// Indices 1 to 6 each have their own spawn point. Index 0 and any other value fall to the
	/// default point, which is how SetLevel's index 0 is served.
	/// </summary>
	public Vector3 ApocalPos (int i) {
		switch (i) {
		case 1:
			return new Vector3 (111.11f, 33.48f, 363.36f);
		case 2:
			return new Vector3 (96.09f, 31.58f, 241.83f);
		case 3:
			return new Vector3 (229.8f, 34.91f, 233.29f);
		case 4:
			return new Vector3 (384.83f, 33.61f, 266.93f);
		case 5:
			return new Vector3 (304.76f, 20.53f, 385.06f);
		case 6:
			return new Vector3 (215.19f, 30.46f, 397.36f);
		default:
			return new Vector3 (167.68f, 19.65f, 173.42f);
		}
	}
	
	/// <summary>
	/// Yaw in degrees about the vertical axis for the matching ApocalPos index, applied through
	/// eulerAngles.
	/// </summary>
	public float ApocalDir (int i) {
		switch (i) {
		case 1:
			return 125;
		case 2:
			return 20;
		case 3:
			return 87;
		case 4:
			return 313;
		case 5:
			return 208;
		case 6:
			return 188;
		default:
			return 68;
		}
	}

	/// <summary>
	/// Same indexing as ApocalPos: 1 to 6 have their own points, and every other value gets the
	/// default point.
	/// </summary>
	public Vector3 CavePos (int i) {
		switch (i) {
		case 1:
			return new Vector3 (125.64f, 5.4f, 168.29f);
		case 2:
			return new Vector3 (61.49f, 4.96f, 104.29f);
		case 3:
			return new Vector3 (-9.38f, -4.61f, 0.34f);
		case 4:
			return new Vector3 (-90.53f, 1.95f, -0.77f);
		case 5:
			return new Vector3 (161.31f, 2.07f, 2.5f);
		case 6:
			return new Vector3 (139.17f, -2.05f, -75.85f);
		default:
			return new Vector3 (18.99f, 1.55f, -71.44f);
		}
	}

	public float CaveDir (int i) {
		switch (i) {
		case 1:
			return 180;
		case 2:
			return 122;
		case 3:
			return 205;
		case 4:
			return 95;
		case 5:
			return 147;
		case 6:
			return 329;
		default:
			return 187;
		}
	}

	public Vector3 SnowPos (int i) {
		switch (i) {
		case 1:
			return new Vector3 (94.54f, 0.08f, 64.08f);
		case 2:
			return new Vector3 (152.57f, 1.3f, 117.41f);
		case 3:
			return new Vector3 (121.82f, 0.08f, 217.34f);
		case 4:
			return new Vector3 (49.53f, 0.57f, 163.02f);
		case 5:
			return new Vector3 (70.93f, 0.24f, 59.92f); 
		case 6:
			return new Vector3 (164.64f, 0.41f, 59.64f);
		default:
			return new Vector3 (176.78f, 0.13f, 131.87f);
		}
	}
	
	public float SnowDir (int i) {
		switch (i) {
		case 1:
			return 62;
		case 2:
			return 67;
		case 3:
			return 224;
		case 4:
			return 151;
		case 5:
			return 43;
		case 6:
			return 37;
		default:
			return 149;
		}
	}
}
