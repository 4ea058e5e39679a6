/*
 * Declares user32 window functions and the structures and constants they use, plus helpers that
 * choose the right native call for the running process and OS. AdjustWindowRectForWindow reads a
 * window's style and extended style through GetWindowLongSafe, then hands them to
 * AdjustWindowRectForDpiSafe, which uses the per-DPI adjustment when a DPI is given and otherwise
 * the plain one. GetDpiForWindowSafe yields 0 when the DPI query throws, and a 0 DPI routes
 * AdjustWindowRectForDpiSafe to the plain call, so its result can be passed straight through. No
 * state is kept between calls.
 */
namespace LanguageDetection {
    using System;
    using System.Runtime.InteropServices;
    using System.Drawing;
    
    
    internal class WindowNativeMethods {
        
        [System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint="GetWindowLong", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern System.IntPtr GetWindowLong(System.IntPtr hWnd, int index);
        
        /// <summary>
        /// Only reached from GetWindowLongSafe when the process is not 32-bit, because user32
        /// exports GetWindowLongPtr as a real function only in 64-bit builds.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint="GetWindowLongPtr", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern System.IntPtr GetWindowLongPtr(System.IntPtr hWnd, int index);
        
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint="GetWindowRect", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool GetWindowRect(System.IntPtr hWnd, ref WindowRect rect);
        
        /// <summary>
        /// Windows expects metrics.Size to hold the marshaled byte size of NonClientMetrics before
        /// the call, so callers must fill it first, typically with Marshal.SizeOf.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint="SystemParametersInfoForDpi", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
        public static extern bool SystemParametersInfoForDpi(int action, int param, ref NonClientMetrics metrics, int winIni, uint dpi);
        
        [System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint="GetDpiForWindow")]
        internal static extern uint GetDpiForWindow(System.IntPtr hWnd);
        
        /// <summary>
        /// Grows the rectangle in place from a client area to the full window area that the given
        /// styles and menu flag would need.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint="AdjustWindowRectEx")]
        internal static extern bool AdjustWindowRectEx(ref WindowRect rect, uint style, bool hasMenu, uint exStyle);
        
        /// <summary>
        /// The flags argument is a bitwise OR of SetWindowPosFlags values.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint="SetWindowPos")]
        internal static extern bool SetWindowPos(System.IntPtr hWnd, System.IntPtr hWndInsertAfter, int x, int y, int width, int height, uint flags);
        
        [System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint="AdjustWindowRectExForDpi")]
        internal static extern bool AdjustWindowRectExForDpi(ref WindowRect rect, uint style, bool hasMenu, uint exStyle, uint dpi);
        
        /// <summary>
        /// Keeps only the lowest 16 bits, e.g. 327683 (5 * 65536 + 3) gives 3, and -1 gives 65535.
        /// </summary>
        internal static ushort LowWord(int value) {
            return ((ushort)((value & 65535)));
        }
        
        /// <summary>
        /// Picks the export by pointer size: IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit
        /// one.
        /// </summary>
        internal static System.IntPtr GetWindowLongSafe(System.IntPtr hWnd, int index) {
            if ((4 != System.IntPtr.Size)) {
                return GetWindowLongPtr(hWnd, index);
            }
            return GetWindowLong(hWnd, index);
        }
        
        internal static uint GetDpiForWindowSafe(System.IntPtr hWnd) {
            // 0 stays the result when the call throws, such as with an EntryPointNotFoundException
            // when user32 lacks this export, and callers treat it as "no DPI known".
            uint dpi = 0;
            try {
                dpi = GetDpiForWindow(hWnd);
            }catch {
            }
            return dpi;
        }
        
        internal static bool AdjustWindowRectForWindow(System.IntPtr hWnd, ref WindowRect rect, bool hasMenu, uint dpi) {
            // In the default unchecked context the uint cast keeps the bit pattern, so a style
            // with its top bit set arrives as a large unsigned value rather than a negative one.
            uint style = ((uint)(GetWindowLongSafe(hWnd, (int)GetWindowLongIndex.Style).ToInt32()));
            uint exStyle = ((uint)(GetWindowLongSafe(hWnd, (int)GetWindowLongIndex.ExStyle).ToInt32()));
            return AdjustWindowRectForDpiSafe(ref rect, style, hasMenu, exStyle, dpi);
        }
        
