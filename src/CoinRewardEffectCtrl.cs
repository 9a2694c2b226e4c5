/*
 * Plays a burst of jumping coins: each time the object is enabled it takes 20 coin objects from
 * the shared pool and starts each on a random jump from a point 1.52 units along z from
 * followCamera, tracking them in cubes. When disabled it stops every tracked coin, hands it back
 * to the pool and empties the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinRewardEffectCtrl : MonoBehaviour {

	public GameObject followCamera;

	List<GameObject> cubes;

	void Awake() {
		// Created in Awake, which runs before the first OnEnable, so the list exists when the
		// first coins are added.
		cubes = new List<GameObject>();
	}

	void Start () {
	}
	
	void Update () {
	}

	void OnDisable() {
		foreach (GameObject cube in cubes) {
			cube.GetComponent<GiftCoinCtrl>().StopJump();
			Pool.Instance.ReleaseObject(cube);
		}
		cubes.Clear();
		Debug.Log("CoinRewardEffect - OnDisable");
	}

	void OnEnable() {
		for (int i = 0; i < 20; i++) {
			Vector3 startPos = followCamera.transform.position + new Vector3(0, 0, 1.52f);
			// After the 0.8 factor, speed falls between 1.2 and 1.6.
			float speed = Random.Range(1.5f, 2) * 0.8f;
			float angle = Random.Range(0, 360);
			float w = Random.Range(0.7f, 1.1f);
			float h = Random.Range(0.4f, 0.6f);
			Vector3 direction = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
			GameObject iCube = Pool.Instance.GetObject(EntityType.GiftCoin);
			iCube.transform.position = startPos;
			iCube.GetComponent<GiftCoinCtrl>().StartJump(direction, speed, w, h);
			iCube.transform.rotation = Quaternion.Euler(0, Random.Range(0, 180), 0);
			iCube.transform.localScale = new Vector3(0.17f, 0.17f, 0.17f);
			iCube.layer = gameObject.layer;
			cubes.Add(iCube);
		}
	}
}
