/*
 * Holds all user-facing text for two languages, Spanish and English, as one immutable object that
 * the two factory methods at the bottom build. Fixed text is read straight from a property. Text
 * that carries a value is stored as a composite format template in a property whose name ends in
 * Format, and is reached through a method that passes its arguments to the private Format helper.
 * That helper reads CultureInfo.CurrentCulture each time it runs. So the language of the words is
 * fixed when the object is built, while number and date separators follow whatever culture the
 * calling thread has at that moment. Every text property is required, so a factory that leaves one
 * out does not compile, which keeps both languages complete.
 */
using System;
using System.Globalization;

namespace TorveTec.App.Localization;

/// <summary>
/// Localised UI text: Spanish and English.
/// Normal strings are plain text. Strings with a parameter use a <c>{0}</c>
/// placeholder and must be built through the matching method, which formats
/// them with <see cref="CultureInfo.CurrentCulture"/>.
/// </summary>
public sealed class LocalizedStrings
{
    /// <summary>
    /// Each required property must be assigned in the object initializer that creates the instance,
    /// or the compiler rejects that initializer. A new string added here therefore breaks the build
    /// until both Spanish and English set it. The init accessor allows assignment only during that
    /// initializer. After construction nothing can change, so switching language means building a
    /// new object rather than editing this one.
    /// </summary>
    public required string AppName { get; init; }
    /// <summary>
    /// Short edition label. Edition wording also appears as literal text inside FreeEditionBlurb,
    /// OcrProEdition and VersionFormat, so renaming an edition means editing each of those in both
    /// factories as well.
    /// </summary>
    public required string FreeEdition { get; init; }
    /// <summary>
    /// OpenPdf and OpenPdfEllipsis differ only in a trailing ellipsis, which both factories write
    /// as the single character … rather than three dots. Other labels that end the same way, such
    /// as Browse, AddDocuments and SaveCopy, use that same character, so new ones should match it.
    /// </summary>
    public required string OpenPdf { get; init; }
    public required string OpenPdfEllipsis { get; init; }
    /// <summary>
    /// OpenAnotherPdf and ChooseAnotherPdf are separate properties with different wording in each
    /// language, so one cannot be used for the other without changing what the user reads.
    /// </summary>
    public required string OpenAnotherPdf { get; init; }
    public required string RemoveFile { get; init; }
    /// <summary>
    /// Short label for the about entry. AboutApp further down writes the application name into its
    /// own text in each factory instead of reading AppName, so a change to AppName does not reach
    /// it.
    /// </summary>
    public required string About { get; init; }
    /// <summary>
    /// Short label. The longer AppLanguage and UseSystemLanguage wording below is held separately,
    /// so each place can phrase the choice differently without affecting the other.
    /// </summary>
    public required string Language { get; init; }
    /// <summary>
    /// Theme labels come as a heading plus three choices: light, dark, and following the system.
    /// Only display text lives here; nothing in this class says which theme is active.
    /// </summary>
    public required string Theme { get; init; }
    public required string ThemeLight { get; init; }
    public required string ThemeDark { get; init; }
    public required string ThemeSystem { get; init; }

    /// <summary>
    /// AppLanguage is the heading for the language setting, and UseSystemLanguage is the option
    /// that defers to the operating system. Both are plain strings with no placeholder.
    /// </summary>
    public required string AppLanguage { get; init; }
    public required string UseSystemLanguage { get; init; }

    /// <summary>
    /// Texts for the empty drop area. Or is a single connective word that is kept as its own
    /// property, so it can sit between two controls without being joined into a longer sentence.
    /// </summary>
    public required string DropTitle { get; init; }
    public required string DropSubtitle { get; init; }
    public required string Or { get; init; }
    public required string PasteHint { get; init; }
    /// <summary>
    /// Ready is a short status word. OfflineNote uses a middle dot as separator in both languages,
    /// the same separator used in several templates such as PdfLoadedFormat and ImageChosenFormat.
    /// </summary>
    public required string Ready { get; init; }
    public required string OfflineNote { get; init; }

    /// <summary>
    /// Reason shown when an output format cannot be picked because the document has no extractable
    /// text. It starts with its own prefix in each language, so it stands alone rather than
    /// completing another label.
    /// </summary>
    public required string FormatUnavailableNoText { get; init; }
    /// <summary>
    /// Labels for facts about the open document. Yes and No are the values meant to sit beside
    /// yes/no facts such as ExtractableText and Protected; both factories assign them together on
    /// one line. Pages here is a bare label, distinct from the counting method PagesCount and from
    /// WatermarkPages.
    /// </summary>
    public required string Pages { get; init; }
    public required string Size { get; init; }
    public required string PdfVersion { get; init; }
    public required string ExtractableText { get; init; }
    public required string Protected { get; init; }
    public required string Yes { get; init; }
    public required string No { get; init; }
    /// <summary>
    /// OutputFormat heads a list of five formats. Each format has a name property and a matching
    /// Hint property with a one-line description, so adding a format means adding both in both
    /// factories.
    /// </summary>
    public required string OutputFormat { get; init; }
    public required string FormatWord { get; init; }
    public required string FormatWordHint { get; init; }
    public required string FormatExcel { get; init; }
    public required string FormatExcelHint { get; init; }
    public required string FormatPowerPoint { get; init; }
    public required string FormatPowerPointHint { get; init; }
    public required string FormatText { get; init; }
    public required string FormatTextHint { get; init; }
    public required string FormatHtml { get; init; }
    public required string FormatHtmlHint { get; init; }
    /// <summary>
    /// RangePlaceholder shows the range syntax: commas separate items, and a hyphen joins the first
    /// and last page of a span. It has the same value in both languages because it is an example
    /// rather than prose. RangeInvalid and DeleteListInvalid are the related error texts.
    /// </summary>
    public required string PageRange { get; init; }
    public required string CustomRange { get; init; }
    public required string RangePlaceholder { get; init; }
    /// <summary>
    /// AdvancedOptions and Options are two heading texts with no placeholder; which one appears
    /// depends on the screen that reads them.
    /// </summary>
    public required string AdvancedOptions { get; init; }
    public required string Options { get; init; }
    /// <summary>
    /// Check-box labels for conversion. Ocr is the option label and OcrNotInFree is the explanation
    /// that goes with it; both are plain text with no edition value inserted.
    /// </summary>
    public required string IncludeImages { get; init; }
    public required string KeepTables { get; init; }
    public required string Ocr { get; init; }
    public required string OcrNotInFree { get; init; }
    /// <summary>
    /// Destination controls. Browse ends with the single ellipsis character. OpenFolderWhenDone is
    /// a check-box label written as a full phrase.
    /// </summary>
    public required string SaveTo { get; init; }
    public required string Browse { get; init; }
    public required string OpenFolderWhenDone { get; init; }
    /// <summary>
    /// Cancel is the generic label, and CancelConversion names the specific action. They are
    /// separate properties, so a dialog's cancel button and a stop-conversion button can read
    /// differently.
    /// </summary>
    public required string Convert { get; init; }
    public required string Cancel { get; init; }
    public required string CancelConversion { get; init; }
    /// <summary>
    /// Actions offered after a conversion. AnotherDocument is phrased as a question in both
    /// languages, ending with a question mark and, in Spanish, starting with the inverted ¿.
    /// </summary>
    public required string OpenFile { get; init; }
    public required string OpenFolder { get; init; }
    public required string ConvertAnotherPdf { get; init; }
    public required string AnotherDocument { get; init; }
    /// <summary>
    /// Short command words used by several screens. Unlock goes with the password prompt, and Close
    /// and Retry are generic.
    /// </summary>
    public required string SelectPdf { get; init; }
    public required string ChooseAnotherPdf { get; init; }
    public required string Unlock { get; init; }
    public required string Close { get; init; }
    public required string Retry { get; init; }
    /// <summary>
    /// Print dialog texts. AllPagesShort is a fixed label, unlike AllPages(int), which writes the
    /// page span with a number. PrintFailedTitle and PrintFailedBody form a title-and-body pair,
    /// like the other Title/Body pairs in this class.
    /// </summary>
    public required string Print { get; init; }
    public required string PrintTitle { get; init; }
    public required string PrintBlurb { get; init; }
    public required string Printer { get; init; }
    public required string Copies { get; init; }
    public required string AllPagesShort { get; init; }
    public required string NoPrinters { get; init; }
    public required string Printing { get; init; }
    public required string PrintSent { get; init; }
    public required string PrintFailedTitle { get; init; }
    public required string PrintFailedBody { get; init; }

    /// <summary>
    /// Merge dialog texts. MergeBlurb states that documents are joined in list order, which is why
    /// MoveUp, MoveDown and Remove are offered beside the list.
    /// </summary>
    public required string Merge { get; init; }
    public required string MergeTitle { get; init; }
    public required string MergeBlurb { get; init; }
    public required string AddDocuments { get; init; }
    public required string MoveUp { get; init; }
    public required string MoveDown { get; init; }
    public required string Remove { get; init; }
    public required string MergeAction { get; init; }
    /// <summary>
    /// Validation text with the minimum of two documents written into the words, not passed as a
    /// placeholder. A different minimum means editing this text in both factories.
    /// </summary>
    public required string MergeNeedsTwo { get; init; }
    public required string Merging { get; init; }
    public required string MergeDone { get; init; }
    public required string MergedDocument { get; init; }
    /// <summary>
    /// Progress labels. Calculating is lower-case in both languages and ends with an ellipsis, so
    /// it reads as a value next to TimeRemaining rather than as a heading.
    /// </summary>
    public required string Elapsed { get; init; }
    public required string TimeRemaining { get; init; }
    public required string PagesWithTables { get; init; }
    public required string BackgroundNote { get; init; }
    /// <summary>
    /// Completion screen texts. OriginalUnchanged and ConversionCanceled are full sentences ending
    /// in a period, while Done is a single status word.
    /// </summary>
    public required string ConversionComplete { get; init; }
    public required string Folder { get; init; }
    public required string EmbeddedImages { get; init; }
    public required string TablesDetected { get; init; }
    public required string OriginalUnchanged { get; init; }
    public required string ConversionCanceled { get; init; }
    public required string Done { get; init; }
    /// <summary>
    /// Zoom is a control label. NoPreview is the sentence shown for a page with no text to display.
    /// </summary>
    public required string Zoom { get; init; }
    public required string NoPreview { get; init; }
    public required string Calculating { get; init; }
    /// <summary>
    /// Texts for a document with no extractable text. NoTextTitle, NoTextBody and NoTextAdvice read
    /// as one message under the WhatYouCanDo heading. NoExtractableTextStatus and OcrProEdition are
    /// short status forms of the same situation.
    /// </summary>
    public required string NoTextTitle { get; init; }
    public required string NoTextBody { get; init; }
    public required string WhatYouCanDo { get; init; }
    public required string NoTextAdvice { get; init; }
    public required string MoreAboutScanned { get; init; }
    public required string NoExtractableTextStatus { get; init; }
    public required string OcrProEdition { get; init; }
    /// <summary>
    /// Password prompt texts. WrongPassword is the retry message. PasswordNotSaved is a statement
    /// in the text only; this class stores no password.
    /// </summary>
    public required string ProtectedTitle { get; init; }
    public required string Password { get; init; }
    public required string WrongPassword { get; init; }
    public required string PasswordNotSaved { get; init; }
    /// <summary>
    /// Title/Body pair for a file that cannot be read, separate from the write-failure pair below
    /// so each error can word its advice differently.
    /// </summary>
    public required string DamagedTitle { get; init; }
    public required string DamagedBody { get; init; }
    /// <summary>
    /// Title/Body pair for a save that fails. The body names two checks for the user, write
    /// permission and free space, as plain text.
    /// </summary>
    public required string WriteFailedTitle { get; init; }
    public required string WriteFailedBody { get; init; }
    /// <summary>
    /// Workbook layout choice for the Excel output. ExcelSheetPerTable and ExcelSheetSingle are the
    /// two options, each with a Hint, under the ExcelSheets heading.
    /// </summary>
    public required string ExcelSheets { get; init; }
    public required string ExcelSheetPerTable { get; init; }
    public required string ExcelSheetPerTableHint { get; init; }
    public required string ExcelSheetSingle { get; init; }
    public required string ExcelSheetSingleHint { get; init; }
    /// <summary>
    /// Message for when the chosen output is the open document itself. It has no title property of
    /// its own.
    /// </summary>
    public required string OutputIsSourceBody { get; init; }
    /// <summary>
    /// Generic range error with no number. DeleteListInvalid(int) is the variant that also states
    /// the document's page count.
    /// </summary>
    public required string RangeInvalid { get; init; }
    public required string AboutApp { get; init; }
    public required string FreeEditionBlurb { get; init; }
    public required string ThirdPartyComponents { get; init; }
    public required string LicenseNotices { get; init; }
    public required string PrivacyPolicy { get; init; }
    public required string CopySystemInfo { get; init; }
    public required string Copyright { get; init; }
    public required string DesignAndDevelopment { get; init; }

