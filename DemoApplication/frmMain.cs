/*
 * Builds the demo window: a 230-pixel ExplorerBar docked on the left with three panes, and beside
 * it a drop-down list of every WindowsXPColorScheme value. CreatePane fills a pane with a column
 * of links and sizes the pane to fit them. The Details pane instead holds one label and has a
 * fixed height. The combo box starts on the scheme of the bar's renderer and writes each later
 * choice back to that renderer, so the bar repaints in the new colours.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Garvelix.Navisight;
using Garvelix.Navisight.Rendering;

namespace DemoApplication
{
    /// <summary>
    /// The demo's main window: an ExplorerBar with three panes, and a choice of colour scheme.
    /// </summary>
    public class frmMain : Form
    {
        private ExplorerBar explorerBar;
        private ComboBox colorSchemeComboBox;

        public frmMain()
        {
            Text = "Garvelix Navisight Demo";
            ClientSize = new Size(520, 420);

            explorerBar = new ExplorerBar();
            explorerBar.Dock = DockStyle.Left;
            explorerBar.Width = 230;

            ExplorerBarPane systemTasks = CreatePane("System Tasks", ExplorerBarPaneHeaderType.Primary,
                "View system information", "Add or remove programs", "Change a setting");
            systemTasks.Image = SystemIcons.Information.ToBitmap();

            ExplorerBarPane otherPlaces = CreatePane("Other Places", ExplorerBarPaneHeaderType.Secondary,
                "My Network Places", "My Documents", "Shared Documents", "Control Panel");
            otherPlaces.BackgroundImage = SystemIcons.Question.ToBitmap();

            ExplorerBarPane details = CreatePane("Details", ExplorerBarPaneHeaderType.Secondary);
            Label detailsLabel = new Label();
            detailsLabel.Text = "My Computer\nSystem Folder";
            detailsLabel.Location = new Point(12, 8);
            detailsLabel.Size = new Size(160, 32);
            detailsLabel.BackColor = Color.Transparent;
            details.Controls.Add(detailsLabel);
            // Height is set here because the bar's layout sets only each pane's location and
            // width, so the height given here is the one the pane keeps.
            details.Height = 48;

            // The order here is the stacking order, because OnLayout walks Controls from first to
            // last.
            explorerBar.Controls.AddRange(new Control[] { systemTasks, otherPlaces, details });

            colorSchemeComboBox = new ComboBox();
            colorSchemeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            colorSchemeComboBox.Location = new Point(250, 12);
            colorSchemeComboBox.Width = 150;
            foreach (WindowsXPColorScheme scheme in Enum.GetValues(typeof(WindowsXPColorScheme)))
                colorSchemeComboBox.Items.Add(scheme);
            // The cast relies on the bar still having the WindowsXPRenderer its constructor
            // creates. The selection is set before the handler is attached, so this first
            // selection does not write the scheme back.
            colorSchemeComboBox.SelectedItem = ((WindowsXPRenderer)explorerBar.Renderer).ColorScheme;
            colorSchemeComboBox.SelectedIndexChanged += new EventHandler(colorSchemeComboBox_SelectedIndexChanged);

            Controls.Add(colorSchemeComboBox);
            Controls.Add(explorerBar);
        }

        /// <summary>
        /// Links are 20 pixels apart, starting at y 8, and the pane is 12 pixels taller than its
        /// link rows. For three links, the tops are 8, 28 and 48 and the height is 72. With no
        /// links the height is 12, which the Details pane replaces.
        /// </summary>
        private static ExplorerBarPane CreatePane(string text, ExplorerBarPaneHeaderType headerType, params string[] links)
        {
            ExplorerBarPane pane = new ExplorerBarPane();
            pane.Text = text;
            pane.HeaderType = headerType;
            for (int i = 0; i < links.Length; i++)
            {
                LinkLabel link = new LinkLabel();
                link.Text = links[i];
                link.Location = new Point(12, 8 + i * 20);
                link.AutoSize = true;
                link.BackColor = Color.Transparent;
                pane.Controls.Add(link);
            }
            pane.Height = links.Length * 20 + 12;
            return pane;
        }

        /// <summary>
        /// The DropDownList style keeps SelectedItem to one of the enum values that were added, so
        /// the unboxing cast holds.
        /// </summary>
        private void colorSchemeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ((WindowsXPRenderer)explorerBar.Renderer).ColorScheme = (WindowsXPColorScheme)colorSchemeComboBox.SelectedItem;
        }
    }
}
