// Part of the stand-ins (see README): the fonts that PDFsharp draws with on this machine. A family
// is looked up among the installed TrueType files by name; one that the machine lacks (Futura,
// Arial) falls back to DejaVu Sans.
using System;
using System.IO;
using System.Linq;
using PdfSharp.Fonts;

namespace Stubs
{
    public class Fonts : IFontResolver
    {
        private static readonly string[] Files = Directory.Exists("/usr/share/fonts")
            ? Directory.GetFiles("/usr/share/fonts", "*.ttf", SearchOption.AllDirectories)
            : new string[0];

        /// <summary>Sets this resolver for PDFsharp, once.</summary>
        public static void Use()
        {
            if (!(GlobalFontSettings.FontResolver is Fonts))
            {
                GlobalFontSettings.FontResolver = new Fonts();
            }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            string family = familyName.Replace(" ", "");
            string style = bold && italic ? "-BoldOblique" : bold ? "-Bold" : italic ? "-Oblique" : "";
            string file = Find(family + style) ?? Find(family + style.Replace("Oblique", "Italic")) ?? Find(family)
                ?? Find("DejaVuSans" + style) ?? Find("DejaVuSans") ?? Files.First();
            return new FontResolverInfo(file);
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(faceName);
        }

        private static string Find(string name)
        {
            return Files.FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