    /// <summary>
    /// Update checker labels. CheckNow, CheckingUpdates, UpToDate and CheckFailed read as the
    /// successive states of one check button or status line.
    /// </summary>
    public required string Updates { get; init; }
    public required string CheckNow { get; init; }
    public required string CheckingUpdates { get; init; }
    public required string UpToDate { get; init; }
    public required string CheckFailed { get; init; }
    public required string OpenDownloadsPage { get; init; }
    public required string UpdateAvailableTitle { get; init; }
    public required string WhatsNew { get; init; }
    public required string WillDownload { get; init; }
    /// <summary>
    /// Only text. This class computes no hash; the sentence describes a check performed by whatever
    /// code shows it.
    /// </summary>
    public required string HashWillBeChecked { get; init; }
    public required string SeeFullDetails { get; init; }
    public required string SkipThisVersion { get; init; }
    public required string NotNow { get; init; }
    public required string DownloadAndInstall { get; init; }
    public required string DownloadPackage { get; init; }
    public required string Downloading { get; init; }
    public required string KeepWorkingWhileItDownloads { get; init; }
    public required string CheckingHash { get; init; }
    /// <summary>
    /// Title/Body pair for a downloaded file whose hash does not match. The body tells the user the
    /// file was deleted, as text only.
    /// </summary>
    public required string HashMismatchTitle { get; init; }
    public required string HashMismatchBody { get; init; }
    public required string ReadyToInstallTitle { get; init; }
    public required string DownloadedAndChecked { get; init; }
    public required string InstallClosesTheApp { get; init; }
    public required string InstallAndRestart { get; init; }
    public required string CheckUpdatesOnStart { get; init; }
    public required string CheckUpdatesPrivacy { get; init; }
    /// <summary>
    /// Platform-specific notes about installing, one for Linux and one for Android. Both are plain
    /// sentences with no placeholder.
    /// </summary>
    public required string ManualInstallLinux { get; init; }
    public required string ManualInstallAndroid { get; init; }
    /// <summary>
    /// Update templates, declared next to the methods that fill them. Four of them take one value,
    /// while PublishedOnFormat and DownloadedOfFormat take two.
    /// </summary>
    public required string NewVersionFormat { get; init; }
    public required string PublishedOnFormat { get; init; }
    public required string CheckedAtFormat { get; init; }
    public required string YouHaveFormat { get; init; }
    public required string DownloadedOfFormat { get; init; }
    public required string UpdateChipFormat { get; init; }
    /// <summary>
    /// Builds the new-version sentence by putting version into {0}. For example, NewVersion("2.1")
    /// gives "There's a new version: 2.1" in English. The argument is a string, so culture does not
    /// change it.
    /// </summary>
    public string NewVersion(string version) => Format(NewVersionFormat, version);
    /// <summary>
    /// Puts date into {0} and size into {1}. Both arrive as ready-made strings, so this class does
    /// no date or size formatting. The caller decides how they look.
    /// </summary>
    public string PublishedOn(string date, string size) => Format(PublishedOnFormat, date, size);
    /// <summary>
    /// Inserts moment into {0} unchanged. Because it is a string, CurrentCulture has no effect on
    /// it, and a null argument is written as empty text by string.Format.
    /// </summary>
    public string CheckedAt(string moment) => Format(CheckedAtFormat, moment);
    /// <summary>
    /// Inserts version into {0}. The Spanish template puts an article before the value and the
    /// English one does not, which is why the whole phrase lives in the template rather than being
    /// assembled by the caller.
    /// </summary>
    public string YouHave(string version) => Format(YouHaveFormat, version);
    /// <summary>
    /// Joins two already formatted amounts. For example, DownloadedOf("3 MB", "12 MB") gives "3 MB
    /// of 12 MB" in English and "3 MB de 12 MB" in Spanish. The amounts pass through untouched.
    /// </summary>
    public string DownloadedOf(string received, string total) => Format(DownloadedOfFormat, received, total);
    /// <summary>
    /// Short update badge text. UpdateChip("2.1") gives "2.1 available" in English; the value comes
    /// first in both languages.
    /// </summary>
    public string UpdateChip(string version) => Format(UpdateChipFormat, version);

    /// <summary>
    /// Texts for the phone layout. MobileDestination is display text that looks like a folder path;
    /// this class never uses it as a path.
    /// </summary>
    public required string MobileTitle { get; init; }
    public required string MobileConvertPdf { get; init; }
    public required string MobileBlurb { get; init; }
    public required string Recent { get; init; }
    public required string ShareHint { get; init; }
    public required string MobileDestination { get; init; }

    /// <summary>
    /// Tools menu texts. Seven tools are declared here, each as a name and a Hint: Split, Pages,
    /// Delete, Watermark, Encrypt, Decrypt and Images. The compare tool's pair is declared later
    /// with the other compare texts.
    /// </summary>
    public required string Tools { get; init; }
    public required string ToolsIntro { get; init; }
    public required string ToolSplit { get; init; }
    public required string ToolSplitHint { get; init; }
    public required string ToolPages { get; init; }
    public required string ToolPagesHint { get; init; }
    public required string ToolDelete { get; init; }
    public required string ToolDeleteHint { get; init; }
    public required string ToolWatermark { get; init; }
    public required string ToolWatermarkHint { get; init; }
    public required string ToolEncrypt { get; init; }
    public required string ToolEncryptHint { get; init; }
    public required string ToolDecrypt { get; init; }
    public required string ToolDecryptHint { get; init; }
    public required string ToolImages { get; init; }
    public required string ToolImagesHint { get; init; }
    /// <summary>
    /// BackToTools is the navigation label. NeedDocument is the message for opening a tool with no
    /// document loaded.
    /// </summary>
    public required string BackToTools { get; init; }
    public required string NeedDocument { get; init; }

    /// <summary>
    /// Split tool texts. Four modes, by ranges, every N pages, selected pages and one page per
    /// file, each have a name and a Hint. SplitPlan(int) reports how many files will result.
    /// </summary>
    public required string SplitHow { get; init; }
    public required string SplitByRanges { get; init; }
    public required string SplitByRangesHint { get; init; }
    public required string SplitEveryN { get; init; }
    public required string SplitEveryNHint { get; init; }
    public required string SplitSelected { get; init; }
    public required string SplitSelectedHint { get; init; }
    public required string SplitSingle { get; init; }
    public required string SplitSingleHint { get; init; }
    /// <summary>
    /// SplitRangesHelp shows the same comma-and-hyphen syntax as RangePlaceholder, in a fuller
    /// sentence. EveryPages is a lower-case fragment that reads after a number, such as "3 pages
    /// per file".
    /// </summary>
    public required string SplitRanges { get; init; }
    public required string SplitRangesHelp { get; init; }
    public required string SplitAction { get; init; }
    public required string EveryPages { get; init; }

    /// <summary>
    /// Page editing commands. MarkForDeletion and Unmark are opposite states of one toggle. Reset
    /// undoes edits, and DetectBlank works with BlankPagesFound(int) and NoBlankPages.
    /// </summary>
    public required string RotateLeft { get; init; }
    public required string RotateRight { get; init; }
    public required string MarkForDeletion { get; init; }
    public required string Unmark { get; init; }
    public required string MoveBefore { get; init; }
    public required string MoveAfter { get; init; }
    public required string Reset { get; init; }
    public required string DetectBlank { get; init; }
    public required string SaveCopy { get; init; }
    public required string SelectAll { get; init; }
    public required string SelectNone { get; init; }
    /// <summary>
    /// Validation messages for page editing. Each is a complete sentence, so none of them takes a
    /// placeholder.
    /// </summary>
    public required string CannotDeleteEverything { get; init; }
    public required string SelectPagesFirst { get; init; }
    public required string NoBlankPages { get; init; }
    /// <summary>
    /// Delete-pages field texts. DeletePagesExample uses the range syntax with its own abbreviation
    /// for "for example" in each language, and DeletePagesHint describes the text field and the
    /// grid together.
    /// </summary>
    public required string DeletePagesList { get; init; }
    public required string DeletePagesExample { get; init; }
    public required string DeletePagesHint { get; init; }
    /// <summary>
    /// Headings above the actions that apply to the current selection and the secondary actions.
    /// MoreActions names the actions in parentheses inside its own text.
    /// </summary>
    public required string WithSelectedPages { get; init; }
    public required string MoreActions { get; init; }

