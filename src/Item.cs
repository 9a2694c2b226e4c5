/*
 * Pickup that bobs up and down, keeps a fake shadow under itself, and records whether the hero has
 * touched it. The shadow is parented to BattleController rather than to the item, so OnEnable and
 * OnDisable show it, hide it and park it by hand. Update moves the item around centerPos.y and
 * places the shadow at a fixed height under it. The contact flag stays set until Cleanup.
 */
using UnityEngine;

public class Item : Entity
{
    bool wasContactedHero;
    /// <summary>
    /// Public field for the rest height; Update sets y to this value plus the bob.
    /// </summary>
    public Vector3 centerPos;

    public GameObject prefShadow;

    float _t;

    GameObject fakeShadow;
    public GameObject avatar;

    new void Awake()
    {
        base.Awake();
        wasContactedHero = false;
        fakeShadow = Instantiate(prefShadow, Vector3.zero, prefShadow.transform.rotation) as GameObject;
        // Keeps its world position; because the shadow is not a child, disabling the item does not
        // hide it automatically.
        fakeShadow.transform.SetParent(BattleController.Instance.transform, true);
    }
    void OnDisable()
    {
        if (fakeShadow != null)
        {
            fakeShadow.SetActive(false);
            // While hidden, the shadow is parked at z = 30.
            fakeShadow.transform.position = new Vector3(0, 0, 30f);
        }
    }
    void OnEnable()
    {
        if (fakeShadow != null)
        {
            fakeShadow.SetActive(true);
        }
    }

    void Update()
    {
        _t += Time.deltaTime;

        // Bobs ±0.038 around centerPos.y with a 1.2 s period; x and z are left as they are.
        float dy = 0.038f * Mathf.Sin(2 * Mathf.PI * _t / 1.2f);
        transform.position = new Vector3(transform.position.x, centerPos.y + dy, transform.position.z);
        fakeShadow.transform.position = new Vector3(transform.position.x, 0.53f, transform.position.z);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag(Tags.Hero))
        {
            if (!wasContactedHero)
            {
                wasContactedHero = true;
            }
        }
    }
    public bool WasContactedHero()
    {
        return wasContactedHero;
    }

    /// <summary>
    /// Clears the contact flag and resets the transform, so the item can be reused.
    /// </summary>
    override public void Cleanup()
    {
        base.Cleanup();
        wasContactedHero = false;
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;
    }
    public void PlayContactHeroEffect()
    {
        GetComponent<ParticleSystem>().Play();
    }

    public void OnContactHero()
    {
        // avatar is set on the prefab, as prefShadow is.
        avatar.SetActive(false);
        GetComponent<ParticleSystem>().Play();
    }
}
