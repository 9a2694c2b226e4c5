/*
 * Player character that moves forward in jumps and turns between two orientations. Jump, Idle and
 * Die set the state. Update advances the Jump3D helper and stores the step in deltaPos, and
 * callers read it through DeltaPos; Hero never adds it to its own transform. Rotate and Die start
 * rotations about a pivot through Rotation, and record the angle and duration so a later Die can
 * match them. Bonus score raises the jump speed in steps and retimes the jump animations to fit.
 */
using UnityEngine;

public class Hero : MonoBehaviour
{
    const float SpeedV = 4.5f;
    const float SpeedH = 4.5f;
    const int MinBattleScoreToBonusSpeed = 20;
    const int ScoreToBonusSpeed = 10;
    /// <summary>
    /// Six steps of BonusSpeedUnit (6 × 0.1125) reach this cap, so speed rises from 4.5 to at most
    /// 5.175.
    /// </summary>
    const float MaxBonusSpeed = 0.675f;
    const float BonusSpeedUnit = 0.1125f;
    /// <summary>
    /// Used as the total spin in degrees for the death roll, not as a single turn.
    /// </summary>
    const float DieAngle = 2000;
    const float JumpWidth = 2.3f;
    const float JumpHeight = 1.5f;

    const string AnimationStateV = "Jump2";
    const string AnimationStateH = "Jump1";
    static Vector2 JumpSizeV = new Vector2(JumpWidth, JumpHeight);
    static Vector2 JumpSizeH = new Vector2(JumpWidth, JumpHeight);

    public enum State
    {
        Invalid,
        Jump,
        Idle,
        Die
    }

    Jump3D jumper;
    State state;

    bool isVertical;
    Vector3 deltaPos;
    Collider collideer;
    Rotation rotater;

    Animation jumpAnimation;
    float bonusSpeed;
    int bonusSpeedCounter;

    GameObject character;
    float rotateDeltaAngle;
    float rotateDuration;

    float scaleSpeed;

    public bool IsVertical()
    {
        return isVertical;
    }
    public Bounds Bound()
    {
        return collideer.bounds;
    }
    public Vector3 Bottom()
    {
        return transform.position + new Vector3(0, -Bound().size.y / 2, 0);
    }

    public Vector3 DeltaPos()
    {
        return deltaPos;
    }

    void Awake()
    {
        scaleSpeed = 1;
        bonusSpeed = 0;
        bonusSpeedCounter = 0;
        isVertical = true;
        jumper = new Jump3D();
        rotater = new Rotation();
        collideer = GetComponent<Collider>();
        // The model is built in Awake, so jumpAnimation is set before any Jump call uses it.
        var activeCharacter = Characters.CharacterPrefabByID(Settings.GetActiveCharacter());
        UpdateCharacterModel(activeCharacter);
    }

    void OnEnable()
    {
        EventManager.StartListening("CHARACTER_SELECTED", OnCharacterSelected);
    }
    void OnDisable()
    {
        EventManager.StopListening("CHARACTER_SELECTED", OnCharacterSelected);
    }

    void UpdateCharacterModel(GameObject prefab)
    {
        if (character != null)
        {
            Destroy(character);
        }

        character = Instantiate(prefab, transform.position, Quaternion.identity) as GameObject;
        // The model keeps its world position under the hero and is flattened to half height in
        // local space.
        character.transform.SetParent(transform, true);
        character.transform.localScale = new Vector3(1, .5f, 1);
        UpdateCharacterAnimationSpeed();
    }

    void UpdateCharacterAnimationSpeed()
    {
        // Must run after a new model is created, because the Animation component belongs to that
        // model.
        jumpAnimation = character.GetComponent<Animation>();
        float jumpDurationV = JumpSizeV.x / (SpeedV + bonusSpeed);
        float jumpDurationH = JumpSizeH.x / (SpeedH + bonusSpeed);
        // Each clip's speed is set so that one play fits one jump. For example, 2.3 / 4.5 ≈ 0.511
        // s per jump; a 1 s clip then plays at about 1.96× speed.
        jumpAnimation[AnimationStateV].speed = jumpAnimation[AnimationStateV].length / jumpDurationV;
        jumpAnimation[AnimationStateH].speed = jumpAnimation[AnimationStateH].length / jumpDurationH;
    }

    void OnCharacterSelected(EventManager.EventParams param)
    {
        UpdateCharacterModel(Characters.CharacterPrefabByID(Settings.GetActiveCharacter()));
    }

    void Update()
    {
        // A factor of 0 while the game is paused and 1 otherwise, so Jump3D and Rotation do not
        // advance during a pause.
        float timeScale = (Time.timeScale == 0) ? 0 : 1;
        if (state == State.Idle)
        {
            deltaPos = Vector3.zero;
        }
        else if (state == State.Jump)
        {
            deltaPos = jumper.Update(Time.deltaTime * timeScale);
        }
        else if (state == State.Die)
        {
            Vector3 d = jumper.Update(Time.deltaTime * timeScale);
            // While dying, only the vertical part of the jump step is kept, so the hero falls in
            // place without moving forward.
            deltaPos = new Vector3(0, d.y, 0);
        }
        if (rotater.IsDoing())
        {
            rotater.Update(Time.deltaTime * timeScale);
        }
    }
    public void Idle()
    {
        state = State.Idle;
    }

