using System.Windows.Forms.VisualStyles;

namespace Garvelix.Navisight.Rendering {
	/// <summary>
	/// Reads the user's visual style settings.
	/// </summary>
	internal class ThemeColorReader {
		/// <summary>
		/// Gets a value indicating whether the user has visual styles on.
		/// </summary>
		public bool GetUseVisualStyles() {
			// This reflects the user's setting, regardless of whether this application uses visual
			// styles.
			return VisualStyleInformation.IsEnabledByUser;
		}

		/// <summary>
		/// Gets the colour variant of the current visual style ("NormalColor", "HomeStead" or "Metallic" for Luna).
		/// </summary>
		public string GetVisualStyleColors() {
			// WindowsXPRenderer.RefreshColors compares this text exactly against "NormalColor",
			// "HomeStead" and "Metallic".
			return VisualStyleInformation.ColorScheme;
		}
	}
}
