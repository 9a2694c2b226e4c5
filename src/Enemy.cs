/*
 * Enemy block that, when the hero touches it, shows a mark decal and plays a short dip-and-rise.
 * Awake creates the mark as a child and hides it. OnContactHero shows the mark, restarts a sine
 * bob that Update adds to the position each frame for 0.2 s, and also runs a two-step move
 * coroutine. Cleanup puts the object back at the origin and hides the mark.
 */
using UnityEngine;

public class Enemy : Entity
{
    public GameObject prefMark;
    bool contactEffecting;
    GameObject mark;

    float contactEffectTime;
    float contactEffectDuration = 0.2f;

    new void Awake()
    {
        base.Awake();
        mark = Instantiate(prefMark);
        // The position is set before parenting and SetParent passes false, so these values become
        // the mark's local position under the enemy.
        mark.transform.position = new Vector3(0, 0.502f, 0);
        mark.transform.rotation = prefMark.transform.rotation;
        mark.transform.SetParent(transform, false);
        mark.SetActive(false);
    }
    public Vector3 Top()
    {
        // Adds half the collider's world-space height to the center, giving the top surface.
        return transform.position + new Vector3(0, collideer.bounds.size.y / 2, 0);
    }

    override public void Cleanup()
    {
        base.Cleanup();
        transform.position = Vector3.zero;
        mark.SetActive(false);
    }

    public void OnContactHero()
    {
        mark.SetActive(true);
        contactEffecting = true;
        contactEffectTime = 0;
        // Both targets are computed from the position at the moment of contact: first down 0.15
        // over 0.2 s, then to 0.05 above the contact position over 0.35 s.
        UtilsAction.Action[] actions = new UtilsAction.Action[] {
	        new UtilsAction.Move(transform, transform.position - new Vector3(0, 0.15f, 0), 0.2f, UtilsAction.quartEaseIn),
        	new UtilsAction.Move(transform, transform.position + new Vector3(0, 0.05f, 0), 0.35f, UtilsAction.quadraticOut)
        };
        StartCoroutine(UtilsAction.Sequence(actions));
    }
    void Update()
    {
        if (contactEffecting)
        {
            contactEffectTime += Time.deltaTime;
            if (contactEffectTime >= contactEffectDuration)
            {
                contactEffectTime = contactEffectDuration;
                contactEffecting = false;
            }
            contactEffectTime = Mathf.Min(contactEffectTime, contactEffectDuration);
            // A full sine period over contactEffectDuration, so dy goes negative, then positive, and
            // ends near zero. It is added every frame.
            float dy = 0.15f * Mathf.Sin(contactEffectTime * 2 * Mathf.PI / contactEffectDuration + Mathf.PI);
            transform.position += new Vector3(0, dy, 0);
        }
    }
}
