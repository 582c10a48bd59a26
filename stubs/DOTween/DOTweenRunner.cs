// Stands in for DOTween's hidden component that advances every running tween once a frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	class DOTweenRunner : MonoBehaviour
	{
		static DOTweenRunner sRunner;
		readonly List<Tween> mTweens = new List<Tween>();

		/// <summary>Starts the tween; the runner object is made (and kept across scenes) on first use.</summary>
		internal static T Play<T>(T tween) where T : Tween
		{
			if (sRunner == null)
			{
				GameObject go = new GameObject("[DOTween]");
				Object.DontDestroyOnLoad(go);
				sRunner = go.AddComponent<DOTweenRunner>();
			}
			sRunner.mTweens.Add(tween);
			return tween;
		}

		/// <summary>Removes the target's tweens, first putting them at their end when `complete`;
		/// returns how many there were.</summary>
		internal static int Stop(Component target, bool complete)
		{
			if (sRunner == null)
			{
				return 0;
			}
			int count = 0;
			for (int i = sRunner.mTweens.Count - 1; i >= 0; i--)
			{
				Tween tween = sRunner.mTweens[i];
				if ((object)tween.target == target)
				{
					sRunner.mTweens.RemoveAt(i);
					if (complete && tween.target != null)
					{
						tween.Complete();
					}
					count++;
				}
			}
			return count;
		}

		/// <summary>True while one of the target's tweens runs.</summary>
		internal static bool IsTweening(object target)
		{
			return sRunner != null && sRunner.mTweens.Exists(tween => (object)tween.target == target);
		}

		void Update()
		{
			for (int i = mTweens.Count - 1; i >= 0; i--)
			{
				Tween tween = mTweens[i];
				if (tween.target == null || tween.Step(Time.deltaTime))
				{
					mTweens.RemoveAt(i);
				}
			}
		}
	}
}
