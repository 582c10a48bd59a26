// Stands in for DOTween's static DOTween class: the query on running tweens that the game calls.
namespace DG.Tweening
{
	public static class DOTween
	{
		/// <summary>True while a tween of the target runs, a tween that loops forever included.</summary>
		public static bool IsTweening(object targetOrId)
		{
			return DOTweenRunner.IsTweening(targetOrId);
		}
	}
}
