using UglyToad.PdfPig.Core;

namespace TorveTec.Tests.Support;

/// <summary>The documents several tests convert.</summary>
internal static class Samples
{
    /// <summary>
    /// Four pages: a title, a numbered heading, two columns of prose and an image; then a table
    /// with a header row that runs over pages 2 to 4, repeating its header on each page; every
    /// page has an English "Page N of 4" label at its foot.
    /// </summary>
    public static string Report(string folder) => TestPdf.Create(Path.Combine(folder, "report.pdf"),
        s =>
        {
            s.Text("Annual Report 2026", 150, 90, 24, true).Text("1. Introduction", 72, 140, 16, true)
             .Text("This report describes the year & its <results>.", 72, 170);
            for (var i = 0; i < 8; i++)
            {
                s.Text($"Left column line {i} with some prose text here", 72, 220 + i * 15, 9)
                 .Text($"Right column line {i} with more prose text", 320, 220 + i * 15, 9);
            }
            s.Page.AddPng(TestPdf.Png(60, 40, 200, 60, 40), new PdfRectangle(72, 342, 232, 462));
            Footer(s, 1);
        },
        s => { s.Text("2. Sales", 72, 90, 16, true); Table(s, 1, 10, 130); Footer(s, 2); },
        s => { Table(s, 11, 10, 100); Footer(s, 3); },
        s => { Table(s, 21, 5, 100); s.Text("End of the table and of the report.", 72, 230); Footer(s, 4); });

    private static void Footer(Sheet sheet, int page) => sheet.Text($"Page {page} of 4", 280, 800, 9);

    internal static void Table(Sheet sheet, int from, int rows, double top)
    {
        sheet.Text("Item", 72, top, 11, true).Text("Quantity", 250, top, 11, true).Text("Price", 420, top, 11, true);
        for (var i = 0; i < rows; i++)
        {
            var y = top + 18 * (i + 1);
            sheet.Text($"Product {from + i}", 72, y).Text($"{(from + i) * 3}", 250, y).Text($"{(from + i) * 7}.00", 420, y);
        }
    }
}
