using System.Windows.Forms;

namespace Garvelix.Navisight.Rendering {
	/// <summary>
	/// The Office 2003 renderer; of it, this part holds only the visual styles check that other renderers share.
	/// </summary>
	public class Office2003Renderer {
		/// <summary>
		/// Gets a value indicating whether this application draws with visual styles.
		/// </summary>
		public static bool VisualStylesEnabled() {
			// This is true only when visual styles are enabled for the application and in effect
			// on the system.
			return Application.RenderWithVisualStyles;
		}
	}
}
