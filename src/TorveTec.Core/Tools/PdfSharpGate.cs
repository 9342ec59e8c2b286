using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace TorveTec.Core.Tools;

/// <summary>
/// Único punto por el que las herramientas abren un archivo con PdfSharp.
///
/// <para>
/// PdfSharp informa con una <see cref="PdfReaderException"/> tanto de un
/// documento ilegible como de uno cifrado. Aquí se distinguen: falta la
/// contraseña, la contraseña no es correcta o el documento está dañado.
/// </para>
/// </summary>
internal static class PdfSharpGate
{
    /// <summary>
    /// Abre el documento en el modo pedido y traduce los fallos del motor a
    /// las tres causas que la aplicación sí entiende.
    /// </summary>
    public static PdfDocument Open(string path, string password, PdfDocumentOpenMode mode)
    {
        try
        {
            // An empty password is the same as no password.
            return string.IsNullOrEmpty(password)
                ? PdfReader.Open(path, mode)
                : PdfReader.Open(path, password, mode);
        }
        catch (PdfReaderException exception) when (LooksEncrypted(exception))
        {
            throw string.IsNullOrEmpty(password)
                ? new PdfPasswordRequiredException()
                : new PdfIncorrectPasswordException();
        }
        catch (Exception exception) when (
            exception is not PdfConversionException && exception is not OperationCanceledException)
        {
            throw new PdfDamagedException(exception);
        }
    }

    /// <summary>
    /// Reconoce un documento cifrado por el texto del mensaje del motor.
    /// </summary>
    private static bool LooksEncrypted(PdfReaderException exception)
    {
        var message = exception.Message;
        // The match is case-insensitive and looks only at the message text.
        return message.Contains("password", StringComparison.OrdinalIgnoreCase)
            || message.Contains("encrypt", StringComparison.OrdinalIgnoreCase)
            || message.Contains("protected", StringComparison.OrdinalIgnoreCase);
    }
}
