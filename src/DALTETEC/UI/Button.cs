using System.Collections.Generic;

namespace DALTETEC.UI
{
	/// <summary>
	/// A button of a collection, made of the elements drawn for it.
	/// </summary>
	public class Button
	{
		protected List<UIElement> elements = new List<UIElement>();

		public List<UIElement> Elements
		{
			get { return elements; }
		}
	}
}
