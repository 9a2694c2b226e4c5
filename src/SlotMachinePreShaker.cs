using UnityEngine;
using System.Collections;

// this script make slot machine to shake a little
// to catch player's attent
public class SlotMachinePreShaker : MonoBehaviour 
{
    IEnumerator Shake(GameObject obj)
	{
		// Waits 2 s before the first shake, then shakes every 1.3 s until stopped.
		yield return new WaitForSeconds(2f);

		while(true)
        {
            GameUtil.ShakeGO(this, obj, 0.01f, 0.3f);
            yield return new WaitForSeconds(1.3f);
        }
	}

	public void StartShake(GameObject obj)
	{
		StartCoroutine(Shake(obj));
	}

	public void StopShake()
	{
		// Stops every coroutine on this component, not just the shake loop.
		StopAllCoroutines();
	}
}
