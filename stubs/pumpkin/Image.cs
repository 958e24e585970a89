// Stand-in for uniSWF's pumpkin.display.Image: only named by a using alias in the game; nothing of it is used.
namespace pumpkin.display
{
	public class Image : DisplayObject
	{
		internal Image()
		{
		}
	}
}
