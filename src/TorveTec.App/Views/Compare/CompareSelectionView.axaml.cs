/*
 * Accepts files dragged onto the view and passes each qualifying PDF path to the bound view
 * model's AddAsync. Drag-over and drop use the same filter, so the cursor shows a copy effect only
 * when at least one usable file is being dragged.
 */
using System.IO;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Platform.Storage;
using TorveTec.App.ViewModels.Compare;

namespace TorveTec.App.Views.Compare;

public partial class CompareSelectionView : UserControl
{
    public CompareSelectionView()
    {
        InitializeComponent();
        // Direct plus Bubble routing lets drags over child controls reach these handlers too.
        AddHandler(DragDrop.DragOverEvent, OnDragOver, RoutingStrategies.Direct | RoutingStrategies.Bubble);
        AddHandler(DragDrop.DropEvent, OnDrop, RoutingStrategies.Direct | RoutingStrategies.Bubble);
        DragDrop.SetAllowDrop(this, true);
    }

    private CompareSelectionViewModel? Model => DataContext as CompareSelectionViewModel;

    private void OnDragOver(object? sender, DragEventArgs e)
    {
        e.DragEffects = Pdfs(e).Count > 0 ? DragDropEffects.Copy : DragDropEffects.None;
        e.Handled = true;
    }

    private async void OnDrop(object? sender, DragEventArgs e)
    {
        e.Handled = true;
        CompareSelectionViewModel? model = Model;
        if (model is null)
        {
            return;
        }

        foreach (string file in Pdfs(e))
        {
            // Awaiting inside the loop adds files one at a time, in drop order.
            await model.AddAsync(file);
        }
    }

    private static System.Collections.Generic.List<string> Pdfs(DragEventArgs e)
    {
        var result = new System.Collections.Generic.List<string>();
        IStorageItem[]? files = e.DataTransfer?.TryGetFiles();
        if (files is null)
        {
            return result;
        }

        foreach (IStorageItem item in files)
        {
            string? local = item.TryGetLocalPath();
            // A path must be non-empty, end in ".pdf" in any case (so "Scan.PDF" passes), and
            // exist on disk.
            if (!string.IsNullOrEmpty(local) && local.EndsWith(".pdf", System.StringComparison.OrdinalIgnoreCase)
                && File.Exists(local))
            {
                result.Add(local);
            }
        }

        return result;
    }
}
