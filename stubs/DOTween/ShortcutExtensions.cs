// Stands in for DOTween's ShortcutExtensions: the tween shortcuts on transforms.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		/// <summary>Puts the target's running tweens at their end and stops them; returns how many.</summary>
		public static int DOComplete(this Component target, bool withCallbacks = false)
		{
			return DOTweenRunner.Stop(target, true);
		}

		/// <summary>Stops the target's running tweens where they are (at their end when `complete`);
		/// returns how many.</summary>
		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTweenRunner.Stop(target, complete);
		}

		/// <summary>Moves from the current local position to endValue in numJumps arcs of jumpPower height.</summary>
		public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			Vector3 start = target.localPosition;
			int jumps = Mathf.Max(numJumps, 1);
			return DOTweenRunner.Play(new Sequence(target, duration, share =>
			{
				float phase = (share * jumps) % 1f;
				Vector3 p = start + (endValue - start) * share;
				p.y += jumpPower * 4f * phase * (1f - phase);
				if (snapping)
				{
					p = new Vector3(MathF.Round(p.x), MathF.Round(p.y), MathF.Round(p.z));
				}
				target.localPosition = p;
			}));
		}

		/// <summary>Moves from the current local position to endValue in a straight line.</summary>
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = target.localPosition;
			return DOTweenRunner.Play(new Tweener(target, duration, share =>
			{
				target.localPosition = start + (endValue - start) * share;
			}));
		}

		/// <summary>Shakes the scale by punch, vibrato times over the duration, dying away to the
		/// start scale; elasticity (0..1) is how far each swing goes back past the start.</summary>
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
		{
			Vector3 start = target.localScale;
			return DOTweenRunner.Play(new Tweener(target, duration, share =>
			{
				float swing = Mathf.Sin(share * Mathf.PI * Mathf.Max(vibrato, 1));
				if (swing < 0f)
				{
					swing *= elasticity;
				}
				target.localScale = start + punch * (swing * (1f - share));
			}));
		}
	}
}