    /// <summary>
    /// Watermark type texts. WatermarkTextSample is sample content in capitals, translated per
    /// language rather than shared.
    /// </summary>
    public required string WatermarkType { get; init; }
    public required string WatermarkText { get; init; }
    public required string WatermarkTextSample { get; init; }
    public required string WatermarkTypeText { get; init; }
    public required string WatermarkTypeImage { get; init; }
    /// <summary>
    /// Typeface options. Each label names a standard PDF font family in parentheses, with the same
    /// family names in both languages. This ties to LatinCharactersOnly, which explains the
    /// character limit of those fonts.
    /// </summary>
    public required string WatermarkTypefaceAndSize { get; init; }
    public required string FontSans { get; init; }
    public required string FontSerif { get; init; }
    public required string FontMono { get; init; }
    public required string BoldText { get; init; }
    public required string FitToPageWidth { get; init; }
    /// <summary>
    /// Colour and opacity labels. Opacity is a bare label with no value inserted.
    /// </summary>
    public required string ColorAndOpacity { get; init; }
    public required string Opacity { get; init; }
    public required string CustomColor { get; init; }
    /// <summary>
    /// Rotation options. The three presets write their angle into the label text, for example 45°
    /// for diagonal. RotationCustom goes with Degrees, a lower-case unit word shown beside an
    /// entered number.
    /// </summary>
    public required string Rotation { get; init; }
    public required string RotationDiagonal { get; init; }
    public required string RotationHorizontal { get; init; }
    public required string RotationVertical { get; init; }
    public required string RotationCustom { get; init; }
    public required string Degrees { get; init; }
    /// <summary>
    /// Placement mode: PositionOnPage picks one fixed spot, while PositionTiled repeats the mark.
    /// PositionOnPageHint says there are nine spots, which matches the nine Position properties
    /// that follow.
    /// </summary>
    public required string Position { get; init; }
    public required string PositionOnPage { get; init; }
    public required string PositionOnPageHint { get; init; }
    public required string PositionTiled { get; init; }
    public required string PositionTiledHint { get; init; }
    /// <summary>
    /// Nine anchor labels, three rows of three, from top left to bottom right. In Spanish several
    /// take a feminine ending because they describe the mark, so they are not reusable for other
    /// nouns.
    /// </summary>
    public required string PositionTopLeft { get; init; }
    public required string PositionTopCenter { get; init; }
    public required string PositionTopRight { get; init; }
    public required string PositionMiddleLeft { get; init; }
    public required string PositionCenter { get; init; }
    public required string PositionMiddleRight { get; init; }
    public required string PositionBottomLeft { get; init; }
    public required string PositionBottomCenter { get; init; }
    public required string PositionBottomRight { get; init; }
    /// <summary>
    /// Margin is a label, and MarginFromEdge is its explanation. No distance unit is written in
    /// either text.
    /// </summary>
    public required string Margin { get; init; }
    public required string MarginFromEdge { get; init; }
    /// <summary>
    /// Layer choice: LayerOver and LayerBehind, with LayerHint describing both in one sentence.
    /// </summary>
    public required string Layer { get; init; }
    public required string LayerOver { get; init; }
    public required string LayerBehind { get; init; }
    public required string LayerHint { get; init; }
    /// <summary>
    /// WatermarkPages and PagesAllShort label which pages get the mark. PagesAllShort is a single
    /// word, unlike AllPagesShort in the print group, so the two are not interchangeable despite
    /// the similar names.
    /// </summary>
    public required string WatermarkPages { get; init; }
    public required string PagesAllShort { get; init; }
    public required string PagesSelectedOnly { get; init; }
    public required string PagesSelectedOnlyHint { get; init; }
    /// <summary>
    /// Image watermark texts. ImageSizeHint begins mid-sentence, so it reads as a continuation
    /// after a size value. ImageUnreadable names PNG and JPG as formats to try.
    /// </summary>
    public required string ImageFile { get; init; }
    public required string NoImageChosen { get; init; }
    public required string ImageSize { get; init; }
    public required string ImageSizeHint { get; init; }
    public required string ImageUnreadable { get; init; }
    public required string WatermarkAction { get; init; }
    /// <summary>
    /// Title/Body note that a watermark is not protection. The body names the encrypt tool by its
    /// visible label, written as literal text, so renaming ToolEncrypt does not update it.
    /// </summary>
    public required string WatermarkNotProtectionTitle { get; init; }
    public required string WatermarkNotProtectionBody { get; init; }

    /// <summary>Note shown when the stamped copy keeps its own protection.</summary>
    public required string WatermarkKeepsPasswordTitle { get; init; }
    /// <summary>
    /// Body for the note whose title is declared just above. It states that the stamped copy is
    /// encrypted again with the same password and permissions.
    /// </summary>
    public required string WatermarkKeepsPasswordBody { get; init; }

    /// <summary>
    /// Body-only note for a document that has restrictions but no open password. It has no Title
    /// property of its own.
    /// </summary>
    public required string WatermarkDropsRestrictionsBody { get; init; }
    /// <summary>
    /// Explains the character limit of the standard fonts. UnsupportedCharacters(string) is the
    /// companion message that lists the characters that will be replaced.
    /// </summary>
    public required string LatinCharactersOnly { get; init; }
    /// <summary>
    /// Check-box label for previewing the mark on every page, with no count inserted.
    /// </summary>
    public required string PreviewOnEveryPage { get; init; }
    /// <summary>
    /// Validation messages for the watermark form: missing text, missing image, no page chosen. All
    /// three are full sentences.
    /// </summary>
    public required string WatermarkNeedsText { get; init; }
    public required string WatermarkNeedsImage { get; init; }
    public required string WatermarkNeedsPages { get; init; }

    /// <summary>
    /// Password fields for encryption. PasswordsDoNotMatch is the error shown when the two entries
    /// differ.
    /// </summary>
    public required string OpenPassword { get; init; }
    public required string RepeatPassword { get; init; }
    public required string PasswordsDoNotMatch { get; init; }
    /// <summary>
    /// Strength meter: a Strength label and four lower-case levels, weak, fair, good and strong,
    /// written to read after the label.
    /// </summary>
    public required string Strength { get; init; }
    public required string StrengthWeak { get; init; }
    public required string StrengthFair { get; init; }
    public required string StrengthGood { get; init; }
    public required string StrengthStrong { get; init; }
    /// <summary>
    /// AddOwnerPassword is the option for a separate permissions password. The three Permit labels
    /// are check boxes for printing, copying text and modifying.
    /// </summary>
    public required string AddOwnerPassword { get; init; }
    public required string PermitPrint { get; init; }
    public required string PermitCopy { get; init; }
    public required string PermitModify { get; init; }
    /// <summary>
    /// Warning Title/Body for losing the password, the button label ProtectAction, and
    /// Encryption256, which names the cipher in its text.
    /// </summary>
    public required string EncryptWarningTitle { get; init; }
    public required string EncryptWarningBody { get; init; }
    public required string ProtectAction { get; init; }
    public required string Encryption256 { get; init; }

    /// <summary>
    /// Decrypt tool intro and button label. The intro is a single paragraph with no placeholder.
    /// </summary>
    public required string DecryptIntro { get; init; }
    public required string DecryptAction { get; init; }
    /// <summary>
    /// Throttle message. It works with AttemptsLeft(int) and WaitSeconds(int), which carry the
    /// numbers, so this one stays fixed.
    /// </summary>
    public required string TooManyAttempts { get; init; }

    /// <summary>
    /// Image extraction texts. MinimumSizeHint explains the purpose of the minimum, and
    /// JpegUntouched states as text that JPEG data is written unchanged.
    /// </summary>
    public required string MinimumSize { get; init; }
    public required string MinimumSizeHint { get; init; }
    public required string JpegUntouched { get; init; }
    public required string NoImagesFound { get; init; }
    public required string SearchImages { get; init; }
    public required string SaveImages { get; init; }

    /// <summary>
    /// Promotional card title, body and action label. Title and body are the same in meaning in
    /// both factories.
    /// </summary>
    public required string PromoTitle { get; init; }
    public required string PromoBody { get; init; }
    public required string PromoAction { get; init; }
    /// <summary>
    /// Generic busy label ending with an ellipsis, for operations that have no more specific
    /// progress text.
    /// </summary>
    public required string Working { get; init; }

    /// <summary>
    /// Compare tool texts start here. ToolCompare and ToolCompareHint form the tool's menu pair,
    /// declared apart from the other seven tools.
    /// </summary>
    public required string ToolCompare { get; init; }
    public required string ToolCompareHint { get; init; }
    public required string CompareChooseTitle { get; init; }
    public required string CompareChooseHint { get; init; }
    /// <summary>
    /// A/B roles: CompareChooseHint defines A as the original and B as the new version, and
    /// CompareSwap exchanges them. CompareDocumentA and CompareDocumentB are the slot labels.
    /// </summary>
    public required string CompareDocumentA { get; init; }
    public required string CompareDocumentB { get; init; }
    public required string CompareDropHint { get; init; }
    public required string CompareChoose { get; init; }
    public required string CompareChange { get; init; }
    public required string CompareSwap { get; init; }
    public required string CompareStart { get; init; }
    /// <summary>
    /// Limits note. The body lists what the comparison does not detect, as user-facing text only.
    /// </summary>
    public required string CompareLimitsTitle { get; init; }
    public required string CompareLimitsBody { get; init; }
    /// <summary>
    /// Compare options come in three sections, CompareIgnoreInText, CompareIgnoreOnPage and
    /// CompareDetect. Each section is followed by option labels, and each option has a Hint.
    /// </summary>
    public required string CompareOptionsTitle { get; init; }
    public required string CompareOptionsHint { get; init; }
    public required string CompareIgnoreInText { get; init; }
    public required string CompareIgnoreSpaces { get; init; }
    public required string CompareIgnoreSpacesHint { get; init; }
    /// <summary>
    /// The typography hint is a sample of characters, not prose. It contains escaped straight
    /// double quotes (\") that the C# string turns into plain quote marks, so editing it needs the
    /// same escaping.
    /// </summary>
    public required string CompareIgnoreTypography { get; init; }
    public required string CompareIgnoreTypographyHint { get; init; }
    /// <summary>
    /// The case hint shows an upper-case word matching a mixed-case one, quoted with « » in both
    /// languages.
    /// </summary>
    public required string CompareIgnoreCase { get; init; }
    public required string CompareIgnoreCaseHint { get; init; }
    public required string CompareIgnorePunctuation { get; init; }
    public required string CompareIgnorePunctuationHint { get; init; }
    public required string CompareIgnoreOnPage { get; init; }
    /// <summary>
    /// CompareIgnoreRunning covers headers, footers and page numbers. Its hint describes them as
    /// lines repeated on most pages.
    /// </summary>
    public required string CompareIgnoreRunning { get; init; }
    public required string CompareIgnoreRunningHint { get; init; }
    public required string CompareDetect { get; init; }
    /// <summary>
    /// Detect options, moved text and changed figures or dates, each with a Hint.
    /// CompareNumericHint below is the tooltip text for a flagged change.
    /// </summary>
    public required string CompareDetectMoves { get; init; }
    public required string CompareDetectMovesHint { get; init; }
    public required string CompareFlagNumbers { get; init; }
    public required string CompareFlagNumbersHint { get; init; }
    /// <summary>
    /// Restore-defaults label. In Spanish its value is the same as Reset, but it is a separate
    /// property, and the English values differ.
    /// </summary>
    public required string CompareRestoreDefaults { get; init; }
    /// <summary>
    /// Compare validation messages: both documents are needed, and the two must not be the same
    /// file.
    /// </summary>
    public required string CompareNeedsTwo { get; init; }
    public required string CompareSameFile { get; init; }
    /// <summary>
    /// Large-document warning. CompareLargePages(int) supplies the page count sentence, and
    /// CompareAnyway is the button that goes on.
    /// </summary>
    public required string CompareLargeTitle { get; init; }
    public required string CompareLargeBody { get; init; }
    public required string CompareAnyway { get; init; }
    /// <summary>
    /// Four progress stages in the order they are named: reading A, reading B, comparing, preparing
    /// results. They are plain text with no counter.
    /// </summary>
    public required string CompareStageReadingA { get; init; }
    public required string CompareStageReadingB { get; init; }
    public required string CompareStageComparing { get; init; }
    public required string CompareStagePreparing { get; init; }
    /// <summary>
    /// Reassurance shown during the comparison, a full sentence about cancelling.
    /// </summary>
    public required string CompareNothingLost { get; init; }
    /// <summary>
    /// Result filters: Deleted, Added, Modified and Moved, plus All. CompareChanges is the heading
    /// over them.
    /// </summary>
    public required string CompareChanges { get; init; }
    public required string CompareDeleted { get; init; }
    public required string CompareAdded { get; init; }
    public required string CompareModified { get; init; }
    public required string CompareMoved { get; init; }
    public required string CompareAll { get; init; }
    /// <summary>
    /// Result navigation texts: affected pages, search, previous and next, and the synchronised
    /// scrolling toggle.
    /// </summary>
    public required string ComparePagesAffected { get; init; }
    public required string CompareSearch { get; init; }
    public required string ComparePrevious { get; init; }
    public required string CompareNext { get; init; }
    public required string CompareSynchronised { get; init; }
    public required string CompareNumericHint { get; init; }
    /// <summary>
    /// Identical-result Title/Body pair, plus the label before the list of ignored categories and
    /// the two follow-up actions.
    /// </summary>
    public required string CompareIdenticalTitle { get; init; }
    public required string CompareIdenticalBody { get; init; }
    public required string CompareIgnoredLabel { get; init; }
    public required string CompareNewComparison { get; init; }
    public required string CompareChangeOptions { get; init; }
    /// <summary>
    /// Report export: three formats, each with a name and a Hint. The DOCX hint lists the report
    /// columns as literal text.
    /// </summary>
    public required string CompareExport { get; init; }
    public required string CompareExportPdf { get; init; }
    public required string CompareExportPdfHint { get; init; }
    public required string CompareExportDocx { get; init; }
    public required string CompareExportDocxHint { get; init; }
    public required string CompareExportMarkdown { get; init; }
    public required string CompareExportMarkdownHint { get; init; }
    /// <summary>
    /// Tab labels for the original, the new version and the change list. CompareTabChanges has the
    /// same value as CompareChanges in both languages, yet the two are separate properties.
    /// </summary>
    public required string CompareTabOriginal { get; init; }
    public required string CompareTabNew { get; init; }
    public required string CompareTabChanges { get; init; }
    /// <summary>
    /// Empty-state text for a filter that matches no change.
    /// </summary>
    public required string CompareNoChangesInFilter { get; init; }
    /// <summary>
    /// Compare templates are declared before their methods, unlike the general templates, which
    /// come after theirs. Each takes one value except CompareChangeIndexFormat, which takes two.
    /// </summary>
    public required string CompareChangesCountFormat { get; init; }
    public required string CompareChangeIndexFormat { get; init; }
    public required string CompareModifiedOnFormat { get; init; }
    public required string CompareLargePagesFormat { get; init; }

