namespace Garvelix.Navisight {
	/// <summary>
	/// Describes the state of a pane animation.
	/// </summary>
	internal enum PaneAnimationState {
		/// <summary>
		/// No animation defined.
		/// </summary>
		None,
		/// <summary>
		/// The pane is opening.
		/// </summary>
		Opening,
		/// <summary>
		/// The pane is closing.
		/// </summary>
		Closing
	}
}