        internal static bool AdjustWindowRectForDpiSafe(ref WindowRect rect, uint style, bool hasMenu, uint exStyle, uint dpi) {
            // A DPI of 0 skips the per-DPI call entirely. If that call throws, the catch falls
            // through to the plain adjustment below, but if it merely returns false, that false is
            // returned with no fallback.
            if ((dpi != 0)) {
                try {
                    return AdjustWindowRectExForDpi(ref rect, style, hasMenu, exStyle, dpi);
                }catch {
                }
            }
            // This path ignores dpi, so the frame size follows the system DPI rather than the
            // window's own.
            return AdjustWindowRectEx(ref rect, style, hasMenu, exStyle);
        }
        
        /// <summary>
        /// Sequential layout of four ints matches the native RECT, which stores edges rather than a
        /// size, so it can be passed by ref to the user32 calls above.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
        internal struct WindowRect {
            
            internal int Left;
            
            internal int Top;
            
            internal int Right;
            
            internal int Bottom;
            
            internal WindowRect(int left, int top, int right, int bottom) {
                this.Left = left;
                this.Top = top;
                this.Right = right;
                this.Bottom = bottom;
            }
            
            /// <summary>
            /// Converts from position and size to edges, e.g. Rectangle(10, 20, 100, 50) becomes
            /// Left 10, Top 20, Right 110, Bottom 70.
            /// </summary>
            internal WindowRect(System.Drawing.Rectangle rectangle) {
                this.Left = rectangle.Left;
                this.Top = rectangle.Top;
                this.Right = rectangle.Right;
                this.Bottom = rectangle.Bottom;
            }
            
            /// <summary>
            /// Reverses the edge form, so Left 10, Top 20, Right 110, Bottom 70 gives width 100 and
            /// height 50 again. Adjusted rectangles usually have negative Left and Top, which this
            /// keeps.
            /// </summary>
            internal System.Drawing.Rectangle ToRectangle() {
                return new System.Drawing.Rectangle(this.Left, this.Top, (this.Right - this.Left), (this.Bottom - this.Top));
            }
        }
        
        /// <summary>
        /// Values are single bits meant to be ORed, e.g. NoSize | NoMove | NoZOrder is 7, which
        /// changes neither size, position nor stacking order.
        /// </summary>
        internal enum SetWindowPosFlags : uint {
            
            NoSize = 1,
            
            NoMove = 2,
            
            NoZOrder = 4,
            
            NoRedraw = 8,
            
            NoActivate = 16,
            
            FrameChanged = 32,
            
            ShowWindow = 64,
            
            HideWindow = 128,
        }
        
        /// <summary>
        /// These negative offsets are the index argument for GetWindowLongSafe. Style and ExStyle
        /// are the two read by AdjustWindowRectForWindow.
        /// </summary>
        internal enum GetWindowLongIndex : int {
            
            WndProc = -4,
            
            Style = -16,
            
            ExStyle = -20,
        }
        
        /// <summary>
        /// Members are Win32 message identifiers matched by value. Their declaration order is not
        /// numeric and has no effect.
        /// </summary>
        internal enum WindowMessage : int {
            
            Create = 1,
            
            Destroy = 2,
            
            Activate = 6,
            
            SetFocus = 7,
            
            KillFocus = 8,
            
            Enable = 10,
            
            SetText = 12,
            
            GetText = 13,
            
            GetTextLength = 14,
            
            Paint = 15,
            
            Close = 16,
            
            Quit = 18,
            
            ActivateApp = 28,
            
            CancelMode = 31,
            
            SetCursor = 32,
            
            MouseActivate = 33,
            
            GetMinMaxInfo = 36,
            
            SetFont = 48,
            
            GetIcon = 127,
            
