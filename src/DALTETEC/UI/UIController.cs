using DALTETEC.Core.FSM;

namespace DALTETEC.UI
{
	/// <summary>
	/// The page state machine of an interface: every page is a state keyed by an int id.
	/// </summary>
	public class UIController : Object<UIController, int>
	{
		public const int STATE_MENU		= 0;
		public const int STATE_GAME		= 1;
		public const int STATE_SKILLS	= 3;
		public const int STATE_SHOP		= 4;
		public const int STATE_OPTIONS	= 5;
		public const int STATE_HELP		= 6;
		public const int STATE_CREDITS	= 8;
		public const int STATE_BUILDING	= 9;
	}
}