    public void Jump()
    {
        state = State.Jump;
        if (isVertical)
        {
            jumper.SetJumpSize(JumpSizeV.x, JumpSizeV.y);
            jumper.SetSpeed(SpeedV + bonusSpeed);
        }
        else
        {
            jumper.SetJumpSize(JumpSizeH.x, JumpSizeH.y);
            jumper.SetSpeed(SpeedH + bonusSpeed);
        }
        jumper.Start(Vector3.forward);
        jumpAnimation.Stop();
        if (isVertical)
        {
            jumpAnimation.Play(AnimationStateV);
        }
        else
        {
            jumpAnimation.Play(AnimationStateH);
        }
        // The values stored for a later Die: a 2000° spin timed at 90° per jump width. At base
        // speed this is 2000 / 90 × 0.511 ≈ 11.4 s.
        rotateDeltaAngle = isVertical ? -DieAngle : DieAngle;
        rotateDuration = DieAngle / 90f * Mathf.Abs(jumper.GetWidth() / jumper.GetSpeed());
        scaleSpeed = 1;
    }

    public void Die()
    {
        state = State.Die;

        // Reverses the slowdown that Rotate applied to the jump speed, so the fall runs at full
        // speed.
        if (scaleSpeed < 1)
        {
            jumper.SetSpeed(jumper.GetSpeed() / scaleSpeed);
        }
        // Spins 2000° in the direction of the last recorded turn. The duration keeps that turn's
        // angular speed; for example, a 90° turn over 0.06 s gives 0.06 × 2000 / 90 ≈ 1.33 s.
        float angle = DieAngle * Mathf.Abs(rotateDeltaAngle) / rotateDeltaAngle;
        float duration = rotateDuration * Mathf.Abs(angle / rotateDeltaAngle);
        float tooFastSpeed = 500;
        // Caps the spin at 500°/s; in the 1.33 s example above (about 1500°/s), the duration grows
        // to 2000 / 500 = 4 s.
        if (Mathf.Abs(angle / duration) > tooFastSpeed)
        {
            duration = Mathf.Abs(angle / tooFastSpeed);
        }
        rotater.StartWithTarget(transform, angle, duration, new Vector3(-0.5f, -0.5f, 0), Vector3.forward);
    }

    public void Rotate()
    {
        isVertical = !isVertical;
        float targetAngle = isVertical ? 0 : 90;
        // The target is absolute, 0° or 90° about z, so the turn covers whatever distance the
        // current angle is from it.
        float deltaAngle = targetAngle - transform.eulerAngles.z;
        // The turn is timed to end when the jump does: jumper.GetDWidth() divided by the current
        // speed.
        float duration = jumper.GetDWidth() / jumper.GetSpeed();
        if (duration <= 0)
        {
            duration = 0.02f;
        }
        // Durations under 0.04 s are stretched to 0.06 s, and the jump is slowed by the same
        // ratio. For example, 0.03 s gives scaleSpeed 0.5, so the speed is halved. Jump later
        // resets scaleSpeed to 1, and Die divides the speed back.
        if (duration < 0.04f)
        {
            float prevDuration = duration;
            duration = 0.06f;
            scaleSpeed = prevDuration / duration;
            jumper.SetSpeed(jumper.GetSpeed() * scaleSpeed);
        }
        else
        {
            scaleSpeed = 1;
        }
        rotater.StartWithTarget(transform, deltaAngle, duration, new Vector3(-0.5f, -0.5f, 0), Vector3.forward);
        rotateDeltaAngle = deltaAngle;
        rotateDuration = duration;
    }
    public bool IsRotating()
    {
        return rotater.IsDoing();
    }
    public State GetState()
    {
        return state;
    }
    public bool IsJumpDown()
    {
        return state == State.Jump && jumper.IsJumpDown();
    }
    /// <summary>
    /// Walks all descendants depth-first, not the root itself. It sets _MainTex on sharedMaterials,
    /// so every renderer that shares those materials changes too.
    /// </summary>
    void ChangeMaterialRecursively(Transform transform, Texture texture)
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform child = transform.GetChild(i);
            Renderer aRend = child.gameObject.GetComponent<Renderer>();
            if (aRend != null)
            {
                foreach (Material mat in aRend.sharedMaterials)
                {
                    mat.SetTexture("_MainTex", texture);
                }
            }
            ChangeMaterialRecursively(child, texture);
        }
    }

    public void OnBonusScore(int bonusValue)
    {
        // Bonus score does nothing until the battle score reaches 20.
        if (BattleController.Instance.GetScore() < MinBattleScoreToBonusSpeed)
        {
            return;
        }
        bonusSpeedCounter += bonusValue;
        // The counter must go above 10, not just reach it. It is then reset to 0, and any surplus
        // is lost.
        if (bonusSpeedCounter > ScoreToBonusSpeed && bonusSpeed < MaxBonusSpeed)
        {
            bonusSpeedCounter = 0;
            bonusSpeed = Mathf.Min(bonusSpeed + BonusSpeedUnit, MaxBonusSpeed);
            UpdateCharacterAnimationSpeed();
        }
    }
}
