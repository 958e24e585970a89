// Stand-in for uniSWF's pumpkin.tweener.Tweener: starts tweens (see Tween); the running ones are
// advanced every engine frame by MovieClipOverlayCameraBehaviour.
using System.Collections;
using System.Collections.Generic;

namespace pumpkin.tweener
{
	public static class Tweener
	{
		static readonly List<Tween> running = new List<Tween>();

		public static Tween addTween(object target, Hashtable args)
		{
			Tween tween = new Tween(target, args);
			running.Add(tween);
			return tween;
		}

		internal static void Advance(float dt)
		{
			foreach(Tween tween in running.ToArray())
				if(tween.Advance(dt))
					running.Remove(tween);
		}
	}
}
