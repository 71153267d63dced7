using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Garvelix.Navisight.Rendering {
	/// <summary>
	/// Base class of the renderers: plain navigation painting in system colours, drawing
	/// navigation buttons through the highlight, image and text hooks of the derived renderer.
	/// </summary>
	public abstract class OfficeRendererBase : INavisightRenderer {

		#region Private members

		private bool customColors;

		#endregion

		#region Events

		/// <summary>
		/// Fires when a renderer needs to be redrawn.
		/// </summary>
		public event EventHandler RedrawNeeded;

		/// <summary>
		/// Fires when a renderer needs to perform layout.
		/// </summary>
		public event EventHandler LayoutNeeded;
		#endregion

		/// <summary>
		/// Initialises a new instance of <see cref="OfficeRendererBase"/> with the colours of the derived renderer.
		/// </summary>
		protected OfficeRendererBase() {
			// This virtual call runs before the derived constructor's body. Derived fields hold
			// only their defaults and initialisers at this point.
			RefreshColors();
			// SystemEvents is static, so the renderer stays reachable through this handler while
			// it is attached.
			SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(SystemEvents_UserPreferenceChanged);
		}

		/// <summary>
		/// Gets or sets a value indicating whether the colours were set by hand.
		/// Such colours are kept when the system's settings change.
		/// </summary>
		public bool CustomColors {
			get {
				return this.customColors;
			}
			set {
				// Clearing the flag does not restore scheme colours. They return on the next
				// refresh.
				this.customColors = value;
				OnRedrawNeeded(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets the border size of an <see cref="ExplorerBar"/>.
		/// </summary>
		public int BorderSize {
			// PaintBackground subtracts this from the outline size.
			get {
				return 1;
			}
		}

		/// <summary>
		/// Called when colors of the renderer are refreshed.
		/// </summary>
		protected abstract void RefreshColors();

		/// <summary>
		/// Draws an image representing the state of a navigation button.
		/// </summary>
		public abstract void DrawImageCore(Image image, Graphics graphics, DrawItemState state, Rectangle bounds);

		/// <summary>
		/// Draws a text string representing the state of a navigation button.
		/// </summary>
		protected abstract void DrawText(Graphics graphics, string text, Font font, Rectangle bounds, StringFormat format, DrawItemState state);

		/// <summary>
		/// Draws a highlight background around a navigation button.
		/// </summary>
		public abstract void PaintButtonHighlight(Graphics graphics, Rectangle bounds, DrawItemState state);

		/// <summary>
		/// Raises the <see cref="RedrawNeeded"/> event.
		/// </summary>
		protected virtual void OnRedrawNeeded(EventArgs e) {
			if (RedrawNeeded != null)
				RedrawNeeded(this, e);
		}

		/// <summary>
		/// Raises the <see cref="LayoutNeeded"/> event.
		/// </summary>
		protected virtual void OnLayoutNeeded(EventArgs e) {
			if (LayoutNeeded != null)
				LayoutNeeded(this, e);
		}

		/// <summary>
		/// Gets the colour the given amount of the way from one colour to another.
		/// </summary>
		/// <param name="color1">The colour at amount 0.</param>
		/// <param name="color2">The colour at amount 1.</param>
		/// <param name="amount">How far to go from <paramref name="color1"/> towards <paramref name="color2"/>.</param>
		protected static Color InterpolateColors(Color color1, Color color2, float amount) {
			return Color.FromArgb(
				Interpolate(color1.A, color2.A, amount),
				Interpolate(color1.R, color2.R, amount),
				Interpolate(color1.G, color2.G, amount),
				Interpolate(color1.B, color2.B, amount));
		}

		private static int Interpolate(int value1, int value2, float amount) {
			// Rounding to nearest: 48 to 255 at 0.2 gives 48 + 207 * 0.2 = 89.4, so 89. Amounts
			// outside 0 to 1 can leave 0 to 255, and Color.FromArgb then throws.
			return (int)Math.Round(value1 + (value2 - value1) * amount);
		}

		private void SystemEvents_UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e) {
			// Hand-set colours survive system colour or theme changes.
			if (!this.customColors) {
				RefreshColors();
				OnLayoutNeeded(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Measures the height of a category header.
		/// </summary>
		public virtual int MeasureCategorySize(Graphics graphics, Font font, Image image, string text, int width) {
			int imageHeight = 0;
			if (image != null) {
				imageHeight = image.Height;
				// The image takes its width plus a 4-pixel gap from the text width.
				width -= image.Width + 4;
			}
			// Rounding up keeps a fractional line height from clipping. A 16-pixel image next to
			// text 13.2 high gives max(16, 14) + 4 = 20.
			int textHeight = (int)Math.Ceiling(graphics.MeasureString(text, font, width).Height);
			return Math.Max(imageHeight, textHeight) + 4;
		}

		/// <summary>
		/// Paints the background of the <see cref="ExplorerBar"/>, with its border.
		/// </summary>
		public virtual void PaintBackground(Graphics graphics, Rectangle bounds) {
			graphics.FillRectangle(SystemBrushes.Control, bounds);
			// DrawRectangle covers width + 1 pixels, so subtracting the border keeps the right and
			// bottom edges inside the bounds.
			graphics.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - BorderSize, bounds.Height - BorderSize);
		}

		/// <summary>
		/// Paints the background of a category.
		/// </summary>
		public virtual void PaintCategoryBackground(Graphics graphics, Rectangle bounds) {
			graphics.FillRectangle(SystemBrushes.Window, bounds);
		}

		/// <summary>
		/// Paints a category header.
		/// </summary>
		public virtual void PaintCategoryHeader(Graphics graphics, Font font, Image image, string text, Rectangle bounds, DrawItemState state, bool rtl, bool showMnemonics) {
			bool hot = (state & DrawItemState.HotLight) == DrawItemState.HotLight;

			graphics.FillRectangle(SystemBrushes.Control, bounds);

			Rectangle textBounds = bounds;
			if (image != null) {
				graphics.DrawImage(image, rtl ? bounds.Right - image.Width - 2 : bounds.X + 2,
					bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
				// The text loses the image width plus a gap. It is shifted right only in
				// left-to-right layout, where the image is on the left.
				textBounds.Width -= image.Width + 4;
				if (!rtl)
					textBounds.X += image.Width + 4;
			}

			using (StringFormat format = new StringFormat()) {
				format.LineAlignment = StringAlignment.Center;
				format.HotkeyPrefix = showMnemonics ? HotkeyPrefix.Show : HotkeyPrefix.Hide;
				if (rtl)
					format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
				graphics.DrawString(text, font, hot ? SystemBrushes.HotTrack : SystemBrushes.ControlText, textBounds, format);
			}
		}

		/// <summary>
		/// Paints a navigation button: its highlight, its image and its text.
		/// </summary>
		public virtual void PaintButton(Graphics graphics, Font font, StringFormat format, NavigationButton button, DrawItemState state, int scrollOffset) {
			Rectangle bounds = button.Bounds;
			// Button bounds are in content coordinates. Scrolling moves them up by the offset.
			bounds.Offset(0, -scrollOffset);

			PaintButtonHighlight(graphics, bounds, state);

			Rectangle textBounds = bounds;
			if (button.Image != null) {
				Rectangle imageBounds = new Rectangle(bounds.X + 2, bounds.Y + (bounds.Height - button.Image.Height) / 2,
					button.Image.Width, button.Image.Height);
				DrawImageCore(button.Image, graphics, state, imageBounds);
				// Text starts 2 pixels right of the image and runs to the button's right edge.
				textBounds.X = imageBounds.Right + 2;
				textBounds.Width = bounds.Right - textBounds.X;
			}

			DrawText(graphics, button.Text, font, textBounds, format, state);
		}
	}
}
