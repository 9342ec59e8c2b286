using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using TorveTec.App.Localization;
using TorveTec.Core.Tools.Abstractions;

namespace TorveTec.App.ViewModels.Tools;

/// <summary>
/// One operation's worth of UI state. The main window's mode bar selects one,
/// and the parameter column plus the preview grid both read from it.
/// </summary>
public abstract partial class ToolPanel : ObservableObject
{
    protected ToolPanel(ToolsViewModel owner)
    {
        Owner = owner;
    }

    protected ToolsViewModel Owner { get; }

    public abstract PdfToolKind Kind { get; }

    public abstract string Title { get; }
    public abstract string Hint { get; }

    public LocalizedStrings L => Owner.Strings;

    public virtual bool UsesPageGrid => false;

    public virtual bool UsesImageGrid => false;

    public virtual bool AllowsReorder => false;

    /// <summary>
    /// Follows UsesPageGrid, so a panel that shows the page grid gets selection unless it overrides
    /// this as well.
    /// </summary>
    public virtual bool AllowsSelection => UsesPageGrid;

    public virtual bool AllowsDeletion => false;

    public virtual string Summary => "";

    public virtual bool CanRun => true;

    public virtual void OnOpened() { }
    public virtual void OnClosed() { }
    public virtual void ApplyLanguage()
    {
        // Everything that reads a localized string is raised again.
        OnPropertyChanged(nameof(L));
        OnPropertyChanged(nameof(Title));
        OnPropertyChanged(nameof(Hint));
        OnPropertyChanged(nameof(Summary));
        OnPropertyChanged(nameof(ActionLabel));
    }

    public virtual void OnThrottleTick() { }

    /// <summary>
    /// Called whenever the shared set of tiles changes.
    /// </summary>
    public virtual void OnTilesChanged()
    {
        // ActionLabel is not raised here. It changes only through ApplyLanguage.
        OnPropertyChanged(nameof(Summary));
        OnPropertyChanged(nameof(CanRun));
    }

    public abstract string ActionLabel { get; }

    [ObservableProperty]
    private string? error;

    /// <summary>
    /// The generated RunCommand is async and by default refuses a second start while a run is
    /// pending.
    /// </summary>
    [RelayCommand]
    private async Task RunAsync()
    {
        // Cleared first so an earlier message does not linger, even when this run is cancelled.
        Error = null;
        // Only cancellation is swallowed. Any other exception leaves this method with Error still
        // null.
        try
        {
            await ExecuteAsync();
        }
        catch (OperationCanceledException) { }
    }

    protected abstract Task ExecuteAsync();

    /// <summary>
    /// Recomputes what a binding reads off this panel, without running
    /// the operation.
    /// </summary>
    public void Revalidate()
    {
        // Raises the same properties as OnTilesChanged, but overrides of that hook do not run
        // here.
        OnPropertyChanged(nameof(CanRun));
        OnPropertyChanged(nameof(Summary));
    }
}
