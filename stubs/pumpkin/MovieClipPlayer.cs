// Stand-in for uniSWF's pumpkin.swf.MovieClipPlayer: only its frame-script delegate type is used
// (MovieClip.addFrameScript). The timeline itself is played by the MovieClip stand-in.
using pumpkin.events;

namespace pumpkin.swf
{
	public class MovieClipPlayer
	{
		public delegate void FrameCallback(CEvent e);

		internal MovieClipPlayer()
		{
		}
	}
}
