/*
 * Registers icons and brushes in an Avalonia ResourceDictionary as deferred entries, each tied to
 * a matching IconBuilders method that runs only when its key is first resolved. PopulateIcons
 * fills a dictionary the caller already owns, and CreateIcons wraps it to return a fresh
 * dictionary. Nothing is built during registration, so an error inside a builder appears at the
 * first lookup of its key, not when the dictionary is filled. Each factory receives the service
 * provider supplied at lookup time. When that provider is null, the factory falls back to the one
 * passed to PopulateIcons.
 */
using System;
using Avalonia.Controls;

namespace CompiledAvaloniaXaml
{
    public partial class IconResources
    {
        /// <summary>
        /// Registers every icon, brush and tint under its lookup key. The key string is what styles
        /// and views resolve, so renaming one breaks those lookups. Each builder is named after the
        /// key it fills.
        /// </summary>
        public static void PopulateIcons(IServiceProvider serviceProvider, ResourceDictionary dictionary)
        {
            // Each factory prefers the provider handed in at resolution time and falls back to the
            // captured method argument through `sp ?? serviceProvider`. Because of that capture,
            // the outer provider stays referenced for as long as the dictionary holds these
            // factories. Every entry below repeats the same fallback, so any new key should do the
            // same.
            dictionary.AddDeferred("IcoInk", sp => IconBuilders.BuildInkBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoPaper", sp => IconBuilders.BuildPaperBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoPaperEdge", sp => IconBuilders.BuildPaperEdgeBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoAmber", sp => IconBuilders.BuildAmberBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoBlue", sp => IconBuilders.BuildBlueBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoGreen", sp => IconBuilders.BuildGreenBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoRed", sp => IconBuilders.BuildRedBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoGrey", sp => IconBuilders.BuildGreyBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoIndigo", sp => IconBuilders.BuildIndigoBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoSlate", sp => IconBuilders.BuildSlateBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoSlateSoft", sp => IconBuilders.BuildSlateSoftBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoIndigoSoft", sp => IconBuilders.BuildIndigoSoftBrush(sp ?? serviceProvider));
            // Keys with the `Ico` prefix are brushes built by `Build...Brush`, while similar keys
            // with the `Icon` prefix, such as IconWord further down, are icons built by
            // `Build...Icon`. IcoWord and IconWord are separate entries, so a view that drops or
            // adds the `n` gets the other resource.
            dictionary.AddDeferred("IcoWord", sp => IconBuilders.BuildWordBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoExcel", sp => IconBuilders.BuildExcelBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoPowerPoint", sp => IconBuilders.BuildPowerPointBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoHtml", sp => IconBuilders.BuildHtmlBrush(sp ?? serviceProvider));
            // From here the `Icon` keys map to `Build...Icon` methods rather than brush builders.
            // The Word, Excel, PowerPoint and Html names reappear here beside their `Ico` brush
            // counterparts.
            dictionary.AddDeferred("IconOpen", sp => IconBuilders.BuildOpenIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconPdf", sp => IconBuilders.BuildPdfIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconRemove", sp => IconBuilders.BuildRemoveIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconPrint", sp => IconBuilders.BuildPrintIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconMerge", sp => IconBuilders.BuildMergeIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconLanguage", sp => IconBuilders.BuildLanguageIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconTheme", sp => IconBuilders.BuildThemeIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconAbout", sp => IconBuilders.BuildAboutIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconConvert", sp => IconBuilders.BuildConvertIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconWord", sp => IconBuilders.BuildWordIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconExcel", sp => IconBuilders.BuildExcelIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconPowerPoint", sp => IconBuilders.BuildPowerPointIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconText", sp => IconBuilders.BuildTextIcon(sp ?? serviceProvider));
            // The Tint keys follow the same deferred pattern as the icons.
            dictionary.AddDeferred("TintBlue", sp => IconBuilders.BuildBlueTintBrush(sp ?? serviceProvider));
            // Tint keys put the colour after the prefix, as in TintGreen, but call builders with
            // the colour first, as in BuildGreenTintBrush. Map a new tint by that pattern rather
            // than by copying the key text.
            dictionary.AddDeferred("TintGreen", sp => IconBuilders.BuildGreenTintBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("TintRed", sp => IconBuilders.BuildRedTintBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("TintAmber", sp => IconBuilders.BuildAmberTintBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("TintPurple", sp => IconBuilders.BuildPurpleTintBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("TintTeal", sp => IconBuilders.BuildTealTintBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("TintIndigo", sp => IconBuilders.BuildIndigoTintBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("TintSlate", sp => IconBuilders.BuildSlateTintBrush(sp ?? serviceProvider));
            // Icon registrations resume after the tint block. The dictionary resolves entries by
            // key, so their position in this list does not affect lookup.
            dictionary.AddDeferred("IconTools", sp => IconBuilders.BuildToolsIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconSplit", sp => IconBuilders.BuildSplitIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconRotate", sp => IconBuilders.BuildRotateIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconDeletePages", sp => IconBuilders.BuildDeletePagesIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconWatermark", sp => IconBuilders.BuildWatermarkIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconLock", sp => IconBuilders.BuildLockIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconUnlock", sp => IconBuilders.BuildUnlockIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconImages", sp => IconBuilders.BuildImagesIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconBack", sp => IconBuilders.BuildBackIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconHtml", sp => IconBuilders.BuildHtmlIcon(sp ?? serviceProvider));
            // IconRotateLeft and IconRotateRight are separate keys from IconRotate above, each
            // with its own builder. Changing one of the three leaves the other two as they are.
            dictionary.AddDeferred("IconRotateLeft", sp => IconBuilders.BuildRotateLeftIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconRotateRight", sp => IconBuilders.BuildRotateRightIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconMoveBefore", sp => IconBuilders.BuildMoveBeforeIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconMoveAfter", sp => IconBuilders.BuildMoveAfterIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconMarkDelete", sp => IconBuilders.BuildMarkDeleteIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconUnmark", sp => IconBuilders.BuildUnmarkIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconDetectBlank", sp => IconBuilders.BuildDetectBlankIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconCompare", sp => IconBuilders.BuildCompareIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconReset", sp => IconBuilders.BuildResetIcon(sp ?? serviceProvider));
        }

        /// <summary>
        /// Each call returns a new dictionary holding its own deferred factories. Resolving the
        /// same key, for example IconOpen, in two dictionaries made here runs BuildOpenIcon once
        /// for each dictionary.
        /// </summary>
        public static ResourceDictionary CreateIcons(IServiceProvider serviceProvider)
        {
            var dictionary = new ResourceDictionary();
            // The dictionary is filled before it is returned, so callers receive every key already
            // registered, though none of them has been built yet.
            PopulateIcons(serviceProvider, dictionary);
            return dictionary;
        }
    }
}
