/*
 * Starts the real program with command-line arguments and runs each check on the window it opens;
 * the file, size, flip and save checks work in the current directory. Run hooks Application.Idle
 * so that the code runs once the form is up, then closes the form.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace FntEditor {
    public class TableFormTests {
        // Starts the program as its users do, and closes the window as soon as it is up.
        static TableForm Run(Action<TableForm> use, params string[] args) {
            TableForm shown = null;
            EventHandler idle = null;
            idle = (s, e) => {
                // Idle fires again and again, so the handler removes itself first and runs only
                // once.
                Application.Idle -= idle;
                shown = (TableForm)Application.OpenForms[0];
                use?.Invoke(shown);
                shown.Close();
            };
            Application.Idle += idle;
            typeof(TableForm).Assembly.EntryPoint.Invoke(null, new object[] { args });
            return shown;
        }

        [Fact]
        public void SizeSwitch() {
            // Expects the later switch to win, and a missing height to give 256 rows.
            var form = Run(null, "/SIZE:4:1", "/size:16");
            Assert.Equal((16, 256), (form.TableWidth, form.TableHeight));
            form = Run(null, "/size:x:1");
            Assert.Equal((8, 256), (form.TableWidth, form.TableHeight));
        }

        [Fact]
        public void FileFillsTheTable() {
            File.WriteAllBytes("a.fnt", new byte[] { 1, 2, 3, 4, 5 });
            var form = Run(null, "a.fnt");
            Assert.Equal((8, 5), (form.TableWidth, form.TableHeight));
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, form.Table);
            // At 16 pixels wide each row takes 2 bytes, so 2 rows hold only the file's first 4
            // bytes.
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, Run(null, "/size:16:2", "a.fnt").Table);
        }

        [Fact]
        public void FlipAndSave() {
            File.Delete("new.fnt");
            Run(form => {
                form.Flip(0, 0);
                // Row 1 starts at byte 2, and x 9 is bit 0x80 >> 1 in byte 3, which gives the
                // 0x40.
                form.Flip(9, 1);
                // Flipping the same pixel twice leaves it clear.
                form.Flip(15, 1);
                form.Flip(15, 1);
                form.Save();
            }, "/size:16:2", "new.fnt");
            Assert.Equal(new byte[] { 0x80, 0, 0, 0x40 }, File.ReadAllBytes("new.fnt"));
        }

        [Fact]
        public void HelpFileHoldsTheTopic() {
            Assert.Contains("/" + Program.TopicId("TableForm"), File.ReadAllText(Program.HelpFile));
        }
    }
}
