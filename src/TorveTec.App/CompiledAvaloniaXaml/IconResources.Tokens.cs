/*
 * Builds the app's design tokens as Avalonia resources: one set of colour brushes and box shadows
 * for the light theme, a matching set for the dark theme, and a few size metrics shared by both.
 * PopulateTokens fills a caller-supplied dictionary, and CreateTokens wraps it to return a fresh
 * one. The two theme sets use the same 27 key names, so a resource lookup by any of those names
 * finds a value in either theme.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Styling;

namespace CompiledAvaloniaXaml
{
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public partial class IconResources
    {
        /// <summary>
        ///  Fills the dictionary with the light and dark theme tokens and the shared layout metrics.
        /// </summary>
        public static void PopulateTokens(IServiceProvider sp, ResourceDictionary rootInstance)
        {
            // The light theme's token set. It is keyed by ThemeVariant.Light so Avalonia uses it
            // while the light variant is active.
            var light = new ResourceDictionary();
            ((IThemeVariantProvider)light).Key = ThemeVariant.Light;
            // Color.FromArgb takes alpha first, then red, green and blue. The second argument to
            // SolidColorBrush is opacity, 1.0 here, so each brush's visibility comes from its
            // colour's alpha.
            light.Add("DravonixWindowBackground", new SolidColorBrush(Color.FromArgb(255, 203, 213, 225), 1d));
            light.Add("DravonixBodyBackground", new SolidColorBrush(Color.FromArgb(255, 248, 250, 252), 1d));
            light.Add("DravonixCardBackground", new SolidColorBrush(Color.FromArgb(255, 204, 224, 248), 1d));
            light.Add("DravonixCardStroke", new SolidColorBrush(Color.FromArgb(255, 226, 232, 240), 1d));
            // Holds the same colour as DravonixWindowBackground in this theme, but the dark theme
            // gives the two keys different values.
            light.Add("DravonixStrokeStrong", new SolidColorBrush(Color.FromArgb(255, 203, 213, 225), 1d));
            light.Add("DravonixSubtleFill", new SolidColorBrush(Color.FromArgb(255, 241, 245, 249), 1d));
            light.Add("DravonixTextPrimary", new SolidColorBrush(Color.FromArgb(255, 15, 23, 42), 1d));
            light.Add("DravonixTextSecondary", new SolidColorBrush(Color.FromArgb(255, 71, 85, 105), 1d));
            light.Add("DravonixTextTertiary", new SolidColorBrush(Color.FromArgb(255, 100, 116, 139), 1d));
            light.Add("DravonixAccent", new SolidColorBrush(Color.FromArgb(255, 37, 99, 235), 1d));
            light.Add("DravonixAccentText", new SolidColorBrush(Color.FromArgb(255, 29, 78, 216), 1d));
            light.Add("DravonixAccentSubtle", new SolidColorBrush(Color.FromArgb(255, 219, 234, 254), 1d));
            light.Add("DravonixSuccess", new SolidColorBrush(Color.FromArgb(255, 22, 163, 74), 1d));
            light.Add("DravonixSuccessBackground", new SolidColorBrush(Color.FromArgb(255, 220, 252, 231), 1d));
            light.Add("DravonixSuccessStroke", new SolidColorBrush(Color.FromArgb(255, 187, 247, 208), 1d));
            light.Add("DravonixCaution", new SolidColorBrush(Color.FromArgb(255, 217, 119, 6), 1d));
            light.Add("DravonixCautionBackground", new SolidColorBrush(Color.FromArgb(255, 254, 243, 199), 1d));
            light.Add("DravonixCautionStroke", new SolidColorBrush(Color.FromArgb(255, 253, 230, 138), 1d));
            light.Add("DravonixCritical", new SolidColorBrush(Color.FromArgb(255, 220, 38, 38), 1d));
            light.Add("DravonixCriticalBackground", new SolidColorBrush(Color.FromArgb(255, 254, 226, 226), 1d));
            light.Add("DravonixCriticalStroke", new SolidColorBrush(Color.FromArgb(255, 254, 202, 202), 1d));
            light.Add("DravonixPaper", new SolidColorBrush(Color.FromArgb(255, 255, 255, 255), 1d));
            // Same colour as DravonixTextPrimary in the light theme. Unlike that key, it keeps
            // this value in the dark theme too.
            light.Add("DravonixInk", new SolidColorBrush(Color.FromArgb(255, 15, 23, 42), 1d));
            // This is the only brush with alpha below 255: 31/255 is about 12% opacity, so content
            // behind it stays visible.
            light.Add("DravonixScrim", new SolidColorBrush(Color.FromArgb(31, 15, 23, 42), 1d));
            // BoxShadows.Parse reads a comma-separated list of "offsetX offsetY blur spread
            // #AARRGGBB" shadows. In the first one, #14 is 20/255 alpha, about 8%.
            light.Add("DravonixShadow", BoxShadows.Parse("0 1 2 0 #14000000, 0 1 3 0 #0D000000"));
            light.Add("DravonixShadowHover", BoxShadows.Parse("0 1 3 0 #1C000000, 0 3 8 0 #12000000"));
            light.Add("DravonixShadowPressed", BoxShadows.Parse("0 0 1 0 #0F000000"));
            // Uses Add rather than assignment, so the target dictionary must not already hold a
            // Light entry.
            rootInstance.ThemeDictionaries.Add(ThemeVariant.Light, light);

            // Must define the same keys as the light set. A key present in only one theme would
            // resolve in that theme alone.
            var dark = new ResourceDictionary();
            ((IThemeVariantProvider)dark).Key = ThemeVariant.Dark;
            dark.Add("DravonixWindowBackground", new SolidColorBrush(Color.FromArgb(255, 45, 49, 56), 1d));
            dark.Add("DravonixBodyBackground", new SolidColorBrush(Color.FromArgb(255, 30, 30, 30), 1d));
            dark.Add("DravonixCardBackground", new SolidColorBrush(Color.FromArgb(255, 34, 39, 48), 1d));
            dark.Add("DravonixCardStroke", new SolidColorBrush(Color.FromArgb(255, 58, 65, 80), 1d));
            dark.Add("DravonixStrokeStrong", new SolidColorBrush(Color.FromArgb(255, 77, 84, 99), 1d));
            dark.Add("DravonixSubtleFill", new SolidColorBrush(Color.FromArgb(255, 39, 45, 55), 1d));
            dark.Add("DravonixTextPrimary", new SolidColorBrush(Color.FromArgb(255, 252, 254, 255), 1d));
            dark.Add("DravonixTextSecondary", new SolidColorBrush(Color.FromArgb(255, 192, 197, 206), 1d));
            dark.Add("DravonixTextTertiary", new SolidColorBrush(Color.FromArgb(255, 154, 160, 166), 1d));
            // Accent and AccentText share one colour in this theme, while the light theme uses two
            // different blues.
            dark.Add("DravonixAccent", new SolidColorBrush(Color.FromArgb(255, 142, 202, 230), 1d));
            dark.Add("DravonixAccentText", new SolidColorBrush(Color.FromArgb(255, 142, 202, 230), 1d));
            dark.Add("DravonixAccentSubtle", new SolidColorBrush(Color.FromArgb(255, 30, 35, 48), 1d));
            dark.Add("DravonixSuccess", new SolidColorBrush(Color.FromArgb(255, 134, 239, 172), 1d));
            dark.Add("DravonixSuccessBackground", new SolidColorBrush(Color.FromArgb(255, 22, 54, 41), 1d));
            dark.Add("DravonixSuccessStroke", new SolidColorBrush(Color.FromArgb(255, 37, 83, 62), 1d));
            dark.Add("DravonixCaution", new SolidColorBrush(Color.FromArgb(255, 251, 191, 36), 1d));
            dark.Add("DravonixCautionBackground", new SolidColorBrush(Color.FromArgb(255, 48, 41, 31), 1d));
            dark.Add("DravonixCautionStroke", new SolidColorBrush(Color.FromArgb(255, 86, 60, 35), 1d));
            dark.Add("DravonixCritical", new SolidColorBrush(Color.FromArgb(255, 252, 165, 165), 1d));
            dark.Add("DravonixCriticalBackground", new SolidColorBrush(Color.FromArgb(255, 62, 32, 32), 1d));
            dark.Add("DravonixCriticalStroke", new SolidColorBrush(Color.FromArgb(255, 95, 44, 47), 1d));
            // Paper and Ink keep their light-theme values here, so they stay a fixed white and a
            // fixed dark whichever theme is active.
            dark.Add("DravonixPaper", new SolidColorBrush(Color.FromArgb(255, 255, 255, 255), 1d));
            dark.Add("DravonixInk", new SolidColorBrush(Color.FromArgb(255, 15, 23, 42), 1d));
            dark.Add("DravonixScrim", new SolidColorBrush(Color.FromArgb(31, 0, 0, 0), 1d));
            // Same offsets and blurs as the light shadow but stronger alpha: #38 is 56/255, about
            // 22%, against 8% in light.
            dark.Add("DravonixShadow", BoxShadows.Parse("0 1 2 0 #38000000, 0 1 3 0 #26000000"));
            dark.Add("DravonixShadowHover", BoxShadows.Parse("0 1 3 0 #4F000000, 0 3 8 0 #33000000"));
            dark.Add("DravonixShadowPressed", BoxShadows.Parse("0 0 1 0 #2B000000"));
            // Also added with Add, so calling PopulateTokens twice on one dictionary would collide
            // on this key.
            rootInstance.ThemeDictionaries.Add(ThemeVariant.Dark, dark);

            // These metrics sit outside the theme dictionaries, so they apply in both themes.
            // DravonixCardRadius holds the same 8 as DravonixCardCornerRadius.
            rootInstance.Add("DravonixCardRadius", 8d);
            // A uniform radius of 8 on all four corners.
            rootInstance.Add("DravonixCardCornerRadius", new CornerRadius(8d, 8d, 8d, 8d));
            // Controls use a 4 radius, half of the card value.
            rootInstance.Add("DravonixControlCornerRadius", new CornerRadius(4d, 4d, 4d, 4d));
            // Sixteen units of inner spacing on every side.
            rootInstance.Add("DravonixCardPadding", new Thickness(16d, 16d, 16d, 16d));
        }

        /// <summary>
        ///  Creates a new resource dictionary holding the theme tokens.
        /// </summary>
        public static ResourceDictionary CreateTokens(IServiceProvider sp)
        {
            // A new, empty dictionary, so none of the Add calls in PopulateTokens can hit a key
            // that is already there.
            var rootInstance = new ResourceDictionary();
            PopulateTokens(sp, rootInstance);
            // The caller gets the dictionary already filled and can merge it or use it as a
            // resource source.
            return rootInstance;
        }
    }
}
