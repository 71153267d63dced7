/*
 * Tests the renderers: WindowsXPRenderer's colours for each scheme and the events it raises to the
 * bar, colours set by hand that survive system setting changes, and OfficeRendererBase's
 * navigation painting. HookRenderer overrides the three button hooks to record the bounds
 * PaintButton passes them. It also exposes the protected InterpolateColors. A system setting
 * change is simulated by calling the private handler through reflection, so no real setting has to
 * change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Garvelix.Navisight;
using Garvelix.Navisight.Rendering;
using Microsoft.Win32;
using Xunit;

namespace Navisight.Tests {
	/// <summary>
	/// Records what reaches the navigation button hooks.
	/// </summary>
	public class HookRenderer : WindowsXPRenderer {
		public readonly List<string> Calls = new List<string>();

		public override void PaintButtonHighlight(Graphics graphics, Rectangle bounds, DrawItemState state) {
			Calls.Add("highlight " + bounds);
		}

		public override void DrawImageCore(Image image, Graphics graphics, DrawItemState state, Rectangle bounds) {
			Calls.Add("image " + bounds);
		}

		protected override void DrawText(Graphics graphics, string text, Font font, Rectangle bounds, StringFormat format, DrawItemState state) {
			Calls.Add("text " + text + " " + bounds);
		}

		/// <summary>
		/// Public wrapper so the tests can reach the protected static helper.
		/// </summary>
		public static Color Interpolate(Color color1, Color color2, float amount) {
			return InterpolateColors(color1, color2, amount);
		}
	}

	public class RendererTests {
		/// <summary>
		/// The handler ignores both its arguments and acts only on CustomColors, so the null sender
		/// has no effect on the result.
		/// </summary>
		private static void ChangeSystemSettings(OfficeRendererBase renderer) {
			typeof(OfficeRendererBase)
				.GetMethod("SystemEvents_UserPreferenceChanged", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(renderer, new object[] { null, new UserPreferenceChangedEventArgs(UserPreferenceCategory.Color) });
		}

		[Fact]
		public void EachColorSchemeGivesItsColoursAndRelaysTheBar() {
			WindowsXPRenderer renderer = new WindowsXPRenderer();
			ExplorerBar bar = new ExplorerBar();
			bar.Renderer = renderer;
			ExplorerBarPane pane = new ExplorerBarPane();
			bar.Controls.Add(pane);
			int redraws = 0;
			// The counter is attached after the bar takes the renderer, so it counts only the
			// scheme changes that follow.
			renderer.RedrawNeeded += delegate { redraws++; };

			Assert.Equal(WindowsXPColorScheme.Automatic, renderer.ColorScheme);
			// Mono has no visual style: Automatic falls back to the Standard colours.
			Assert.Equal(SystemColors.Window, renderer.BackgroundColor1);

			renderer.ColorScheme = WindowsXPColorScheme.LunaBlue;
			Assert.Equal(Color.FromArgb(122, 161, 230), renderer.BackgroundColor1);
			Assert.True(renderer.RoundedCorners);
			Assert.Equal(25, renderer.GetPaneHeaderHeight(pane));
			int blueTop = pane.Top;

			renderer.ColorScheme = WindowsXPColorScheme.LunaOlive;
			Assert.Equal(Color.FromArgb(203, 216, 172), renderer.BackgroundColor1);
			// Olive headers are two pixels shorter, so the pane moves up by 2. The move shows that
			// changing the scheme made the bar run its layout again.
			Assert.Equal(blueTop - 2, pane.Top);

			renderer.ColorScheme = WindowsXPColorScheme.LunaSilver;
			Assert.Equal(Color.FromArgb(196, 200, 212), renderer.BackgroundColor1);

			renderer.ColorScheme = WindowsXPColorScheme.Standard;
			Assert.Equal(SystemColors.Window, renderer.BackgroundColor1);
			Assert.False(renderer.RoundedCorners);
			// Four scheme assignments give four redraws, one per assignment.
			Assert.Equal(4, redraws);
		}

		[Fact]
		public void ColoursSetByHandRepaintAndOutliveSystemChanges() {
			WindowsXPRenderer renderer = new WindowsXPRenderer();
			renderer.ColorScheme = WindowsXPColorScheme.LunaBlue;
			ExplorerBar bar = new ExplorerBar();
			bar.Renderer = renderer;
			bar.Size = new Size(100, 100);
			int redraws = 0, layouts = 0;
			renderer.RedrawNeeded += delegate { redraws++; };
			renderer.LayoutNeeded += delegate { layouts++; };

			// Setting a background colour by hand turns CustomColors on, and each of the two
			// assignments raises one redraw.
			renderer.BackgroundColor1 = Color.Red;
			renderer.BackgroundColor2 = Color.Red;
			Assert.True(renderer.CustomColors);
			Assert.Equal(2, redraws);
			using (Bitmap bitmap = new Bitmap(100, 100)) {
				bar.DrawToBitmap(bitmap, new Rectangle(0, 0, 100, 100));
				Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(50, 50).ToArgb());
			}

			// With CustomColors on, the handler neither refreshes the colours nor raises
			// LayoutNeeded.
			ChangeSystemSettings(renderer);
			Assert.Equal(Color.Red, renderer.BackgroundColor1);
			Assert.Equal(0, layouts);

			// Turning CustomColors off does not restore the colours by itself. Only the next
			// system change calls RefreshColors, which brings back LunaBlue and raises one layout.
			renderer.CustomColors = false;
			ChangeSystemSettings(renderer);
			Assert.Equal(Color.FromArgb(122, 161, 230), renderer.BackgroundColor1);
			Assert.Equal(1, layouts);
		}

		[Fact]
		public void PaintButtonDrawsThroughTheHooks() {
			HookRenderer renderer = new HookRenderer();
			NavigationButton button = new NavigationButton();
			button.Text = "Mail";
			button.Image = new Bitmap(16, 16);
			button.Bounds = new Rectangle(0, 50, 100, 20);
			using (Bitmap bitmap = new Bitmap(120, 120))
			using (Graphics graphics = Graphics.FromImage(bitmap))
				renderer.PaintButton(graphics, Control.DefaultFont, StringFormat.GenericDefault, button, DrawItemState.HotLight, 30);

			// PaintButton moves the bounds up by the scroll offset of 30, so y 50 becomes 20. The
			// 16-pixel image is placed at x 2 and y 20 + (20 - 16) / 2 = 22. The text starts at
			// the image's right edge, 18, plus 2, which is 20, and runs to the right edge at 100,
			// giving a width of 80.
			Assert.Equal(new[] {
				"highlight " + new Rectangle(0, 20, 100, 20),
				"image " + new Rectangle(2, 22, 16, 16),
				"text Mail " + new Rectangle(20, 20, 80, 20) }, renderer.Calls);
			// Red is 255 × 0.5 = 127.5, which Math.Round's round-to-even rule turns into 128.
			// Green and blue halve exactly, to 64 and 32.
			Assert.Equal(Color.FromArgb(255, 128, 64, 32), HookRenderer.Interpolate(Color.FromArgb(255, 0, 0, 0), Color.FromArgb(255, 255, 128, 64), 0.5f));
		}

		[Fact]
		public void NavigationPaintingUsesSystemColours() {
			INavisightRenderer renderer = new WindowsXPRenderer();
			using (Bitmap bitmap = new Bitmap(100, 100))
			using (Graphics graphics = Graphics.FromImage(bitmap)) {
				renderer.PaintBackground(graphics, new Rectangle(0, 0, 100, 100));
				Assert.Equal(SystemColors.ControlDark.ToArgb(), bitmap.GetPixel(0, 50).ToArgb());
				// The right edge of the border is drawn at X + Width - BorderSize = 99, the
				// bitmap's last column.
				Assert.Equal(SystemColors.ControlDark.ToArgb(), bitmap.GetPixel(100 - renderer.BorderSize, 50).ToArgb());
				Assert.Equal(SystemColors.Control.ToArgb(), bitmap.GetPixel(50, 50).ToArgb());

				renderer.PaintCategoryBackground(graphics, new Rectangle(10, 10, 20, 20));
				Assert.Equal(SystemColors.Window.ToArgb(), bitmap.GetPixel(20, 20).ToArgb());

				Bitmap icon = ExplorerBarTests.Filled(32, Color.Red);
				// The 32-pixel icon is taller than the text, so the result is 32 + 4. Without the
				// icon, only the text height plus 4 is left.
				Assert.Equal(36, renderer.MeasureCategorySize(graphics, Control.DefaultFont, icon, "Mail", 100));
				Assert.True(renderer.MeasureCategorySize(graphics, Control.DefaultFont, null, "Mail", 100) < 36);

				renderer.PaintCategoryHeader(graphics, Control.DefaultFont, icon, "Mail", new Rectangle(0, 60, 100, 36), DrawItemState.None, true, false);
				// In right-to-left mode the icon spans x 100 - 32 - 2 = 66 to 98 and y 60 + (36 -
				// 32) / 2 = 62 to 94. So (90, 78) is red, while (4, 62) at the left keeps the
				// header fill.
				Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(90, 78).ToArgb());
				Assert.Equal(SystemColors.Control.ToArgb(), bitmap.GetPixel(4, 62).ToArgb());
			}
		}
	}
}
