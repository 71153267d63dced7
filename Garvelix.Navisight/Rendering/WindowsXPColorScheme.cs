namespace Garvelix.Navisight.Rendering {
	/// <summary>
	/// Describes the available color schemes of a <see cref="WindowsXPRenderer"/>.
	/// </summary>
	public enum WindowsXPColorScheme {
		/// <summary>
		/// Displays the default colour scheme of the Windows XP Explorer bar, matching the current visual style.
		/// </summary>
		Automatic,
		/// <summary>
		/// Displays the default colour scheme of the Windows XP Explorer bar.
		/// </summary>
		Standard,
		/// <summary>
		/// Displays the Luna Blue colour scheme.
		/// </summary>
		LunaBlue,
		/// <summary>
		/// Displays the Luna Olive colour scheme.
		/// </summary>
		LunaOlive,
		/// <summary>
		/// Displays the Luna Silver colour scheme.
		/// </summary>
		LunaSilver
	}
}
