/*
 * Tag names used with CompareTag, for example Tags.Hero in Item; each must match a tag defined in
 * the project.
 */
using UnityEngine;

public class Tags{
	public const string Hero = "Hero";
	public const string Spring = "Spring";
	public const string Winter = "Winter";
	public const string Lava = "Lava";
	public const string FaderCanvas = "FaderCanvas";
}
