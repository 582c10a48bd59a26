// Stands in for DOTween's TweenSettingsExtensions: settings chained onto a new tween.
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		/// <summary>Plays the tween `loops` times, each from its start; -1 loops until stopped.</summary>
		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			t.loops = loops;
			return t;
		}
	}
}
