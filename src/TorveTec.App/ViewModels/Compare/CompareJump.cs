using TorveTec.Core.Compare.Models;

namespace TorveTec.App.ViewModels.Compare;

/// <summary>
/// Where a jump between the two documents lands: the page on each side, and whether both
/// views move together.
/// </summary>
public readonly record struct CompareJump(int PageA, int PageB, bool Synchronised);
