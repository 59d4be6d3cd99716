// Stand-in for the sprite animation plug-in's PackedSprite: named animations with lengths, played
// by index or name on game time. Nothing is drawn.
using System;
using UnityEngine;

[Serializable]
public class SpriteAnimation
{
	public string name;
	public float length;
	public SpriteAnimation() { }
	public SpriteAnimation(string name, float length) { this.name = name; this.length = length; }
}

public class PackedSprite : MonoBehaviour
{
	public SpriteAnimation[] animations = new SpriteAnimation[0];
	public int defaultAnim;
	/// <summary>Set by the scene on a sprite that plays its default animation by itself when it starts.</summary>
	public bool playAnimOnStart;
	SpriteAnimation current;
	float startTime;
	bool animating;

	void Start()
	{
		if (playAnimOnStart) PlayAnim(defaultAnim);
	}

	public void PlayAnim(int index)
	{
		if (index >= 0 && index < animations.Length) Play(animations[index]);
	}

	public void PlayAnim(string name)
	{
		SpriteAnimation anim = Array.Find(animations, a => a.name == name);
		if (anim != null) Play(anim);
		else animating = false;
	}

	void Play(SpriteAnimation anim)
	{
		current = anim;
		startTime = Time.time;
		animating = true;
	}

	public void PauseAnim() { animating = false; }

	/// <summary>True until the animation's length has passed since it started, or it was paused.</summary>
	public bool IsAnimating() { return animating && current != null && Time.time - startTime < current.length - 1e-4f; }

	public SpriteAnimation GetCurAnim() { return current; }
}
