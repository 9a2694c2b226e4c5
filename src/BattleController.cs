/*
 * Runs one round of the jumping game. The hero's x and y move each frame, but its forward (z)
 * motion is applied as an opposite shift to the enemy rows and items, so the world scrolls past
 * the hero. Start builds 45 rows from EnemiesData and puts the hero on the first one. After that,
 * Update checks each landing against the target row: a solid enemy gives another jump and a point,
 * while a miss ends the game. Rows that leave the camera behind the hero are recycled, which keeps
 * the list length constant. Coins from items are only saved at game over.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using Screw;

public class BattleController : MonoBehaviour
{
    /// <summary>
    /// NONE and MENU are never assigned in this class; the other states drive Update, OnTouch and
    /// the pause logic.
    /// </summary>
    public enum State
    {
        NONE,
        IDLE,
        PLAYING,
        GAMEOVER,
        PAUSE,
        MENU
    }

    /// <summary>
    /// New rows are placed BrickSize + BrickOffset apart along z, so rows sit at 0, 1.15, 2.30 and
    /// so on.
    /// </summary>
    public const float BrickSize = 1.0f;
    public const float BrickOffset = 0.15f;

    private const float SceneFadeDuration = 0.25f;

    private const string TutorCountKey = "Tutor_Count";
    private const int FalseItemsPerBatch = 10;

    public Hero hero;
    public GameObject prefMark;
    public GameObject prefFaderCanvas;    

    public GameObject eventSystem;
    public GameObject fader;

    private static BattleController instance = null;

    /// <summary>
    /// Ordered front to back; index 0 is the row nearest or behind the hero, and targetRowIndex
    /// points into this list.
    /// </summary>
    private List<EnemyRow> enemies;
    private List<Item> items;

    /// <summary>
    /// The index of the row the hero will land on next. It goes up by 2 per jump and down by 1 each
    /// time the front row is recycled.
    /// </summary>
    private int targetRowIndex = 0;
    private float timeToAutoJump = 0.06f;

    private int scoreValue = 0;

    //items
    private List<bool> itemsData;

    //enemiesData
    private EnemiesData enemiesData;

    /// <summary>
    /// Computed once in Start, so the culling test in UpdateEnemies uses the camera's starting
    /// frustum.
    /// </summary>
    private Plane[] cameraPlanes;

    private State state;
    private State oldState;

    private SeasonController seasonController;

    private TutorCtrl tutorCtrl;

    private float tapTimeCounter = 0;
    /// <summary>
    /// The z scroll of the last playing frame. It is zeroed while paused, during the tutorial and
    /// after game over, so HeroDz reads 0 when nothing moves.
    /// </summary>
    private float heroDz = 0;

    private AudioController audioController;

    private int currentHightScore;

    /// <summary>
    /// The z where the left edge of the camera view crosses height 2.3. It is given to every row
    /// and used to cull items.
    /// </summary>
    private float leftMostEnemyZ = 0;

    int earnedCoin = 0;
    /// <summary>
    /// Coins held before this round. The on-screen total is beginCoin + earnedCoin, and only
    /// earnedCoin is saved in GameOver.
    /// </summary>
    int beginCoin = 0;

    /// <summary>
    /// Blocks a second scene load when retry or home is tapped again during a fade.
    /// </summary>
    private bool isSceneTransing = false;

    private int enemyRowCounter = 0;

    public static BattleController Instance
    {
        // Looks up the scene object named "BattleController" lazily. OnDestroy clears the cache,
        // so a reloaded scene resolves to its new controller.
        get
        {
            if (instance == null)
            {
                GameObject go = GameObject.Find("BattleController");
                instance = go != null ? go.GetComponent<BattleController>() : null;
            }

            return instance;
        }
    }

    void Awake()
    {
        Application.targetFrameRate = 60;

        enemyRowCounter = 0;
        isSceneTransing = false;

        currentHightScore = Settings.GetHightScore();

        // The fader is created first so that the fade-out request below finds a ScreenFadeCtrl;
        // RequestFadeScreen does nothing without one.
        if ( ScreenFadeCtrl.Instance == null)
        {
            Instantiate(this.fader);
        }

        RequestFadeScreen(ScreenFadeCtrl.FadeType.OUT, SceneFadeDuration);
        TimeCtrl.OnGameStart();

        GameObject screw = GameObject.Find("Screw");
        // Loads and names the "Screw" object only when the scene has none, so GameObject.Find
        // finds it on later loads.
        if (screw == null)
        {
            UnityEngine.Object obj = Resources.Load("Screw");
            screw = Instantiate(obj) as GameObject;
            screw.name = "Screw";
        }

        // Make sure render texture is ready in awake.
        ScreenCapture.LazyInitRenderTexture();
    }

    void OnDestroy()
    {
        instance = null;
    }

	// Use this for initialization
	void Start ()
    {
        Billing.Initialize();

        //manage tutor
        tutorCtrl = gameObject.GetComponent<TutorCtrl>();

        audioController = GameObject.Find("Audio").GetComponent<AudioController>();

        seasonController = GameObject.Find("Background").GetComponent<SeasonController>();

        // Taken once here; the recycling test in UpdateEnemies relies on these planes staying
        // valid.
        cameraPlanes = GeometryUtility.CalculateFrustumPlanes(Camera.main);

        SetScore(0);

        earnedCoin = 0;
        beginCoin = Settings.GetCoin();
        UpdateCoinText();

        //manage tutor level
        bool isJustShowTutor = tutorCtrl.IsPrepareShow;

        // No experience play is consumed when the tutorial is about to show.
        bool ableToGetExp = isJustShowTutor ? false : tutorCtrl.ConsumeExpPlay();
        enemiesData = new EnemiesData(ableToGetExp, isJustShowTutor);

        // items, itemsData, enemiesData, leftMostEnemyZ and seasonController must all be ready
        // before the AddEnemy loop below, because AddEnemy reads each of them.
        items = new List<Item>();

        itemsData = new List<bool>();

        Plane leftPlane = CameraUtils.LeftPlane(Camera.main);
        Vector3 outIntersectPoint;
        // A ray at height 2.3 pointing toward -z finds where the left frustum plane meets the row
        // line. If it does not intersect, -10 is used.
        Ray detectRay = new Ray(new Vector3(0, 2.3f, 0), -Vector3.forward);
        leftMostEnemyZ = -10;
        if (CameraUtils.Intersect(leftPlane, detectRay, out outIntersectPoint))
        {
            leftMostEnemyZ = outIntersectPoint.z;
        }

        enemies = new List<EnemyRow>();
        // Prefills 45 rows. JumpHero reads targetRowIndex + 2, and recycling keeps the count at
        // 45.
        for (int i = 0; i < 45; ++i)
            AddEnemy();

        targetRowIndex = 0;

        IdleHero();
        state = State.IDLE;

        Input.multiTouchEnabled = false;

        Menu.Instance.ShowInGameMenu(true);

        Menu.Instance.HidePausePanel();

        // In the tutorial the first jump starts right away and the character button is hidden;
        // otherwise the round waits in IDLE for a tap.
        if (tutorCtrl.IsPrepareShow)
        {
            Menu.Instance.InGameMenu.characterButton.gameObject.SetActive(false);
            StartJump();
        }
        else
        {
            Screw.Grayscale.DisableGrayscale();
        }        
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Pauses only when the app goes to the background; regaining focus does not resume, so the
        // player must use the pause panel.
        if ( pauseStatus == true)
        {
            OnRequestPause();
        }
    }

    public void OnTouchResumeBtn()
    {
        OnRequestResume();
    }

    public void OnRequestPause()
    {
        // Pausing is allowed only in active play and not while the tutorial is shown.
        if ( this.state == State.PLAYING && tutorCtrl.IsShowing == false)
        {
            heroDz = 0f;
            Pause ();
            Menu.Instance.ShowPausePanel ();

            Screw.Grayscale.AnimateIn (2.0f / 60.0f);
        }
    }

    private void OnRequestResume()
    {
        // Ignored unless paused, so a stray resume cannot change another state.
        if ( this.state == State.PAUSE)
        {
            Resume ();
            Menu.Instance.HidePausePanel ();

            Screw.Grayscale.AnimateOut (24.0f / 60.0f);

            GameSound.PlaySoundEffect(audioController.buttonAudioSource);
        }
    }

    private void RequestFadeScreen(ScreenFadeCtrl.FadeType fadeType, float duration)
    {
        if ( ScreenFadeCtrl.Instance != null)
        {
            ScreenFadeCtrl.Instance.StartFade(fadeType, duration);
        }
    }

    Vector3 GetHeroPosWithTargetIndex()
    {
        // Moves the hero so that its local corner (-0.5, -0.5) lands on the target row's third
        // slot plus (-0.5, 0.5). The difference between those points is added to the hero's world
        // position.
        Vector3 curPos = hero.transform.TransformPoint(new Vector3(-0.5f, -0.5f, 0.0f));
        Vector3 curDp = enemies[targetRowIndex].GetPos(EnemyRow.Idx3) + new Vector3(-0.5f, 0.5f, 0.0f) - curPos;
        return hero.transform.position + curDp;
    }

    List<Enemy> GetSolidEnemiesWithTargetRowIndex(int targetIdx)
    {
        EnemyRow targetRow = enemies[targetIdx];
        List<Enemy> solidEnemies = new List<Enemy>();
        // A vertical hero can only land on slot 3; otherwise slots 1 and 2 count. An empty list
        // means the hero has nothing to land on.
        if (hero.IsVertical())
        {
            if (targetRow.IsSolid(EnemyRow.Idx3))
                solidEnemies.Add(targetRow.E3);
        }
        else
        {
            if (targetRow.IsSolid(EnemyRow.Idx1))
                solidEnemies.Add(targetRow.E1);
            if (targetRow.IsSolid(EnemyRow.Idx2))
                solidEnemies.Add(targetRow.E2);
        }
        return solidEnemies;
    }

    List<Enemy> GetTargetSolidEnemies()
    {
        return GetSolidEnemiesWithTargetRowIndex(targetRowIndex);
    }

    /// <summary>
    /// Returns every solid slot of a row regardless of the hero's orientation, in order E1, E2, E3.
    /// AddItem uses it to choose where items go.
    /// </summary>
    List<Enemy> GetSolidEnemyWithRow(EnemyRow enemyRow)
    {
        List<Enemy> solidEnemies = new List<Enemy>();
        if (enemyRow.IsSolid(EnemyRow.Idx1))
        {
            solidEnemies.Add(enemyRow.E1);
        }
        
        if (enemyRow.IsSolid(EnemyRow.Idx2))
        {
            solidEnemies.Add(enemyRow.E2);
        }

        if (enemyRow.IsSolid(EnemyRow.Idx3))
        {
            solidEnemies.Add(enemyRow.E3);
        }

        return solidEnemies;
    }

    void IdleHero()
    {
        hero.transform.position = GetHeroPosWithTargetIndex();
        hero.Idle();
    }

    float JumpHero()
    {
        // Resets the tap timer that CheckAutoJump compares against timeToAutoJump.
        tapTimeCounter = 0;

        Vector3 targetPos = GetHeroPosWithTargetIndex();
        // Snaps x and y onto the current target but keeps the hero's z, since z motion is applied
        // to the world instead.
        hero.transform.position = new Vector3(targetPos.x, targetPos.y, hero.transform.position.z);
        int skipCount = hero.IsVertical() ? 2 : 2;
        targetRowIndex += skipCount;
        hero.Jump();
        SetScore(scoreValue + 1);
        hero.OnBonusScore(1);

        // Refreshes the offsets of the row two past the new target, which needs at least
        // targetRowIndex + 3 rows in the list.
        enemies[targetRowIndex+2].UpdateOffsets();

        // Returns the z gap between the landed row and the hero. UpdateEnemies and UpdateItems
        // shift everything back by it; for example, a gap of 2.3 moves every row 2.3 toward the
        // hero.
        return targetPos.z - hero.transform.position.z;
    }

    void Update()
    {
        switch (state)
        {
            case State.IDLE:
                ProcessTouch();
                break;

            case State.PLAYING:

                // While the tutorial is showing, the world freezes: the hero does not move, and
                // touch is not processed.
                if (tutorCtrl.IsShowing)
                {
                    heroDz = 0.0f;
                }
                else
                {
                    // Order matters: UpdateHero may land and jump, which yields the z scroll that
                    // enemies and items then apply in the same frame.
                    float deltaZ = UpdateHero();
                    UpdateEnemies(deltaZ);
                    UpdateItems(deltaZ);

                    ProcessTouch();

                    heroDz = deltaZ;
                }

                break;

            case State.GAMEOVER:
                {
                    heroDz = 0.0f;
                    // After game over, only the vertical part of the hero's motion is applied, so
                    // it falls in place while the world stays still.
                    hero.transform.position = hero.transform.position + new Vector3(0, hero.DeltaPos().y, 0);
                }
                break;
        }


        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape toggles between pause and resume, but only while the in-game menu is active.
            if ( Menu.Instance.GetState() == Menu.State.IN_GAME)
            {
                if (this.state == State.PLAYING && tutorCtrl.IsShowing == false)
                {
                    OnRequestPause();
                }
                else if (this.state == State.PAUSE)
                {
                    OnRequestResume();
                }
            }
        }
    }

    void CheckAutoJump()
    {
        switch (state)
        {
            case State.IDLE:
                {
                    JumpHero();

                    state = State.PLAYING;
                }
                break;

            case State.PLAYING:
                {
                    tapTimeCounter += Time.deltaTime;
                    // Taps automatically once the timer exceeds a random delay between 0.06 and
                    // 0.16 s, but only mid-jump and when the target row has no solid enemy in the
                    // current orientation.
                    if (tapTimeCounter > timeToAutoJump && hero.GetState() == Hero.State.Jump && GetTargetSolidEnemies().Count == 0)
                    {
                        OnTouch();
                        timeToAutoJump = UnityEngine.Random.Range(0.06f, 0.16f);
                    }
                }
                break;
        }
    }

    float UpdateHero()
    {
        Vector3 delta = hero.DeltaPos();
        hero.transform.position = hero.transform.position + new Vector3(delta.x, delta.y, 0);

        // Landing is checked only while the hero falls and its bottom is below y 0.5, so an upward
        // pass through that height does not count.
        if (hero.IsJumpDown())
        {
            if (hero.Bottom().y < 0.5f)
            {
                var targetSolidEnemies = GetTargetSolidEnemies();
                if (targetSolidEnemies.Count > 0)
                {
                    // The landing replaces the z reported by DeltaPos with the scroll distance to
                    // the next target.
                    delta.z = JumpHero();
                    foreach (var e in targetSolidEnemies)
                    {
                        e.OnContactHero();
                    }
                    audioController.OnEvent(hero.IsVertical() ? GameEvent.StepPole : GameEvent.StepOnEnemy);

                    // During the tutorial, if the new target row has no slot the hero can land on,
                    // the tutorial is shown. Otherwise, if the row after it has none, the screen
                    // is grayed in advance.
                    if (tutorCtrl.IsPrepareShow && GetTargetSolidEnemies().Count == 0)
                    {
                        tutorCtrl.CheckToShow();
                    }else if ( tutorCtrl.IsPrepareShow && GetSolidEnemiesWithTargetRowIndex(targetRowIndex + 2).Count == 0)
                    {
                        tutorCtrl.CheckToGray();
                    }
                }
                else
                {
                    hero.Die();
                    GameOver();
                }
            }
        }

        return delta.z;
    }

    void UpdateEnemies(float heroDeltaPosZ)
    {
        //update pos
        foreach (var e in enemies)
            e.AddPosZ(-heroDeltaPosZ);

        //update remove adn add
        if (enemies[0].IsOutOfCamera(cameraPlanes))
        {
            // A row is recycled only when it is out of view and behind the hero. At most one row
            // is recycled per frame.
            if (enemies[0].Position.z < hero.transform.position.z)
            {
                RemoveEnemy(enemies[0]);
                AddEnemy();
                // Removing index 0 shifts the list left, so the decrement keeps targetRowIndex on
                // the same row.
                targetRowIndex--;
            }
        }
    }

    void UpdateItems(float heroDeltaPosZ)
    {
        // Contacted and expired items are collected first and removed after the loop, because
        // RemoveItem changes the items list, and that would break the foreach.
        List<Item> toRemoveItems = new List<Item>();
        List<Item> contactedItems = new List<Item>();

        foreach (var item in items)
        {
            item.transform.position -= new Vector3(0, 0, heroDeltaPosZ);
            if (item.WasContactedHero())
            {
                contactedItems.Add(item);

            }
            else if (item.transform.position.z < leftMostEnemyZ - 4.0f)
            {
                toRemoveItems.Add(item);
            }
        }

        foreach (var item in contactedItems)
        {
            OnHeroContactItem(item);
        }


        foreach (var toRm in toRemoveItems)
        {
            RemoveItem(toRm);
        }
    }

    void ProcessTouch()
    {
        // Taps on UI elements are ignored, so buttons don't also trigger a jump or rotation.
        if (Input.GetMouseButtonDown(0) && EventSystem.current.IsPointerOverGameObject(0) == false)
        {
            OnTouch();
        }
    }

    void StartJump()
    {
        JumpHero();
        state = State.PLAYING;

        EventManager.TriggerEvent("GAME_START", null);

        // Outside the tutorial, the first tap also rotates the hero.
        if (tutorCtrl.IsPrepareShow == false)
        {
            hero.Rotate();
        }

        Screw.Heyzap.SetBannerVisibility(false);
    }

    public void OnTouch()
    {
        switch (state)
        {
            case State.IDLE:
                StartJump();
                break;

            case State.PLAYING:
                {
                    // During play, a tap only rotates the hero, and only mid-jump when no rotation
                    // is already running; other taps are dropped.
                    if (hero.GetState() == Hero.State.Jump && !hero.IsRotating())
                    {
                        hero.Rotate();
                    }
                }
                break;
        }
    }

    public void Pause()
    {
        // The guard keeps a repeated Pause from overwriting oldState with PAUSE, which would make
        // Resume unable to leave it.
        if (state != State.PAUSE)
        {
            oldState = state;
            state = State.PAUSE;
            Time.timeScale = 0.0f;
        }
    }

    public float HeroDz
    {
        get
        {
            return heroDz;
        }
    }

    public float HeroPosZ
    {
        get
        {
            return hero.transform.position.z;
        }
    }

    public float LastEnemyPosZ
    {
        get
        {
            // Reads the z of the last row, which is the farthest one ahead.
            return enemies[enemies.Count - 1].Position.z;
        }
    }

    public void Resume()
    {
        if (state == State.PAUSE)
        {
            state = oldState;
            Time.timeScale = 1.0f;
        }
    }

    public State GetState()
    {
        return state;
    }

    //fast effect
    void EffectBrokenItem(Item item)
    {
        // Spawns 15 pooled cube fragments from the item, each jittered by up to ±BrickOffset per
        // axis. Each fragment gets a random speed, size and direction in the horizontal plane.
        for (int i = 0; i < 15; ++i)
        {
            Vector3 startPos = item.transform.position + new Vector3(UnityEngine.Random.Range(-BrickOffset, BrickOffset), UnityEngine.Random.Range(-BrickOffset, BrickOffset), UnityEngine.Random.Range(-BrickOffset, BrickOffset));
            float speed = UnityEngine.Random.Range(1f, 2f);
            float angle = UnityEngine.Random.Range(0f, 360f);
            float width = UnityEngine.Random.Range(.3f, .5f);
            float height = UnityEngine.Random.Range(.1f, .3f);
            Vector3 shootDir = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));


            GameObject obj = Pool.Instance.GetObject(EntityType.BrokenCube);
            obj.GetComponent<BrokenCube>().StartJump(startPos, shootDir, item.transform.position, speed, width, height);
        }
    }

    void SetScore(int value)
    {
        scoreValue = value;

        Menu.Instance.InGameMenu.UpdateScore(value);
    }    

    public int GetScore()
    {
        return scoreValue;
    }

    void GameOver()
    {
        // Play counters are updated before the game-over menu is shown.
        Settings.SetGiftPlayCounter(Settings.GetGiftPlayCounter() + 1);

        Settings.IncreasePlayCounter();
        Screw.Heyzap.IncreaseIncentivizedCounter();

        audioController.OnEvent(GameEvent.GameOver);

        state = State.GAMEOVER;

        // After 0.1 real seconds, captures the screen with grayscale briefly off, so the capture
        // is in color, then turns grayscale back on.
        StartCoroutine(UtilsAction.WaitForRealSeconds(0.1f, () =>
                                                                {
                                                                    Menu.Instance.GameOverMenu.OnBeginCapture();
                                                                    Grayscale.DisableGrayscale();
                                                                    ScreenCapture.Capture();
                                                                    Grayscale.EnableGrayscale();
                                                                    Menu.Instance.GameOverMenu.OnEndCapture();
                                                                }));

        StartCoroutine(UtilsAction.WaitForRealSeconds(1.5f, () => GameCenter.PostScore(scoreValue)));

        // The previous high score is read before the update, so the menu can compare the new score
        // with it.
        int lastHighScore = Settings.GetHightScore();
        Settings.UpdateHightScore(scoreValue);
        // This is the only place where coins earned in the round are added to the saved total.
        Settings.AddCoin(earnedCoin, false);
        Menu.Instance.ShowGameOverMenu(lastHighScore, scoreValue, false);

        Screw.Grayscale.AnimateIn(0.5f);

        if (Billing.ShouldShowAds())
        {
            StartCoroutine(UtilsAction.WaitForRealSeconds(1.2f, ()=> {
                Screw.Heyzap.CountAndShowInterstitial();
            }));

            Screw.Heyzap.SetBannerVisibility(true);
        }
    }

    Enemy CreateEnemy()
    {
        return Pool.Instance.GetObject(EntityType.Enemy).GetComponent<Enemy>();
    }

    void AddEnemy()
    {
        float newPosZ = 0f;
        if (enemies.Count > 0)
        {
            // Places the new row BrickSize + BrickOffset beyond the first slot of the last row.
            // For example, a last row at z 4.6 puts the next at 5.75.
            newPosZ = enemies[enemies.Count - 1].GetPos(EnemyRow.Idx1).z + BrickSize + BrickOffset;
        }

        var row = enemiesData.Consume(scoreValue);
        EnemyRow enemyRow = new EnemyRow(new Vector3(0f, 0f, newPosZ));
        enemyRow.offsets = row.offsets;
        // A row counts as moving if any of its three offsets is non-zero; items use a different
        // rule on such rows.
        bool hasOffset = (row.offsets[0] != 0 || row.offsets[1] != 0 || row.offsets[2] != 0);

        int idx = UnityEngine.Random.Range(1, 4);
        enemyRow.E1 = row.b1 ? CreateEnemy() : null;
        enemyRow.E2 = row.b2 ? CreateEnemy() : null;
        enemyRow.E3 = row.b3 ? CreateEnemy() : null;
        enemyRow.LeftMostEnemyZ = leftMostEnemyZ;
        enemies.Add(enemyRow);

        //add Item
        enemyRowCounter++;
        List<Enemy> solidEnemies = GetSolidEnemyWithRow(enemyRow);
        // Items are considered only after the first 5 rows and only on odd-numbered rows. Rows
        // without offsets need at least one solid enemy.
        if (enemies.Count > 5 && enemyRowCounter % 2 == 1 && !hasOffset && solidEnemies.Count > 0)
        {
            // When slot 3 and slot 1 or 2 are solid, there is a 50% chance of placing the item on
            // the first or last solid enemy. This ignores the draw, although the draw below is
            // consumed either way.
            bool canAddItemOnTwosideEnemies = (( row.b1 || row.b2 ) && row.b3 && UnityEngine.Random.value < 0.5f);
            bool shouldAddItem = ConsumeItem();
            Enemy candidateEnemy = null;

            if (canAddItemOnTwosideEnemies)
            {
                candidateEnemy = (UnityEngine.Random.value < 0.5f) ? solidEnemies[0] : solidEnemies[solidEnemies.Count - 1];
            }
            else if (shouldAddItem)
            {
                candidateEnemy = solidEnemies[UnityEngine.Random.Range(0, solidEnemies.Count)];
            }

            if (candidateEnemy != null)
            {
                AddItem(candidateEnemy);
            }

        }else if( enemies.Count > 5 && enemyRowCounter % 2 == 1 && hasOffset )
        {
            Enemy staticEnemy = enemyRow.GetStaticEnemy();
            if (staticEnemy != null && ConsumeItem())
            {
                AddItem(staticEnemy);
            }
            else
            {
                DecreaseFalseItem();
            }
        }

        // Lets the season controller react to every new row, including the 45 created in Start.
        seasonController.OnAddEnemy();
    }

    void RemoveEnemy(EnemyRow enemyRow)
    {
        enemies.Remove(enemyRow);
        // Each enemy in the row is returned to the pool.
        if (enemyRow.E1 != null) Pool.Instance.ReleaseObject(enemyRow.E1.gameObject);
        if (enemyRow.E2 != null) Pool.Instance.ReleaseObject(enemyRow.E2.gameObject);
        if (enemyRow.E3 != null) Pool.Instance.ReleaseObject(enemyRow.E3.gameObject);
    }

    void AddItem(Enemy atEnemy)
    {
        GameObject obj = Pool.Instance.GetObject(EntityType.Item);
        // Items float one unit above their enemy; centerPos records that spot.
        Vector3 pos = atEnemy.transform.position + new Vector3(0, 1, 0);
        obj.transform.position = pos;
        obj.GetComponent<Item>().centerPos = pos;
        items.Add(obj.GetComponent<Item>());
    }

    void RemoveItem(Item item)
    {
        items.Remove(item);
        Pool.Instance.ReleaseObject(item.gameObject);
    }

    void OnHeroContactItem(Item item)
    {
        EffectBrokenItem(item);
        RemoveItem(item);
        // Each item gives one coin, added to the display right away but saved only at game over.
        BonusCoin(1);

        audioController.OnEvent(GameEvent.CollectCoin);
    }

    void BonusCoin(int bonus)
    {
        earnedCoin += bonus;
        UpdateCoinText();
    }

    void UpdateCoinText()
    {
        Menu.Instance.InGameMenu.UpdateCoin(beginCoin + earnedCoin, true);
    }

    /// <summary>
    /// Draws from a shuffled batch of FalseItemsPerBatch falses plus one true, refilled when empty,
    /// so there is one item per 11 draws. For example, a true inserted at 4 is returned on the fifth
    /// draw.
    /// </summary>
    bool ConsumeItem()
    {
        if (itemsData.Count <= 0)
        {
            for (int i = 0; i < FalseItemsPerBatch; ++i)
                itemsData.Add(false);
            // The true goes into position 0 through 9 of the ten falses, never last. For example,
            // index 4 makes draws 1 to 4 false and draw 5 true.
            itemsData.Insert(UnityEngine.Random.Range(0, itemsData.Count), true);
        }

        bool result = itemsData[0];
        itemsData.RemoveAt(0);
        return result;
    }

    void DecreaseFalseItem()
    {
        // Removes only the first false. On an empty list it does nothing, and the next ConsumeItem
        // refills it.
        for (int i = 0; i < itemsData.Count; ++i)
        {
            if (itemsData[i] == false)
            {
                itemsData.RemoveAt(i);
                break;
            }
        }
    }

    void PlaySound(AudioSource audioSource, AudioClip sound)
    {
        audioSource.clip = sound;
        audioSource.Play();
    }

    IEnumerator StartHome()
    {
        // Removing the event system blocks UI input during the fade.
        Destroy(eventSystem);

        RequestFadeScreen(ScreenFadeCtrl.FadeType.IN, SceneFadeDuration);

        // Waits for the fade to finish before loading, so the scene switch happens behind a
        // covered screen.
        yield return new WaitForSeconds(SceneFadeDuration);

        Application.LoadLevelAdditive(0);

        Debug.Log ("Start Home");
    }

    IEnumerator StartRetryBattle()
    {
        RequestFadeScreen(ScreenFadeCtrl.FadeType.IN, SceneFadeDuration);

        yield return new WaitForSeconds(SceneFadeDuration);

        // Reloads build index 1, which restarts the round from Start.
        Application.LoadLevel(1);
    }

    public void RetryBattle()
    {
        // Repeated taps during a fade are ignored.
        if (isSceneTransing)
            return;

        isSceneTransing = true;
        StartCoroutine(StartRetryBattle());
    }

    public void OnHomeButtonTouch ()
    {
        if (isSceneTransing)
            return;

        isSceneTransing = true;
        StartCoroutine(StartHome());
    }
}
