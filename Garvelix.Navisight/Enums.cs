namespace Garvelix.Navisight {
	/// <summary>
	/// Represents the highlight mode of a button when hovered.
	/// </summary>
	public enum ButtonHighlightMode {
		/// <summary>
		/// Highlights both image and text.
		/// </summary>
		All,

		/// <summary>
		/// Highlights only the image.
		/// </summary>
		ImageOnly
	}

	/// <summary>
	/// Represents the alignment of buttons and their text.
	/// </summary>
	public enum ButtonTextAlignment {
		/// <summary>
		/// Buttons will be aligned with their text side-by-side.
		/// </summary>
		Side,

		/// <summary>
		/// Buttons will be aligned with their text underneath.
		/// </summary>
		Underneath
	}

	/// <summary>
	/// Describes what animation to use when changing category in a <see cref="ExplorerBarPane"/>.
	/// </summary>
	public enum CategoryChangeAnimation {
		/// <summary>
		/// Starts fast, then slowly zooms in on the desired category.
		/// </summary>
		FastThenSlow,

		/// <summary>
		/// Starts slowly, then quickly whips in on the desired category.
		/// </summary>
		SlowThenFast,

		/// <summary>
		/// Changes category instantly.
		/// </summary>
		None
	}

	
	/// <summary>
	/// Describes a header type of an <see cref="ExplorerBarPane"/>.
	/// </summary>
	public enum ExplorerBarPaneHeaderType {
		/// <summary>
		/// Displays the Pane header as a primary header.
		/// </summary>
		Primary,
		/// <summary>
		/// Displays the Pane header as a secondary header.
		/// </summary>
		Secondary
	}
}
