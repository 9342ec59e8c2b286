using System;
using Avalonia.Controls;

namespace CompiledAvaloniaXaml
{
    public partial class IconResources
    {
        /// <summary>
        /// Registers every icon, brush and tint under its lookup key. The key string is what styles
        /// and views resolve, so renaming one breaks those lookups. The builder method names do not
        /// need to match the key's colour or meaning; the builder chosen decides what the key
        /// shows.
        /// </summary>
        public static void PopulateIcons(IServiceProvider serviceProvider, ResourceDictionary dictionary)
        {
            // Each factory runs only when its key is first looked up, not here. When the lookup
            // passes no provider, the one given to PopulateIcons is used instead, so every builder
            // always receives a provider. That outer provider stays captured for as long as the
            // dictionary holds these entries.
            dictionary.AddDeferred("IcoInk", sp => IconBuilders.BuildSlateBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoPaper", sp => IconBuilders.BuildWhiteBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoPaperEdge", sp => IconBuilders.BuildMistBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoAmber", sp => IconBuilders.BuildCloudBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoBlue", sp => IconBuilders.BuildInkBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoGreen", sp => IconBuilders.BuildCharcoalBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoRed", sp => IconBuilders.BuildPearlBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoGrey", sp => IconBuilders.BuildPewterBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoIndigo", sp => IconBuilders.BuildGraphiteBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoSlate", sp => IconBuilders.BuildSteelBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoSlateSoft", sp => IconBuilders.BuildAzureBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoIndigoSoft", sp => IconBuilders.BuildSkyBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoWord", sp => IconBuilders.BuildForestBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoExcel", sp => IconBuilders.BuildMossBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoPowerPoint", sp => IconBuilders.BuildSageBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IcoHtml", sp => IconBuilders.BuildOatBrush(sp ?? serviceProvider));
            // Icon entries are registered after the brush entries. Since nothing is built until
            // lookup, any order between these calls has no effect on what a builder can resolve.
            dictionary.AddDeferred("IconOpen", sp => IconBuilders.BuildAmberDocumentIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconPdf", sp => IconBuilders.BuildRedDocumentIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconRemove", sp => IconBuilders.BuildGreyDocumentIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconPrint", sp => IconBuilders.BuildBlueDocumentIcon2(sp ?? serviceProvider));
            dictionary.AddDeferred("IconMerge", sp => IconBuilders.BuildDocumentExportIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconLanguage", sp => IconBuilders.BuildBlueDiscPaperIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconTheme", sp => IconBuilders.BuildAmberDiscInkIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconAbout", sp => IconBuilders.BuildBluePaperAlertIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconConvert", sp => IconBuilders.BuildPaperGreenArrowIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconWord", sp => IconBuilders.BuildWordDocumentIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconExcel", sp => IconBuilders.CreateExcelIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconPowerPoint", sp => IconBuilders.CreatePowerPointIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconText", sp => IconBuilders.CreateGreyIcon(sp ?? serviceProvider));
            // The Tint keys follow the same deferred pattern as the icons. Their builders are
            // numbered in registration order, from TintBlue as the first to TintSlate as the
            // eighth.
            dictionary.AddDeferred("TintBlue", sp => IconBuilders.CreateFirstColorBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("TintGreen", sp => IconBuilders.CreateSecondColorBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("TintRed", sp => IconBuilders.CreateThirdColorBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("TintAmber", sp => IconBuilders.CreateFourthColorBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("TintPurple", sp => IconBuilders.CreateFifthColorBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("TintTeal", sp => IconBuilders.CreateSixthColorBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("TintIndigo", sp => IconBuilders.CreateSeventhColorBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("TintSlate", sp => IconBuilders.CreateEighthColorBrush(sp ?? serviceProvider));
            dictionary.AddDeferred("IconTools", sp => IconBuilders.CreateAmberIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconSplit", sp => IconBuilders.BuildDocumentIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconRotate", sp => IconBuilders.BuildClockIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconDeletePages", sp => IconBuilders.BuildDocumentEditIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconWatermark", sp => IconBuilders.BuildPencilIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconLock", sp => IconBuilders.BuildGreenPaperIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconUnlock", sp => IconBuilders.BuildAmberPaperIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconImages", sp => IconBuilders.BuildBluePaperIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconBack", sp => IconBuilders.BuildGreyArrowIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconHtml", sp => IconBuilders.BuildHtmlPaperIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconRotateLeft", sp => IconBuilders.BuildBlueDocumentIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconRotateRight", sp => IconBuilders.BuildBlueDocumentAltIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconMoveBefore", sp => IconBuilders.BuildGreenDownIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconMoveAfter", sp => IconBuilders.BuildGreenUpIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconMarkDelete", sp => IconBuilders.BuildRedCancelIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconUnmark", sp => IconBuilders.BuildGreenCheckIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconDetectBlank", sp => IconBuilders.BuildDetectBlankIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconCompare", sp => IconBuilders.BuildCompareIcon(sp ?? serviceProvider));
            dictionary.AddDeferred("IconReset", sp => IconBuilders.BuildResetIcon(sp ?? serviceProvider));
        }

        /// <summary>
        /// Returns a new dictionary on each call. Two calls share no built resources, because each
        /// dictionary runs its own factories on its first lookups.
        /// </summary>
        public static ResourceDictionary CreateIcons(IServiceProvider serviceProvider)
        {
            var dictionary = new ResourceDictionary();
            // Fills the dictionary before it is returned, so callers never see it partly
            // populated.
            PopulateIcons(serviceProvider, dictionary);
            return dictionary;
        }
    }
}
