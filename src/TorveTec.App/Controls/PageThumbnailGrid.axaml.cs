using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Threading;
using Avalonia.VisualTree;
using TorveTec.App.ViewModels;
using TorveTec.App.ViewModels.Tools;

namespace TorveTec.App.Controls;

/// <summary>
/// A page-thumbnail grid: a wrapping panel of page tiles with scrolling,
/// ctrl/shift selection and thumbnails loaded lazily.
/// </summary>
/// <remarks>
/// <para>
/// Thumbnails arrive lazily: only tiles within <see cref="Lookahead"/> of the
/// viewport are loaded, and tiles scrolled further away are unloaded again.
/// </para>
/// <para>
/// Scroll reporting is debounced: scroll and layout events restart a ninety
/// millisecond timer, and the viewport is checked once it fires.
/// </para>
/// <para>
/// Loads run one at a time, in the order they were queued.
/// </para>
/// <para>
/// Gestures: presses select (plain / <see cref="KeyModifiers.Control"/> /
/// <see cref="KeyModifiers.Shift"/>); with <see cref="AllowReorder"/> on, a pointer
/// drag past <see cref="DragThreshold"/> reorders through
/// <see cref="ToolsViewModel.MoveTileTo"/>; a sustained touch press toggles the
/// tile's selection, cancelled by any drag so a reorder never also toggles.
/// </para>
/// </remarks>
public partial class PageThumbnailGrid : UserControl
{
    /// <summary>How far either side of the viewport gets their thumbnails loaded while scrolling.</summary>
    private const double Lookahead = 240;
    private readonly DispatcherTimer _settle;
    private readonly DispatcherTimer _hold;
    private readonly Queue<PageTile> _pending = new();
    private bool _pumping;

    // Pointer state between Pressed and Released: the press anchors a range
    // selection, the tile under it is the one a drag moves, and the point
    // distinguishes a click from a drag.
    private PageTile? _anchor;
    private PageTile? _dragging;
    private PageTile? _dropTarget;
    private PageTile? _held;
    private List<PageTile> _selectedBeforeHold = [];
    private Point _pressedAt;
    private bool _isDragging;

    public static readonly StyledProperty<bool> AllowReorderProperty =
        AvaloniaProperty.Register<PageThumbnailGrid, bool>(nameof(AllowReorder));

    /// <summary>
    /// Whether a pointer drag reorders tiles. When off, gestures are plain clicks.
    /// </summary>
    public bool AllowReorder
    {
        get => GetValue(AllowReorderProperty);
        set => SetValue(AllowReorderProperty, value);
    }

    public PageThumbnailGrid()
    {
        InitializeComponent();

        // Background priority lets input and layout run before the viewport check.
        _settle = new DispatcherTimer(
            TimeSpan.FromMilliseconds(90), DispatcherPriority.Background, (_, _) => Settled());
        Scroll.ScrollChanged += (_, _) => Restart();
        Items.LayoutUpdated += (_, _) => Restart();

        // Tile handlers listen on the tunnelling pass, so presses on any part of
        // a tile reach them even when a child has already handled the event.
        AddHandler(PointerPressedEvent, OnTilePressed, RoutingStrategies.Tunnel, handledEventsToo: true);
        AddHandler(PointerMovedEvent, OnTileMoved, RoutingStrategies.Tunnel, handledEventsToo: true);
        AddHandler(PointerReleasedEvent, OnTileReleased, RoutingStrategies.Tunnel, handledEventsToo: true);

        // How long a sustained touch press waits before it toggles the tile's selection.
        _hold = new DispatcherTimer(
            TimeSpan.FromMilliseconds(500), DispatcherPriority.Input, (_, _) => Held());
    }

    private ToolsViewModel? Model => DataContext as ToolsViewModel;

    protected override void OnDetachedFromVisualTree(VisualTreeAttachmentEventArgs e)
    {
        base.OnDetachedFromVisualTree(e);
        _settle.Stop();
        _hold.Stop();
        // A pump awaiting a load stops after that load, since the queue it loops on is now empty.
        _pending.Clear();
    }

    /// <summary>Scrolling has settled: report the viewport, and stop.</summary>
    private void Settled()
    {
        // The timer repeats unless stopped; stopping here makes each restart fire only once.
        _settle.Stop();
        Refresh();
    }

    private void Restart()
    {
        // Stopping before starting resets the countdown. Steady scrolling keeps postponing the
        // check until events pause for 90 milliseconds.
        _settle.Stop();
        _settle.Start();
    }

    private void Refresh()
    {
        var viewportBottom = Scroll.Viewport.Height;

        foreach (var child in Items.GetRealizedContainers())
        {
            if (child.DataContext is not PageTile tile) continue;
            if (child.TranslatePoint(default, Scroll) is not { } p) continue;

            // A tile is in view when any part of it lies within Lookahead of the visible area.
            // With a 600 high viewport, a tile 80 high at Y = -300 ends at -220, inside -240, so
            // it loads. One at Y = 850 starts past 840 and is unloaded.
            var inView = p.Y + child.Bounds.Height > -Lookahead && p.Y < viewportBottom + Lookahead;

            // The IsLoading and Contains checks stop a tile from being queued twice, including the
            // one being awaited, which has already been dequeued.
            if (inView)
            {
                // Loads queue through, one at a time, in the order scrolling asks.
                if (!tile.IsLoaded && !tile.IsLoading && !_pending.Contains(tile))
                    _pending.Enqueue(tile);
            }
            else if (tile.IsLoaded)
                tile.Unload();
        }

        _ = PumpAsync();
    }

