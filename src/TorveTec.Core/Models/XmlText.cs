using System.Text;

namespace TorveTec.Core.Models;

/// <summary>Text made safe for the XML formats (Word, Excel, PowerPoint, HTML).</summary>
public static class XmlText
{
    /// <summary>Drops the characters XML 1.0 cannot hold: control characters, lone surrogates and U+FFFE/U+FFFF.</summary>
    public static string Clean(string text)
    {
        var builder = new StringBuilder(text.Length);
        for (var i = 0; i < text.Length; i++)
        {
            var c = text[i];
            if (char.IsHighSurrogate(c) && i + 1 < text.Length && char.IsLowSurrogate(text[i + 1]))
            {
                builder.Append(c).Append(text[++i]);
            }
            else if (c is '\t' or '\n' or '\r' || (c >= 0x20 && c < 0xFFFE && !char.IsSurrogate(c)))
            {
                builder.Append(c);
            }
        }
        return builder.ToString();
    }
}
