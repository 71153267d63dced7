/*
 * Contract an ExplorerBar paints through: bar background, pane headers and bodies, and faded
 * shadow images, with events letting the renderer ask for repaint or relayout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Garvelix.Navisight.Rendering {
	/// <summary>
	/// Describes the method used to render an <see cref="ExplorerBar"/> control.
	/// </summary>
	public interface IExplorerBarRenderer {
		event EventHandler RedrawNeeded;
		event EventHandler LayoutNeeded;
		void DrawExplorerBarBackground(ExplorerBar explorerBar, Graphics graphics, Rectangle bounds);
		int GetPaneHeaderHeight(ExplorerBarPane pane);
		void DrawPaneHeader(Graphics graphics, Rectangle bounds, ExplorerBarPaneHeaderType type, Image image, Font font, string text, DrawItemState state, bool rtl);
		void DrawPaneBackground(Graphics graphics, Rectangle bounds, ExplorerBarPaneHeaderType type, Image image);
		void DrawPaneShadowImage(Graphics graphics, Rectangle bounds, Image image, double percentage);
		/// <summary>
		/// In WindowsXPRenderer this creates the header StringFormat that DrawPaneHeader uses and
		/// FinishRenderSession disposes, so header drawing belongs between the two calls.
		/// </summary>
		void StartRenderSession(bool rtl);
		void FinishRenderSession();
		Color LinkColor { get; }
		Color HotLinkColor {get;}




	}
}
