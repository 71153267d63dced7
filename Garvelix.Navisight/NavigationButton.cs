using System.Drawing;

namespace Garvelix.Navisight {
	/// <summary>
	/// Represents a navigation button, painted by an <see cref="Rendering.INavisightRenderer"/>.
	/// </summary>
	public class NavigationButton {
		/// <summary>
		/// Gets or sets the text of the button.
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// Gets or sets the image of the button.
		/// </summary>
		public Image Image { get; set; }

		/// <summary>
		/// Gets or sets the bounds of the button.
		/// </summary>
		public Rectangle Bounds { get; set; }
	}
}
