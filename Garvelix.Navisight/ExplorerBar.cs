using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Garvelix.Navisight.Rendering;

namespace Garvelix.Navisight {
	/// <summary>
	/// A Windows XP style Explorer Bar: a column of <see cref="ExplorerBarPane"/> controls, each below its header.
	/// </summary>
	public class ExplorerBar : Control {

		#region Private members

		/// <summary>
		/// This is the inset on the left and right, the gap above the first header, and the gap
		/// below each pane.
		/// </summary>
		private const int PaneMargin = 12;

		private IExplorerBarRenderer renderer;

		private ExplorerBarPane hotPane;

		#endregion

		/// <summary>
		/// Initialises a new instance of <see cref="ExplorerBar"/>, drawn by a <see cref="WindowsXPRenderer"/>.
		/// </summary>
		public ExplorerBar() {
			// OnPaint draws the whole surface, so the base background paint is suppressed.
			// Resizing repaints because the gradient follows the client size.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			Renderer = new WindowsXPRenderer();
		}

		/// <summary>
		/// Gets or sets the renderer that draws the control.
		/// </summary>
		public IExplorerBarRenderer Renderer {
			get {
				return this.renderer;
			}
			set {
				// Detach from the old renderer so its colour changes no longer reach this bar.
				if (this.renderer != null) {
					this.renderer.RedrawNeeded -= new EventHandler(Renderer_RedrawNeeded);
					this.renderer.LayoutNeeded -= new EventHandler(Renderer_LayoutNeeded);
				}
				// Value must not be null, because the next lines subscribe to its events.
				this.renderer = value;
				this.renderer.RedrawNeeded += new EventHandler(Renderer_RedrawNeeded);
				this.renderer.LayoutNeeded += new EventHandler(Renderer_LayoutNeeded);
				// Apply the new renderer's colours and header height at once.
				Renderer_RedrawNeeded(this, EventArgs.Empty);
			}
		}

		private void Renderer_RedrawNeeded(object sender, EventArgs e) {
			foreach (Control control in Controls) {
				ExplorerBarPane pane = control as ExplorerBarPane;
				if (pane != null)
					pane.UpdateLinkColors();
			}
			// Header height can differ between schemes (25 or 23), so panes are laid out again.
			// Invalidate(true) repaints the pane bodies too.
			PerformLayout();
			Invalidate(true);
		}

		private void Renderer_LayoutNeeded(object sender, EventArgs e) {
			PerformLayout();
		}

		/// <summary>
		/// Gets the bounds of the header of the given pane.
		/// </summary>
		private Rectangle GetHeaderBounds(ExplorerBarPane pane) {
			int height = this.renderer.GetPaneHeaderHeight(pane);
			// The header sits directly above the pane body. A pane at Top 37 with a 25-pixel
			// header gets a header from 12 to 37.
			return new Rectangle(pane.Left, pane.Top - height, pane.Width, height);
		}

		/// <summary>
		/// Gets the visible panes, top to bottom.
		/// </summary>
		private IEnumerable<ExplorerBarPane> VisiblePanes {
			get {
				foreach (Control control in Controls) {
					ExplorerBarPane pane = control as ExplorerBarPane;
					if (pane != null && pane.Visible)
						yield return pane;
				}
			}
		}

		/// <summary>
		/// Only headers are hit-tested, so clicks on a pane body never toggle it. Null means no
		/// header is under the point.
		/// </summary>
		private ExplorerBarPane GetPaneAt(Point location) {
			foreach (ExplorerBarPane pane in VisiblePanes) {
				if (GetHeaderBounds(pane).Contains(location))
					return pane;
			}
			return null;
		}

		/// <summary>
		/// Stacks the panes top to bottom, each below its header.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs levent) {
			base.OnLayout(levent);
			int y = PaneMargin;
			foreach (ExplorerBarPane pane in VisiblePanes) {
				y += this.renderer.GetPaneHeaderHeight(pane);
				// Only location and width are set. Each pane keeps its own height, which the
				// expand animation changes.
				pane.SetBounds(PaneMargin, y, ClientSize.Width - 2 * PaneMargin, 0, BoundsSpecified.Location | BoundsSpecified.Width);
				// With a 25 header and a 72 pane, the first pane spans 37 to 109, and the next
				// header starts at 121.
				y += pane.Height + PaneMargin;
			}
			// Headers belong to the bar's surface, so moving panes needs a repaint here.
			Invalidate();
		}

		/// <summary>
		/// Paints the background and the pane headers in one render session.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e) {
			bool rtl = RightToLeft == RightToLeft.Yes;
			// The session creates the header string format that DrawPaneHeader uses. It must start
			// before any header is drawn.
			this.renderer.StartRenderSession(rtl);
			try {
				this.renderer.DrawExplorerBarBackground(this, e.Graphics, ClientRectangle);
				foreach (ExplorerBarPane pane in VisiblePanes) {
					DrawItemState state = DrawItemState.None;
					// Selected tells the renderer to draw the expanded arrows. HotLight gives the
					// hot text colour.
					if (pane.Expanded)
						state |= DrawItemState.Selected;
					if (pane == this.hotPane)
						state |= DrawItemState.HotLight;
					this.renderer.DrawPaneHeader(e.Graphics, GetHeaderBounds(pane), pane.HeaderType, pane.Image, Font, pane.Text, state, rtl);
				}
			} finally {
				// Finishing in finally releases the session's resources even if a draw call
				// throws.
				this.renderer.FinishRenderSession();
			}
		}

		/// <summary>
		/// Makes the header under the mouse hot.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);
			ExplorerBarPane pane = GetPaneAt(e.Location);
			// Repaint only when the hot header changes, not on every mouse move.
			if (pane != this.hotPane) {
				this.hotPane = pane;
				Invalidate();
			}
		}

		/// <summary>
		/// Turns the hot header back.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e) {
			base.OnMouseLeave(e);
			this.hotPane = null;
			Invalidate();
		}

		/// <summary>
		/// Expands or collapses the pane whose header is clicked.
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e) {
			base.OnMouseClick(e);
			ExplorerBarPane pane = GetPaneAt(e.Location);
			if (pane != null && e.Button == MouseButtons.Left)
				pane.Expanded = !pane.Expanded;
		}
	}
}
