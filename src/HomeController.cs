/*
 * Runs the home screen. It preloads the battle scene additively with activation held back, and
 * once loading reaches 0.9 it fills the world with 45 scrolling brick rows and six clouds and
 * plays a timed entrance of the title and menu UI. Each frame, rows and clouds move toward
 * negative z and the front one is recycled to the back. Play and tutorial exit fade the screen,
 * destroy the home root and let the preloaded scene activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class HomeController : MonoBehaviour {
	private const string ColorPropertyName = "_Color";
	private const string SideColorPropertyName = "_SideColor";
	
	private const float FadeDuration = 0.25f;
	
	public GameObject prefFlipLb;
	public GameObject prefHippoLb;
	public GameObject playPanel;
	public GameObject mellaLinPanel;
	public GameObject bottomPanel;
	public GameObject howPlayPanel;
	public GameObject prefFaderCanvas;
	public GameObject prefBrick;
	public GameObject soundOnBtn;
	public GameObject soundOffBtn;
	public AudioSource bgAudioSource;
	public AudioSource buttonAudioSource;
	public GameObject dotPanel;
	public float CloudMinY, CloudMaxY, CloudDz, CloudX;
	public Material prefBrickMaterial;
	public Texture prefBrickTexture;
	public Color cloudColor;
	
	public RectTransform soundOnTransform;
	public RectTransform soundOffTransform;
	public RectTransform rateTransform;
	public RectTransform helpTransform;
	public RectTransform removeAdsTransform;

	// Enemies in game
	private List<EnemyRow> enemies;
	private EnemiesData enemiesData;
	private Plane[] cameraPlanes;

	// Clouds
	private List<GameObject> clouds;

	private Vector2 flipLbToPos = new Vector2(0, 678);
	private Vector2 hippoLbToPos = new Vector2(0, 350);
	private Vector2 noPowerToPos;	// Will be initialized when game starts.
	private Vector2 dotToPos = new Vector2(83, 785);
	private float leftMostEnemyZ;
	private AsyncOperation asyncBattleLoader;
	private Transform root;
	private GameObjectPool brickPool;
	
	void Awake () {
		Application.targetFrameRate = 60;
		
		// Fader
		if (ScreenFadeCtrl.Instance == null) {
			// The fader persists across scenes, so it is created only when none exists; if one
			// already exists, it is faded out instead.
			GameObject.Instantiate(prefFaderCanvas);
		} else {
			ScreenFadeCtrl.Instance.StartFade(ScreenFadeCtrl.FadeType.OUT, FadeDuration);
		}
		
		// Destroy BattleController if exist.
		if (BattleController.Instance != null) {
			GameObject.Destroy(BattleController.Instance.gameObject);
		}
		
		// Pool
		brickPool = new GameObjectPool(EntityType.Enemy, prefBrick, 80, this.gameObject);
		
		dotPanel.SetActive(false);
		
	}

	void Start() {
		
		// Bricks and clouds are parented to this root so StartBattleWithFade can destroy them all
		// at once.
		root = GameObject.Find("HomeRoot").transform;
		prefBrickMaterial.SetTexture("_BlendTex", prefBrickTexture);
		prefBrickMaterial.SetFloat("_ZBlendStart", -100);
		prefBrickMaterial.SetFloat("_ZBlendEnd", -90);
		
		// Left most Z
		Plane leftPlane = CameraUtils.LeftPlane(Camera.main);
		Vector3 hit;
		// leftMostEnemyZ is where this ray along negative z meets the camera's left frustum plane,
		// or -10 if there is no hit; every row receives the value.
		Ray ray = new Ray(new Vector3(0, 2.3f, 0), -Vector3.forward);
		leftMostEnemyZ = -10f;
		if (CameraUtils.Intersect(leftPlane, ray, out hit)) {
			leftMostEnemyZ = hit.z;
		}
		
		// Add the clouds to the world
		clouds = new List<GameObject>();
		
		enemiesData = new EnemiesData(false, false);
		enemies = new List<EnemyRow>();
		
		// MELLALIN position
		float width = GameObject.Find("Canvas").GetComponent<RectTransform>().rect.size.x;
		// Worked example: a 1080-wide canvas gives mellaLinPanel a resting x of 279 and a start x
		// of 808; the labels start at -1052 and 1052 and both slide to x 0.
		noPowerToPos = new Vector2(width/2 - 261, 473);
		mellaLinPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(width/2 + 268, noPowerToPos.y);
		prefFlipLb.GetComponent<RectTransform>().anchoredPosition = new Vector2(-width/2 - 512, flipLbToPos.y);
		prefHippoLb.GetComponent<RectTransform>().anchoredPosition = new Vector2(width/2 + 456, hippoLbToPos.y);

		// An x scale of 0 hides the bottom panel until Scale grows it during Init's timeline.
		bottomPanel.GetComponent<RectTransform>().localScale = new Vector3(0, 1, 1);
		
		StartCoroutine(StartLoad());
		// Show banner when ads time.
		if (Billing.ShouldShowAds()) {
			Screw.Heyzap.ShowBanner();
		}
		UpdateSoundBtn();
		RepositionMenuItem(Billing.ShouldShowAds());
		if (GameSound.BackgroundMusicEnabled) {
			bgAudioSource.Play();
		}
		Screw.Grayscale.DisableGrayscale();
		Promotion.SetReadyToShow();
	}
	
	private void OnEnable() {
		EventManager.StartListening("PURCHASE_FINISH", OnPurchaseFinish);
	}

	private void OnDisable() {
		EventManager.StopListening("PURCHASE_FINISH", OnPurchaseFinish);
	}

	private void OnPurchaseFinish(object obj) {
		RepositionMenuItem(Billing.ShouldShowAds());
	}
	
	private IEnumerator StartLoad() {
		asyncBattleLoader = Application.LoadLevelAdditiveAsync(1);
		asyncBattleLoader.allowSceneActivation = false;
		// With allowSceneActivation false, Unity holds progress at 0.9, so the loop waits for that
		// value rather than 1.
		while(asyncBattleLoader.progress < 0.9f) {
			yield return null;
		}
		Init();
	}
	
	private void Init() {
		// Add enemies to the world. 3 rows per screen
		for (int i = 0; i < 15*3; ++i) {
			// 45 rows in all; UpdateEnemies adds a row for each one it removes, so the count stays
			// at 45.
			AddEnemy();
		}

		// The shuffled ids 1 to 6 load Cloud_01 to Cloud_06 once each, in random order.
		int[] array = new int[]{1, 2, 3, 4, 5, 6};
		array = MathUtils.Shuffle(array);
		// Add some clouds
		for (int i = 0; i < array.Length; i++) {
			Vector3 cloudPos = GetAddedCloudPos();
			GameObject cloudPref = Resources.Load<GameObject>("Model/Cloud/Cloud_0" + array[i]);
			GameObject cloud = Instantiate(cloudPref, cloudPos, Quaternion.identity) as GameObject;
			cloud.transform.SetParent(root, true);
			clouds.Add(cloud);
			
			SetCloudColor(cloud);
		}

		// Entrance timeline in seconds: labels from 0.1, dots from 0.7, play panel from 0.8,
		// mellaLinPanel from 1.3, bottom panel from 1.5.
		GameUtil.MoveUI(this, prefFlipLb, flipLbToPos, 0.55f, 0.1f);
		GameUtil.MoveUI(this, prefHippoLb, hippoLbToPos, 0.55f, 0.1f);

		StartCoroutine(GameUtil.StartSetActive(dotPanel, true, 0.7f));
		Vector2 from = dotPanel.GetComponent<RectTransform>().anchoredPosition;
		// The duration is distance over 250, which gives a constant speed: 500 units away takes 2
		// s.
		GameUtil.MoveUI(this, dotPanel, dotToPos, (from - dotToPos).magnitude / 250f, 0.7f);
		
		GameUtil.FadeInUI(this, playPanel, 1f, 0.8f);
		GameUtil.MoveUI(this, mellaLinPanel, noPowerToPos, 0.3f, 1.1f + 0.2f);
		StartCoroutine(Scale(bottomPanel, 1, 1.1f + 0.4f));
	}	
	
	private IEnumerator Scale(GameObject obj, float duration, float timeWait) {
		// Real-time waits and unscaled deltas let this run even when Time.timeScale is 0.
		yield return StartCoroutine(WaitForRealSeconds(timeWait));
		Vector3 to = new Vector3(1, 1, 1);
		float elapsed = 0;
		Vector3 from = (Vector2)obj.transform.localScale;
		while (elapsed <= duration) {
			elapsed += Time.unscaledDeltaTime;
			obj.transform.localScale = Vector3.Lerp(from, to, quartEaseInOut(elapsed / duration));
			yield return null;
		}
		obj.transform.localScale = to;
	}
	
	/// <summary>
	/// Quartic ease in-out on 0..1: 0.25 gives 0.03125, 0.5 gives 0.5, and 0.75 gives 0.96875.
	/// </summary>
	private float quartEaseInOut(float time) {
		time *= 2;
		if (time < 1) return 0.5f * time * time * time * time;
		time -= 2;
		return -0.5f * (time * time * time * time - 2);
	}
	
	void Update () {
		// Update enemies position
		UpdateEnemies(1.8f * Time.deltaTime);

		// Update clouds position
		foreach (GameObject cloud in clouds) {
			// Clouds move 1.05 + 0.9 = 1.95 units per second toward negative z.
			cloud.transform.position += new Vector3(0, 0, 
				-Time.deltaTime * 1.05f - 4.5f * Time.deltaTime * 0.2f);
		}
		if (clouds.Count > 0) {
			// Only the front cloud is checked; once past z -5 it is placed behind the last cloud
			// and moved to the list's end, so the list stays ordered by z.
			if (clouds[0].transform.position.z < -5f) {
				GameObject firstCloud = clouds[0];
				firstCloud.transform.position = GetAddedCloudPos();
				clouds.RemoveAt(0);
				clouds.Add(firstCloud);
			}
		}
		
		if (Input.GetKeyDown(KeyCode.Escape)) {
			TimeCtrl.ScheduleNotification();
			Utils.FinishActivity();
		}
	}

	void UpdateEnemies(float heroDeltaPosZ) {
		// Update enemies position
		foreach (EnemyRow er in enemies) {
			er.AddPosZ(-heroDeltaPosZ);
		}
		
		// Check enemy outside of the camera
		if (enemies.Count > 0 && enemies[0].IsOutOfCamera(cameraPlanes)) {
			// Only the front row is tested, and it is recycled only when it is both outside the
			// camera and at negative z.
			if (enemies[0].Position.z < 0) {
				RemoveEnemy(enemies[0]);
				AddEnemy();
			}
		}
	}

	void AddEnemy () {
		float enemyRowPosZ = -8;
		
		if (enemies.Count > 0) {
			// The first row sits at z -8; each later row is placed BrickSize + BrickOffset beyond
			// the Idx1 position of the current last row.
			enemyRowPosZ = enemies[enemies.Count-1].GetPos(EnemyRow.Idx1).z + BattleController.BrickSize + BattleController.BrickOffset;
		}
		
		EnemiesData.Row row = enemiesData.Consume(1);
		EnemyRow enemyRow = new EnemyRow(new Vector3(0, 0, enemyRowPosZ));
		int brickCount = Random.Range(1, 4);
		// Each true flag in the consumed row pattern gets a pooled brick; a false flag leaves that
		// slot null.
		enemyRow.E1 = (row.b1) ? CreateEnemy() : null;
		enemyRow.E2 = (row.b2) ? CreateEnemy() : null;
		enemyRow.E3 = (row.b3) ? CreateEnemy() : null;
		enemyRow.LeftMostEnemyZ = leftMostEnemyZ;
		enemies.Add(enemyRow);
	}
	
	Enemy CreateEnemy() {
		GameObject eObject = brickPool.GetObject();
		eObject.transform.SetParent(root, true);
		return eObject.GetComponent<Enemy>();
	}

	void RemoveEnemy (EnemyRow enemyRow) {
		enemies.Remove(enemyRow);
		
		// Empty slots are null and skipped; every brick the row holds goes back to brickPool.
		if (enemyRow.E1 != null) {
			brickPool.ReleaseObject(enemyRow.E1.gameObject);
		}
		if (enemyRow.E2 != null) {
			brickPool.ReleaseObject(enemyRow.E2.gameObject);
		}
		if (enemyRow.E3 != null) {
			brickPool.ReleaseObject(enemyRow.E3.gameObject);
		}
	}

	public void OnPlayBtnTouch() {
		StartCoroutine(StartBattleWithFade());
		GameSound.PlaySoundEffect(buttonAudioSource);
	}
	
	public void OnTouchHowPlayBtn() {
		howPlayPanel.SetActive(true);
		GameUtil.FadeInUI(this, howPlayPanel, 0.1f, 0); 
		GameSound.PlaySoundEffect(buttonAudioSource);
	}

	IEnumerator StartBattleWithFade() {
		ScreenFadeCtrl.Instance.StartFade(ScreenFadeCtrl.FadeType.IN, FadeDuration);
		// The 0.3 s wait outlasts the 0.25 s fade; the home root, with its bricks and clouds, is
		// then destroyed before the preloaded battle scene may activate.
		yield return new WaitForSeconds(0.3f);
		Destroy(root.gameObject);
		asyncBattleLoader.allowSceneActivation = true;
	}
	
	Vector3 GetAddedCloudPos() {
		float posZ = 0;
		if (clouds.Count > 0) {
			// The first cloud sits at z 0; each later one goes CloudDz plus 1 to 3 units behind
			// the last, at a random height between CloudMinY and CloudMaxY.
			posZ = clouds[clouds.Count-1].transform.position.z + CloudDz + Random.Range(1f, 3f);
		}
		return new Vector3(CloudX, Random.Range(CloudMinY, CloudMaxY), posZ);
	}
	void SetCloudColor(GameObject cloud) {
		// Renderer.material gives each cloud its own material instance, so the colors are set per
		// cloud.
		cloud.GetComponent<Renderer>().material.SetColor(ColorPropertyName, cloudColor);
		cloud.GetComponent<Renderer>().material.SetColor(SideColorPropertyName, Color.white);
	}
	
	IEnumerator Move(GameObject obj, Vector2 to, float duration, float timeWait) {
		yield return StartCoroutine(WaitForRealSeconds(timeWait));
		float elapsed = 0;
		Vector3 from = obj.GetComponent<RectTransform>().anchoredPosition;
		while (elapsed <= duration) {
			elapsed += Time.unscaledDeltaTime;
			obj.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(from, to, elapsed/duration);
			yield return null;
		}
	}
	
	IEnumerator WaitForRealSeconds(float time)
	{
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + time)
		{
			yield return null;
		}
	}
	
	public void OnTouchSoundBtn() {
		// Both flags flip together, and the button icon follows the sound-effect flag.
		GameSound.SoundeEffectEnabled = !GameSound.SoundeEffectEnabled;
		GameSound.BackgroundMusicEnabled = !GameSound.BackgroundMusicEnabled;
		UpdateSoundBtn();
		if (GameSound.BackgroundMusicEnabled) {
			bgAudioSource.Play();
		} else {
			bgAudioSource.Stop();
		}
		GameSound.PlaySoundEffect(buttonAudioSource);
	}
	
	private void UpdateSoundBtn() {
		soundOnBtn.SetActive(GameSound.SoundeEffectEnabled);
		soundOffBtn.SetActive(!GameSound.SoundeEffectEnabled);
	}
	
	public void OnTouchAdsBtn() {
		Soomla.Store.StoreInventory.BuyItem("noads");
		GameSound.PlaySoundEffect(buttonAudioSource);
	}
	
	public void OnTouchRateBtn() {
		StoreUtils.openStore(GameConfig.APP_ID);
		GameSound.PlaySoundEffect(buttonAudioSource);
	}
	
	public void OnHowPlayExit() {
		// Marks that the battle starts from the tutorial, then runs the same fade and scene switch
		// as Play.
		TimeCtrl.IsStartBattleFromTutor = true;
		StartCoroutine(StartBattleWithFade());
		GameSound.PlaySoundEffect(buttonAudioSource);
	}

	void RepositionMenuItem(bool withAds) {
		// Runs at Start and after each finished purchase; while ads are shown it leaves the layout
		// alone, otherwise it spreads the three remaining buttons at x -412, 0 and 412.
		if (!withAds) {
			// Remove items and rearrange
			removeAdsTransform.gameObject.SetActive(false);
			rateTransform.anchoredPosition = Vector2.zero;
			helpTransform.anchoredPosition = new Vector2(412, 0);
			soundOnTransform.anchoredPosition = soundOffTransform.anchoredPosition = new Vector2(-412, 0);
		}
	}
	
}
