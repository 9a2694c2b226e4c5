/*
 * Runs the gift-opening sequence each time the object is enabled. The gift slides in, squeezes,
 * shakes, then grows and fades while 20 pooled coins jump out. A quick screen fade then reveals
 * the coin panel, and the gift's coins are consumed and added to the player's total. Disabling
 * hides the panel and stops every spawned coin and returns it to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GiftBoxCtrl : MonoBehaviour {

	public GameObject giftObject;
	public Camera giftCamera;
	public Material giftMat;
	public GameObject coinPanel;
	public Text coinText;

	public AudioController audioCtrl;

	List<GameObject> cubes;

	void Awake() {
		cubes = new List<GameObject>();
	}

	void Start () {
	}
	
	void OnEnable() {
		StartCoroutine(StartAnimate());
		// Animate coin text color
		Menu.Instance.InGameMenu.AnimateCoinTextColor();
	}

	void OnDisable() {
		coinPanel.SetActive(false);
		foreach (GameObject cube in cubes) {
			cube.GetComponent<GiftCoinCtrl>().StopJump();
			Pool.Instance.ReleaseObject(cube);
		}
		cubes.Clear();
	}

	IEnumerator StartAnimate() {
		coinPanel.SetActive(false);

		Vector3 toLocalPos = giftObject.transform.localPosition;
		// PlayCounter gifts are drawn at 0.65 scale and other gift types at full size; the squeeze
		// step multiplies by this factor too.
		float giftScale = TimeCtrl.CurrentGiftType == TimeCtrl.GiftType.PlayCounter ? 0.65f : 1;
		
		// toLocalPos keeps the resting position; the gift is put at local x 1, and MoveGO brings
		// it back in 0.4 s.
		giftObject.transform.localPosition = new Vector3(1, toLocalPos.y, toLocalPos.z);

		giftObject.transform.localScale = new Vector3(giftScale, giftScale, giftScale);

		giftMat.SetFloat("_Alpha", 1);

		GameUtil.MoveGO(this, giftObject, 0.4f, transform.TransformPoint(toLocalPos), 0);

		// 0.8 s covers the 0.4 s move plus a 0.4 s pause.
		yield return new WaitForSeconds(0.4f + 0.4f);


		GameUtil.ScaleGO(this, giftObject, 0.1f, new Vector3(0.95f * giftScale, 0.95f * giftScale, 0.95f * giftScale), 0);

		yield return new WaitForSeconds(0.1f);

		GameSound.PlaySoundEffect(audioCtrl.giftTensionSource);

		GameUtil.ShakeGO(this, giftObject, 0.01f, 1.9f);

		// The 2 s wait covers the 1.9 s shake.
		yield return new WaitForSeconds(2f);

		GameUtil.ScaleGO(this, giftObject, 0.2f, new Vector3(3f, 3f, 3f), 0);
		GameUtil.FadeGO(this, giftMat, "_Alpha", 0.2f, 0, 0);

		// Create cubes
		for (int i = 0; i < 20; i++) {
			Vector3 startPos = giftObject.transform.position + new Vector3(-0.6f, -0.15f, 0)
				+ new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f));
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
			iCube.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
			iCube.layer = gameObject.layer;
			cubes.Add(iCube);
		}
		GameSound.PlaySoundEffect(audioCtrl.giftCoinDropSource);

		// Fade in and set coin panel active on half of the way to scale bigger
		ScreenFadeCtrl.Instance.StartFade(ScreenFadeCtrl.FadeType.IN, 0.1f);
		
		yield return new WaitForSeconds(0.1f);
		
		coinPanel.SetActive(true);
		
		// The reward is taken only at this point, so it is added only if the sequence runs this
		// far.
		TimeCtrl.BonusCoin = TimeCtrl.ConsumeGift();
		coinText.text = TimeCtrl.BonusCoin.ToString();
		Settings.AddCoin(TimeCtrl.BonusCoin, true);

		yield return new WaitForSeconds(0.1f);
		ScreenFadeCtrl.Instance.StartFade(ScreenFadeCtrl.FadeType.OUT, 0.2f);
	}

	/// <summary>
	/// Maps 0 to 0 and 1 to 1, rising fast at first: 0.5 gives about 0.71.
	/// </summary>
	float SinOut(float t) {
		return Mathf.Sin(t * Mathf.PI / 2);
	}
}
