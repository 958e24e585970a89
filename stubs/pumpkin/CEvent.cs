// Stand-in for uniSWF's pumpkin.events.CEvent (the art library's event object): type, bubbling and the
// object whose listeners are being called (currentTarget).
namespace pumpkin.events
{
	public class CEvent
	{
		public const string ENTER_FRAME = "enterFrame";

		internal string type;
		internal bool bubbles;
		internal bool cancelable;
		internal object target;
		internal object _currentTarget;

		public CEvent(string type, bool bubbles, bool cancelable)
		{
			this.type = type;
			this.bubbles = bubbles;
			this.cancelable = cancelable;
		}

		public object currentTarget
		{
			get { return _currentTarget; }
		}
	}
}
