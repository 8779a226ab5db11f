using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace FntEditor {
    // The editor's window: a table of one-bit pixels, laid out as in a raw .fnt file.
    class TableForm : Form {
        const int Zoom = 8;
        internal readonly int TableWidth, TableHeight;
        internal readonly byte[] Table;
        string file;
        readonly Panel view = new Panel { Dock = DockStyle.Fill, AutoScroll = true };

        public TableForm() : this(string.Empty) { }

        public TableForm(int width, int height) : this(string.Empty, width, height) { }

        // Without a size, each byte of the file is a row of 8 pixels.
        public TableForm(string input)
            : this(input, 8, File.Exists(input) ? (int)new FileInfo(input).Length : 256) { }

        public TableForm(string input, int width, int height) {
            file = input;
            TableWidth = width;
            TableHeight = height;
            Table = new byte[(width + 7) / 8 * height];
            if(File.Exists(input)) {
                var bytes = File.ReadAllBytes(input);
                Array.Copy(bytes, Table, Math.Min(bytes.Length, Table.Length));
            }
            Text = file.Length == 0 ? "Untitled" : Path.GetFileName(file);
            // One control taller than 32767 pixels fails under X11, so the panel scrolls a virtual area.
            view.AutoScrollMinSize = new Size(width * Zoom, height * Zoom);
            view.Paint += (s, e) => {
                var origin = view.AutoScrollPosition;
                var clip = e.ClipRectangle;
                e.Graphics.FillRectangle(Brushes.White, origin.X, origin.Y, width * Zoom, height * Zoom);
                for(var y = Math.Max(0, (clip.Top - origin.Y) / Zoom); y < height && origin.Y + y * Zoom < clip.Bottom; y++)
                    for(var x = 0; x < width; x++)
                        if((Table[Index(x, y)] & (0x80 >> x % 8)) != 0)
                            e.Graphics.FillRectangle(Brushes.Black, origin.X + x * Zoom, origin.Y + y * Zoom, Zoom, Zoom);
            };
            view.MouseClick += (s, e) => {
                var x = (e.X - view.AutoScrollPosition.X) / Zoom;
                var y = (e.Y - view.AutoScrollPosition.Y) / Zoom;
                if(e.Button == MouseButtons.Left && x < width && y < height)
                    Flip(x, y);
            };
            // Mono drops the shortcut given to the constructor, so it is set before the item is added.
            var menu = new MenuStrip();
            menu.Items.Add(new ToolStripMenuItem("&File", null,
                new ToolStripMenuItem("&Save", null, (s, e) => Save()) { ShortcutKeys = Keys.Control | Keys.S }));
            menu.Items.Add(new ToolStripMenuItem("&Help", null, (s, e) => Help.ShowHelp(this,
                Program.HelpFile, HelpNavigator.Topic, Program.TopicId("TableForm"))) { ShortcutKeys = Keys.F1 });
            Controls.Add(view);
            Controls.Add(menu);
        }

        // Rows are whole bytes, the highest bit leftmost.
        int Index(int x, int y) {
            return y * ((TableWidth + 7) / 8) + x / 8;
        }

        internal void Flip(int x, int y) {
            Table[Index(x, y)] ^= (byte)(0x80 >> x % 8);
            view.Invalidate();
        }

        internal void Save() {
            if(file.Length == 0) {
                using(var dialog = new SaveFileDialog { Filter = "*.fnt|*.fnt" }) {
                    if(dialog.ShowDialog(this) != DialogResult.OK)
                        return;
                    file = dialog.FileName;
                }
            }
            File.WriteAllBytes(file, Table);
            Text = Path.GetFileName(file);
        }
    }
}