            WindowPosChanging = 70,
            
            WindowPosChanged = 71,
            
            NcCreate = 129,
            
            ContextMenu = 123,
            
            NcCalcSize = 131,
            
            NcHitTest = 132,
            
            NcPaint = 133,
            
            NcActivate = 134,
            
            KeyDown = 256,
            
            KeyUp = 257,
            
            Char = 258,
            
            DeadChar = 259,
            
            SysKeyDown = 260,
            
            SysKeyUp = 261,
            
            SysChar = 262,
            
            SysDeadChar = 263,
            
            Command = 273,
            
            HScroll = 276,
            
            VScroll = 277,
            
            MenuChar = 288,
            
            MouseMove = 512,
            
            LButtonDown = 513,
            
            LButtonUp = 514,
            
            LButtonDoubleClick = 515,
            
            RButtonDown = 516,
            
            RButtonUp = 517,
            
            RButtonDoubleClick = 518,
            
            MButtonDown = 519,
            
            MButtonUp = 520,
            
            MButtonDoubleClick = 521,
            
            MouseWheel = 522,
            
            XButtonDown = 523,
            
            XButtonUp = 524,
            
            ParentNotify = 528,
            
            EnterMenuLoop = 529,
            
            ExitMenuLoop = 530,
            
            Message736 = 736,
            
            Message738 = 738,
            
            Message739 = 739,
            
            Cut = 768,
            
            Copy = 769,
            
            Paste = 770,
            
            Clear = 771,
            
            Print = 791,
            
            PrintClient = 792,
            
            ThemeChanged = 794,
            
            Message1023 = 1023,
            
            User = 1024,
            
            Message269 = 269,
            
            Message270 = 270,
            
            Message271 = 271,
            
            ImeSetContext = 641,
            
            ImeNotify = 642,
            
            Message4864 = 4864,
            
            Message4877 = 4877,
            
            Message4904 = 4904,
            
            Message4907 = 4907,
        }
        
        /// <summary>
        /// Mirrors the native font description field for field. With CharSet.Auto on Windows the
        /// strings marshal as UTF-16, so FaceName occupies 32 characters inline.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet=System.Runtime.InteropServices.CharSet.Auto)]
        internal struct FontDescriptor {
            
            internal int Height;
            
            internal int Width;
            
            internal int Escapement;
            
            internal int Orientation;
            
            internal int Weight;
            
            internal byte Italic;
            
            internal byte Underline;
            
            internal byte StrikeOut;
            
            internal byte CharSet;
            
            internal byte OutPrecision;
            
            internal byte ClipPrecision;
            
            internal byte Quality;
            
            internal byte PitchAndFamily;
            
            /// <summary>
            /// ByValTStr embeds a fixed 32-character buffer in the struct instead of a pointer,
            /// which the nested layout in NonClientMetrics depends on. Longer names are cut to fit.
            /// </summary>
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst=32)]
            internal string FaceName;
        }
        
        /// <summary>
        /// Embeds five FontDescriptor values inline, so its marshaled size depends on their string
        /// encoding. That is why Size must be computed from this struct rather than hard-coded.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet=System.Runtime.InteropServices.CharSet.Auto)]
        internal struct NonClientMetrics {
            
            internal int Size;
            
            internal int BorderWidth;
            
            internal int ScrollWidth;
            
            internal int ScrollHeight;
            
            internal int CaptionWidth;
            
            internal int CaptionHeight;
            
            internal FontDescriptor CaptionFont;
            
            internal int SmallCaptionWidth;
            
            internal int SmallCaptionHeight;
            
            internal FontDescriptor SmallCaptionFont;
            
            internal int MenuWidth;
            
            internal int MenuHeight;
            
            internal FontDescriptor MenuFont;
            
            internal FontDescriptor StatusFont;
            
            internal FontDescriptor MessageFont;
            
            /// <summary>
            /// Sits at the end of the layout, so a Size that leaves it out describes a shorter
            /// structure.
            /// </summary>
            internal int PaddedBorderWidth;
        }
    }
}
