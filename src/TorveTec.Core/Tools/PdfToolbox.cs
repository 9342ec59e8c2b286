/*
 * Registry of the available PDF tools, keyed by their Kind, plus output-name suggestions. The
 * parameterless constructor registers seven tools, and the other one accepts any set. Callers get
 * either the whole collection or a single tool for a given kind.
 */
using TorveTec.Core.Tools.Abstractions;

namespace TorveTec.Core.Tools;

/// <summary>
/// Las herramientas disponibles: dividir, editar páginas, marca de agua,
/// cifrar/descifrar, extraer imágenes y comparar.
/// </summary>
public sealed class PdfToolbox
{
    private readonly Dictionary<PdfToolKind, IPdfTool> _tools;

    public PdfToolbox()
        : this(new IPdfTool[] { new SplitTool(), new PageEditorTool(), new WatermarkTool(), new EncryptTool(), new DecryptTool(),
                                new ImageExtractTool(), new Compare.ComparePdfTool() })
    {
    }

    /// <summary>
    /// ToDictionary throws ArgumentException if two tools report the same Kind, so each kind can be
    /// registered once only.
    /// </summary>
    public PdfToolbox(IEnumerable<IPdfTool> tools) =>
        _tools = tools.ToDictionary(tool => tool.Kind);

    public IReadOnlyCollection<IPdfTool> All => _tools.Values;

    /// <summary>
    /// An unregistered kind fails with InvalidOperationException rather than returning null.
    /// </summary>
    public IPdfTool this[PdfToolKind kind] =>
        _tools.TryGetValue(kind, out var tool)
            ? tool
            : throw new InvalidOperationException($"No hay ninguna herramienta registrada para {kind}.");

    /// <summary>Nombre de salida sugerido, a partir del documento origen.</summary>
    public static string SuggestName(string sourcePath, PdfToolKind kind)
    {
        var baseName = Path.GetFileNameWithoutExtension(sourcePath);

        // For "C:\docs\report.pdf", Compare gives "comparacion_report.pdf" and ImageExtract gives
        // "report_imagenes", with no extension because that output is a folder.
        return kind switch
        {
            PdfToolKind.Split => baseName + "_dividido.pdf",
            PdfToolKind.PageEditor => baseName + "_editado.pdf",
            PdfToolKind.Watermark => baseName + "_marca_de_agua.pdf",
            PdfToolKind.Encrypt => baseName + "_protegido.pdf",
            PdfToolKind.Decrypt => baseName + "_sin_clave.pdf",
            PdfToolKind.ImageExtract => baseName + "_imagenes",
            PdfToolKind.Compare => "comparacion_" + baseName + ".pdf",
            _ => baseName + ".pdf"
        };
    }
}
