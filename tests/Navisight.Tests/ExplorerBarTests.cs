/*
 * Exercises ExplorerBar and ExplorerBarPane on a shown form. RecordingRenderer records the calls
 * the bar and panes make to the renderer: session order, each header's state and bounds, and the
 * shares used to draw snapshots. TestBar calls the protected paint and mouse handlers directly.
 * Each test starts with a fresh form holding a bar with two panes, 60 and 40 pixels high, each
 * with one link, on the LunaBlue scheme. Tests find headers by painting first, and animation tests
 * pump messages until the pane's state is back to None.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DemoApplication;
using Garvelix.Navisight;
using Garvelix.Navisight.Rendering;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Navisight.Tests {
	/// <summary>
	/// Records the header and snapshot calls, drawing through the real renderer.
	/// </summary>
	public class RecordingRenderer : WindowsXPRenderer, IExplorerBarRenderer {
		/// <summary>
		/// The hiding methods below are reached only because the class names IExplorerBarRenderer
		/// again, which maps that interface's members to them. The bar and the panes call the
		/// renderer through that interface.
		/// </summary>
		public readonly List<string> Sessions = new List<string>();
		/// <summary>
		/// Keyed by pane text, so each paint overwrites the entry for that pane and a lookup
		/// returns the latest paint. A pane that was never painted has no key, and the lookup
		/// throws.
		/// </summary>
		public readonly Dictionary<string, DrawItemState> HeaderStates = new Dictionary<string, DrawItemState>();
		public readonly Dictionary<string, Rectangle> HeaderBounds = new Dictionary<string, Rectangle>();
		/// <summary>
		/// Each pane paint during an animation adds the pane's Height divided by its full height.
		/// </summary>
		public readonly List<double> ShadowShares = new List<double>();

		public new void StartRenderSession(bool rtl) {
			Sessions.Add(rtl ? "start rtl" : "start");
			base.StartRenderSession(rtl);
		}

		public new void FinishRenderSession() {
			Sessions.Add("finish");
			base.FinishRenderSession();
		}

		public new void DrawPaneHeader(Graphics graphics, Rectangle bounds, ExplorerBarPaneHeaderType type, Image image, Font font, string text, DrawItemState state, bool rtl) {
			HeaderStates[text] = state;
			HeaderBounds[text] = bounds;
			base.DrawPaneHeader(graphics, bounds, type, image, font, text, state, rtl);
		}

		public new void DrawPaneShadowImage(Graphics graphics, Rectangle bounds, Image image, double percentage) {
			ShadowShares.Add(percentage);
			base.DrawPaneShadowImage(graphics, bounds, image, percentage);
		}
	}

	public class TestBar : ExplorerBar {
		/// <summary>
		/// Calls OnPaint into an off-screen bitmap, so the recordings update at once instead of
		/// waiting for a paint message. Only the background and headers are drawn, not the pane
		/// bodies. The caller disposes the bitmap.
		/// </summary>
		public Bitmap PaintNow() {
			Bitmap bitmap = new Bitmap(Width, Height);
			using (Graphics graphics = Graphics.FromImage(bitmap))
				OnPaint(new PaintEventArgs(graphics, ClientRectangle));
			return bitmap;
		}

		public void MoveMouse(Point location) {
			OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, location.X, location.Y, 0));
		}

		public void LeaveMouse() {
			OnMouseLeave(EventArgs.Empty);
		}

		/// <summary>
		/// Sends the left button because OnMouseClick toggles a pane only on a left click over its
		/// header.
		/// </summary>
		public void ClickAt(Point location) {
			OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, location.X, location.Y, 0));
		}
	}

	public class ExplorerBarTests : IDisposable {
		/// <summary>
		/// xUnit creates a new instance for each test, so these fields start fresh every time, and
		/// Dispose closes the form along with the bar and panes.
		/// </summary>
		private readonly Form form = new Form();
		private readonly TestBar bar = new TestBar();
		private readonly RecordingRenderer renderer = new RecordingRenderer();
		private readonly ExplorerBarPane first = Pane("First", 60);
		private readonly ExplorerBarPane second = Pane("Second", 40);

		/// <summary>
		/// The scheme is fixed before the renderer is attached, so header heights and colours come
		/// from LunaBlue and not from whatever Automatic resolves to. Showing the form creates the
		/// handles that TakeSnapshot requires before it copies the screen.
		/// </summary>
		public ExplorerBarTests() {
			renderer.ColorScheme = WindowsXPColorScheme.LunaBlue;
			bar.Renderer = renderer;
			bar.Dock = DockStyle.Fill;
			bar.Controls.AddRange(new Control[] { first, second });
			form.ClientSize = new Size(200, 300);
			form.Controls.Add(bar);
			form.Show();
		}

		private static ExplorerBarPane Pane(string text, int height) {
			ExplorerBarPane pane = new ExplorerBarPane();
			pane.Text = text;
			pane.Height = height;
			LinkLabel link = new LinkLabel();
			link.Text = "link";
			pane.Controls.Add(link);
			return pane;
		}

		internal static Bitmap Filled(int size, Color color) {
			Bitmap bitmap = new Bitmap(size, size);
			using (Graphics graphics = Graphics.FromImage(bitmap))
				graphics.Clear(color);
			return bitmap;
		}

		private static Point Center(Rectangle bounds) {
			return new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
		}

		/// <summary>
		/// Paints first because HeaderBounds is filled only during a paint. The centre of that
		/// rectangle lies inside the header that GetPaneAt checks.
		/// </summary>
		private Point HeaderOf(ExplorerBarPane pane) {
			bar.PaintNow().Dispose();
			return Center(renderer.HeaderBounds[pane.Text]);
		}

		/// <summary>
		/// Pumps messages so the pane's Forms timer can tick. Each tick changes the height by a
		/// tenth of the full height, so a 60-pixel pane needs 10 ticks. The ten-second limit turns
		/// a stuck animation into a failed assertion instead of a hang.
		/// </summary>
		private void WaitForAnimation(ExplorerBarPane pane) {
			DateTime end = DateTime.Now.AddSeconds(10);
			while (pane.AnimationState != PaneAnimationState.None && DateTime.Now < end) {
				Application.DoEvents();
				System.Threading.Thread.Sleep(5);
			}
			Assert.Equal(PaneAnimationState.None, pane.AnimationState);
		}

		public void Dispose() {
			form.Dispose();
		}

		[Fact]
		public void DemoWindowHoldsAnExplorerBarWithItsPanes() {
			using (frmMain main = new frmMain()) {
				ExplorerBar explorerBar = main.Controls.OfType<ExplorerBar>().Single();
				Assert.IsType<WindowsXPRenderer>(explorerBar.Renderer);
				List<ExplorerBarPane> panes = explorerBar.Controls.OfType<ExplorerBarPane>().ToList();
				Assert.Equal(3, panes.Count);
				Assert.Equal(ExplorerBarPaneHeaderType.Primary, panes[0].HeaderType);
				Assert.True(panes[0].Top < panes[1].Top && panes[1].Top < panes[2].Top);
			}
		}

		[Fact]
		public void PanesStackBelowTheirHeadersInOneRenderSession() {
			bar.PaintNow().Dispose();

			Assert.Equal(new[] { "start", "finish" }, renderer.Sessions);
			Rectangle firstHeader = renderer.HeaderBounds["First"];
			// With the 12-pixel margin and this 25-pixel LunaBlue header, the first pane's top is
			// 12 + 25 = 37, which equals the header's bottom.
			Assert.Equal(25, firstHeader.Height);
			Assert.Equal(first.Top, firstHeader.Bottom);
			Assert.Equal(first.Width, firstHeader.Width);
			Assert.True(renderer.HeaderBounds["Second"].Top > first.Bottom);
			// Expanded panes are drawn as Selected. No mouse has moved yet, so HotLight is not
			// set.
			Assert.Equal(DrawItemState.Selected, renderer.HeaderStates["First"]);
		}

		[Fact]
		public void PaneBodyDrawsItsWatermarkWithoutTiling() {
			renderer.ColorScheme = WindowsXPColorScheme.LunaOlive;
			first.BackgroundImage = Filled(20, Color.Black);
			using (Bitmap body = new Bitmap(first.Width, first.Height)) {
				first.DrawToBitmap(body, new Rectangle(Point.Empty, body.Size));
				// A pixel far from the lower-right corner must show the plain LunaOlive body
				// colour. If the black image had been tiled, this pixel would be black.
				Assert.Equal(Color.FromArgb(246, 246, 236).ToArgb(), body.GetPixel(5, 5).ToArgb());
				Color corner = body.GetPixel(first.Width - 5, first.Height - 5);
				// The corner should be darkened by the watermark but not black.
				Assert.True(corner.R < 246 && corner.R > 150, "faint watermark expected, got " + corner);
			}
		}

		[Fact]
		public void HeaderUnderTheMouseIsHotUntilItLeaves() {
			bar.MoveMouse(HeaderOf(second));
			bar.PaintNow().Dispose();
			Assert.Equal(DrawItemState.Selected | DrawItemState.HotLight, renderer.HeaderStates["Second"]);
			Assert.Equal(DrawItemState.Selected, renderer.HeaderStates["First"]);

			// The centre of the first pane's body is outside every header, so the hot pane becomes
			// null.
			bar.MoveMouse(Center(first.Bounds));
			bar.PaintNow().Dispose();
			Assert.Equal(DrawItemState.Selected, renderer.HeaderStates["Second"]);

			// LeaveMouse clears the hot pane even though the pointer was last over a header.
			bar.MoveMouse(HeaderOf(first));
			bar.LeaveMouse();
			bar.PaintNow().Dispose();
			Assert.Equal(DrawItemState.Selected, renderer.HeaderStates["First"]);
		}

		[Fact]
		public void ClickOnHeaderCollapsesAndExpandsWithAnimation() {
			// Lets pending layout and paint messages run, so the position read next reflects the
			// settled layout.
			Application.DoEvents();
			int secondTop = second.Top;
			Control link = first.Controls[0];

			// Collapsing hides the pane's controls at once and takes the snapshot that is drawn
			// while the pane shrinks.
			bar.ClickAt(HeaderOf(first));
			Assert.False(first.Expanded);
			Assert.Equal(PaneAnimationState.Closing, first.AnimationState);
			Assert.False(link.Visible);
			WaitForAnimation(first);
			Assert.Equal(0, first.Height);
			// The second pane moves up by the first pane's full 60 pixels, because layout places
			// each pane at a running y.
			Assert.Equal(secondTop - 60, second.Top);
			Assert.Contains(renderer.ShadowShares, share => share > 0 && share < 1);
			Assert.False(link.Visible);
			bar.PaintNow().Dispose();
			// Only the Selected bit is checked, since the pointer position left by the click could
			// still set HotLight.
			Assert.Equal(DrawItemState.None, renderer.HeaderStates["First"] & DrawItemState.Selected);

			// Expanding reuses the full height of 60 recorded when the pane collapsed. The
			// controls are shown again only when the timer reaches that height.
			bar.ClickAt(HeaderOf(first));
			Assert.Equal(PaneAnimationState.Opening, first.AnimationState);
			WaitForAnimation(first);
			Assert.True(first.Expanded);
			Assert.Equal(60, first.Height);
			Assert.Equal(secondTop, second.Top);
			Assert.True(link.Visible);
		}

		[Fact]
		public void RightToLeftHeadersAreDrawnMirrored() {
			// Only the bar is set to right-to-left. OnPaint passes that flag to StartRenderSession
			// and to every header drawing call.
			bar.RightToLeft = RightToLeft.Yes;
			first.Image = Filled(16, Color.Red);
			using (Bitmap bitmap = bar.PaintNow()) {
				Assert.Equal("start rtl", renderer.Sessions[0]);
				Rectangle header = renderer.HeaderBounds["First"];
				// The 16-pixel red icon is expected near the right end of the header and not at
				// the same offset from the left end.
				Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(header.Right - 8, header.Bottom - 8).ToArgb());
				Assert.NotEqual(Color.Red.ToArgb(), bitmap.GetPixel(header.X + 8, header.Bottom - 8).ToArgb());
			}
		}

		[Fact]
		public void LinksTakeTheRendererLinkColours() {
			// These colours were set by OnParentChanged when the pane joined the bar. When the
			// link was added earlier, the pane had no bar, so UpdateLinkColors returned without
			// changing anything.
			LinkLabel link = (LinkLabel)first.Controls[0];
			Assert.Equal(Color.FromArgb(33, 93, 198), link.LinkColor);
			Assert.Equal(Color.FromArgb(66, 142, 255), link.ActiveLinkColor);

			// The new scheme reaches existing links through the renderer's redraw event, whose
			// handler in the bar calls UpdateLinkColors on every pane.
			renderer.ColorScheme = WindowsXPColorScheme.LunaOlive;
			Assert.Equal(Color.FromArgb(86, 102, 45), link.LinkColor);

			// A link added to a pane that already belongs to a bar is coloured by OnControlAdded.
			LinkLabel added = new LinkLabel();
			second.Controls.Add(added);
			Assert.Equal(renderer.HotLinkColor, added.ActiveLinkColor);
		}
	}
}
