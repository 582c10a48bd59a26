// Stands in for DOTween's Tween: one animation of a target over time, possibly looping.
using UnityEngine;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal Component target;
		internal float duration;
		internal int loops = 1;          // -1 loops forever
		internal System.Action<float> apply;  // puts the target at a share (0..1) of one loop
		float mElapsed;

		internal Tween(Component target, float duration, System.Action<float> apply)
		{
			this.target = target;
			this.duration = duration;
			this.apply = apply;
		}

		/// <summary>Moves time on; true once the last loop has ended (the target is then at the end).</summary>
		internal bool Step(float deltaTime)
		{
			mElapsed += deltaTime;
			if (duration <= 0f || (loops >= 0 && mElapsed >= duration * Mathf.Max(loops, 1)))
			{
				Complete();
				return true;
			}
			apply((mElapsed % duration) / duration);
			return false;
		}

		internal void Complete()
		{
			apply(1f);
		}
	}

	/// <summary>Stands in for DOTween's Tweener: a tween of one value.</summary>
	public class Tweener : Tween
	{
		internal Tweener(Component target, float duration, System.Action<float> apply) : base(target, duration, apply)
		{
		}
	}

	/// <summary>Stands in for DOTween's Sequence: here a single timeline, as DOLocalJump makes.</summary>
	public class Sequence : Tween
	{
		internal Sequence(Component target, float duration, System.Action<float> apply) : base(target, duration, apply)
		{
		}
	}
}
