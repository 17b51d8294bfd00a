// Stand-in for NativeShare (share sheet): prints what a phone would share.
using System.Collections.Generic;

/// <summary>
/// Writes the share to the console; no sheet opens.
/// </summary>
public class NativeShare
{
    string title, text;
    readonly List<string> files = new List<string>();

    public NativeShare SetTitle(string title) { this.title = title; return this; }
    public NativeShare SetText(string text) { this.text = text; return this; }
    public NativeShare AddFile(string filePath, string mime = null) { files.Add(filePath); return this; }

    public void Share() => System.Console.WriteLine($"[Share] title: {title} | text: {text}" + (files.Count > 0 ? " | files: " + string.Join(", ", files) : ""));
}
