using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace Garvelix.Navisight.Rendering {
	/// <summary>
	/// A renderer emulating the look and feel of the Windows XP Explorer Bar.
	/// </summary>
	public class WindowsXPRenderer : OfficeRendererBase, IExplorerBarRenderer {

		#region Private members

		/// <summary>
		/// This defaults to Automatic, the enum's first member. The base constructor's refresh
		/// therefore always picks the Automatic colours first.
		/// </summary>
		private WindowsXPColorScheme colorScheme;

		private Color backgroundColor1;
		private Color backgroundColor2;

		private Color headerBackgroundColor1;
		private Color headerBackgroundColor2;

		private Color headerTextColor;
		private Color headerHotTextColor;

		private Color primaryHeaderBackgroundColor1;
		private Color primaryHeaderBackgroundColor2;

		private Color primaryHeaderTextColor;
		private Color primaryHeaderHotTextColor;

		private Color primaryBackgroundColor;
		private Color secondaryBackgroundColor;

		private Color primaryPaneBorderColor;
		private Color secondaryPaneBorderColor;

		private Color primaryButtonBorderColor;
		private Color secondaryButtonBorderColor;

		private Color primaryButtonColor;
		private Color secondaryButtonColor;

		private Color linkColor;
		private Color hotLinkColor;

		/// <summary>
		/// The bar uses this for header height in layout and hit testing. Schemes use 25 or 23.
		/// </summary>
		private int paneHeaderHeight;

		private bool roundedCorners;

		/// <summary>
		/// This is the fraction of the secondary header width that keeps colour 1 before the
		/// gradient starts. At 0 it blends across the whole width.
		/// </summary>
		private double headerBlendPos;

		/// <summary>
		/// This exists only between StartRenderSession and FinishRenderSession. DrawPaneHeader
		/// needs it.
		/// </summary>
		private StringFormat headerFormat;
		#endregion




		/// <summary>
		/// Initialises a new instance of <see cref="WindowsXPRenderer"/>, using a default colour scheme.
		/// </summary>
		public WindowsXPRenderer() {
		}

		/// <summary>
		/// Button colours are not set here. They are read only when rounded corners are on, and
		/// this scheme turns them off.
		/// </summary>
		private void InitialiseDefaultColorScheme() {
			backgroundColor1 = SystemColors.Window;
			backgroundColor2 = SystemColors.Window;
			primaryHeaderBackgroundColor1 = SystemColors.ActiveCaption;
			primaryHeaderBackgroundColor2 = SystemColors.ActiveCaption;
			headerBackgroundColor1 = SystemColors.Control;
			headerBackgroundColor2 = SystemColors.Control;
			
			primaryHeaderTextColor = SystemColors.ActiveCaptionText;
			primaryHeaderHotTextColor = SystemColors.ActiveCaptionText;

			headerTextColor = SystemColors.ControlText;
			headerHotTextColor = SystemColors.ControlText;



			primaryBackgroundColor = SystemColors.Window;
			secondaryBackgroundColor = SystemColors.Window;
			primaryPaneBorderColor = SystemColors.ActiveCaption;
			secondaryPaneBorderColor = SystemColors.Control;
			linkColor = SystemColors.WindowText;
			hotLinkColor = SystemColors.WindowText;

			roundedCorners = false;
			// Both this height and roundedCorners change the header shape, so every scheme sets
			// them.
			paneHeaderHeight = 25;
			headerBlendPos = 0.0;

		}

		private void InitialiseLunaBlueColorScheme() {
			backgroundColor1 = Color.FromArgb(122, 161, 230);
			backgroundColor2 = Color.FromArgb(99, 117, 214);
			primaryHeaderBackgroundColor1 = Color.FromArgb(0, 73, 181);
			primaryHeaderBackgroundColor2 = Color.FromArgb(41, 93, 206);
			headerBackgroundColor1 = Color.FromArgb(255, 255, 255);
			headerBackgroundColor2 = Color.FromArgb(198, 211, 247);

			primaryHeaderTextColor = Color.FromArgb(255, 255, 255);
			primaryHeaderHotTextColor = Color.FromArgb(64, 132, 221);

			headerTextColor = Color.FromArgb(33, 93, 198);
			headerHotTextColor = Color.FromArgb(65, 160, 254);


			primaryBackgroundColor = Color.FromArgb(239, 243, 255);
			secondaryBackgroundColor = Color.FromArgb(214, 223, 247);
			primaryPaneBorderColor = Color.FromArgb(255, 255, 255);
			secondaryPaneBorderColor = Color.FromArgb(255, 255, 255);
			primaryButtonBorderColor = Color.FromArgb(125, 171, 231);
			secondaryButtonBorderColor = Color.FromArgb(176, 182, 212);
			primaryButtonColor = Color.FromArgb(48, 97, 196);
			secondaryButtonColor = Color.FromArgb(255, 255, 255);




			linkColor = Color.FromArgb(33, 93, 198);
			hotLinkColor = Color.FromArgb(66, 142, 255);

			roundedCorners = true;
			paneHeaderHeight = 25;
			// Secondary headers stay white for the first 40% of their width, then blend to the
			// second colour.
			headerBlendPos = 0.4;

		}

		private void InitialiseLunaOliveColorScheme() {
			backgroundColor1 = Color.FromArgb(203, 216, 172);
			backgroundColor2 = Color.FromArgb(165, 189, 132);
			primaryHeaderBackgroundColor1 = Color.FromArgb(119, 140, 64);
			primaryHeaderBackgroundColor2 = Color.FromArgb(150, 168, 103);
			headerBackgroundColor1 = Color.FromArgb(255, 252, 236);
			headerBackgroundColor2 = Color.FromArgb(224, 231, 184);

			primaryHeaderTextColor = Color.FromArgb(255, 255, 255);
			primaryHeaderHotTextColor = Color.FromArgb(224, 231, 184);

			headerTextColor = Color.FromArgb(86, 102, 45);
			headerHotTextColor = Color.FromArgb(114, 146, 29);


			primaryBackgroundColor = Color.FromArgb(246, 246, 236);
			secondaryBackgroundColor = Color.FromArgb(246, 246, 236);
			primaryPaneBorderColor = Color.FromArgb(255, 255, 255);
			secondaryPaneBorderColor = Color.FromArgb(255, 255, 255);
			primaryButtonBorderColor = Color.FromArgb(190, 207, 150);
			secondaryButtonBorderColor = Color.FromArgb(193, 205, 184);
			primaryButtonColor = Color.FromArgb(130, 164, 80);
			secondaryButtonColor = Color.FromArgb(255, 255, 255);

			linkColor = Color.FromArgb(86, 102, 45);
			hotLinkColor = Color.FromArgb(114, 146, 29);


			roundedCorners = true;
			paneHeaderHeight = 23;
			headerBlendPos = 0.0;

		}

		private void InitialiseLunaSilverColorScheme() {
			backgroundColor1 = Color.FromArgb(196, 200, 212);
			backgroundColor2 = Color.FromArgb(177, 179, 200);
			primaryHeaderBackgroundColor1 = Color.FromArgb(119, 119, 146);
			primaryHeaderBackgroundColor2 = Color.FromArgb(180, 182, 199);
			headerBackgroundColor1 = Color.FromArgb(255, 255, 255);
			headerBackgroundColor2 = Color.FromArgb(214, 215, 224);

			primaryHeaderTextColor = Color.FromArgb(255, 255, 255);
			primaryHeaderHotTextColor = Color.FromArgb(230, 230, 230);

			headerTextColor = Color.FromArgb(63, 61, 61);
			headerHotTextColor = Color.FromArgb(126, 124, 124);

			primaryBackgroundColor = Color.FromArgb(240, 241, 245);
			secondaryBackgroundColor = Color.FromArgb(240, 241, 245);
			primaryPaneBorderColor = Color.FromArgb(255, 255, 255);
			secondaryPaneBorderColor = Color.FromArgb(255, 255, 255);
			primaryButtonBorderColor = Color.FromArgb(203, 212, 236);
			secondaryButtonBorderColor = Color.FromArgb(188, 189, 202);
			primaryButtonColor = Color.FromArgb(111, 117, 151);
			secondaryButtonColor = Color.FromArgb(255, 255, 255);

			linkColor = Color.FromArgb(63, 61, 61);
			hotLinkColor = Color.FromArgb(126, 124, 124);

			roundedCorners = true;
			paneHeaderHeight = 23;
			headerBlendPos = 0.0;
		}

		/// <summary>
		/// Gets or sets the color used for links.
		/// </summary>
		/// <value>The link color.</value>
		public Color LinkColor {
			get {
				return this.linkColor;
			}
			set {
				this.linkColor = value;
				// Marking colours as custom raises RedrawNeeded and stops system setting changes
				// from overwriting them. The other colour setters below do the same.
				this.CustomColors = true;
			}
		}


		/// <summary>
		/// Gets or sets the color used for hot links.
		/// </summary>
		/// <value>The hot link color.</value>
		public Color HotLinkColor {
			get {
				return this.hotLinkColor;
			}
			set {
				this.hotLinkColor = value;
				this.CustomColors = true;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether corners should be rounded.
		/// </summary>
		/// <value><c>true</c> if [rounded corners]; otherwise, <c>false</c>.</value>
		public bool RoundedCorners {
			get {
				return this.roundedCorners;
			}
			set {
				this.roundedCorners = value;
				this.CustomColors = true;
			}
		}


		/// <summary>
		/// Gets or sets the border color of secondary category panes.
		/// </summary>
		/// <value>The secondary pane border color.</value>
		public Color SecondaryPaneBorderColor {
			get {
				return this.secondaryPaneBorderColor;
			}
			set {
				this.secondaryPaneBorderColor = value;
				this.CustomColors = true;
			}
		}



		/// <summary>
		/// Gets or sets the border color of primary category panes.
		/// </summary>
		/// <value>The primary pane border color.</value>
		public Color PrimaryPaneBorderColor {
			get {
				return this.primaryPaneBorderColor;
			}
			set {
				this.primaryPaneBorderColor = value;
				this.CustomColors = true;
			}
		}



		/// <summary>
		/// Gets or sets the background color of secondary category panes.
		/// </summary>
		/// <value>The secondary background color.</value>
		public Color SecondaryBackgroundColor {
			get {
				return this.secondaryBackgroundColor;
			}
			set {
				this.secondaryBackgroundColor = value;
				this.CustomColors = true;
			}
		}

		
		/// <summary>
		/// Gets or sets the background color of primary category panes.
		/// </summary>
		/// <value>The primary background color.</value>
		public Color PrimaryBackgroundColor {
			get {
				return this.primaryBackgroundColor;
			}
			set {
				this.primaryBackgroundColor = value;
				this.CustomColors = true;
			}
		}

		/// <summary>
		/// Gets or sets hot header text color for secondary category panes.
		/// </summary>
		/// <value>The secondary header hot text color.</value>
		public Color SecondaryHeaderHotTextColor {
			get {
				return this.headerHotTextColor;
			}
			set {
				this.headerHotTextColor = value;
				this.CustomColors = true;
			}
		}


		/// <summary>
		/// Gets or sets header text color for secondary category panes.
		/// </summary>
		/// <value>The secondary header text color.</value>
		public Color SecondaryHeaderTextColor {
			get {
				return this.headerTextColor;
			}
			set {
				this.headerTextColor = value;
				this.CustomColors = true;
			}
		}



		/// <summary>
		/// Gets or sets hot header text color for primary category panes.
		/// </summary>
		/// <value>The primary header hot text color.</value>
		public Color PrimaryHeaderHotTextColor {
			get {
				return this.primaryHeaderHotTextColor;
			}
			set {
				this.primaryHeaderHotTextColor = value;
				this.CustomColors = true;
			}
		}


		/// <summary>
		/// Gets or sets header text color for primary category panes.
		/// </summary>
		/// <value>The primary header text color.</value>
		public Color PrimaryHeaderTextColor {
			get {
				return this.primaryHeaderTextColor;
			}
			set {
				this.primaryHeaderTextColor = value;
				this.CustomColors = true;
			}
		}


		/// <summary>
		/// Gets or sets color 2 in the gradient used to draw background header areas for secondary category panes.
		/// </summary>
		/// <value>The secondary header color 2.</value>
		public Color SecondaryHeaderBackgroundColor2 {
			get {
				return this.headerBackgroundColor2;
			}
			set {
				this.headerBackgroundColor2 = value;
				this.CustomColors = true;
			}
		}


		/// <summary>
		/// Gets or sets color 1 in the gradient used to draw background header areas for secondary category panes.
		/// </summary>
		/// <value>The secondary header color 1.</value>
		public Color SecondaryHeaderBackgroundColor1 {
			get {
				return this.headerBackgroundColor1;
			}
			set {
				this.headerBackgroundColor1 = value;
				this.CustomColors = true;
			}
		}


		/// <summary>
		/// Gets or sets color 2 in the gradient used to draw background header areas for primary category panes.
		/// </summary>
		/// <value>The primary header color 2.</value>
		public Color PrimaryHeaderBackgroundColor2 {
			get {
				return this.primaryHeaderBackgroundColor2;
			}
			set {
				this.primaryHeaderBackgroundColor2 = value;
				this.CustomColors = true;
			}
		}


		/// <summary>
		/// Gets or sets color 1 in the gradient used to draw background header areas for primary category panes.
		/// </summary>
		/// <value>The primary header color 1.</value>
		public Color PrimaryHeaderBackgroundColor1 {
			get {
				return this.primaryHeaderBackgroundColor1;
			}
			set {
				this.primaryHeaderBackgroundColor1 = value;
				this.CustomColors = true;
			}
		}

		/// <summary>
		/// Gets or sets color 1 in the gradient used to draw the background of the control.
		/// </summary>
		/// <value>The background color 1.</value>
		public Color BackgroundColor1 {
			get {
				return this.backgroundColor1;
			}
			set {
				this.backgroundColor1 = value;
				this.CustomColors = true;
			}
		}


		/// <summary>
		/// Gets or sets color 2 in the gradient used to draw the background of the control.
		/// </summary>
		/// <value>The background color 2.</value>
		public Color BackgroundColor2 {
			get {
				return this.backgroundColor2;
			}
			set {
				this.backgroundColor2 = value;
				this.CustomColors = true;
			}
		}

		
		/// <summary>
		/// Gets or sets the color scheme used for drawing.
		/// </summary>
		/// <value>The color scheme.</value>
		public WindowsXPColorScheme ColorScheme {
			get {
				return this.colorScheme;
			}
			set {
				this.colorScheme = value;
				// Choosing a scheme overwrites any hand-set colours, but CustomColors keeps its
				// value.
				RefreshColors();
			}
		}


		/// <summary>
		/// Called when colors of the renderer are refreshed.
		/// </summary>
		protected override void RefreshColors() {
			// There is no default case. An undefined scheme value leaves the colours as they are
			// but still raises a redraw.
			switch (this.colorScheme) {
				case WindowsXPColorScheme.Standard:
					InitialiseDefaultColorScheme();
					break;
				case WindowsXPColorScheme.Automatic:
					// Both the application and the user must use visual styles. Otherwise the
					// system-colour scheme is used.
					if (Office2003Renderer.VisualStylesEnabled()) {
						ThemeColorReader helper = new ThemeColorReader();

						if (helper.GetUseVisualStyles()) {
							// Only the three Luna variant names are recognised. Any other visual
							// style falls back to the system colours.
							switch (helper.GetVisualStyleColors()) {
								case "NormalColor":
									InitialiseLunaBlueColorScheme();
									break;
								case "HomeStead":
									InitialiseLunaOliveColorScheme();
									break;
								case "Metallic":
									InitialiseLunaSilverColorScheme();
									break;
								default:
									InitialiseDefaultColorScheme();
									break;
							}
						} else {
							InitialiseDefaultColorScheme();
						}
					} else {
						InitialiseDefaultColorScheme();
					}
					break;
				case WindowsXPColorScheme.LunaBlue:
					InitialiseLunaBlueColorScheme();
					break;
				case WindowsXPColorScheme.LunaOlive:
					InitialiseLunaOliveColorScheme();
					break;
				case WindowsXPColorScheme.LunaSilver:
					InitialiseLunaSilverColorScheme();
					break;
			}

			// The bar responds by updating link colours, laying out again for the new header
			// height, and repainting.
			OnRedrawNeeded(EventArgs.Empty);
		}

		/// <summary>
		/// Draws an image representing the state of a navigation button.
		/// </summary>
		/// <param name="image">An image representing the state of the navigation button.</param>
		/// <param name="graphics">Graphics object with which to draw.</param>
		/// <param name="state">Item state.</param>
		/// <param name="bounds">Boundary rectangle of the image to draw.</param>
		public override void DrawImageCore(Image image, Graphics graphics, DrawItemState state, Rectangle bounds) {
		}

		/// <summary>
		/// Draws a text string representing the state of a navigation button.
		/// </summary>
		/// <param name="graphics">Graphics object with which to draw.</param>
		/// <param name="text">String representing the state of the navigation button.</param>
		/// <param name="font">Font with which to draw text.</param>
		/// <param name="bounds">Boundary rectangle of the text to draw.</param>
		/// <param name="format">String format for the text.</param>
		/// <param name="state">Item state.</param>
		protected override void DrawText(Graphics graphics, string text, Font font, Rectangle bounds, StringFormat format, DrawItemState state) {
		}

		/// <summary>
		/// Draws a highlight background around a navigation button.
		/// </summary>
		/// <param name="graphics">Graphics object with which to draw.</param>
		/// <param name="bounds">Boundary rectangle of the highlight region.</param>
		/// <param name="state">Item state.</param>
		public override void PaintButtonHighlight(Graphics graphics, Rectangle bounds, DrawItemState state) {
		}


		/// <summary>
		/// Draws the background of the given <see cref="ExplorerBar"/>.
		/// </summary>
		/// <param name="explorerBar">A <see cref="ExplorerBar"/> for which to draw the background.</param>
		/// <param name="graphics">Graphics object with which to draw.</param>
		/// <param name="bounds">Boundary rectangle of the background.</param>
		public void DrawExplorerBarBackground(ExplorerBar explorerBar, Graphics graphics, Rectangle bounds) {
			// The brush cannot be built on a rectangle with zero width or height, so the bounds
			// must not be empty.
			using (LinearGradientBrush b = new LinearGradientBrush(bounds, backgroundColor1, backgroundColor2, LinearGradientMode.Vertical)) {
				graphics.FillRectangle(b, bounds);
			}
		}


		/// <summary>
		/// Gets the height of a <see cref="ExplorerBarPane"/>.
		/// </summary>
		/// <param name="pane">The <see cref="ExplorerBarPane"/> of which to get the height.</param>
		/// <returns>An <see cref="int"/> representing the height of the specified <see cref="ExplorerBarPane"/>.</returns>
		public int GetPaneHeaderHeight(ExplorerBarPane pane) {
			// Every pane gets the scheme's header height, whatever pane is passed.
			return paneHeaderHeight;
		}

		/// <summary>
		/// Draws the background of a <see cref="ExplorerBarPane"/>.
		/// </summary>
		/// <param name="graphics">Graphics object with which to draw.</param>
		/// <param name="bounds">Boundary rectangle of the background.</param>
		public void DrawPaneBackground(Graphics graphics, Rectangle bounds, ExplorerBarPaneHeaderType type, Image image) {

			// Control is considered primary if the header is.
			bool primary = (type == ExplorerBarPaneHeaderType.Primary);



			// Draw the background for a pane
			graphics.Clear(primary ? primaryBackgroundColor : secondaryBackgroundColor);
			// Clear fills the whole surface within the clip, not only the bounds. The caller
			// passes the pane's entire client area.
			using (Pen borderPen = new Pen(primary ? primaryPaneBorderColor : secondaryPaneBorderColor)) {
				// Left, bottom and right edges only. The top meets the header drawn above. The -1
				// keeps the lines on the last pixel inside the bounds.
				graphics.DrawLines(borderPen,
					new Point[] {
						new Point(bounds.X, bounds.Y),
						new Point(bounds.X, bounds.Bottom - 1),
						new Point(bounds.Right - 1, bounds.Bottom - 1),
						new Point(bounds.Right - 1, bounds.Y),
					});
			}
			if (image != null) {
				ColorMatrix shadowColorMatrix = new ColorMatrix();
				// Matrix33 scales alpha, so the watermark is drawn at 15% opacity.
				shadowColorMatrix.Matrix33 = 0.15f;

				using (ImageAttributes imageAttributes = new ImageAttributes()) {

					imageAttributes.SetColorMatrix(shadowColorMatrix);

					// The watermark is drawn at its own size, anchored to the lower right corner.
					Rectangle drawingArea = new Rectangle(bounds.Right - image.Width, bounds.Bottom - image.Height, image.Width, image.Height);

					graphics.DrawImage(image, drawingArea,
						0, 0, image.Width, image.Height,
						GraphicsUnit.Pixel, imageAttributes);
				}
			}
		}

		/// <summary>
		/// Draws a <see cref="ExplorerBarPane"/> header.
		/// </summary>
		/// <param name="graphics">Graphics object with which to draw.</param>
		/// <param name="bounds">Boundary rectangle of the background.</param>
		/// <param name="type">The type of the <see cref="ExplorerBarPane"/>.</param>
		/// <param name="image">The image to draw in the header.</param>
		/// <param name="font">The font to draw the text with.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="state">The drawing state.</param>
		/// <param name="rtl">if set to <c>true</c>, draws the header right to left.</param>
		public void DrawPaneHeader(Graphics graphics, Rectangle bounds, ExplorerBarPaneHeaderType type, Image image, Font font, string text, DrawItemState state, bool rtl) {

			// Control is considered primary if the header is.
			bool primary = (type == ExplorerBarPaneHeaderType.Primary);

			// If the header is hot the text is drawn as such.
			bool hot = (state & DrawItemState.HotLight) == DrawItemState.HotLight;

			// Do not draw if the bounds are empty.
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return;


			Point[] headerPoints = null;

			if (!roundedCorners) {
				headerPoints = new Point[] {
						new Point(bounds.X, bounds.Bottom),
						new Point(bounds.X, bounds.Y),
						new Point(bounds.Right, bounds.Y),
						new Point(bounds.Right, bounds.Bottom),
				};
			} else {
					// Rounded headers cut the top corners with a 2-pixel diagonal. The bottom
					// stays square where the body joins.
					headerPoints = new Point[] {
						new Point(bounds.X, bounds.Bottom),
						new Point(bounds.X, bounds.Y + 2),
						new Point(bounds.X + 2, bounds.Y),
						new Point(bounds.Right - 2, bounds.Y),
						new Point(bounds.Right, bounds.Y + 2),
						new Point(bounds.Right, bounds.Bottom),
				};


			}





			// Fill the header

			if (primary) {
				using (LinearGradientBrush b = new LinearGradientBrush(bounds, primaryHeaderBackgroundColor1, primaryHeaderBackgroundColor2, LinearGradientMode.Horizontal)) {
					graphics.FillPolygon(b, headerPoints);
				}
			} else {

				using (LinearGradientBrush b = new LinearGradientBrush(bounds, headerBackgroundColor1, headerBackgroundColor2, LinearGradientMode.Horizontal)) {
					// The factors are 0 at the start, 0 at headerBlendPos and 1 at the end. Colour
					// 1 holds up to that position, then fades to colour 2.
					Blend blend = new Blend(3);

					blend.Positions[0] = 0;
					blend.Factors[0] = 0f;


					blend.Positions[1] = (float)headerBlendPos;
					blend.Factors[1] = 0f;

					blend.Positions[2] = 1;
					blend.Factors[2] = 1f;

					b.Blend = blend;

					graphics.FillPolygon(b, headerPoints);
				}
			}

			// Draw the image
			Rectangle textBounds = bounds;


			// Prepare for header area align adjustments
			if (rtl)
				textBounds.X += textBounds.Height;
			// This reserves a square of header height for the expand button, at the right, or at
			// the left in right-to-left layout.
			textBounds.Width -= textBounds.Height;


			if (image != null) {
				// The icon is bottom-aligned, 1 pixel from the side. An icon taller than the
				// header reaches above it.
				Rectangle drawArea = new Rectangle(rtl ? bounds.Right - image.Width - 1 : bounds.X + 1, bounds.Bottom - image.Height, image.Width, image.Height);
				graphics.DrawImage(image, drawArea, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);

			}
			// Draw the text

			int xOffset;
			if (image != null) {
				xOffset = image.Width + 4;
			} else {
				// Without an image, the title is indented by the default font's height.
				xOffset = Control.DefaultFont.Height;
			}

			if (!rtl)
				textBounds.X += xOffset;
			textBounds.Width -= xOffset;



			// The title is drawn only if more than 4 pixels remain. In a 206-pixel header 25 high
			// with a 16-pixel icon, 206 - 25 - 20 = 161 remain.
			if (textBounds.Width > 4) {
				Color textColor;
				if (primary) {
					textColor = hot ? primaryHeaderHotTextColor : primaryHeaderTextColor;
				} else {
					textColor = hot ? headerHotTextColor : headerTextColor;
				}
				// Draw the title of the header


				using (Font f = new Font(font, FontStyle.Bold)) {
					using (SolidBrush b = new SolidBrush(textColor)) {
						// headerFormat is null until StartRenderSession has run.
						graphics.DrawString(text, f, b, textBounds, headerFormat);
					}
				}

			}

			// PaneHeaderButton
			Rectangle buttonBounds = bounds;
			// This centres the 16-pixel button vertically and gives it the same margin from the
			// side. A 25-pixel header gives 25 / 2 - 8 = 4, so the button starts 20 pixels from
			// the right edge.
			int yOffset = buttonBounds.Height / 2 - 8;
			buttonBounds.Y += yOffset;
			buttonBounds.X = rtl ? buttonBounds.X + yOffset : buttonBounds.Right - 16 - yOffset;
			buttonBounds.Size = new Size(16, 16);



			DrawPaneHeaderButton(graphics, buttonBounds, type, state);



		}



		/// <summary>
		/// Draws the button used to expand/collapse the given <see cref="ExplorerBarPane"/>.
		/// </summary>
		/// <param name="graphics">Graphics object with which to draw.</param>
		/// <param name="bounds">Boundary rectangle of the background.</param>
		/// <param name="type">The type of the <see cref="ExplorerBarPane"/>.</param>
		/// <param name="state">The drawing state.</param>
		protected virtual void DrawPaneHeaderButton(Graphics graphics, Rectangle bounds, ExplorerBarPaneHeaderType type, DrawItemState state) {
			// Control is considered primary if the header is.
			bool primary = (type == ExplorerBarPaneHeaderType.Primary);

			bool hot = (state & DrawItemState.HotLight) == DrawItemState.HotLight;

			if (roundedCorners) {
				// The previous smoothing mode is restored at the end, so later drawing on this
				// Graphics is unaffected.
				SmoothingMode oldSmoothingMode = graphics.SmoothingMode;

				// Draw the oval

				graphics.SmoothingMode = SmoothingMode.AntiAlias;

				// Bottom shadow
				Rectangle shadowBounds = bounds;
				// The shadow ellipse shares the button's origin but is 2 pixels larger, so it
				// shows only below and to the right.
				shadowBounds.Width += 2;
				shadowBounds.Height += 2;




				using (SolidBrush shadowBrush = new SolidBrush(Color.FromArgb(20, Color.Black))) {
					graphics.FillEllipse(shadowBrush, shadowBounds);
				}


				Color center = primary ? primaryButtonColor : secondaryButtonColor;
				// The edge is 20% of the way to white. Luna Blue's primary (48, 97, 196) gives
				// (89, 129, 208).
				Color surround = InterpolateColors(center, Color.White, 0.2f);



				// Background
				Rectangle background = bounds;
				// The gradient path is larger than the filled ellipse, so the fill never reaches
				// the full surround colour at its rim.
				background.Width += 4;
				background.Height += 4;
				using (GraphicsPath p = new GraphicsPath()) {
					p.AddEllipse(background);

					using (PathGradientBrush b = new PathGradientBrush(p)) {
						b.CenterColor = center;
						b.SurroundColors = new Color[] { surround };



						graphics.FillEllipse(b, bounds);
					}
				}

				// Border

				using (Pen borderPen = new Pen(primary ? primaryButtonBorderColor : secondaryButtonBorderColor, 1f)) {
					graphics.DrawEllipse(borderPen, bounds);
				}


				graphics.SmoothingMode = oldSmoothingMode;
			} else {
				// The flat style draws no button background, only a raised frame while hot.
				if (hot) {
					graphics.DrawLines(SystemPens.ControlDark, new Point[] { new Point(bounds.X, bounds.Bottom - 1),
					new Point(bounds.Right - 1, bounds.Bottom - 1),
					new Point(bounds.Right - 1, bounds.Y) });

					graphics.DrawLines(SystemPens.ControlLightLight, new Point[] { new Point(bounds.X, bounds.Bottom - 1),
					new Point(bounds.X, bounds.Y),
					new Point(bounds.Right - 1, bounds.Y) });
				}
			}

			// Draw the arrows

			Color arrowColor = primary ? hot ? primaryHeaderHotTextColor : primaryHeaderTextColor : hot ? headerHotTextColor : headerTextColor;

			using (Pen arrowPen = new Pen(arrowColor)) {
				if ((state & DrawItemState.Selected) == DrawItemState.Selected) {
					// Expanded

					for (int offset = 4; offset < 10; offset += 4) {
						graphics.DrawLine(arrowPen,
							bounds.X + 8, bounds.Y + offset,
							bounds.X + 5, bounds.Y + offset + 3);

						graphics.DrawLine(arrowPen,
							bounds.X + 8, bounds.Y + offset + 1,
							bounds.X + 6, bounds.Y + offset + 3);

						graphics.DrawLine(arrowPen,
							bounds.X + 8, bounds.Y + offset,
							bounds.X + 11, bounds.Y + offset + 3);

						graphics.DrawLine(arrowPen,
							bounds.X + 8, bounds.Y + offset + 1,
							bounds.X + 10, bounds.Y + offset + 3);
					}
				} else {
					// Collapsed
					for (int offset = 7; offset < 12; offset += 4) {
						graphics.DrawLine(arrowPen,
							bounds.X + 8, bounds.Y + offset,
							bounds.X + 5, bounds.Y + offset - 2);
						graphics.DrawLine(arrowPen,
							bounds.X + 8, bounds.Y + offset + 1,
							bounds.X + 6, bounds.Y + offset - 2);

						graphics.DrawLine(arrowPen,
							bounds.X + 8, bounds.Y + offset,
							bounds.X + 11, bounds.Y + offset - 2);
						graphics.DrawLine(arrowPen,
							bounds.X + 8, bounds.Y + offset + 1,
							bounds.X + 10, bounds.Y + offset - 2);
					}


				}
			}

		}


		/// <summary>
		/// Draws a transparent image in the background of a <see cref="ExplorerBarPane"/>.
		/// </summary>
		/// <param name="graphics">Graphics object with which to draw.</param>
		/// <param name="bounds">Boundary rectangle of the background.</param>
		/// <param name="image">The source image to draw.</param>
		/// <param name="percentage">The percentage of the final image.</param>
		public void DrawPaneShadowImage(Graphics graphics, Rectangle bounds, Image image, double percentage) {
			ColorMatrix shadowColorMatrix = new ColorMatrix();
			// percentage scales alpha. The pane passes Height / fullHeight, so the image fades as
			// the pane shrinks.
			shadowColorMatrix.Matrix33 = (float)percentage;

			using (ImageAttributes imageAttributes = new ImageAttributes()) {

				imageAttributes.SetColorMatrix(shadowColorMatrix);

				// The image is anchored to the bottom and stretched to the width. As the pane
				// shrinks, its top is clipped, so the contents appear to slide up.
				Rectangle drawingArea = new Rectangle(bounds.X, bounds.Bottom - image.Height, bounds.Width, image.Height);

				graphics.DrawImage(image, drawingArea,
					0, 0, image.Width, image.Height,
					GraphicsUnit.Pixel, imageAttributes);
			}
		}


		/// <summary>
		/// Prepares for drawing, i.e. create drawing resources such as Pens and GraphicsPaths.
		/// </summary>
		/// <param name="rtl">if set to <c>true</c> draw with control aligned towards the right.</param>
		public void StartRenderSession(bool rtl) {
			// A new format is made for every session and disposed in FinishRenderSession, so the
			// two calls must come in pairs.
			headerFormat = new StringFormat(
					StringFormat.GenericTypographic);
			// Titles stay on one line. A long title ends in an ellipsis instead of wrapping.
			headerFormat.Trimming = StringTrimming.EllipsisCharacter;
			headerFormat.LineAlignment = StringAlignment.Center;
			headerFormat.FormatFlags |= StringFormatFlags.NoWrap;
			if (rtl)
				headerFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;



		}

		/// <summary>
		/// Finishes the drawing as a render session, i.e. disposes previously created resources.
		/// </summary>
		public void FinishRenderSession() {
			headerFormat.Dispose();
		}
	}
}
