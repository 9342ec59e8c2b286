using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

using TorveTec.Core.Models;

namespace TorveTec.Core.Pdf;

/// <summary>
/// Separa o conteúdo que se repete em todas as páginas (cabeçalho, rodapé,
/// número de página e logo) do conteúdo do texto, antes de comparar os PDFs.
/// </summary>
/// <remarks>
/// Remover o que é repetido evita ruído na comparação: o número da
/// página, o título da empresa do cabeçalho e a data do rodapé mudarão
/// de página para página (ou de arquivo para arquivo) e produziriam diferenças
/// falsas em todo o documento.
/// </remarks>
internal static partial class RunningContentFilter
{
    /// <summary>Faixa superior do texto onde o cabeçalho costuma aparecer.</summary>
    private const double HeaderBand = 0.10;

    /// <summary>Faixa inferior do texto onde o rodapé costuma aparecer.</summary>
    private const double FooterBand = 0.90;

    /// <summary>
    /// Tira os trechos repetidos das páginas e devolve o que foi reconhecido: os textos e a
    /// logo, para que a página os repita no DOCX.
    /// </summary>
    /// <remarks>
    /// Um texto conta como repetido quando aparece em pelo menos 30% das páginas
    /// (mínimo de 2), dentro da faixa do topo ou do fundo; os números de página
    /// nessas faixas também saem. O texto inclinado (marca d'água) que aparece em pelo
    /// menos 60% das páginas sai em qualquer posição. Só o texto mais repetido
    /// de cada lado é guardado como cabeçalho ou rodapé. A logo precisa estar em pelo
    /// menos 60% das páginas, na faixa do topo, com os mesmos bytes.
    /// </remarks>
    public static DocumentFurniture Apply(List<PageContent> pages)
    {
        // With fewer than two pages nothing can repeat, so no content is removed and the furniture
        // is empty.
        if (pages.Count < 2)
            return new DocumentFurniture();

        // Watermarks and the logo need 60% of the pages, at least 2: with 10 pages, ceil(6.0) = 6;
        // with 3 pages, ceil(1.8) = 2.
        int required = Math.Max(2, (int)Math.Ceiling(pages.Count * 0.6));
        // Header and footer texts need 30%, at least 2: with 10 pages, ceil(3.0) = 3; with 4
        // pages, ceil(1.2) = 2.
        int minimum = Math.Max(2, (int)Math.Ceiling(pages.Count * 0.3));

        Dictionary<string, int> headers = RepeatedTexts(pages, top: true, minimum);
        Dictionary<string, int> footers = RepeatedTexts(pages, top: false, minimum);
        string? headerText = Best(headers);
        string? footerText = Best(footers);
        HashSet<string> watermarks = Watermarks(pages, required);
        RepeatedLogo? logo = RepeatedImage(pages, required);
        bool pageNumbers = false;

        foreach (PageContent page in pages)
        {
            double limit = page.Height * HeaderBand;
            double footerLimit = page.Height * FooterBand;
            var removed = new List<LineInfo>();

            foreach (LineInfo line in page.Lines)
            {
                // Tilted repeated text is removed in any position, before the band test, so a
                // diagonal watermark across the middle of the page also goes.
                if (!line.IsUpright && watermarks.Contains(Normalize(line.Text)))
                {
                    removed.Add(line);
                    continue;
                }

                // Top is compared against a fraction of the page height: on a 792-point page the
                // header band is Top <= 79.2 and the footer band Top >= 712.8.
                bool top = line.Top <= limit;
                bool bottom = line.Top >= footerLimit;
                if (!top && !bottom)
                    continue;

                // Page numbers are matched on the raw trimmed text, not the normalized form, and
                // only inside the top or bottom band.
                if (PageNumber().IsMatch(line.Text.Trim()))
                {
                    pageNumbers = true;
                    removed.Add(line);
                    continue;
                }

                string normalized = Normalize(line.Text);
                // Every text that reached the threshold is removed, not just the one kept as
                // header or footer text.
                if (top && headers.ContainsKey(normalized) || bottom && footers.ContainsKey(normalized))
                {
                    removed.Add(line);
                }
            }

            // Removal happens after the scan because page.Lines cannot change while it is being
            // enumerated; Restore later searches Removed.
            page.Removed.AddRange(removed);
            foreach (LineInfo line in removed)
                page.Lines.Remove(line);

            if (logo is not null)
            {
                // The logo is removed only from the header band and only where the SHA-256 matches
                // byte for byte.
                page.Images.RemoveAll(image =>
                    image.Top <= page.Height * HeaderBand && Hash(image.Bytes) == logo.Hash);
            }
        }

        return new DocumentFurniture
        {
            HeaderText = Restore(pages, headerText, top: true),
            FooterText = Restore(pages, footerText, top: false),
            HeaderImage = logo?.Image,
            ShowPageNumbers = pageNumbers,
        };
    }

