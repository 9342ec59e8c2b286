namespace TorveTec.Core;

/// <summary>
/// Error de conversión: lleva consigo el <see cref="PdfProblem"/> para que la interfaz
/// muestre el mensaje adecuado sin interpretar textos.
/// </summary>
public class PdfConversionException : Exception
{
    public PdfConversionException(PdfProblem problem, string message, Exception? inner = null)
        : base(message, inner)
    {
        Problem = problem;
    }

    public PdfProblem Problem { get; }
}

/// <summary>El PDF está cifrado y hace falta la contraseña para abrirlo.</summary>
public sealed class PdfPasswordRequiredException : PdfConversionException
{
    public PdfPasswordRequiredException()
        : base(PdfProblem.PasswordRequired, "El PDF está protegido con contraseña.") { }
}

/// <summary>La contraseña facilitada no abre el PDF.</summary>
public sealed class PdfIncorrectPasswordException : PdfConversionException
{
    public PdfIncorrectPasswordException()
        : base(PdfProblem.IncorrectPassword, "La contraseña no es correcta.") { }
}

/// <summary>El PDF no tiene texto extraíble (escaneado).</summary>
public sealed class PdfNoTextException : PdfConversionException
{
    public PdfNoTextException(int pageCount)
        : base(PdfProblem.NoExtractableText, "El PDF no tiene texto que se pueda extraer.")
    {
        PageCount = pageCount;
    }

    public int PageCount { get; }
}

/// <summary>PdfPig no puede abrir o leer el fichero: dañado o no es un PDF válido.</summary>
public sealed class PdfDamagedException : PdfConversionException
{
    public PdfDamagedException(Exception inner)
        : base(PdfProblem.Damaged,
               "No se ha podido leer el PDF: puede estar dañado.", inner) { }
}

/// <summary>El PDF no contiene ninguna imagen que pueda extraerse.</summary>
public sealed class PdfNoImagesException : PdfConversionException
{
    public PdfNoImagesException()
        : base(PdfProblem.NoImages, "El PDF no contiene imágenes que extraer.") { }
}

/// <summary>
/// El destino elegido es el propio documento fuente: guardar el resultado se tragaría la
/// entrada mientras aún se está leyendo, y el PDF no sobreviviría.
/// </summary>
public sealed class PdfOutputIsSourceException : PdfConversionException
{
    public PdfOutputIsSourceException()
        : base(PdfProblem.OutputIsSource,
               "El resultado no puede sobrescribir el documento original: " +
               "elige otro nombre o otra carpeta.") { }
}
