/*
 * Drives the host's Session the way a user would and turns its printed output into values for
 * assertions. Each Play owns one Session that writes into a StringWriter. Do runs lines and
 * returns only the text they added, and Show is Do with one show line. Loaded does the standard PC
 * load of a network file, and TempFile writes test data to a unique temporary file. Vector and
 * Value pull one keyed field out of Show text.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Plays the host as a user would: typed actions in, what the screen shows out.</summary>
    public sealed class Play
    {
        private readonly StringWriter writer = new StringWriter();
        private readonly Session session;

        public Play(params string[] args)
        {
            // Tests run one at a time, as the assembly attribute sets, because this changes the
            // process-wide current directory. Relative paths such as Assets/DataFiles then resolve
            // from the repository root.
            Directory.SetCurrentDirectory(Root);
            session = new Session(args, writer);
        }

        /// <summary>The repository root, where Assets/DataFiles/uniprot.txt is read from.</summary>
        public static string Root
        {
            get
            {
                string dir = AppContext.BaseDirectory;
                // Walks up from the test binaries until a folder holds Assets/DataFiles. At the
                // file-system root, GetDirectoryName returns null and Path.Combine throws.
                while (!Directory.Exists(Path.Combine(dir, "Assets", "DataFiles")))
                {
                    dir = Path.GetDirectoryName(dir);
                }
                return dir;
            }
        }

        /// <summary>Runs the lines and returns what they printed.</summary>
        public string Do(params string[] lines)
        {
            // Records where this call's output starts, so earlier output is left out of the
            // result.
            int start = writer.GetStringBuilder().Length;
            foreach (string line in lines)
            {
                session.Execute(line);
            }
            return writer.ToString().Substring(start);
        }

        public string Show(string target) => Do("show " + target);

        /// <summary>Standard build: PC, then the load panel's path, optional settings and Create.</summary>
        public static Play Loaded(string path, params string[] settings)
        {
            Play play = new Play();
            // Settings lines run after the path is typed and before Create, so they shape the
            // network that gets built.
            play.Do("click PC", "click Menu", "click Load", "type FilePath " + path);
            play.Do(settings);
            play.Do("click Create");
            return play;
        }

        public static string TempFile(string text, string extension = ".csv")
        {
            // A 32-digit GUID keeps the names unique, so tests never share a file.
            string path = Path.Combine(Path.GetTempPath(), "pnv-" + Guid.NewGuid().ToString("N") + extension);
            System.IO.File.WriteAllText(path, text);
            return path;
        }

        public static Vector3 Vector(string shown, string key)
        {
            // Matches key=(x, y, z) and takes the first match. Only digits, minus signs and points
            // are accepted as numbers.
            Match m = Regex.Match(shown, key + @"=\(([-\d.]+), ([-\d.]+), ([-\d.]+)\)");
            Assert.True(m.Success, key + " not in: " + shown);
            return new Vector3(F(m.Groups[1].Value), F(m.Groups[2].Value), F(m.Groups[3].Value));
        }

        public static string Value(string shown, string key)
        {
            // Takes an RGBA(...) value, a quoted string with its quotes kept, or else the run of
            // text up to the next space.
            Match m = Regex.Match(shown, key + @"=(RGBA\([^)]*\)|""[^""]*""|\S+)");
            Assert.True(m.Success, key + " not in: " + shown);
            return m.Groups[1].Value;
        }

        /// <summary>
        /// Invariant culture makes the point the decimal separator, whatever the machine's locale.
        /// </summary>
        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    }
}