    /// <summary>
    /// Counts changes: CompareChangesCount(17) gives "17 changes". An int formatted with no format
    /// string uses the general form, which has no group separator, so 1234 stays "1234" in either
    /// culture.
    /// </summary>
    public string CompareChangesCount(int changes) => Format(CompareChangesCountFormat, changes);
    /// <summary>
    /// Position in the change list: CompareChangeIndex(3, 17) gives "Change 3 of 17", or "Cambio 3
    /// de 17" in Spanish.
    /// </summary>
    public string CompareChangeIndex(int current, int total) => Format(CompareChangeIndexFormat, current, total);
    /// <summary>
    /// Formats moment before inserting it: two-digit day and month, four-digit year, 24-hour clock.
    /// In a custom format the / and : are replaced by CurrentCulture's date and time separators.
    /// The DateTime is written as it stands, with no time zone conversion.
    /// </summary>
    public string CompareModifiedOn(DateTime moment) => Format(CompareModifiedOnFormat, moment.ToString("dd/MM/yyyy HH:mm", CultureInfo.CurrentCulture));
    /// <summary>
    /// Inserts the page count of the larger document into its sentence. The choice of which
    /// document's count to pass belongs to the caller.
    /// </summary>
    public string CompareLargePages(int pages) => Format(CompareLargePagesFormat, pages);

    /// <summary>
    /// PageOf(3, 12) gives "Page 3 of 12" in English and "Página 3 de 12" in Spanish. The first
    /// argument fills {0} and the second fills {1}.
    /// </summary>
    public string PageOf(int page, int total) => Format(PageOfFormat, page, total);
    /// <summary>
    /// AllPages(12) gives "All pages (1–12)". The lower bound 1 and the en dash are literal text in
    /// the template, so only the upper bound comes from the argument.
    /// </summary>
    public string AllPages(int total) => Format(AllPagesFormat, total);
    /// <summary>
    /// Per-page progress: ConvertingPage(4, 20) gives "Converting page 4 of 20…". The ellipsis is
    /// part of the template.
    /// </summary>
    public string ConvertingPage(int page, int total) => Format(ConvertingPageFormat, page, total);
    /// <summary>
    /// Inserts a format name as given. For example, passing the FormatWord text gives "Converting
    /// to Word (.docx)".
    /// </summary>
    public string ConvertingTo(string format) => Format(ConvertingToFormat, format);
    /// <summary>
    /// done and total fill {0} and {1}. seconds is an already formatted string for {2}, and the
    /// template itself already contains the word for the unit.
    /// </summary>
    public string PagesConverted(int done, int total, string seconds) => Format(PagesConvertedFormat, done, total, seconds);
    /// <summary>
    /// Merge summary: MergedSummary(3, 40) gives "3 documents merged · 40 pages in total."
    /// </summary>
    public string MergedSummary(int documents, int pages) => Format(MergedSummaryFormat, documents, pages);
    /// <summary>
    /// PagesCount, ScannedPages and PdfLoaded each insert one page count into their own template.
    /// They differ only in the wording around the number.
    /// </summary>
    public string PagesCount(int pages) => Format(PagesCountFormat, pages);
    public string ScannedPages(int pages) => Format(ScannedPagesFormat, pages);
    public string PdfLoaded(int pages) => Format(PdfLoadedFormat, pages);
    /// <summary>
    /// Reads VersionFormat. It is the only method here whose template name is not the method name
    /// followed by Format. version fills {0} and build fills {1}, both as strings.
    /// </summary>
    public string VersionLine(string version, string build) => Format(VersionFormat, version, build);
    /// <summary>
    /// Inserts the file name into a full sentence. The name is passed through unchanged.
    /// </summary>
    public string FileNeedsPassword(string fileName) => Format(FileNeedsPasswordFormat, fileName);
    /// <summary>
    /// Progress while writing output: Writing(2, 5) gives "Writing 2 of 5…".
    /// </summary>
    public string Writing(int current, int total) => Format(WritingFormat, current, total);
    /// <summary>Seconds rounded to one decimal, in the UI culture.</summary>
    public string Seconds(double seconds) => Format(SecondsFormat, seconds.ToString("0.#", CultureInfo.CurrentCulture));
    /// <summary>
    /// Reports how many output files a split will create, for example "4 files will be created".
    /// </summary>
    public string SplitPlan(int files) => Format(SplitPlanFormat, files);
    /// <summary>
    /// PagesSelected, PagesLeft, MarkedCount and BlankPagesFound format page counts. PagesLeft(7,
    /// 10) gives "7 of 10 pages left".
    /// </summary>
    public string PagesSelected(int pages) => Format(PagesSelectedFormat, pages);
    public string PagesLeft(int kept, int total) => Format(PagesLeftFormat, kept, total);
    public string MarkedCount(int pages) => Format(MarkedCountFormat, pages);
    public string BlankPagesFound(int pages) => Format(BlankPagesFoundFormat, pages);
    /// <summary>
    /// The argument is the document's total page count, not the number of bad entries.
    /// DeleteListInvalid(12) says the document has 12 pages.
    /// </summary>
    public string DeleteListInvalid(int pageCount) => Format(DeleteListInvalidFormat, pageCount);
    /// <summary>
    /// ImagesFound, FilesSaved and ImagesSaved each insert one count, for example "5 images saved".
    /// </summary>
    public string ImagesFound(int images) => Format(ImagesFoundFormat, images);
    public string FilesSaved(int files) => Format(FilesSavedFormat, files);
    public string ImagesSaved(int images) => Format(ImagesSavedFormat, images);
    /// <summary>
    /// Attempts remaining: AttemptsLeft(2) gives "2 attempts left."
    /// </summary>
    public string AttemptsLeft(int attempts) => Format(AttemptsLeftFormat, attempts);
    /// <summary>
    /// Takes whole seconds as an int, unlike Seconds(double). The unit abbreviation is written in
    /// the template, so WaitSeconds(30) gives "Wait 30 s before trying again."
    /// </summary>
    public string WaitSeconds(int seconds) => Format(WaitSecondsFormat, seconds);
    /// <summary>
    /// Bare page caption: PageNumber(5) gives "Page 5".
    /// </summary>
    public string PageNumber(int page) => Format(PageNumberFormat, page);
    /// <summary>
    /// WatermarkSummary(4, 10, "Over the content") gives "4 of 10 pages · Over the content". The
    /// third value is inserted as text.
    /// </summary>
    public string WatermarkSummary(int marked, int total, string layer) => Format(WatermarkSummaryFormat, marked, total, layer);
    /// <summary>
    /// Lists characters that the fonts cannot draw, inserted as one string after the colon.
    /// </summary>
    public string UnsupportedCharacters(string characters) => Format(UnsupportedCharactersFormat, characters);
    /// <summary>
    /// ImageChosen("logo.png", 400, 120) gives "logo.png · 400 × 120 px". The width fills {1} and
    /// the height fills {2}.
    /// </summary>
    public string ImageChosen(string name, int width, int height) => Format(ImageChosenFormat, name, width, height);

    /// <summary>
    /// General templates, each read by the method with the same name without Format, except
    /// VersionFormat. They are public, but reading one directly skips formatting and shows the raw
    /// {0} markers.
    /// </summary>
    public required string PageOfFormat { get; init; }
    public required string AllPagesFormat { get; init; }
    public required string ConvertingPageFormat { get; init; }
    public required string ConvertingToFormat { get; init; }
    /// <summary>
    /// Three placeholders. string.Format places values by index, so a translation may reorder {0},
    /// {1} and {2} without changing the method.
    /// </summary>
    public required string PagesConvertedFormat { get; init; }
    public required string MergedSummaryFormat { get; init; }
    public required string PagesCountFormat { get; init; }
    public required string ScannedPagesFormat { get; init; }
    public required string PdfLoadedFormat { get; init; }
    public required string VersionFormat { get; init; }
    public required string FileNeedsPasswordFormat { get; init; }
    public required string WritingFormat { get; init; }
    /// <summary>
    /// Read by Seconds, which first formats the double with "0.#". For example, 12.34 becomes
    /// "12.3" in English and "12,3" under a Spanish culture, then "12,3 s" through this template.
    /// 12.0 becomes "12".
    /// </summary>
    public required string SecondsFormat { get; init; }
    public required string SplitPlanFormat { get; init; }
    public required string PagesSelectedFormat { get; init; }
    public required string PagesLeftFormat { get; init; }
    public required string MarkedCountFormat { get; init; }
    public required string BlankPagesFoundFormat { get; init; }
    /// <summary>
    /// One placeholder for the total page count. The Spanish and English wording both ask the user
    /// to check the typed list.
    /// </summary>
    public required string DeleteListInvalidFormat { get; init; }
    public required string ImagesFoundFormat { get; init; }
    public required string FilesSavedFormat { get; init; }
    public required string ImagesSavedFormat { get; init; }
    public required string AttemptsLeftFormat { get; init; }
    public required string WaitSecondsFormat { get; init; }
    public required string PageNumberFormat { get; init; }
    /// <summary>
    /// Three placeholders: marked pages, total pages, then the layer text after a middle dot.
    /// </summary>
    public required string WatermarkSummaryFormat { get; init; }
    public required string UnsupportedCharactersFormat { get; init; }
    /// <summary>
    /// Uses the multiplication sign × between width and height in both languages, with px as the
    /// unit.
    /// </summary>
    public required string ImageChosenFormat { get; init; }

    /// <summary>
    /// Every formatting method funnels through here. string.Format with CurrentCulture inserts each
    /// value by index. A placeholder index beyond the values passed throws FormatException at run
    /// time, not at compile time, while unused values are silently ignored. A literal brace added
    /// to a template must be doubled as {{ or }} for the same reason.
    /// </summary>
    private static string Format(string template, params object[] values)
        => string.Format(CultureInfo.CurrentCulture, template, values);

