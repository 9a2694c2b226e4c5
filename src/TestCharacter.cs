/*
 * Sets the Jump2 clip to loop and plays it at start.
 */
using UnityEngine;

public class TestCharacter : MonoBehaviour 
{
	void Start ()
	{
		Animation anim = GetComponent<Animation>();
		anim["Jump2"].wrapMode = WrapMode.Loop;
		anim.Play("Jump2");
	}
}
