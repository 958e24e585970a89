using System.Collections.Generic;

using DALTETEC.Math;

namespace DALTETEC.UI
{
	/// <summary>
	/// A group of interface elements and buttons placed and shown together.
	/// </summary>
	public class UICollection
	{
		protected Dictionary<string, UIElement> elements = new Dictionary<string, UIElement>();
		protected Dictionary<string, Button> buttons = new Dictionary<string, Button>();

		/// <summary>
		/// The collection itself draws nothing; a derived collection shows or hides its own clips.
		/// </summary>
		public virtual void SetVisibility(bool visibility)
		{
		}

		/// <summary>
		/// The collection itself draws nothing; a derived collection places its own clips.
		/// </summary>
		public virtual void SetTransform(DALTETECMatrix4x4 transform)
		{
		}
	}
}