    /// <summary>
    /// Builds a new Spanish instance on each call. Property order in the initializer does not
    /// matter, and because every property is required, this initializer must name them all,
    /// including the ones with the same value as English, such as AppName and RangePlaceholder.
    /// </summary>
    public static LocalizedStrings Spanish() => new()
    {
        AppName = "TorveTec Converter",
        FreeEdition = "Edición gratuita",
        OpenPdf = "Abrir PDF",
        OpenPdfEllipsis = "Abrir PDF…",
        OpenAnotherPdf = "Abrir otro PDF",
        RemoveFile = "Quitar archivo",
        About = "Acerca de",
        Language = "Idioma",
        Theme = "Tema",
        ThemeLight = "Claro",
        ThemeDark = "Oscuro",
        ThemeSystem = "Seguir el sistema",
        AppLanguage = "Idioma de la aplicación",
        UseSystemLanguage = "Usar el idioma del sistema",
        DropTitle = "Arrastra un PDF aquí",
        DropSubtitle = "Se queda en tu equipo: la conversión es local, sin subir nada a Internet.",
        Or = "o",
        PasteHint = "También puedes pegar un archivo con Ctrl + V",
        Ready = "Listo",
        OfflineNote = "Conversión local · sin conexión",
        Pages = "Páginas",
        Size = "Tamaño",
        PdfVersion = "Versión PDF",
        ExtractableText = "Texto extraíble",
        Protected = "Protegido",
        Yes = "Sí", No = "No",
        OutputFormat = "Formato de salida",
        FormatWord = "Word (.docx)",
        FormatWordHint = "Conserva párrafos, títulos y tablas simples",
        FormatExcel = "Excel (.xlsx)",
        FormatExcelHint = "Una hoja por tabla detectada",
        FormatPowerPoint = "PowerPoint (.pptx)",
        FormatPowerPointHint = "Una diapositiva por página",
        FormatText = "Texto sin formato (.txt)",
        FormatTextHint = "Solo el texto, una línea por párrafo",
        FormatHtml = "HTML (.html)",
        FormatHtmlHint = "Página única con estilos básicos",
        FormatUnavailableNoText = "No disponible: el PDF no tiene texto",
        PageRange = "Rango de páginas",
        CustomRange = "Intervalo personalizado",
        RangePlaceholder = "1-5, 8, 12-24",
        AdvancedOptions = "Opciones avanzadas",
        Options = "Opciones",
        IncludeImages = "Incluir imágenes",
        KeepTables = "Conservar tablas",
        Ocr = "Reconocer texto en imágenes (OCR)",
        OcrNotInFree = "El OCR no está disponible en la edición gratuita.",
        SaveTo = "Guardar en",
        Browse = "Examinar…",
        OpenFolderWhenDone = "Abrir la carpeta al terminar",
        Convert = "Convertir",
        Cancel = "Cancelar",
        CancelConversion = "Cancelar conversión",
        OpenFile = "Abrir archivo",
        OpenFolder = "Abrir carpeta",
        ConvertAnotherPdf = "Convertir otro PDF",
        AnotherDocument = "¿Otro documento?",
        SelectPdf = "Seleccionar PDF",
        ChooseAnotherPdf = "Elegir otro PDF",
        Unlock = "Desbloquear",
        Close = "Cerrar",
        Retry = "Reintentar",
        Print = "Imprimir",
        PrintTitle = "Imprimir documento",
        PrintBlurb = "La aplicación compone las páginas y las manda a la impresora: no abre ningún otro visor de PDF.",
        Printer = "Impresora",
        Copies = "Copias",
        AllPagesShort = "Todas las páginas",
        NoPrinters = "No se ha encontrado ninguna impresora instalada.",
        Printing = "Enviando a la impresora…",
        PrintSent = "Documento enviado a la impresora.",
        PrintFailedTitle = "No se ha podido imprimir",
        PrintFailedBody = "Comprueba que la impresora está encendida y disponible, y vuelve a intentarlo.",
        Merge = "Unir PDF",
        MergeTitle = "Unir varios PDF en uno",
        MergeBlurb = "Se unirán en el orden de la lista. Las páginas se copian tal cual: el resultado conserva el texto, las imágenes y las fuentes de cada documento.",
        AddDocuments = "Añadir documentos…",
        MoveUp = "Subir",
        MoveDown = "Bajar",
        Remove = "Quitar",
        MergeAction = "Unir y guardar…",
        MergeNeedsTwo = "Añade al menos dos documentos.",
        Merging = "Uniendo documentos…",
        MergeDone = "Documentos unidos",
        MergedDocument = "Documento unido",
        Elapsed = "Transcurrido",
        TimeRemaining = "Tiempo restante",
        PagesWithTables = "Páginas con tablas",
        BackgroundNote = "Puedes seguir usando el equipo: la conversión continúa y te avisaremos al terminar.",
        ConversionComplete = "Conversión completada",
        Folder = "Carpeta",
        EmbeddedImages = "Imágenes incrustadas",
        TablesDetected = "Tablas detectadas",
        OriginalUnchanged = "El archivo original no se ha modificado.",
        ConversionCanceled = "Conversión cancelada.",
        Done = "Completado",
        Zoom = "Zoom",
        NoPreview = "Esta página no tiene texto que mostrar.",
        Calculating = "calculando…",
        NoTextTitle = "Este PDF no contiene texto",
        NoTextBody = "Sus páginas son imágenes escaneadas, así que no hay nada que extraer a Word, Excel, PowerPoint, texto o HTML.",
        WhatYouCanDo = "Qué puedes hacer",
        NoTextAdvice = "Para convertir un documento escaneado hay que reconocer antes su texto con OCR, una función de la edición Pro. Mientras tanto, prueba con un PDF que lleve texto incrustado.",
        MoreAboutScanned = "Más información sobre PDF escaneados",
        NoExtractableTextStatus = "Sin texto extraíble",
        OcrProEdition = "OCR: edición Pro",
        ProtectedTitle = "Este PDF está protegido",
        Password = "Contraseña",
        WrongPassword = "La contraseña no es correcta. Inténtalo de nuevo.",
        PasswordNotSaved = "La contraseña solo se usa para abrir el documento en este equipo y no se guarda en ningún sitio.",
        DamagedTitle = "No se ha podido leer el PDF",
        DamagedBody = "El archivo puede estar dañado o incompleto. Prueba a abrirlo en otro lector para comprobarlo.",
        WriteFailedTitle = "No se ha podido guardar el archivo",
        WriteFailedBody = "Comprueba que tienes permiso de escritura en la carpeta y que queda espacio libre.",
        OutputIsSourceBody = "Has elegido el documento que está abierto. El original no se modifica nunca: elige otro nombre u otra carpeta.",
        ExcelSheets = "Hojas del libro",
        ExcelSheetPerTable = "Una hoja por tabla",
        ExcelSheetPerTableHint = "Cada tabla detectada va en su propia hoja",
        ExcelSheetSingle = "Todo en una sola hoja",
        ExcelSheetSingleHint = "Párrafos y tablas seguidos, en orden de lectura",
        RangeInvalid = "Revisa el rango de páginas.",
        AboutApp = "Acerca de TorveTec Converter",
        FreeEditionBlurb = "La edición gratuita convierte documentos con texto a Word, Excel, PowerPoint, texto y HTML, sin límite de archivos ni marcas de agua. El OCR para documentos escaneados y la conversión por lotes llegarán en la edición Pro.",
        ThirdPartyComponents = "Componentes de terceros",
        LicenseNotices = "Avisos de licencias",
        PrivacyPolicy = "Política de privacidad",
        CopySystemInfo = "Copiar información del sistema",
        Copyright = "© 2026 Dravonix Software · Todos los derechos reservados",
        DesignAndDevelopment = "Diseño y programación",
        Updates = "Actualizaciones",
        CheckNow = "Buscar ahora",
        CheckingUpdates = "Comprobando…",
        UpToDate = "Estás al día",
        CheckFailed = "No se pudo comprobar",
        OpenDownloadsPage = "Abrir la página de descargas",
        UpdateAvailableTitle = "Actualización disponible",
        WhatsNew = "Novedades",
        WillDownload = "Se descargará",
        HashWillBeChecked = "Se comprobará su huella SHA-256 antes de instalar nada.",
        SeeFullDetails = "Ver la ficha completa en la web",
        SkipThisVersion = "Saltar esta versión",
        NotNow = "Ahora no",
        DownloadAndInstall = "Descargar e instalar",
        DownloadPackage = "Descargar el paquete",
        Downloading = "Descargando",
        KeepWorkingWhileItDownloads = "Puedes seguir trabajando. Te avisamos cuando esté lista.",
        CheckingHash = "Comprobando la huella del archivo…",
        HashMismatchTitle = "La huella no coincide",
        HashMismatchBody = "El archivo descargado no es el que publica el sitio, así que se ha borrado. Vuelve a intentarlo o descárgalo desde la web.",
        ReadyToInstallTitle = "Lista para instalar",
        DownloadedAndChecked = "Descargada y comprobada",
        InstallClosesTheApp = "Al instalar se cerrará TorveTec Converter y el sistema pedirá permiso de administrador.",
        InstallAndRestart = "Instalar y reiniciar",
        CheckUpdatesOnStart = "Buscar actualizaciones al abrir el programa",
        CheckUpdatesPrivacy = "Solo pregunta qué versión es la última. No se envía ningún dato tuyo ni del documento abierto.",
        ManualInstallLinux = "En Linux la instalación es manual: se descargará el paquete y se abrirá su carpeta.",
        ManualInstallAndroid = "Android no deja que la aplicación se actualice sola. Se abrirá la ficha para descargarla.",
        NewVersionFormat = "Hay una versión nueva: {0}",
        PublishedOnFormat = "Publicada el {0} · {1}",
        CheckedAtFormat = "Comprobado {0}",
        YouHaveFormat = "Tienes la {0}",
        DownloadedOfFormat = "{0} de {1}",
        UpdateChipFormat = "{0} disponible",
        MobileTitle = "TorveTec",
        MobileConvertPdf = "Convertir PDF",
        MobileBlurb = "A Word, Excel, PowerPoint, texto o HTML. Todo en el teléfono, sin subir nada.",
        Recent = "Recientes",
        ShareHint = "Consejo: comparte un PDF desde cualquier app y elige TorveTec para convertirlo al momento.",
        MobileDestination = "Descargas / TorveTec",
        Tools = "Herramientas",
        ToolsIntro = "Operaciones sobre el PDF cargado. El archivo original nunca se modifica: el resultado siempre se guarda como un archivo nuevo.",
        ToolSplit = "Dividir",
        ToolSplitHint = "Separa el documento en varios archivos",
        ToolPages = "Rotar y reordenar",
        ToolPagesHint = "Gira páginas y cambia su orden",
        ToolDelete = "Eliminar páginas",
        ToolDeleteHint = "Quita las páginas que no necesitas",
        ToolWatermark = "Marca de agua",
        ToolWatermarkHint = "Estampa un texto o un logotipo en cada página",
        ToolEncrypt = "Proteger con contraseña",
        ToolEncryptHint = "Cifra el documento con AES-256",
        ToolDecrypt = "Quitar contraseña",
        ToolDecryptHint = "Guarda una copia sin cifrar",
        ToolImages = "Extraer imágenes",
        ToolImagesHint = "Guarda las imágenes incrustadas",
        BackToTools = "Volver a herramientas",
        NeedDocument = "Abre primero un PDF para usar las herramientas.",

        SplitHow = "¿Cómo quieres dividirlo?",
        SplitByRanges = "Por intervalos",
        SplitByRangesHint = "Un archivo por cada intervalo que escribas",
        SplitEveryN = "Cada N páginas",
        SplitEveryNHint = "Bloques del mismo tamaño",
        SplitSelected = "Solo las páginas seleccionadas",
        SplitSelectedHint = "Un único archivo con lo que marques",
        SplitSingle = "Una página por archivo",
        SplitSingleHint = "Tantos archivos como páginas",
        SplitRanges = "Intervalos",
        SplitRangesHelp = "Separa los intervalos con comas: 1-3, 4-8, 9-12",
        SplitAction = "Dividir y guardar…",
        EveryPages = "páginas por archivo",
        RotateLeft = "Girar a la izquierda",
        RotateRight = "Girar a la derecha",
        MarkForDeletion = "Marcar para eliminar",
        Unmark = "Quitar la marca",
        MoveBefore = "Mover antes",
        MoveAfter = "Mover después",
        Reset = "Restablecer",
        DetectBlank = "Detectar páginas en blanco",
        SaveCopy = "Guardar copia…",
        SelectAll = "Seleccionar todo",
        SelectNone = "Quitar selección",
        CannotDeleteEverything = "No se pueden eliminar todas las páginas: deja al menos una.",
        SelectPagesFirst = "Marca primero las páginas sobre las que quieres actuar.",
        NoBlankPages = "No se han encontrado páginas en blanco.",
        DeletePagesList = "Páginas a eliminar",
        DeletePagesExample = "p. ej. 1-3, 7",
        DeletePagesHint = "Escríbelas o márcalas en la cuadrícula: las dos cosas van sincronizadas.",
        WithSelectedPages = "Con las páginas seleccionadas",
        MoreActions = "Más acciones (girar y mover)",

        WatermarkType = "Tipo de marca",
        WatermarkText = "Texto de la marca",
        WatermarkTextSample = "CONFIDENCIAL",
        WatermarkTypeText = "Texto",
        WatermarkTypeImage = "Imagen",
        WatermarkTypefaceAndSize = "Tipografía y tamaño",
        FontSans = "Sans (Helvetica)",
        FontSerif = "Serif (Times)",
        FontMono = "Monoespaciada (Courier)",
        BoldText = "Negrita",
        FitToPageWidth = "Ajustar al ancho de la página",
        ColorAndOpacity = "Color y opacidad",
        Opacity = "Opacidad",
        CustomColor = "Color personalizado",
        Rotation = "Giro",
        RotationDiagonal = "Diagonal (45°)",
        RotationHorizontal = "Horizontal (0°)",
        RotationVertical = "Vertical (90°)",
        RotationCustom = "Personalizado",
        Degrees = "grados",
        Position = "Posición",
        PositionOnPage = "En la página",
        PositionOnPageHint = "Elige uno de los nueve sitios",
        PositionTiled = "Mosaico",
        PositionTiledHint = "Repetirla por toda la página",
        PositionTopLeft = "Arriba a la izquierda",
        PositionTopCenter = "Arriba centrada",
        PositionTopRight = "Arriba a la derecha",
        PositionMiddleLeft = "A media altura, a la izquierda",
        PositionCenter = "Centrada",
        PositionMiddleRight = "A media altura, a la derecha",
        PositionBottomLeft = "Abajo a la izquierda",
        PositionBottomCenter = "Abajo centrada",
        PositionBottomRight = "Abajo a la derecha",
        Margin = "Margen",
        MarginFromEdge = "Desde el borde de la página",
        Layer = "Capa",
        LayerOver = "Encima del contenido",
        LayerBehind = "Detrás del contenido",
        LayerHint = "Encima siempre se ve; detrás, el texto de la página queda por delante.",
        WatermarkPages = "Páginas",
        PagesAllShort = "Todas",
        PagesSelectedOnly = "Solo las seleccionadas",
        PagesSelectedOnlyHint = "Marca las páginas en la cuadrícula",
        ImageFile = "Archivo de imagen",
        NoImageChosen = "Ningún archivo elegido",
        ImageSize = "Tamaño",
        ImageSizeHint = "Del ancho de la página, manteniendo la proporción",
        ImageUnreadable = "No se ha podido leer la imagen. Prueba con un PNG o un JPG.",
        WatermarkAction = "Marcar y guardar…",
        WatermarkNotProtectionTitle = "Una marca de agua no es una protección",
        WatermarkNotProtectionBody = "Se puede quitar con otras herramientas. Para que no se pueda abrir el documento, usa «Proteger con contraseña».",
        WatermarkKeepsPasswordTitle = "Este documento está protegido",
        WatermarkKeepsPasswordBody = "La copia se vuelve a cifrar con la misma contraseña y los mismos permisos. La contraseña no se guarda en ningún sitio.",
        WatermarkDropsRestrictionsBody = "Este PDF tiene restricciones sin contraseña de apertura: la copia marcada saldrá sin ellas.",
        LatinCharactersOnly = "Admite tildes y caracteres latinos. Otros alfabetos —griego, cirílico, chino— no: las tipografías estándar del PDF no los traen.",
        PreviewOnEveryPage = "Vista previa en todas las páginas",
        WatermarkNeedsText = "Escribe el texto de la marca.",
        WatermarkNeedsImage = "Elige la imagen de la marca.",
        WatermarkNeedsPages = "Marca al menos una página.",
        OpenPassword = "Contraseña de apertura",
        RepeatPassword = "Repetir contraseña",
        PasswordsDoNotMatch = "Las contraseñas no coinciden.",
        Strength = "Seguridad",
        StrengthWeak = "débil",
        StrengthFair = "aceptable",
        StrengthGood = "buena",
        StrengthStrong = "fuerte",
        AddOwnerPassword = "Añadir contraseña de permisos distinta",
        PermitPrint = "Permitir imprimir",
        PermitCopy = "Permitir copiar texto",
        PermitModify = "Permitir modificar el documento",
        EncryptWarningTitle = "Guarda la contraseña en un sitio seguro",
        EncryptWarningBody = "Si la pierdes no hay forma de recuperar el documento. Dravonix no la guarda en ningún sitio: ni en el historial, ni en los ajustes, ni en registros.",
        ProtectAction = "Proteger y guardar…",
        Encryption256 = "Cifrado AES-256",
        DecryptIntro = "Escribe la contraseña del documento. Si no la conoces, no es posible abrirlo: Dravonix no incluye ningún mecanismo para adivinarla.",
        DecryptAction = "Quitar contraseña y guardar…",
        TooManyAttempts = "Demasiados intentos seguidos.",
        MinimumSize = "Tamaño mínimo",
        MinimumSizeHint = "Descarta iconos y adornos pequeños",
        JpegUntouched = "Las imágenes JPEG se guardan tal cual, sin recomprimir.",
        NoImagesFound = "Este PDF no tiene imágenes incrustadas.",
        SearchImages = "Buscar imágenes",
        SaveImages = "Guardar imágenes…",
        PromoTitle = "Dravonix Software Consulting",
        PromoBody = "Desarrollo de software a medida, integraciones y automatización de procesos.",
        PromoAction = "Conocer más",
        Working = "Procesando…",

        PageOfFormat = "Página {0} de {1}",
        AllPagesFormat = "Todas las páginas (1–{0})",
        ConvertingPageFormat = "Convirtiendo página {0} de {1}…",
        ConvertingToFormat = "Convirtiendo a {0}",
        PagesConvertedFormat = "{0} de {1} páginas convertidas en {2} segundos.",
        MergedSummaryFormat = "{0} documentos unidos · {1} páginas en total.",
        PagesCountFormat = "{0} páginas",
        ScannedPagesFormat = "{0} páginas de imagen",
        PdfLoadedFormat = "PDF cargado · {0} páginas con texto",
        VersionFormat = "Versión {0} (compilación {1}) · Edición gratuita",
        FileNeedsPasswordFormat = "Para convertir {0} necesitamos la contraseña de apertura del documento.",
        WritingFormat = "Escribiendo {0} de {1}…",
        SecondsFormat = "{0} s",
        SplitPlanFormat = "Se generarán {0} archivos",
        PagesSelectedFormat = "{0} páginas seleccionadas",
        PagesLeftFormat = "Quedan {0} de {1} páginas",
        MarkedCountFormat = "{0} páginas marcadas",
        BlankPagesFoundFormat = "{0} páginas en blanco encontradas: están seleccionadas, no eliminadas.",
        DeleteListInvalidFormat = "El documento tiene {0} páginas: revisa lo que has escrito.",
        ImagesFoundFormat = "{0} imágenes encontradas",
        FilesSavedFormat = "{0} archivos guardados",
        ImagesSavedFormat = "{0} imágenes guardadas",
        AttemptsLeftFormat = "Quedan {0} intentos.",
        WaitSecondsFormat = "Espera {0} s antes de volver a intentarlo.",
        PageNumberFormat = "Página {0}",
        WatermarkSummaryFormat = "{0} de {1} páginas · {2}",
        UnsupportedCharactersFormat = "Estos caracteres no se pueden escribir y saldrán como «?»: {0}",
        ImageChosenFormat = "{0} · {1} × {2} px",
        ToolCompare = "Comparar dos PDF",
        ToolCompareHint = "Mira qué texto cambió entre dos versiones",
        CompareChooseTitle = "Elige los dos documentos",
        CompareChooseHint = "A es el original y B es la versión nueva. La comparación dice qué cambió de A a B; ninguno de los dos archivos se modifica.",
        CompareDocumentA = "Documento original",
        CompareDocumentB = "Documento nuevo",
        CompareDropHint = "Arrastra el PDF aquí",
        CompareChoose = "Elegir archivo…",
        CompareChange = "Cambiar…",
        CompareSwap = "Intercambiar A y B",
        CompareStart = "Comparar",

        CompareLimitsTitle = "Lo que esta herramienta no ve",
        CompareLimitsBody = "Solo se compara el texto: no detecta cambios de negrita, color, tipografía, imágenes, gráficos ni diseño. Los PDF escaneados sin capa de texto no se pueden comparar. En tablas complejas o documentos de muchas columnas la detección puede no ser exacta.",

        CompareOptionsTitle = "Opciones",
        CompareOptionsHint = "Deciden qué cuenta como cambio.",
        CompareIgnoreInText = "Ignorar en el texto",
        CompareIgnoreSpaces = "Espacios y saltos de línea",
        CompareIgnoreSpacesHint = "El texto recolocado no es un cambio",
        CompareIgnoreTypography = "Comillas y guiones tipográficos",
        CompareIgnoreTypographyHint = "« » “ ” — –  →  \" \" -",
        CompareIgnoreCase = "Mayúsculas y minúsculas",
        CompareIgnoreCaseHint = "«TOTAL» igual a «Total»",
        CompareIgnorePunctuation = "Puntuación",
        CompareIgnorePunctuationHint = "Útil cuando solo importa la redacción",
        CompareIgnoreOnPage = "Ignorar en la página",
        CompareIgnoreRunning = "Encabezados, pies y números de página",
        CompareIgnoreRunningHint = "Las líneas que se repiten en casi todas las páginas",
        CompareDetect = "Detectar",
        CompareDetectMoves = "Texto movido",
        CompareDetectMovesHint = "Un movimiento en vez de una eliminación y una inserción",
        CompareFlagNumbers = "Cambios en cifras y fechas",
        CompareFlagNumbersHint = "Se marcan con un icono en la lista",
        CompareRestoreDefaults = "Restablecer",

        CompareNeedsTwo = "Elige los dos documentos para comparar.",
        CompareSameFile = "A y B son el mismo archivo: elige dos distintos.",
        CompareLargeTitle = "Esto puede tardar",
        CompareLargeBody = "Leerlo y compararlo puede llevar un par de minutos. Puedes cancelar en cualquier momento.",
        CompareAnyway = "Comparar igualmente",

        CompareStageReadingA = "Leyendo el documento A",
        CompareStageReadingB = "Leyendo el documento B",
        CompareStageComparing = "Comparando el texto",
        CompareStagePreparing = "Preparando los resultados",
        CompareNothingLost = "Ningún archivo se modifica: cancelar no deja nada a medias.",

        CompareChanges = "Cambios",
        CompareDeleted = "Eliminado",
        CompareAdded = "Agregado",
        CompareModified = "Modificado",
        CompareMoved = "Movido",
        CompareAll = "Todos",
        ComparePagesAffected = "Páginas afectadas",
        CompareSearch = "Buscar en los cambios",
        ComparePrevious = "Cambio anterior",
        CompareNext = "Cambio siguiente",
        CompareSynchronised = "Desplazamiento sincronizado",
        CompareNumericHint = "Cambio en una cifra o una fecha",
        CompareIdenticalTitle = "Los documentos son idénticos",
        CompareIdenticalBody = "No hay ninguna diferencia en el texto de los dos archivos.",
        CompareIgnoredLabel = "Se ignoraron",
        CompareNewComparison = "Nueva comparación",
        CompareChangeOptions = "Cambiar las opciones",

        CompareExport = "Exportar reporte",
        CompareExportPdf = "PDF con anotaciones",
        CompareExportPdfHint = "Una copia de B con la página de resumen y las marcas",
        CompareExportDocx = "Word (.docx)",
        CompareExportDocxHint = "Tabla: n.º, tipo, página A, página B, texto original, texto nuevo",
        CompareExportMarkdown = "Markdown (.md)",
        CompareExportMarkdownHint = "La misma tabla en GFM, para pegarla en un ticket",
        CompareTabOriginal = "Original",
        CompareTabNew = "Nuevo",
        CompareTabChanges = "Cambios",
        CompareNoChangesInFilter = "Ningún cambio con este filtro.",
        CompareChangesCountFormat = "{0} cambios",
        CompareChangeIndexFormat = "Cambio {0} de {1}",
        CompareModifiedOnFormat = "Modificado {0}",
        CompareLargePagesFormat = "Uno de los documentos tiene {0} páginas.",
    };

