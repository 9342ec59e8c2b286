namespace TorveTec.App.ViewModels.Tools;

/// <summary>The tools the Tools section offers, one card each.</summary>
public enum ToolEntry { Split, Pages, Delete, Watermark, Encrypt, Decrypt, Images, Compare }
