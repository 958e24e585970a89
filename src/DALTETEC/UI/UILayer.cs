using System.Collections.Generic;

namespace DALTETEC.UI
{
	/// <summary>
	/// A drawing layer of the interface. Each scissor rect name has a depth offset, 0 until set.
	/// </summary>
	public class UILayer
	{
		protected Dictionary<string, float> scissorRectDepthOffsets = new Dictionary<string, float>();

		public float GetScissorRectDepthOffset(string name)
		{
			float offset;
			scissorRectDepthOffsets.TryGetValue(name, out offset);
			return offset;
		}

		public void SetScissorRectDepthOffset(string name, float offset)
		{
			scissorRectDepthOffsets[name] = offset;
		}
	}
}
