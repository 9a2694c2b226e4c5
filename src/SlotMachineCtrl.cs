/*
 * Drives the slot machine's 3D presentation. AnimateShow slides the machine in and enables
 * spinning, and a MACHINE_PRESSED event, handled by Press while enabled, starts the spin
 * coroutine. That coroutine picks a random character by category and rotates the slot on an eased
 * curve whose A and P are randomized per spin and read by EaseRotateFunc. It then plays the gift
 * box sequence, raises CHARACTER_SPINED and spawns the character. AnimateHide pushes away the
 * spawned character or the machine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// control logic of slot machine
public class SlotMachineCtrl : MonoBehaviour 
{
	public GameObject machineObj;
	public GameObject slotObj;
	public GameObject giftBox;
    public AudioController audioCtrl;
	public Material machineMat;
	public Shader nonGrayscaleShader;
	public GameObject particles;

	const float ShakeRange = 0.05f;
	const string AlphaPropertyName = "_Alpha";

	Animation anima;
	Vector3 animateFromPos;
	Vector3 animateToPos;

	/// <summary>
	/// Set true only after the show move finishes and cleared by Press, so presses during the
	/// slide-in or a running spin are ignored.
	/// </summary>
	bool allowSpin;
	GameObject spinedCharacter;

	// setting for rotate properties
	// easing curve has format: when t < p then f(t) = Sin(pi/2*t/p)*a, ... when t > p then f(t) = ..., 
	float rotateEaseP;
	float rotateEaseA;

	#region implement MonoBehaviour-Message...
	void Awake()
	{
		anima = machineObj.GetComponent<Animation>();
		// Both points are fixed in world space from the machine's transform at Awake, so later
		// moves of the machine do not shift them. The start point lies 7 units along the machine's
		// local -z.
		animateFromPos = machineObj.transform.TransformPoint(new Vector3(0f, 0f, -7f));
		animateToPos = machineObj.transform.TransformPoint(Vector3.zero);      
	}

	void OnEnable()
	{
		EventManager.StartListening("MACHINE_PRESSED", Press);
	}

	void OnDisable()
	{
		EventManager.StopListening("MACHINE_PRESSED", Press);
	}

	#endregion

	#region public method...
    /// <summary>
    /// Clears the previous spin's leftovers before sliding in: slot rotation, gift box, faded
    /// material, spawned character and particles. Spinning and the idle shake start only after the
    /// move.
    /// </summary>
    IEnumerator StartAnimateShow()
	{
		float moveDuration = 0.2f;
        
		slotObj.transform.localRotation = Quaternion.identity;
		machineObj.transform.localRotation = Quaternion.Euler(0f, 190f, 0f);
		giftBox.SetActive(false);

		machineMat.SetFloat(AlphaPropertyName, 1f);
        machineObj.transform.position = animateFromPos;
		GameUtil.MoveGO(this, machineObj, moveDuration, animateToPos);

		if(spinedCharacter != null)
		{
			Destroy(spinedCharacter);
			spinedCharacter = null;
		}

		if(particles.activeInHierarchy)
		{
			particles.SetActive(false);
		}

		allowSpin = false;

		yield return new WaitForSeconds(moveDuration);

        allowSpin = true;

		GetComponent<SlotMachinePreShaker>().StartShake(machineObj);
	}

	public void AnimateShow()
	{
		StartCoroutine(StartAnimateShow());
	}

	public void AnimateHide()
	{
		StartCoroutine(StartHide());
	}

	/// <summary>
	/// With a spun character, only that character is pushed 2 units along its own z and destroyed
	/// after the move. Otherwise the machine slides back to its start point.
	/// </summary>
	IEnumerator StartHide()
	{
		GetComponent<SlotMachinePreShaker>().StopShake();

		if(spinedCharacter != null)
		{
			Vector3 toPos = spinedCharacter.transform.TransformPoint(0f, 0f, 2f);
			GameUtil.MoveGO(this, spinedCharacter, 0.2f, toPos);

			yield return new WaitForSeconds(0.2f);

			Destroy(spinedCharacter);
			spinedCharacter = null;
		}
		else
		{
			GameUtil.MoveGO(this, machineObj, 0.2f, animateFromPos);
		}
	}
	#endregion

	#region private method...
	/// <summary>
	/// Maps normalized time 0..1 to a rotation fraction 0..1. A quarter sine rises to A at t = P,
	/// then a half-wave covers the remaining 1 - A. Both pieces give A at t = P. At t = 1 it gives
	/// A + (1 - A) = 1, so the rotation ends exactly on its target.
	/// </summary>
	float EaseRotateFunc(float t)
	{
		if(t < rotateEaseP)
		{
			return Mathf.Sin(Mathf.PI/2f*t/rotateEaseP)*rotateEaseA;
		}
		else
		{
			return rotateEaseA + (1-rotateEaseA)*0.5f*(1+Mathf.Sin(Mathf.PI*(t-rotateEaseP)/(1-rotateEaseP) - Mathf.PI/2f));
		}
	}

	IEnumerator StartPress()
	{
		GetComponent<SlotMachinePreShaker>().StopShake();

		GameSound.PlaySoundEffect(audioCtrl.spinedHitSource);

		GameUtil.SmoothShakeGO(this, machineObj, 0.015f, 0.04f, 0.3f);

		anima.Play("PressDown");

		yield return new WaitForSeconds(0.8f);

		anima.Play("PressUp");

		yield return new WaitForSeconds(0.5f);

		GameUtil.RotateGO(this, machineObj, Vector3.up, 12f, 0.5f);

		yield return new WaitForSeconds(0.6f);

		// pick character and caculate rotate angle
		float rd = Random.value;
		int groupIdx;
		GameObject prefCharacter;
		if(rd < 0.6f)
		{
			groupIdx = 0;

			List<Character> allCommons = Characters.CharactersBycategory(CharacterCategory.COMMON);
			List<Character> spinCommons = new List<Character>();
			foreach(var iChar in allCommons)
			{
				if(iChar.ID != "CHARACTER_HIPPO" && iChar.ID != "CHARACTER_NO_POWERMAN")
				{
					spinCommons.Add(iChar);
				}
			}
			prefCharacter = MathUtils.GetRandomItem<Character>(spinCommons).gameObject;
		}
		else if(rd < 0.9f)
		{
			groupIdx = 1;
			prefCharacter = MathUtils.GetRandomItem<Character>(Characters.CharactersBycategory(CharacterCategory.RARE)).gameObject;
		}
		else if(rd < 0.99f)
		{
			groupIdx = 2;
			prefCharacter = MathUtils.GetRandomItem<Character>(Characters.CharactersBycategory(CharacterCategory.UNIQUE)).gameObject;
		}
		else
		{
			groupIdx = 3;
			prefCharacter = MathUtils.GetRandomItem<Character>(Characters.CharactersBycategory(CharacterCategory.UNICORN)).gameObject;
		}

		float spinTime = Random.Range(10f, 13f);

		// random easeing properties
		float ard = Random.value;
		if(ard < 0.25f)
		{
			rotateEaseA = Random.Range(0.98f, 0.995f);
		}
		else if(ard < 0.5f)
		{
			rotateEaseA = Random.Range(0.97f, 0.98f);
		}
		else if(ard < 0.75f)
		{
			rotateEaseA = Random.Range(0.95f, 0.97f);
		}
		else
		{
			rotateEaseA = Random.Range(0.85f, 0.95f);
		}

		// P follows A linearly: A 0.85 gives P about 0.200, and A 0.995 gives about 0.615, so P
		// stays inside the 0..1 time range.
		rotateEaseP = 2.857f*rotateEaseA - 2.228f;

		// Turns are whole, so only groupIdx decides where the slot stops. P 0.572 and spinTime 10
		// give floor(0.572*10*5/3.5) = floor(8.17) = 8 turns, and a unique pick adds 180: 2880 +
		// 180 = 3060 degrees.
		float turns = Mathf.Floor(rotateEaseP*spinTime*360f*5f/(3.5f)/360f);
		float angle = 360f*turns + 90*groupIdx;
		StartCoroutine(StartRotateMachine(angle, spinTime));

        // The rotation runs for spinTime in its own coroutine, and the extra 1.5 s passes before
        // the gift box appears.
        yield return new WaitForSeconds(spinTime + 1.5f);

		giftBox.SetActive(true);
		giftBox.GetComponent<Renderer>().sharedMaterial.SetFloat(AlphaPropertyName, 1f);
		giftBox.transform.rotation = machineObj.transform.rotation;
		giftBox.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		giftBox.transform.localPosition = new Vector3(7.68f, 8.72f, -5.816f);
		GameUtil.MoveGO(this, giftBox, 0.2f, transform.TransformPoint(new Vector3(7.68f, 8.026f, -5.816f)));

		yield return new WaitForSeconds(0.15f);

		GameSound.PlaySoundEffect(audioCtrl.spinedGiftDropSource);

		yield return new WaitForSeconds(0.9f);

		GameUtil.MoveGO(this, giftBox, 0.2f, giftBox.transform.TransformPoint(new Vector3(-0.6f, 0f, 0f)));

		yield return new WaitForSeconds(0.2f);

		GameUtil.MoveGO(this, giftBox, 0.2f, transform.TransformPoint(new Vector3(9.95f, 9.43f, -7.82f)));
		GameUtil.ScaleGO(this, giftBox, 0.2f, new Vector3(1.4f, 1.4f, 1.4f));
		GameUtil.FadeGO(this, machineMat, AlphaPropertyName, 0.2f, 0f);
        
        yield return new WaitForSeconds(0.6f);

		GameUtil.ScaleGO(this, giftBox, 0.1f, new Vector3(1.2f, 1.2f, 1.2f));

		yield return new WaitForSeconds(0.1f);

		GameUtil.ShakeGO(this, giftBox, 0.01f, 0.25f);

		yield return new WaitForSeconds(0.25f);

		GameUtil.ScaleGO(this, giftBox, 0.2f, new Vector3(2.5f, 2.5f, 2.5f));
		GameUtil.FadeGO(this, giftBox.GetComponent<Renderer>().sharedMaterial, AlphaPropertyName, 0.2f, 0f);

		ScreenFadeCtrl.Instance.StartFade(ScreenFadeCtrl.FadeType.IN, 0.1f);

		// Unlock status is read several times before UnlockCharacter further down. Moving the
		// unlock earlier would make these checks see the character as already unlocked.
		audioCtrl.OnSpinedHero(!Settings.IsCharacterUnlocked(prefCharacter.GetComponent<Character>().ID));

		yield return new WaitForSeconds(0.1f);

		if(!Settings.IsCharacterUnlocked(prefCharacter.GetComponent<Character>().ID))
		{
			particles.SetActive(true);
		}

		SpinedCharacterEventParams eventParams = new SpinedCharacterEventParams();
		eventParams.charName = prefCharacter.GetComponent<Character>().name;
		eventParams.charCategory = prefCharacter.GetComponent<Character>().category;
		EventManager.TriggerEvent("CHARACTER_SPINED", eventParams);
        
		yield return new WaitForSeconds(0.1f);

		ScreenFadeCtrl.Instance.StartFade(ScreenFadeCtrl.FadeType.OUT, 0.1f);

		spinedCharacter = Instantiate(prefCharacter, Vector3.zero, Quaternion.identity) as GameObject;
		spinedCharacter.transform.parent = transform;
		spinedCharacter.transform.localPosition = new Vector3(9.95f, 9.3f, -7.82f);
		spinedCharacter.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		spinedCharacter.GetComponent<Character>().name = prefCharacter.GetComponent<Character>().name;
		spinedCharacter.GetComponent<Character>().category = prefCharacter.GetComponent<Character>().category;

		GameUtil.SetLayerRecurtive(spinedCharacter, gameObject.layer);
		SetShader(spinedCharacter, nonGrayscaleShader);
		
		Animation spinedCharAnima = spinedCharacter.GetComponent<Animation>();
		// A new character is unlocked and dances. One already unlocked costs HippoSpinCost coins
		// and loops Jump2 at 0.6 speed. Either way it becomes the active character.
		if(!Settings.IsCharacterUnlocked(prefCharacter.GetComponent<Character>().ID))
		{
			Settings.UnlockCharacter(prefCharacter.GetComponent<Character>());

			TimeCtrl.UnlockNewChar = true;

			spinedCharAnima["Dance"].wrapMode = WrapMode.Loop;
            spinedCharAnima.Play("Dance");
        }
		else
		{
			// charge for characters that are unlocked before
			Settings.SpendCoin(TimeCtrl.HippoSpinCost, true);

            spinedCharAnima["Jump2"].wrapMode = WrapMode.Loop;
            spinedCharAnima.Play("Jump2");
            spinedCharAnima["Jump2"].speed = 0.6f;
		}

		Settings.SetActiveCharacter(prefCharacter.GetComponent<Character>().ID);

        yield return new WaitForSeconds(0.15f);
	}

	/// <summary>
	/// Each frame computes the total eased angle and rotates only by its difference from what was
	/// already applied. Clamping t makes the last frame land exactly on deltaAngle.
	/// </summary>
	IEnumerator StartRotateMachine(float deltaAngle, float duration)
	{
		audioCtrl.OnSpinPassOneSlot();

		float appliedAngle = 0;
		float soundCounter = 0f;
		float t = 0f;
		// The axis is fixed in world space at the start and does not follow the slot's rotation.
		Vector3 axis = slotObj.transform.TransformDirection(Vector3.forward);
		while(t < duration)
		{
			t += Time.deltaTime;
			t = Mathf.Min(duration, t);

			float angleCounter = Mathf.Min(deltaAngle*EaseRotateFunc(t/duration), deltaAngle);

			float da = angleCounter - appliedAngle;
			appliedAngle = angleCounter;

			slotObj.transform.RotateAround(slotObj.transform.position, axis, da);
            
			soundCounter += da;
			// A tick plays each time the accumulated rotation passes 90 degrees. The counter
			// resets to zero, dropping any excess over 90.
			if(soundCounter > 90f)
			{
				soundCounter = 0f;
				audioCtrl.OnSpinPassOneSlot();
			}

			yield return null;
		}
    }
    
	/// <summary>
	/// Recurses through child transforms, setting the shader on every mesh and skinned mesh
	/// renderer found.
	/// </summary>
	void SetShader(GameObject go, Shader shader)
	{
		MeshRenderer meshRend = go.GetComponent<MeshRenderer>();
		if(meshRend != null)
		{
			meshRend.material.shader = shader;
		}

		SkinnedMeshRenderer skinRend = go.GetComponent<SkinnedMeshRenderer>();
		if(skinRend != null)
		{
			skinRend.material.shader = shader;
		}

		foreach(Transform subTf in go.transform)
		{
			SetShader(subTf.gameObject, shader);
		}
	}
	#endregion

	public void Press(EventManager.EventParams param)
	{
		if(allowSpin)
		{
			StartCoroutine(StartPress());

			allowSpin = false;
		}
	}

	/// <summary>
	/// Payload of CHARACTER_SPINED, cast back by the slot machine UI to show the name and category.
	/// </summary>
	public class SpinedCharacterEventParams : EventManager.EventParams
	{
		public string charName;
		public CharacterCategory charCategory;
	}
}