    /// <summary>Conta os textos que aparecem dentro da faixa de página informada.</summary>
    private static Dictionary<string, int> RepeatedTexts(
        List<PageContent> pages, bool top, int minimum)
    {
        var counts = new Dictionary<string, int>(StringComparer.Ordinal);
        foreach (PageContent page in pages)
        {
            double limit = top ? page.Height * HeaderBand : page.Height * FooterBand;
            // Distinct counts a text once per page, so a line repeated on one page cannot reach
            // the threshold alone; texts shorter than 6 characters are never counted.
            foreach (string normalized in page.Lines
                .Where(line => line.IsUpright && (top ? line.Top <= limit : line.Top >= limit))
                // A page label is numbering, not header or footer text.
                .Where(line => !PageNumber().IsMatch(line.Text.Trim()))
                .Select(line => Normalize(line.Text))
                .Where(text => text.Length >= 6)
                .Distinct(StringComparer.Ordinal))
            {
                counts[normalized] = counts.GetValueOrDefault(normalized) + 1;
            }
        }

        // Only texts seen on at least minimum pages are kept; an empty result makes Best return
        // null.
        return counts.Where(pair => pair.Value >= minimum).ToDictionary(pair => pair.Key, pair => pair.Value, StringComparer.Ordinal);
    }

    /// <summary>Escolhe o trecho mais repetido (em empate, o mais longo).</summary>
    private static string? Best(Dictionary<string, int> texts) =>
        texts.OrderByDescending(pair => pair.Value)
            .ThenByDescending(pair => pair.Key.Length)
            .Select(pair => pair.Key)
            .FirstOrDefault();

    /// <summary>Conta os textos inclinados (marca d'água) e devolve os que se repetem o bastante.</summary>
    private static HashSet<string> Watermarks(List<PageContent> pages, int minimum)
    {
        var counts = new Dictionary<string, int>(StringComparer.Ordinal);
        foreach (PageContent page in pages)
        {
            // Only tilted lines count here, and any non-empty text qualifies.
            foreach (string normalized in page.Lines
                .Where(line => !line.IsUpright)
                .Select(line => Normalize(line.Text))
                .Where(text => text.Length > 0)
                .Distinct(StringComparer.Ordinal))
            {
                counts[normalized] = counts.GetValueOrDefault(normalized) + 1;
            }
        }

        var watermarks = new HashSet<string>();
        foreach (string text in counts.Where(pair => pair.Value >= minimum).Select(pair => pair.Key))
            watermarks.Add(text);

        return watermarks;
    }

    /// <summary>
    /// Recupera, na forma original, o trecho que foi removido de alguma página (sem o
    /// espaçamento normalizado).
    /// </summary>
    private static string? Restore(List<PageContent> pages, string? normalized, bool top)
    {
        if (normalized is null)
            return null;

        foreach (PageContent page in pages)
        {
            double limit = top ? page.Height * HeaderBand : page.Height * FooterBand;
            // Returns the first removed line, in page order, that normalizes to the chosen text,
            // so its digits are the ones from that page.
            LineInfo? line = page.Removed.FirstOrDefault(line =>
                (top ? line.Top <= limit : line.Top >= limit) && Normalize(line.Text) == normalized);
            if (line is not null)
                return line.Text.Trim();
        }

        // Falls back to the normalized form, with digits shown as "#", when no removed line
        // matches.
        return normalized;
    }

    /// <summary>Encontra a imagem que mais se repete no topo das páginas.</summary>
    private static RepeatedLogo? RepeatedImage(List<PageContent> pages, int minimum)
    {
        var counts = new Dictionary<string, RepeatedLogo>(StringComparer.Ordinal);
        foreach (PageContent page in pages)
        {
            // Images are counted per page, not per occurrence, so a logo repeated twice on one
            // page counts once.
            foreach (ExtractedImage image in page.Images.Where(i => i.Top <= page.Height * HeaderBand).DistinctBy(i => Hash(i.Bytes)))
            {
                string hash = Hash(image.Bytes);
                counts[hash] = counts.TryGetValue(hash, out RepeatedLogo? existing)
                    ? existing with { Count = existing.Count + 1 } : new RepeatedLogo(hash, image, 1);
            }
        }

        return counts.Values.Where(logo => logo.Count >= minimum).OrderByDescending(logo => logo.Count).FirstOrDefault();
    }

    /// <summary>Resume o trecho em um padrão comparável (dígitos e espaços).</summary>
    private static string Normalize(string text) =>
        Digits().Replace(CollapseSpaces().Replace(text.Trim(), " "), "#");

    /// <summary>SHA-256 em hexadecimal, para decidir se as imagens são as mesmas.</summary>
    private static string Hash(byte[] bytes) => Convert.ToHexString(SHA256.HashData(bytes));

    /// <summary>Um número de página: “12”, “Página 12”, “Page 3 of 10” ou “12/30”.</summary>
    [GeneratedRegex(@"^(?:p(?:[áa]g(?:ina)?|age)?\.?\s*)?\d{1,4}(?:\s*(?:/|de|of)\s*\d{1,4})?$",
        RegexOptions.IgnoreCase)]
    private static partial Regex PageNumber();

    /// <summary>Troca os números por um marcador, para tratar páginas diferentes como iguais.</summary>
    [GeneratedRegex(@"\d+")]
    private static partial Regex Digits();

    /// <summary>Junta os espaços repetidos em um só.</summary>
    [GeneratedRegex(@"\s{2,}")]
    private static partial Regex CollapseSpaces();

    private sealed record RepeatedLogo(string Hash, ExtractedImage Image, int Count);
}
