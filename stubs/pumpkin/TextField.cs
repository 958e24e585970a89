// Stand-in for uniSWF's pumpkin.text.TextField: a display object that keeps the text it is given
// (nothing is drawn; the host prints it).
using pumpkin.display;

namespace pumpkin.text
{
	public class TextField : DisplayObject
	{
		string _text = string.Empty;

		internal TextField()
		{
		}

		public string text
		{
			get { return _text; }
			set { _text = value; }
		}
	}
}
