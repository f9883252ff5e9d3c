// Stand-in for Unity's enums (KeyCode, TouchPhase, ScaleMode, ScreenOrientation, SendMessageOptions, TextureFormat, SystemLanguage) so the game runs under .NET.
namespace UnityEngine
{
    public enum KeyCode { Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4 }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum TextureFormat { ARGB32 = 5 }
    public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Portuguese = 28, Russian = 30, Spanish = 34, Unknown = 42 }
}
