using System.Collections;
using UnityEngine;

public class UtilsAction
{
    public class Action
    {
        /// <summary>
        /// Progress in [0,1]; an action is done once this reaches 1, so a zero duration (infinite
        /// speed) finishes on the first step.
        /// </summary>
        protected Transform target;
        protected float percent;
        protected float speed;

        public bool IsDone()
        {
            return percent >= 1;
        }

        public virtual void Step()
        {
        }
    }

    public class Move : Action
    {
        Vector3 toPosition;
        EaseFunc ease;

        /// <summary>
        /// Only the y of toPosition is used; x and z keep the target's current values. Step applies
        /// the fc ease, or linear when fc is null.
        /// </summary>
        public Move(Transform origin, Vector3 toPosition, float time, EaseFunc fc)
        {
            this.speed = 1.0f / time;
            this.target = origin;
            this.toPosition = toPosition;
            this.ease = fc == null ? Linear : fc;
        }

        public override void Step()
        {
            if (percent < 1)
            {
                percent += speed * Time.deltaTime;
                Vector3 pos = target.position;
                // Lerps from the current y rather than the start y, so the motion compounds each
                // frame and ends on or next to toPosition.y once percent passes 1 (ease(1) = 1).
                float y = Mathf.Lerp(target.position.y, toPosition.y, ease(percent));
                target.position = new Vector3(pos.x, y, pos.z);
            }
        }
    }

    public class Rotate : Action
    {
        Vector3 toAngle;
        Vector3 angle;

        public Rotate(Transform origin, Vector3 toAngle, float time)
        {
            this.speed = 1.0f / time;
            this.target = origin;
            this.toAngle = toAngle;
            this.angle = origin.localEulerAngles;
        }

        public override void Step()
        {
            if (percent < 1)
            {
                percent += speed * Time.deltaTime;
                // Lerps from the running angle each frame, so the motion front-loads and snaps to
                // toAngle when percent hits 1. It is held here rather than read back from
                // localEulerAngles, which Unity may normalise into 0..360.
                angle = Vector3.Lerp(angle, toAngle, percent);
                target.localEulerAngles = angle;
            }
        }
    }

    public delegate float EaseFunc(float t);

    public static IEnumerator RunAction(Action act)
    {
        while (!act.IsDone())
        {
            act.Step();
            yield return null;
        }
    }

    /// <summary>
    /// Runs the actions one after another, each getting at least one frame. An empty array yields
    /// once and ends.
    /// </summary>
    public static IEnumerator Sequence(Action[] acts)
    {
        for (int i = 0; i < acts.Length; i++)
        {
            while (!acts[i].IsDone())
            {
                acts[i].Step();
                yield return null;
            }
        }
        yield return null;
    }

    /// <summary>
    /// Steps both actions every frame until both are done. Step is a no-op once an action is done,
    /// so the shorter one just waits.
    /// </summary>
    public static IEnumerator Mix(Action act1, Action act2)
    {
        while (!act1.IsDone() || !act2.IsDone())
        {
            act1.Step();
            act2.Step();
            yield return null;
        }
    }

    /// Simple method just lerp with quartic ease out between positions
    public static IEnumerator MoveTo(Transform origin, Vector3 toPosition, float time)
    {
        float percent = 0.0f;
        float speed = 1.0f / time;

        while (percent < 1)
        {
            percent += speed * Time.deltaTime;
            origin.position = Vector3.Lerp(origin.position, toPosition, quartEaseOut(percent));
            yield return null;
        }
    }

    /// <summary>
    /// Quadratic ease-out: 0 maps to 0, 0.5 to 0.75, 1 to 1.
    /// </summary>
    public static float quadraticOut(float time)
    {
        return -time * (time - 2);
    }

    ///Quartic out easing.
    public static float quartEaseOut(float time)
    {
        // Shifts t into [-1,0], so 1-(t-1)^4 gives 0 at 0, 0.9375 at 0.5 and 1 at 1.
        time -= 1;
        return -(time * time * time * time - 1);
    }

    public static float quartEaseIn(float time)
    {
        return time * time * time * time;
    }

    public static IEnumerator RotateTo(Transform origin, Vector3 fromAngle, Vector3 toAngle, float time)
    {
        float percent = 0.0f;
        float speed = 1.0f / time;
        // Holds the running angle rather than reading localEulerAngles back, which Unity may
        // normalise into 0..360.
        Vector3 angle = fromAngle;

        while (percent < 1)
        {
            percent += speed * Time.deltaTime;
            angle = Vector3.Lerp(angle, toAngle, percent);
            origin.localEulerAngles = angle;
            yield return null;
        }
    }

    public static IEnumerator RotateAround(Transform origin, Vector3 point, Vector3 axis, float angle, float duration)
    {
        float elapsed = 0.0f;
        float angleAcc = 0;
        while (elapsed <= duration)
        {
            // Clamps each frame's step so the accumulated rotation never passes the target angle;
            // the sign test picks min or max for positive or negative angles.
            float da = angle > 0 ? Mathf.Min(angle - angleAcc, (Time.deltaTime / duration) * angle) : Mathf.Max(angle - angleAcc, (Time.deltaTime / duration) * angle);
            origin.RotateAround(point, axis, da);
            angleAcc += da;
            elapsed += Time.deltaTime;
            yield return null;
        }
    }

    public static float Linear(float t)
    {
        return t;
    }

    public delegate void Callback0();

    /// <summary>
    /// Uses real time, so it still runs out while Time.timeScale is 0, for example during a pause.
    /// </summary>
    public static IEnumerator WaitForRealSeconds(float time, Callback0 callback = null)
    {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
        if (callback != null)
        {
            callback();
        }
    }
}