    private async Task PumpAsync()
    {
        // Only one pump runs at a time. A later Refresh just adds to the queue, and the running
        // loop picks those tiles up. Without a model the queue waits for the next Refresh.
        if (_pumping || Model is not { } model) return;

        _pumping = true;
        try
        {
            while (_pending.Count > 0)
                await model.EnsureTileAsync(_pending.Dequeue());
        }
        finally
        {
            // This runs even when a load throws, so the next Refresh can start a new pump for the
            // tiles still queued.
            _pumping = false;
        }
    }

    // --- Tile gestures -------------------------------------------------------
    //
    // One handler covers the whole grid: the source walks up to its tile, so a
    // tile's thumbnail, badges and label all count as the tile. Presses select
    // like a list would; pointers that moved past a small threshold after
    // pressing turn into a reorder instead; and a touch press that goes nowhere
    // waits half a second, then toggles the tile's selection.

    private void OnTilePressed(object? sender, PointerPressedEventArgs e)
    {
        if (TileAt(e.Source) is not { } tile || Model is not { } model) return;

        _pressedAt = e.GetPosition(this);
        _isDragging = false;
        // With reordering off, _dragging stays null and OnTileMoved only ends a hold.
        _dragging = AllowReorder ? tile : null;

        if (e.Pointer.Type == PointerType.Touch)
        {
            _held = tile;
            // A hold toggles the tile within the selection as it was before this press selected.
            _selectedBeforeHold = [.. model.Tiles.Where(other => other.IsSelected)];
            _hold.Stop();
            _hold.Start();
        }

        var modifiers = e.KeyModifiers;
        if (modifiers.HasFlag(KeyModifiers.Control))
        {
            tile.IsSelected = !tile.IsSelected;
            // Ctrl moves the anchor even when it deselects, so the next Shift range starts here.
            // Shift presses keep the anchor, so repeated ones all extend from it.
            _anchor = tile;
        }
        else if (modifiers.HasFlag(KeyModifiers.Shift) && _anchor is not null)
            SelectRange(model, _anchor, tile);
        else
        {
            // A plain press, or Shift with no anchor yet, selects this tile alone and makes it the
            // anchor.
            foreach (var other in model.Tiles)
                other.IsSelected = ReferenceEquals(other, tile);
            _anchor = tile;
        }

        model.Active?.OnTilesChanged();
    }

    /// <summary>A sustained touch press: toggles that tile's selection.</summary>
    private void Held()
    {
        _hold.Stop();
        if (_held is not { } tile || _isDragging || Model is not { } model) return;

        foreach (var other in model.Tiles)
            other.IsSelected = _selectedBeforeHold.Contains(other) != ReferenceEquals(other, tile);
        _held = null;
        Model?.Active?.OnTilesChanged();
    }

    private void OnTileMoved(object? sender, PointerEventArgs e)
    {
        if (e.GetCurrentPoint(this).Properties.IsLeftButtonPressed is not true)
            return;

        var pt = e.GetPosition(this);

        if (!_isDragging)
        {
            // Travel is the horizontal plus the vertical distance. Moving 5 right and 4 down gives
            // 9, which starts a drag.
            if (Math.Abs(pt.X - _pressedAt.X) + Math.Abs(pt.Y - _pressedAt.Y) < DragThreshold)
                return;

            // A reorder in progress is not a press being held.
            _isDragging = true;
            _hold.Stop();
            _held = null;
        }

        // A move that is no reorder, such as a touch scroll, only ends the hold.
        if (_dragging is null) return;

        // The pressed card keeps the pointer captured, so the card under the pointer is found by position.
        var target = TileAt(this.InputHitTest(pt));
        if (target != _dropTarget)
        {
            ClearDropTarget();
            // Dragging a tile over itself marks no drop target.
            if (target is not null && target != _dragging)
            {
                target.IsDropTarget = true;
                _dropTarget = target;
            }
        }
    }

    private void OnTileReleased(object? sender, PointerReleasedEventArgs e)
    {
        if (_isDragging && _dragging is { } dragged && _dropTarget is { } target &&
            Model is { } model)
        {
            model.MoveTileTo(dragged, model.Tiles.IndexOf(target));
        }

        ClearDropTarget();
        // Releasing stops the hold timer, so a toggle needs the touch still down after half a
        // second. All pointer state is cleared, even when the press missed every tile.
        _hold.Stop();
        _held = null;
        _dragging = null;
        _isDragging = false;
    }

    private void ClearDropTarget()
    {
        if (_dropTarget is { } target)
        {
            target.IsDropTarget = false;
            _dropTarget = null;
        }
    }

    /// <summary>Selects every tile between the two, in both directions — a Shift-press.</summary>
    private static void SelectRange(ToolsViewModel model, PageTile from, PageTile to)
    {
        var i = model.Tiles.IndexOf(from);
        var j = model.Tiles.IndexOf(to);
        // If either tile is no longer in the list, the selection is left unchanged.
        if (i < 0 || j < 0) return;

        // Ordering the indices makes the range work in either direction: anchor 7 and press 3
        // select tiles 3 to 7. Every tile outside the range is deselected.
        if (i > j) (i, j) = (j, i);

        for (var n = 0; n < model.Tiles.Count; n++)
            model.Tiles[n].IsSelected = n >= i && n <= j;
    }

    /// <summary>The page tile holding the source — the source is often the thumbnail inside it.</summary>
    private static PageTile? TileAt(object? source) =>
        source is Visual visual
            ? visual.GetSelfAndVisualAncestors().Select(v => (v as StyledElement)?.DataContext).OfType<PageTile>().FirstOrDefault()
            : null;

    /// <summary>Eight pixels of travel: below this a press is a click, above it a drag.</summary>
    private const double DragThreshold = 8;
}
