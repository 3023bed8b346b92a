// Stand-in for DOTween: GameMode never starts a tween, it only kills the one it keeps.
namespace DG.Tweening
{
    public class Tweener { }

    public static class TweenExtensions
    {
        /// <summary>
        /// Empty here; DOTween's Kill stops the tween.
        /// </summary>
        public static void Kill(this Tweener t) { }
    }
}
