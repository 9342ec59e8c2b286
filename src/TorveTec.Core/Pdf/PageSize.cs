namespace TorveTec.Core.Pdf;

/// <summary>Dimensões de uma página de PDF, em pontos.</summary>
public readonly record struct PageSize(double Width, double Height);
