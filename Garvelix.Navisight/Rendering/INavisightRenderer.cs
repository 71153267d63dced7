using System;
using System.Drawing;
using System.Windows.Forms;

namespace Garvelix.Navisight.Rendering {
	/// <summary>
	/// Represents an <see cref="ExplorerBarCollection"/> renderer.
	/// </summary>
	public interface INavisightRenderer {

		#region Events

		/// <summary>
		/// Fires when a renderer needs to be redrawn.
		/// </summary>
		event EventHandler RedrawNeeded;

		/// <summary>
		/// Fires when a renderer needs to perform layout.
		/// </summary>
		event EventHandler LayoutNeeded;
		#endregion



		/// <summary>
		/// Gets the border size of an <see cref="ExplorerBar"/>. The size is always the same in all directions on all sides of the control.
		/// </summary>
		int BorderSize {
			// This value applies equally to all four sides, so the inner area loses twice this
			// value on each axis: a border of 1 on a 200 by 100 bar leaves 198 by 98.
			get;
		}


		/// <summary>
		/// Measures the height of a category header.
		/// </summary>
		/// <param name="graphics">Graphics object with which to draw.</param>
		/// <param name="font">Font to with which to draw category title.</param>
		/// <param name="image">Image to draw as header icon.</param>
		/// <param name="text">Text to draw as header title.</param>
		/// <param name="width">Width to draw header.</param>
		int MeasureCategorySize(Graphics graphics, Font font, Image image, string text, int width);

		/// <summary>
		/// Paints the background of the <see cref="ExplorerBar"/>.
		/// </summary>
		/// <param name="graphics">Graphics object with which to draw.</param>
		/// <param name="bounds">Bounds in which to draw background.</param>
		void PaintBackground(Graphics graphics, Rectangle bounds);

		/// <summary>
		/// Paints background of <see cref="CategoryPane"/>.
		/// </summary>
		/// <param name="graphics">Graphics object with which to draw.</param>
		/// <param name="bounds">Bounds in which to draw background.</param>
		void PaintCategoryBackground(Graphics graphics, Rectangle bounds);

		/// <summary>
		/// Paints a category header.
		/// </summary>
		/// <param name="graphics">Graphics object with which to draw.</param>
		/// <param name="font">Font with which to draw text.</param>
		/// <param name="image">Icon to paint.</param>
		/// <param name="text">Text to paint.</param>
		/// <param name="bounds">Bounds in which to draw header.</param>
		/// <param name="state">Drawing state of header.</param>
		/// <param name="rtl">Flag to indicate whether header is right-to-left aligned.</param>
		void PaintCategoryHeader(Graphics graphics, Font font, Image image, string text, Rectangle bounds, DrawItemState state, bool rtl, bool showMnemonics);

		/// <summary>
		/// Paints a navigation button.
		/// </summary>
		/// <param name="graphics">Graphics object with which to draw.</param>
		/// <param name="font">Font with which to draw text.</param>
		/// <param name="format">String format with which to draw text.</param>
		/// <param name="button">Button to paint.</param>
		/// <param name="state">Drawing state of button.</param>
		/// <param name="scrollOffset">Scroll offset to draw button.</param>
		void PaintButton(Graphics graphics, Font font, StringFormat format, NavigationButton button, DrawItemState state, int scrollOffset);
	}
}