    /// <summary>
    /// English counterpart of Spanish, building a new instance on each call. The templates must
    /// keep the same placeholder indices the methods supply, because a mismatch only shows up as a
    /// FormatException when that text is displayed.
    /// </summary>
    public static LocalizedStrings English() => new()
    {
        AppName = "TorveTec Converter",
        FreeEdition = "Free edition",
        OpenPdf = "Open PDF",
        OpenPdfEllipsis = "Open PDF…",
        OpenAnotherPdf = "Open another PDF",
        RemoveFile = "Remove file",
        About = "About",
        Language = "Language",
        Theme = "Theme",
        ThemeLight = "Light",
        ThemeDark = "Dark",
        ThemeSystem = "Follow the system",
        AppLanguage = "App language",
        UseSystemLanguage = "Use system language",
        DropTitle = "Drag a PDF here",
        DropSubtitle = "It stays on your computer: conversion runs locally and nothing is uploaded.",
        Or = "or",
        PasteHint = "You can also paste a file with Ctrl + V",
        Ready = "Ready",
        OfflineNote = "Local conversion · works offline",
        Pages = "Pages",
        Size = "Size",
        PdfVersion = "PDF version",
        ExtractableText = "Extractable text",
        Protected = "Protected",
        Yes = "Yes", No = "No",
        OutputFormat = "Output format",
        FormatWord = "Word (.docx)",
        FormatWordHint = "Keeps paragraphs, headings and simple tables",
        FormatExcel = "Excel (.xlsx)",
        FormatExcelHint = "One sheet per detected table",
        FormatPowerPoint = "PowerPoint (.pptx)",
        FormatPowerPointHint = "One slide per page",
        FormatText = "Plain text (.txt)",
        FormatTextHint = "Text only, one line per paragraph",
        FormatHtml = "HTML (.html)",
        FormatHtmlHint = "Single page with basic styling",
        FormatUnavailableNoText = "Not available: this PDF has no text",
        PageRange = "Page range",
        CustomRange = "Custom range",
        RangePlaceholder = "1-5, 8, 12-24",
        AdvancedOptions = "Advanced options",
        Options = "Options",
        IncludeImages = "Include images",
        KeepTables = "Keep tables",
        Ocr = "Recognize text in images (OCR)",
        OcrNotInFree = "OCR isn't available in the free edition.",
        SaveTo = "Save to",
        Browse = "Browse…",
        OpenFolderWhenDone = "Open the folder when finished",
        Convert = "Convert",
        Cancel = "Cancel",
        CancelConversion = "Cancel conversion",
        OpenFile = "Open file",
        OpenFolder = "Open folder",
        ConvertAnotherPdf = "Convert another PDF",
        AnotherDocument = "Another document?",
        SelectPdf = "Select PDF",
        ChooseAnotherPdf = "Choose another PDF",
        Unlock = "Unlock",
        Close = "Close",
        Retry = "Retry",
        Print = "Print",
        PrintTitle = "Print document",
        PrintBlurb = "The app lays out the pages and sends them to the printer: it never opens another PDF viewer.",
        Printer = "Printer",
        Copies = "Copies",
        AllPagesShort = "All pages",
        NoPrinters = "No installed printer was found.",
        Printing = "Sending to the printer…",
        PrintSent = "Document sent to the printer.",
        PrintFailedTitle = "Could not print",
        PrintFailedBody = "Check that the printer is on and available, then try again.",
        Merge = "Merge PDFs",
        MergeTitle = "Merge several PDFs into one",
        MergeBlurb = "They are merged in list order. Pages are copied as they are: the result keeps the text, images and fonts of every document.",
        AddDocuments = "Add documents…",
        MoveUp = "Move up",
        MoveDown = "Move down",
        Remove = "Remove",
        MergeAction = "Merge and save…",
        MergeNeedsTwo = "Add at least two documents.",
        Merging = "Merging documents…",
        MergeDone = "Documents merged",
        MergedDocument = "Merged document",
        Elapsed = "Elapsed",
        TimeRemaining = "Time remaining",
        PagesWithTables = "Pages with tables",
        BackgroundNote = "You can keep using your computer: the conversion continues and we'll tell you when it's done.",
        ConversionComplete = "Conversion complete",
        Folder = "Folder",
        EmbeddedImages = "Embedded images",
        TablesDetected = "Tables detected",
        OriginalUnchanged = "The original file was not changed.",
        ConversionCanceled = "Conversion canceled.",
        Done = "Done",
        Zoom = "Zoom",
        NoPreview = "This page has no text to show.",
        Calculating = "calculating…",
        NoTextTitle = "This PDF has no text",
        NoTextBody = "Its pages are scanned images, so there is nothing to extract to Word, Excel, PowerPoint, text or HTML.",
        WhatYouCanDo = "What you can do",
        NoTextAdvice = "Converting a scanned document first needs its text recognized with OCR, a Pro edition feature. In the meantime, try a PDF that carries embedded text.",
        MoreAboutScanned = "More about scanned PDFs",
        NoExtractableTextStatus = "No extractable text",
        OcrProEdition = "OCR: Pro edition",
        ProtectedTitle = "This PDF is protected",
        Password = "Password",
        WrongPassword = "That password isn't correct. Try again.",
        PasswordNotSaved = "The password is only used to open the document on this device and is never saved.",
        DamagedTitle = "The PDF could not be read",
        DamagedBody = "The file may be damaged or incomplete. Try opening it in another reader to check.",
        WriteFailedTitle = "The file could not be saved",
        WriteFailedBody = "Check that you can write to the folder and that there is free space left.",
        OutputIsSourceBody = "You picked the document that is open. The original is never modified: choose another name or another folder.",
        ExcelSheets = "Workbook sheets",
        ExcelSheetPerTable = "One sheet per table",
        ExcelSheetPerTableHint = "Each detected table gets its own sheet",
        ExcelSheetSingle = "Everything in one sheet",
        ExcelSheetSingleHint = "Paragraphs and tables one after another, in reading order",
        RangeInvalid = "Check the page range.",
        AboutApp = "About TorveTec Converter",
        FreeEditionBlurb = "The free edition converts text-based documents to Word, Excel, PowerPoint, text and HTML, with no file limits and no watermarks. OCR for scanned documents and batch conversion are coming in the Pro edition.",
        ThirdPartyComponents = "Third-party components",
        LicenseNotices = "License notices",
        PrivacyPolicy = "Privacy policy",
        CopySystemInfo = "Copy system info",
        Copyright = "© 2026 Dravonix Software · All rights reserved",
        DesignAndDevelopment = "Design and development",
        Updates = "Updates",
        CheckNow = "Check now",
        CheckingUpdates = "Checking…",
        UpToDate = "You're up to date",
        CheckFailed = "Couldn't check",
        OpenDownloadsPage = "Open the downloads page",
        UpdateAvailableTitle = "Update available",
        WhatsNew = "What's new",
        WillDownload = "Will download",
        HashWillBeChecked = "Its SHA-256 hash is checked before anything is installed.",
        SeeFullDetails = "See the full details on the website",
        SkipThisVersion = "Skip this version",
        NotNow = "Not now",
        DownloadAndInstall = "Download and install",
        DownloadPackage = "Download the package",
        Downloading = "Downloading",
        KeepWorkingWhileItDownloads = "You can keep working. We'll tell you when it's ready.",
        CheckingHash = "Checking the file's hash…",
        HashMismatchTitle = "The hash doesn't match",
        HashMismatchBody = "The downloaded file isn't the one the website publishes, so it has been deleted. Try again or download it from the web.",
        ReadyToInstallTitle = "Ready to install",
        DownloadedAndChecked = "Downloaded and checked",
        InstallClosesTheApp = "Installing closes TorveTec Converter, and the system will ask for administrator permission.",
        InstallAndRestart = "Install and restart",
        CheckUpdatesOnStart = "Check for updates when the app starts",
        CheckUpdatesPrivacy = "It only asks which version is the latest. Nothing about you or the open document is sent.",
        ManualInstallLinux = "On Linux you install it yourself: the package is downloaded and its folder opens.",
        ManualInstallAndroid = "Android doesn't let an app update itself. The product page opens so you can download it.",
        NewVersionFormat = "There's a new version: {0}",
        PublishedOnFormat = "Released on {0} · {1}",
        CheckedAtFormat = "Checked {0}",
        YouHaveFormat = "You have {0}",
        DownloadedOfFormat = "{0} of {1}",
        UpdateChipFormat = "{0} available",
        MobileTitle = "TorveTec",
        MobileConvertPdf = "Convert PDF",
        MobileBlurb = "To Word, Excel, PowerPoint, text or HTML. All on your phone, nothing uploaded.",
        Recent = "Recent",
        ShareHint = "Tip: share a PDF from any app and pick TorveTec to convert it right away.",
        MobileDestination = "Downloads / TorveTec",
        Tools = "Tools",
        ToolsIntro = "Operations on the loaded PDF. The original file is never modified: the result is always saved as a new file.",
        ToolSplit = "Split",
        ToolSplitHint = "Separate the document into several files",
        ToolPages = "Rotate and reorder",
        ToolPagesHint = "Turn pages and change their order",
        ToolDelete = "Delete pages",
        ToolDeleteHint = "Remove the pages you don't need",
        ToolWatermark = "Watermark",
        ToolWatermarkHint = "Stamp a text or a logo on every page",
        ToolEncrypt = "Protect with a password",
        ToolEncryptHint = "Encrypt the document with AES-256",
        ToolDecrypt = "Remove password",
        ToolDecryptHint = "Save an unencrypted copy",
        ToolImages = "Extract images",
        ToolImagesHint = "Save the embedded images",
        BackToTools = "Back to tools",
        NeedDocument = "Open a PDF first to use the tools.",

        SplitHow = "How do you want to split it?",
        SplitByRanges = "By ranges",
        SplitByRangesHint = "One file per range you write",
        SplitEveryN = "Every N pages",
        SplitEveryNHint = "Blocks of the same size",
        SplitSelected = "Selected pages only",
        SplitSelectedHint = "A single file with what you pick",
        SplitSingle = "One page per file",
        SplitSingleHint = "As many files as pages",
        SplitRanges = "Ranges",
        SplitRangesHelp = "Separate ranges with commas: 1-3, 4-8, 9-12",
        SplitAction = "Split and save…",
        EveryPages = "pages per file",
        RotateLeft = "Rotate left",
        RotateRight = "Rotate right",
        MarkForDeletion = "Mark for deletion",
        Unmark = "Unmark",
        MoveBefore = "Move before",
        MoveAfter = "Move after",
        Reset = "Reset",
        DetectBlank = "Detect blank pages",
        SaveCopy = "Save copy…",
        SelectAll = "Select all",
        SelectNone = "Clear selection",
        CannotDeleteEverything = "You can't delete every page: keep at least one.",
        SelectPagesFirst = "Pick the pages you want to act on first.",
        NoBlankPages = "No blank pages were found.",
        DeletePagesList = "Pages to delete",
        DeletePagesExample = "e.g. 1-3, 7",
        DeletePagesHint = "Type them, or mark them in the grid: both stay in sync.",
        WithSelectedPages = "With the selected pages",
        MoreActions = "More actions (rotate and move)",

        WatermarkType = "Watermark type",
        WatermarkText = "Watermark text",
        WatermarkTextSample = "CONFIDENTIAL",
        WatermarkTypeText = "Text",
        WatermarkTypeImage = "Image",
        WatermarkTypefaceAndSize = "Typeface and size",
        FontSans = "Sans (Helvetica)",
        FontSerif = "Serif (Times)",
        FontMono = "Monospaced (Courier)",
        BoldText = "Bold",
        FitToPageWidth = "Fit to the page width",
        ColorAndOpacity = "Color and opacity",
        Opacity = "Opacity",
        CustomColor = "Custom color",
        Rotation = "Rotation",
        RotationDiagonal = "Diagonal (45°)",
        RotationHorizontal = "Horizontal (0°)",
        RotationVertical = "Vertical (90°)",
        RotationCustom = "Custom",
        Degrees = "degrees",
        Position = "Position",
        PositionOnPage = "On the page",
        PositionOnPageHint = "Pick one of the nine spots",
        PositionTiled = "Tiled",
        PositionTiledHint = "Repeat it across the whole page",
        PositionTopLeft = "Top left",
        PositionTopCenter = "Top center",
        PositionTopRight = "Top right",
        PositionMiddleLeft = "Middle left",
        PositionCenter = "Centered",
        PositionMiddleRight = "Middle right",
        PositionBottomLeft = "Bottom left",
        PositionBottomCenter = "Bottom center",
        PositionBottomRight = "Bottom right",
        Margin = "Margin",
        MarginFromEdge = "From the page edge",
        Layer = "Layer",
        LayerOver = "Over the content",
        LayerBehind = "Behind the content",
        LayerHint = "Over: it always shows. Behind: the text of the page stays on top.",
        WatermarkPages = "Pages",
        PagesAllShort = "All",
        PagesSelectedOnly = "Selected pages only",
        PagesSelectedOnlyHint = "Mark the pages in the grid",
        ImageFile = "Image file",
        NoImageChosen = "No file chosen",
        ImageSize = "Size",
        ImageSizeHint = "Of the page width, keeping its proportions",
        ImageUnreadable = "The image could not be read. Try a PNG or a JPG.",
        WatermarkAction = "Stamp and save…",
        WatermarkNotProtectionTitle = "A watermark is not a protection",
        WatermarkNotProtectionBody = "It can be removed with other tools. To stop the document from being opened, use Protect with a password.",
        WatermarkKeepsPasswordTitle = "This document is protected",
        WatermarkKeepsPasswordBody = "The copy is encrypted again with the same password and the same permissions. The password is never saved.",
        WatermarkDropsRestrictionsBody = "This PDF carries restrictions with no open password: the stamped copy will come out without them.",
        LatinCharactersOnly = "Accented and Latin characters are supported. Other alphabets — Greek, Cyrillic, Chinese — are not: the standard PDF typefaces don't carry them.",
        PreviewOnEveryPage = "Preview on every page",
        WatermarkNeedsText = "Type the watermark text.",
        WatermarkNeedsImage = "Choose the watermark image.",
        WatermarkNeedsPages = "Mark at least one page.",
        OpenPassword = "Open password",
        RepeatPassword = "Repeat password",
        PasswordsDoNotMatch = "The passwords don't match.",
        Strength = "Strength",
        StrengthWeak = "weak",
        StrengthFair = "fair",
        StrengthGood = "good",
        StrengthStrong = "strong",
        AddOwnerPassword = "Add a separate permissions password",
        PermitPrint = "Allow printing",
        PermitCopy = "Allow copying text",
        PermitModify = "Allow modifying the document",
        EncryptWarningTitle = "Keep the password somewhere safe",
        EncryptWarningBody = "If you lose it there is no way to recover the document. Dravonix never stores it: not in history, not in settings, not in logs.",
        ProtectAction = "Protect and save…",
        Encryption256 = "AES-256 encryption",
        DecryptIntro = "Type the document's password. If you don't know it, the file can't be opened: Dravonix includes no mechanism to guess it.",
        DecryptAction = "Remove password and save…",
        TooManyAttempts = "Too many attempts in a row.",
        MinimumSize = "Minimum size",
        MinimumSizeHint = "Skips small icons and ornaments",
        JpegUntouched = "JPEG images are saved as they are, with no re-compression.",
        NoImagesFound = "This PDF has no embedded images.",
        SearchImages = "Find images",
        SaveImages = "Save images…",
        PromoTitle = "Dravonix Software Consulting",
        PromoBody = "Custom software development, integrations and process automation.",
        PromoAction = "Learn more",
        Working = "Working…",

        PageOfFormat = "Page {0} of {1}",
        AllPagesFormat = "All pages (1–{0})",
        ConvertingPageFormat = "Converting page {0} of {1}…",
        ConvertingToFormat = "Converting to {0}",
        PagesConvertedFormat = "{0} of {1} pages converted in {2} seconds.",
        MergedSummaryFormat = "{0} documents merged · {1} pages in total.",
        PagesCountFormat = "{0} pages",
        ScannedPagesFormat = "{0} image pages",
        PdfLoadedFormat = "PDF loaded · {0} pages with text",
        VersionFormat = "Version {0} (build {1}) · Free edition",
        FileNeedsPasswordFormat = "To convert {0} we need the document's open password.",
        WritingFormat = "Writing {0} of {1}…",
        SecondsFormat = "{0} s",
        SplitPlanFormat = "{0} files will be created",
        PagesSelectedFormat = "{0} pages selected",
        PagesLeftFormat = "{0} of {1} pages left",
        MarkedCountFormat = "{0} pages marked",
        BlankPagesFoundFormat = "{0} blank pages found: they are selected, not deleted.",
        DeleteListInvalidFormat = "The document has {0} pages: check what you typed.",
        ImagesFoundFormat = "{0} images found",
        FilesSavedFormat = "{0} files saved",
        ImagesSavedFormat = "{0} images saved",
        AttemptsLeftFormat = "{0} attempts left.",
        WaitSecondsFormat = "Wait {0} s before trying again.",
        PageNumberFormat = "Page {0}",
        WatermarkSummaryFormat = "{0} of {1} pages · {2}",
        UnsupportedCharactersFormat = "These characters can't be written and will come out as “?”: {0}",
        ImageChosenFormat = "{0} · {1} × {2} px",
        ToolCompare = "Compare two PDFs",
        ToolCompareHint = "See what text changed between two versions",
        CompareChooseTitle = "Choose the two documents",
        CompareChooseHint = "A is the original and B is the new version. The comparison says what changed from A to B; neither file is modified.",
        CompareDocumentA = "Original document",
        CompareDocumentB = "New document",
        CompareDropHint = "Drop the PDF here",
        CompareChoose = "Choose a file…",
        CompareChange = "Change…",
        CompareSwap = "Swap A and B",
        CompareStart = "Compare",

        CompareLimitsTitle = "What this tool does not see",
        CompareLimitsBody = "Only text is compared: it does not detect changes in bold, colour, fonts, images, charts or layout. Scanned PDFs with no text layer cannot be compared. In complex tables or multi-column documents the detection may be off.",

        CompareOptionsTitle = "Options",
        CompareOptionsHint = "They decide what counts as a change.",
        CompareIgnoreInText = "Ignore in the text",
        CompareIgnoreSpaces = "Spacing and line breaks",
        CompareIgnoreSpacesHint = "Reflowed text is not a change",
        CompareIgnoreTypography = "Typographic quotes and dashes",
        CompareIgnoreTypographyHint = "« » “ ” — –  →  \" \" -",
        CompareIgnoreCase = "Upper and lower case",
        CompareIgnoreCaseHint = "«TOTAL» equals «Total»",
        CompareIgnorePunctuation = "Punctuation",
        CompareIgnorePunctuationHint = "Useful when only the wording matters",
        CompareIgnoreOnPage = "Ignore on the page",
        CompareIgnoreRunning = "Headers, footers and page numbers",
        CompareIgnoreRunningHint = "Lines repeated on most pages",
        CompareDetect = "Detect",
        CompareDetectMoves = "Moved text",
        CompareDetectMovesHint = "One move instead of a deletion plus an insertion",
        CompareFlagNumbers = "Changes in figures and dates",
        CompareFlagNumbersHint = "Marked with an icon in the list",
        CompareRestoreDefaults = "Restore defaults",

        CompareNeedsTwo = "Choose the two documents to compare.",
        CompareSameFile = "A and B are the same file: choose two different ones.",
        CompareLargeTitle = "This may take a while",
        CompareLargeBody = "Reading and comparing it may take a couple of minutes. You can cancel at any point.",
        CompareAnyway = "Compare anyway",

        CompareStageReadingA = "Reading document A",
        CompareStageReadingB = "Reading document B",
        CompareStageComparing = "Comparing the text",
        CompareStagePreparing = "Preparing the results",
        CompareNothingLost = "Neither file is modified: cancelling leaves nothing behind.",

        CompareChanges = "Changes",
        CompareDeleted = "Deleted",
        CompareAdded = "Added",
        CompareModified = "Modified",
        CompareMoved = "Moved",
        CompareAll = "All",
        ComparePagesAffected = "Pages affected",
        CompareSearch = "Search in the changes",
        ComparePrevious = "Previous change",
        CompareNext = "Next change",
        CompareSynchronised = "Synchronised scrolling",
        CompareNumericHint = "Change in a figure or a date",
        CompareIdenticalTitle = "The documents are identical",
        CompareIdenticalBody = "There is no difference in the text of the two files.",
        CompareIgnoredLabel = "Ignored",
        CompareNewComparison = "New comparison",
        CompareChangeOptions = "Change the options",

        CompareExport = "Export report",
        CompareExportPdf = "Annotated PDF",
        CompareExportPdfHint = "A copy of B with the summary page and the marks",
        CompareExportDocx = "Word (.docx)",
        CompareExportDocxHint = "Table: no., type, page A, page B, original text, new text",
        CompareExportMarkdown = "Markdown (.md)",
        CompareExportMarkdownHint = "The same table in GFM, to paste into a ticket",
        CompareTabOriginal = "Original",
        CompareTabNew = "New",
        CompareTabChanges = "Changes",
        CompareNoChangesInFilter = "No change matches this filter.",
        CompareChangesCountFormat = "{0} changes",
        CompareChangeIndexFormat = "Change {0} of {1}",
        CompareModifiedOnFormat = "Modified {0}",
        CompareLargePagesFormat = "One of the documents has {0} pages.",
    };
}
