// Stand-in for uniSWF's pumpkin.display.MovieClip. `new MovieClip("Flash/LIBRARY.swf:SYMBOL")` is a
// blank placeholder of that library symbol (the art is missing); the children the code looks up are made
// blank on first lookup (see DisplayObjectContainer).
//
// Timeline rules of the stand-in:
// - Length: every placeholder has DEFAULT_TOTAL_FRAMES (120) frames unless the host or a test sets
//   frameCount (e.g. through DisplayObject.placeholderMade). 120 holds the longest timeline the code
//   reaches (frame 104 of the another-try clip, frame 100 of the percentage bars).
// - A clip plays from frame 1 when made, as in Flash. A playing clip on the stage advances one frame per
//   engine frame (Stage.AdvanceFrame) and loops from its last frame to frame 1; a clip off the stage
//   stands still. gotoAndStop/gotoAndPlay clamp the frame to 1..totalFrames.
// - Frame scripts: addFrameScript(frame or label, callback) runs the callback, with this clip as
//   currentTarget, when the playhead moves onto that frame: in the frame advance, or by a goto that lands
//   on another frame than the current one, as Flash runs a frame's script on entering it (so a script's
//   gotoAndStop on its own frame does not run it again). null removes it.
// - Labels: the art's labels are missing, so a label gets its frame on first use from one fixed table,
//   the same for every clip, which keeps the orders the code relies on:
//     up 1, ov 2, dn 3, gh 4, ck 5        (button states)
//     invisible 11                          (after the ten count frames of the news counter)
//     start 1 < stop 15 < opened 20 < end 30 = end_animation 30 < closed 40
//   ("stop" lies before frame 18, where the paytable button's hide part starts, and before 35, where the
//   hide parts end). A label not in the table gets the next free span: 50, 60, 70, ... in order of first use.
using System.Collections.Generic;
using pumpkin.events;
using pumpkin.swf;

namespace pumpkin.display
{
	public class MovieClip : Sprite
	{
		internal const int DEFAULT_TOTAL_FRAMES = 120;

		static readonly Dictionary<string, int> labelFrames = new Dictionary<string, int>
		{
			{ "up", 1 }, { "ov", 2 }, { "dn", 3 }, { "gh", 4 }, { "ck", 5 },
			{ "invisible", 11 },
			{ "start", 1 }, { "stop", 15 }, { "opened", 20 }, { "end", 30 }, { "end_animation", 30 }, { "closed", 40 },
		};
		static int nextFreeSpan = 50;

		// the library symbol this placeholder stands for ("mcStartpageClass"); null for a child made on lookup
		internal string symbol;
		internal int frameCount = DEFAULT_TOTAL_FRAMES;
		int frame = 1;
		bool playing = true;
		readonly Dictionary<int, MovieClipPlayer.FrameCallback> frameScripts = new Dictionary<int, MovieClipPlayer.FrameCallback>();
		// labels used on this clip, for currentLabel
		readonly List<string> labels = new List<string>();

		public MovieClip(string linkage)
		{
			int colon = linkage.LastIndexOf(':');
			symbol = colon >= 0 ? linkage.Substring(colon + 1) : linkage;
			if(placeholderMade != null)
				placeholderMade(this);
		}

		internal MovieClip()
		{
		}

		internal override bool MakesMissingChildren
		{
			get { return true; }
		}

		public int currentFrame
		{
			get { return frame; }
		}

		public int totalFrames
		{
			get { return frameCount; }
		}

		public bool isPlaying
		{
			get { return playing; }
		}

		// the last label (of those used on this clip) at or before the current frame; null before any
		internal string currentLabel
		{
			get
			{
				string best = null;
				int bestFrame = 0;
				foreach(string label in labels)
				{
					int f = labelFrames[label];
					if(f <= frame && f >= bestFrame)
					{
						best = label;
						bestFrame = f;
					}
				}
				return best;
			}
		}

		internal int FrameOfLabel(string label)
		{
			int f;
			if(!labelFrames.TryGetValue(label, out f))
			{
				f = nextFreeSpan;
				nextFreeSpan += 10;
				labelFrames[label] = f;
			}
			if(!labels.Contains(label))
				labels.Add(label);
			return f;
		}

		public void gotoAndPlay(int frame)
		{
			playing = true;
			EnterFrame(frame);
		}

		public void gotoAndPlay(string label)
		{
			gotoAndPlay(FrameOfLabel(label));
		}

		public void gotoAndStop(int frame)
		{
			playing = false;
			EnterFrame(frame);
		}

		public void gotoAndStop(string label)
		{
			gotoAndStop(FrameOfLabel(label));
		}

		public void stop()
		{
			playing = false;
		}

		// stops this clip and every clip inside it
		public void stopAll()
		{
			playing = false;
			foreach(DisplayObject child in children)
			{
				MovieClip mc = child as MovieClip;
				if(mc != null)
					mc.stopAll();
			}
		}

		public void addFrameScript(int frame, MovieClipPlayer.FrameCallback callback)
		{
			if(callback == null)
				frameScripts.Remove(frame);
			else
				frameScripts[frame] = callback;
		}

		public void addFrameScript(string label, MovieClipPlayer.FrameCallback callback)
		{
			addFrameScript(FrameOfLabel(label), callback);
		}

		// one engine frame of this clip's timeline (called by the Stage)
		internal void AdvancePlayhead()
		{
			if(!playing)
				return;
			EnterFrame(frame >= frameCount ? 1 : frame + 1);
		}

		// moves the playhead to the frame (clamped) and runs its script if it is another frame
		void EnterFrame(int to)
		{
			to = System.Math.Clamp(to, 1, frameCount);
			if(to == frame)
				return;
			frame = to;
			MovieClipPlayer.FrameCallback script;
			if(frameScripts.TryGetValue(frame, out script))
			{
				CEvent e = new CEvent(CEvent.ENTER_FRAME, false, false);
				e.target = this;
				e._currentTarget = this;
				script(e);
			}
		}
	}
}
