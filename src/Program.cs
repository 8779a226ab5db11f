/*
 * Parses the command-line arguments into an optional table size and input path, then runs the
 * Windows Forms message loop on a TableForm built from whichever of them were supplied. It also
 * builds help-topic paths and finds a .chm help file, preferring a copy in a subfolder named after
 * the current culture.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace FntEditor {
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args) {
            int? width = null,
                        height = null;

            var input = string.Empty;
            // Only the last "/size:" argument counts, matched case-insensitively, and it is split
            // on colons, so "/size:16:32" gives width 16 and height 32.
            if(args.Any(s => s.StartsWith("/size:", true, CultureInfo.CurrentCulture))) {
                var sizeArgs = args
                    .Last(s => s.StartsWith("/size:", true, CultureInfo.CurrentCulture))
                    .Split(':');
                if(sizeArgs.Length >= 3) {
                    try {
                        width = Convert.ToInt32(sizeArgs[1]);
                        height = Convert.ToInt32(sizeArgs[2]);
                    } catch(Exception) {
                        Console.Error.WriteLine(@"Invalid size: “{0}:{1}:{2}”", sizeArgs);
                        // A non-numeric part, such as "/size:a:8", clears both values, so the form
                        // is built as if no size were given.
                        width = height = null;
                    }
                } else if(sizeArgs.Length == 2) {
                    try {
                        width = Convert.ToInt32(sizeArgs[1]);
                        // A single number, as in "/size:16", sets the width and fixes the height
                        // at 256.
                        height = 256;
                    } catch(Exception) {
                        Console.Error.WriteLine(@"Invalid size: “{0}:{1}”", sizeArgs);
                        width = height = null;
                    }
                } else {
                    Console.Error.WriteLine(@"Invalid size: “{0}:{1}”", sizeArgs);
                }
            }
            try {
                // The input is the first argument not starting with "/", and it stays empty when
                // there is none.
                input = args.First(s => !s.StartsWith("/"));
            } catch(InvalidOperationException) {
                input = string.Empty;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // A size is passed only when both parts parsed, and a blank input counts as absent.
            if(width.HasValue && height.HasValue && !string.IsNullOrWhiteSpace(input)) {
                Application.Run(new TableForm(input, width.Value, height.Value));
            } else if(width.HasValue && height.HasValue) {
                Application.Run(new TableForm(width.Value, height.Value));
            } else if(!string.IsNullOrWhiteSpace(input)) {
                Application.Run(new TableForm(input));
            } else {
                Application.Run(new TableForm());
            }
        }

        internal static string TopicId(string id) {
            // For example, id "index" gives "html/index.htm".
            return string.Format(@"html/{0}.htm", id);
        }

        internal static string HelpFile {
            get {
                var AppLocation = Assembly.GetExecutingAssembly().Location;
                var directory = Path.GetDirectoryName(AppLocation) + Path.DirectorySeparatorChar;
                var name = Path.GetFileNameWithoutExtension(AppLocation);
                // With culture "de-DE", the file "de-DE/<name>.chm" beside the executable is tried
                // before "<name>.chm".
                var localHelpFile = directory + CultureInfo.CurrentCulture.Name
                                    + Path.DirectorySeparatorChar + name + ".chm";
                if(File.Exists(localHelpFile))
                    return localHelpFile;
                return directory + name + ".chm";
            }
        }
    }
}
