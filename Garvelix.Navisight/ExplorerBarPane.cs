using System;
using System.Drawing;
using System.Windows.Forms;
using Garvelix.Navisight.Rendering;

namespace Garvelix.Navisight {
	/// <summary>
	/// A pane of an <see cref="ExplorerBar"/>: the body that holds the pane's controls, below a header
	/// that the bar draws. The watermark drawn in the lower right corner is the <see cref="Control.BackgroundImage"/>.
	/// </summary>
	public class ExplorerBarPane : Control {

		#region Private members

		/// <summary>
		/// The timer runs every 15 ms, so a change takes about 10 ticks of one tenth of the full
		/// height each.
		/// </summary>
		private const int AnimationSteps = 10;

		private ExplorerBarPaneHeaderType headerType = ExplorerBarPaneHeaderType.Secondary;

		private Image image;

		/// <summary>
		/// Panes start expanded, so the first change is always a collapse, and that collapse
		/// records fullHeight.
		/// </summary>
		private bool expanded = true;

		/// <summary>
		/// This is the expanded height, recorded when a collapse starts from rest. It is the target
		/// when opening and the divisor for the fade.
		/// </summary>
		private int fullHeight;

		private PaneAnimationState animationState = PaneAnimationState.None;

		private Bitmap snapshot;

		private Timer animationTimer;

		#endregion

		/// <summary>
		/// Initialises a new instance of <see cref="ExplorerBarPane"/>.
		/// </summary>
		public ExplorerBarPane() {
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			this.animationTimer = new Timer();
			this.animationTimer.Interval = 15;
			this.animationTimer.Tick += new EventHandler(AnimationTimer_Tick);
		}

		/// <summary>
		/// Gets or sets the icon drawn in the header.
		/// </summary>
		public Image Image {
			get {
				return this.image;
			}
			set {
				this.image = value;
				InvalidateHeader();
			}
		}

		/// <summary>
		/// Gets or sets the header type.
		/// </summary>
		public ExplorerBarPaneHeaderType HeaderType {
			get {
				return this.headerType;
			}
			set {
				this.headerType = value;
				InvalidateHeader();
				// The body's background and border colours also depend on the header type.
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the pane is expanded. A change is animated.
		/// </summary>
		public bool Expanded {
			get {
				return this.expanded;
			}
			set {
				if (value == this.expanded)
					return;
				this.expanded = value;
				// A change made during an animation only reverses its direction. It keeps the
				// recorded height and the snapshot.
				if (this.animationState == PaneAnimationState.None) {
					if (!value) {
						this.fullHeight = Height;
						// The snapshot must be taken before the children are hidden, so it shows
						// them.
						TakeSnapshot();
					}
					foreach (Control control in Controls)
						control.Visible = false;
				}
				this.animationState = value ? PaneAnimationState.Opening : PaneAnimationState.Closing;
				// The header arrows switch at once, before the body finishes moving.
				InvalidateHeader();
				this.animationTimer.Start();
			}
		}

		/// <summary>
		/// Gets the state of the expand or collapse animation.
		/// </summary>
		internal PaneAnimationState AnimationState {
			get {
				return this.animationState;
			}
		}

		private IExplorerBarRenderer Renderer {
			get {
				ExplorerBar bar = Parent as ExplorerBar;
				// This is null when the pane is not inside an ExplorerBar. Painting and link
				// colouring then do nothing.
				return bar == null ? null : bar.Renderer;
			}
		}

		/// <summary>
		/// The header is drawn on the parent bar, not on this control.
		/// </summary>
		private void InvalidateHeader() {
			if (Parent != null)
				Parent.Invalidate();
		}

		/// <summary>
		/// Gives the links in the pane the link colours of the renderer.
		/// </summary>
		internal void UpdateLinkColors() {
			IExplorerBarRenderer renderer = Renderer;
			if (renderer == null)
				return;
			foreach (Control control in Controls) {
				LinkLabel link = control as LinkLabel;
				if (link != null) {
					link.LinkColor = renderer.LinkColor;
					link.ActiveLinkColor = renderer.HotLinkColor;
				}
			}
		}

		/// <summary>
		/// Copies the body, as it stands on the screen, to draw it while the pane moves.
		/// </summary>
		private void TakeSnapshot() {
			if (this.snapshot != null)
				this.snapshot.Dispose();
			this.snapshot = null;
			// No snapshot is taken without a handle, while hidden, or at zero size. The animation
			// then runs without the fading image.
			if (!IsHandleCreated || !Visible || Width <= 0 || Height <= 0)
				return;
			this.snapshot = new Bitmap(Width, Height);
			using (Graphics g = Graphics.FromImage(this.snapshot)) {
				// Pixels are copied from the screen at the pane's position, in pane-sized form.
				g.CopyFromScreen(PointToScreen(Point.Empty), Point.Empty, Size);
			}
		}

		private void AnimationTimer_Tick(object sender, EventArgs e) {
			// At least 1, so small panes still move. For fullHeight 72 the step is 7, and a
			// collapse goes 72, 65, …, 2, 0 in 11 ticks.
			int step = Math.Max(1, this.fullHeight / AnimationSteps);
			int height = this.expanded ? Math.Min(this.fullHeight, Height + step) : Math.Max(0, Height - step);
			// Children become visible again only when an opening ends. After a collapse they stay
			// hidden.
			if (height == (this.expanded ? this.fullHeight : 0)) {
				this.animationTimer.Stop();
				this.animationState = PaneAnimationState.None;
				foreach (Control control in Controls)
					control.Visible = this.expanded;
			}
			Height = height;
			Invalidate();
		}

		/// <summary>
		/// Paints the body, with the snapshot fading while the pane moves.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e) {
			IExplorerBarRenderer renderer = Renderer;
			if (renderer == null)
				return;
			renderer.StartRenderSession(RightToLeft == RightToLeft.Yes);
			try {
				renderer.DrawPaneBackground(e.Graphics, ClientRectangle, this.headerType, BackgroundImage);
				// The fade factor is Height / fullHeight. At height 36 of 72 the snapshot is drawn
				// at 0.5 opacity. The check on fullHeight avoids dividing by zero.
				if (this.animationState != PaneAnimationState.None && this.snapshot != null && this.fullHeight > 0)
					renderer.DrawPaneShadowImage(e.Graphics, ClientRectangle, this.snapshot, (double)Height / this.fullHeight);
			} finally {
				renderer.FinishRenderSession();
			}
		}

		/// <summary>
		/// Does nothing: <see cref="OnPaint"/> paints the whole body, watermark included, so the base class does not tile it.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent) {
		}

		/// <summary>
		/// Redraws the header with the new title.
		/// </summary>
		protected override void OnTextChanged(EventArgs e) {
			base.OnTextChanged(e);
			InvalidateHeader();
		}

		/// <summary>
		/// Gives an added link the renderer's colours.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e) {
			base.OnControlAdded(e);
			// A link added after the pane is in a bar takes the renderer's colours at once.
			UpdateLinkColors();
		}

		/// <summary>
		/// Gives the links the colours of the new bar's renderer.
		/// </summary>
		protected override void OnParentChanged(EventArgs e) {
			base.OnParentChanged(e);
			// This runs when the pane is put into a bar, whose renderer then supplies the link
			// colours.
			UpdateLinkColors();
		}

		/// <summary>
		/// Releases the animation timer and the snapshot.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				this.animationTimer.Dispose();
				if (this.snapshot != null)
					this.snapshot.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
