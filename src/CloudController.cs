/*
 * Spawns six cloud models in shuffled order along z, moves them toward the camera each frame, and
 * sends the front cloud to the back of the row once it passes z = -5. ChangeSeason stores the new
 * cloud colour and keeps the previous one; new and recycled clouds take the new colour at once,
 * while OnStartChangeBackgroundColor starts a blend of the existing clouds over the camera
 * ColorBackground's blendDuration.
 */
using UnityEngine;
using System.Collections.Generic;

public class CloudController : MonoBehaviour {

	private const string ColorPropertyName = "_Color";
	private const string SideColorPropertyName = "_SideColor";

	public float CloudMinY;
	public float CloudMaxY;
	public float CloudDz;
	public float CloudX;

	/// <summary>
	/// Used as a queue: Update only checks index 0 for recycling, and GetAddedCloudPos places each
	/// new cloud relative to the last entry.
	/// </summary>
	private List<GameObject> clouds;
	private BattleController battle;

	private Color cloudColor;
	private Color oldCloudColor;
	private Color cloudSideColor;
	private bool isChangingColor;
	private float changeColorTimeCounter;
	private float changeColorTotalTime;

	void Awake () {
		clouds = new List<GameObject> ();
		isChangingColor = false;
	}

	void Start () {
		battle = BattleController.Instance;
		changeColorTotalTime = Camera.main.GetComponent<ColorBackground> ().blendDuration;
		int[] cloudIndices = new[] {1, 2, 3, 4, 5, 6};
		cloudIndices = MathUtils.Shuffle (cloudIndices);
		for (int i = 0; i < cloudIndices.Length; i++) {
			Vector3 pos = GetAddedCloudPos ();
			GameObject cloudPrefab = (GameObject)Resources.Load ("Model/Cloud/Cloud_0" + cloudIndices [i]);
			GameObject cloud = Instantiate (cloudPrefab, pos, Quaternion.identity) as GameObject;
			cloud.transform.SetParent (BattleController.Instance.transform, true);
			clouds.Add (cloud);
			SetCloudColor (cloud);
		}
	}

	void Update () {
		if (isChangingColor) {
			changeColorTimeCounter += Time.deltaTime;
			// Every cloud gets the same colour; clouds recycled mid-blend already hold cloudColor,
			// so the check below leaves them alone.
			Color lerpedColor = Color.Lerp (oldCloudColor, cloudColor, changeColorTimeCounter / changeColorTotalTime);
			foreach (GameObject obj in clouds) {
				Material mat = obj.GetComponent<Renderer> ().material;
				Color currentColor = mat.GetColor (ColorPropertyName);
				if (isChangingColor && !currentColor.Equals(cloudColor)) {
					mat.SetColor (ColorPropertyName, lerpedColor);
				}
			}
			// On the last blend frame t is at least 1, which Color.Lerp clamps, so the clouds end
			// on cloudColor.
			isChangingColor = changeColorTimeCounter < changeColorTotalTime;
		}

		//Update clouds position in z-axis relating to hero position.
		foreach (GameObject cloud in clouds) {
			// Drifts 1.05 units per second plus a fifth of the hero's z step; with deltaTime 0.02
			// and HeroDz 0.5 a cloud moves -0.021 - 0.1 = -0.121.
			cloud.transform.position += new Vector3 (0, 0, -Time.deltaTime * 1.05f - battle.HeroDz * 0.2f);
		}
		//Move the passed cloud to the back of the queue
		GameObject nextCloud = clouds[0];
		if (nextCloud.transform.position.z < -5) {
			nextCloud.transform.position = GetAddedCloudPos ();
			clouds.RemoveAt (0);
			clouds.Add (nextCloud);
			SetCloudColor (nextCloud);
		}
	}

	private Vector3 GetAddedCloudPos() {
		float newPz = 0f;
		if (clouds.Count > 0) {
			// The first cloud goes at z 0; each later one lies CloudDz plus a random 1 to 3 units
			// past the last in the list.
			newPz = clouds [clouds.Count - 1].transform.position.z + CloudDz + Random.Range (1f, 3f);
		} 
		return new Vector3(CloudX, Random.Range(CloudMinY, CloudMaxY), newPz);
	}

	private void SetCloudColor(GameObject cloud) {
		cloud.GetComponent<Renderer> ().material.SetColor (ColorPropertyName, cloudColor);
		cloud.GetComponent<Renderer> ().material.SetColor (SideColorPropertyName, cloudSideColor);
	}

	public void ChangeSeason(Color newCloudColor) {
		oldCloudColor = cloudColor;
		cloudColor = newCloudColor;
		// The side colour is white for every season.
		cloudSideColor = Color.white;
	}

	public void OnStartChangeBackgroundColor() {
		isChangingColor = true;
		changeColorTimeCounter = 0.0f;
	}
}
