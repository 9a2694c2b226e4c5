/*
 * Keeps two rows of pooled, season-themed trees beside the track, four on the left and three on
 * the right at start, and moves them toward the camera by HeroDz each frame. When a row's front
 * tree passes nearZ it is released to the pool and a new one is added behind the last, so each row
 * keeps its count. ChangeSeason sets the tree type, x/y placement and rotation that every later
 * AddTree uses, and swaps each tree lying beyond the last enemy for one of the new type.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreesController : MonoBehaviour {

	//Left Trees
	private const float LeftTreeStartZ = 0f;
	/// <summary>
	/// Left trees are 17 plus up to 5 random units apart in z; right trees 20 plus up to 2.
	/// </summary>
	private const float LeftDistancePerTree = 17f;
	private const float LeftRandomShiftPerTree = 5f;

	/// <summary>
	/// Scales a left spring tree may get; AddTree shifts the larger ones in x.
	/// </summary>
	private readonly float[] CactusScales = new[] {0.85f, 1f, 1.15f, 1.3f};
	private readonly Vector2 LeftCactusPosXY = new Vector2(-2f, -0.41999996f);
	private readonly Vector2 LeftSnowmanPosXY = new Vector2(-2.4f, -0.8999999f);
	private readonly Vector2 LeftLavaPosXY = new Vector2(-2f, 1.08f);
	private readonly Vector2 LeftBalmPosXY = new Vector2(-3.5f, -0.41999996f);

	//Right Trees
	private const float RightTreeStartZ = 0f;
	private const float RightDistancePerTree = 20f;
	private const float RightRandomShiftPerTree = 2f;
	private readonly Vector2 RightCactusPosXY = new Vector2(5.7f, -0.41999996f);
	private readonly Vector2 RightSnowmanPosXY = new Vector2(5.7f, -0.8999999f);
	private readonly Vector2 RightLavaPosXY = new Vector2(5.5f, 0.7800001f);
	private readonly Vector2 RightBalmPosXY = new Vector2(5.7f, -0.41999996f);

	/// <summary>
	/// z below which a row's front tree is recycled.
	/// </summary>
	public float nearZ = -9;
	//List of Trees on the left
	private List<GameObject> leftTrees;
	//List of Trees on the right
	private List<GameObject> rightTrees;

	private Vector2 leftTreePosXY;
	private Vector2 rightTreePosXY;
	private float leftRotate;
	private float rightRotate;
	private EntityType treeType;

	void Awake() {
		leftTrees = new List<GameObject>();
		rightTrees = new List<GameObject>();
	}

	void Start() {
		for (int i = 0; i < 4; i++) {
			AddTree (true);
		}
		for (int i = 0; i < 3; i++) {
			AddTree (false);
		}
	}

	private void SetUpTreeType(EntityType treeType) {
		this.treeType = treeType;
		if (treeType == EntityType.WinterTree) {
			leftTreePosXY = LeftSnowmanPosXY;
			rightTreePosXY = RightSnowmanPosXY;
			// Y rotation in degrees for each side, applied through Quaternion.Euler in AddTree.
			leftRotate = 90f;
			rightRotate = -90f;
		} else if (treeType == EntityType.LavaTree) {
			leftTreePosXY = LeftLavaPosXY;
			rightTreePosXY = RightLavaPosXY;
			leftRotate = 0;
			rightRotate = 0;
		} else if (treeType == EntityType.SeaTree) {
			leftTreePosXY = LeftBalmPosXY;
			rightTreePosXY = RightBalmPosXY;
			leftRotate = -90;
			rightRotate = -90;
		} else { //SpringSeason
			leftTreePosXY = LeftCactusPosXY;
			rightTreePosXY = RightCactusPosXY;
			leftRotate = 180;
			rightRotate = 180;
		}
	}
		
	void Update() {
		UpdateTrees (true);
		UpdateTrees (false);
	}

	private void UpdateTrees(bool isLeft) {
		List<GameObject> trees = isLeft ? leftTrees : rightTrees;

		//Update trees position in z-axis relating to hero position.
		for (int i = 0; i < trees.Count; i++) {
			GameObject tree = trees [i];
			tree.transform.position += new Vector3 (0, 0, -BattleController.Instance.HeroDz);
		}
		//Recycle the first tree once it has passed
		GameObject firstTree = trees[0];
		if (firstTree.transform.position.z < nearZ) {
			RemoveTree (isLeft, firstTree);
			// Adding right after removing keeps the row's count fixed.
			AddTree (isLeft);
		}
	}

	private void AddTree(bool isLeft) {
		List<GameObject> trees = isLeft ? leftTrees : rightTrees;
		float startZ = isLeft ? LeftTreeStartZ : RightTreeStartZ;
		float distancePerTree = isLeft ? LeftDistancePerTree : RightDistancePerTree;
		float randomShiftPerTree = isLeft ? LeftRandomShiftPerTree : RightRandomShiftPerTree;
		// Read from the latest SetUpTreeType, so a tree takes the season current when it is added.
		Vector2 treePosXY = isLeft ? leftTreePosXY : rightTreePosXY;
		float rotate = isLeft ? leftRotate : rightRotate;

		float newPz = startZ;
		if (trees.Count > 0) {
			// Example: last left tree at z 30 and Random.value 0.4 give 30 + 17 + 0.4 × 5 = 49.
			newPz = trees [trees.Count - 1].transform.position.z + GetRandomTreeDz (distancePerTree, randomShiftPerTree);
		} 
		GameObject newTree = Pool.Instance.GetObject (treeType);
		trees.Add (newTree);
		newTree.transform.position = new Vector3(treePosXY.x, treePosXY.y, newPz);
		newTree.transform.rotation = Quaternion.Euler(0, rotate, 0);

		//Randomly scale the left spring trees
		if (treeType == EntityType.SpringTree) {
			float scale;
			// The new tree is already in its list, so the first two left trees keep scale 1 and
			// the third is the first to get a random one.
			if (leftTrees.Count < 3) {
				scale = 1;
			} else {
				// Right spring trees always use scale 1.
				scale = isLeft ? MathUtils.GetRandomItem<float> (CactusScales) : 1f;
			}
			Vector3 fixShift = Vector3.zero;
			// Scale 1.3 moves the tree 0.6 toward negative x, 1.15 moves it 0.3, and 0.85 or 1
			// leave it in place.
			if (scale > 1.2f) {
				fixShift = new Vector3 (-.6f, 0, 0);
			} else if (scale > 1 && scale <= 1.2f) {
				fixShift = new Vector3 (-.3f, 0, 0);
			}
			newTree.transform.position += fixShift;
			newTree.transform.localScale = new Vector3 (scale, scale, scale);
		} else if (treeType == EntityType.SeaTree) {
			//Shrink the right sea trees
			if (!isLeft) {
				// Right sea trees always use 0.9; left ones get no scale here.
				float scale = 0.9f;
				newTree.transform.localScale = new Vector3 (scale, scale, scale);
			}
		}
	}

	private void RemoveTree(bool isLeft, GameObject tree) {
		if (isLeft) {
			leftTrees.Remove (tree);
		} else {
			rightTrees.Remove (tree);
		}
		// Removed from its list first, so UpdateTrees no longer moves it once it is back in the
		// pool.
		Pool.Instance.ReleaseObject (tree);
	}

	private void AddTree(bool isLeft, int count) {
		for (int i = 0; i < count; i++) {
			AddTree (isLeft);
		}
	}

	private void RemoveTree(bool isLeft, List<GameObject> removedTrees) {
		foreach (GameObject tree in removedTrees) {
			RemoveTree (isLeft, tree);
		}
	}

	private float GetRandomTreeDz(float prefDistance, float prefShift) {
		// Random.value lies in 0..1 inclusive, so the gap lies between prefDistance and
		// prefDistance + prefShift.
		return prefDistance + UnityEngine.Random.value * prefShift;
	}

	public void ChangeSeason(Season season) {
		// A season matching none of the branches keeps the previous tree setup, but the trees
		// below are still replaced.
		if (season == Season.Spring) {
			SetUpTreeType (EntityType.SpringTree);
		} else if (season == Season.Winter) {
			SetUpTreeType (EntityType.WinterTree);
		} else if (season == Season.Lava) {
			SetUpTreeType (EntityType.LavaTree);
		} else if (season == Season.Sea) {
			SetUpTreeType (EntityType.SeaTree);
		}
		//Replace trees beyond the last enemy with trees of the new season
		List<GameObject> removedTreeList = new List<GameObject>();
		foreach (GameObject tree in leftTrees) {
			if (tree.transform.position.z > BattleController.Instance.LastEnemyPosZ) {
				removedTreeList.Add(tree);
			}
		}
		RemoveTree (true, removedTreeList);
		// Replacements go behind the remaining last tree with the new setup; if every tree was
		// beyond the last enemy the row restarts at z 0.
		AddTree (true, removedTreeList.Count);
		// Cleared so the same list can collect the right row.
		removedTreeList.Clear ();

		foreach (GameObject tree in rightTrees) {
			if (tree.transform.position.z > BattleController.Instance.LastEnemyPosZ) {
				removedTreeList.Add (tree);
			}
		}
		RemoveTree (false, removedTreeList);
		AddTree (false, removedTreeList.Count);
	}

}
