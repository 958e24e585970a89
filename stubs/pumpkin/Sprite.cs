// Stand-in for uniSWF's pumpkin.display.Sprite: a container the code builds itself (no timeline).
namespace pumpkin.display
{
	public class Sprite : DisplayObjectContainer
	{
		public Sprite()
		{
		}
	}
}
