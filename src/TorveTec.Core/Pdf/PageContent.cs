using System.Collections.Generic;

using TorveTec.Core.Models;

namespace TorveTec.Core.Pdf;

/// <summary>Conteúdo extraído de uma página, ainda não preparado para comparar.</summary>
internal sealed class PageContent
{
    /// <summary>
    /// Page number as given by the reader; this code never reads it.
    /// </summary>
    public int Number { get; init; }

    public double Width { get; init; }

    public double Height { get; init; }

    public List<LineInfo> Lines { get; init; } = [];

    /// <summary>Linhas que pertenciam a cabeçalho/rodapé/marca d'água e saíram do corpo.</summary>
    public List<LineInfo> Removed { get; } = [];

    public List<ExtractedImage> Images { get; init; } = [];

    public List<ExtractedShape> Shapes { get; init; } = [];

    public List<ExtractedWord> Words { get; init; } = [];
}
