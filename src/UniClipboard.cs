/*
 * Routes clipboard reads and writes through one board object kept in a static field; the property
 * here always creates an AndroidBoard, which calls static Java methods, while EditorBoard uses
 * Unity's GUI copy buffer.
 */
using UnityEngine;

public class UniClipboard
{
    static IBoard _board;
    static IBoard board
    {
        get
        {
            // The board is built on first access, so the Java class lookup waits until the
            // clipboard is first used.
            if (_board == null)
            {
                _board = new AndroidBoard();
            }
            return _board;
        }
    }

    public static void SetText(string str)
    {
        Debug.Log("SetText");
        board.SetText(str);
    }
    public static string GetText()
    {

        return board.GetText();
    }
}

class EditorBoard : IBoard
{
    public void SetText(string str)
    {
        GUIUtility.systemCopyBuffer = str;
    }
    public string GetText()
    {
        return GUIUtility.systemCopyBuffer;
    }
}

class AndroidBoard : IBoard
{
    private AndroidJavaClass cb = new AndroidJavaClass("jp.ne.donuts.uniclipboard.Clipboard");
    
    public void SetText(string str)
    {
        Debug.Log("Set Text At AndroidBoard: " + str);
        cb.CallStatic("setText", str);
    }
    public string GetText()
    {
        return cb.CallStatic<string>("getText");
    }
}
