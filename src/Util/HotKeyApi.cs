/*
 * Registers system-wide hotkeys for a window through the Win32 RegisterHotKey call, using a global
 * atom built from each hotkey model's string form as the hotkey id. The settings overload checks
 * five named hotkeys for null and IsUsable and hands each to the model overload. That overload
 * releases any atom already held for the same string, adds a fresh one, stores it in HotKeyID and
 * calls the id overload. The id overload folds the selected modifier flags into ModifierKeys and
 * registers them with the key's virtual-key value. HotKeyPairList supplies the keys a user can
 * pick, each with a display title.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Input;

namespace QuietRead.Util
{
    public class HotKeyApi
    {

        /// <summary>
        /// Win32 message posted to the registering window when a hotkey fires; its wParam carries
        /// the id that was passed to RegisterHotKey.
        /// </summary>
        public const int WM_HOTKEY = 0x0312;

        /// <summary>
        /// ModifierKeys is passed straight through because the WPF values Alt=1, Control=2, Shift=4
        /// and Windows=8 match the Win32 modifier flags; SetLastError lets
        /// Marshal.GetLastWin32Error report why a registration failed.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool RegisterHotKey(IntPtr hWnd, int id, ModifierKeys fsModifiers, int vk);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool UnregisterHotKey(IntPtr hWnd, int id);


        /// <summary>
        /// Returns 0 on failure; if the string already has an atom, that atom is returned and its
        /// reference count is raised.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern short GlobalAddAtom(string lpString);

        /// <summary>
        /// Returns 0 when no atom exists for the string, which the model overload uses to tell
        /// whether an earlier registration must be cleared.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern short GlobalFindAtom(string lpString);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern short GlobalDeleteAtom(short nAtom);


        /// <summary>
        /// Values are Win32 virtual-key codes: the four arrow keys (titled up, down, left, right)
        /// use 0x25 to 0x28, letters and digits equal their ASCII codes, and F1 to F12 run from
        /// 0x70 to 0x7B.
        /// </summary>
        public static List<EKey> HotKeyPairList = new List<EKey>
        {
            new EKey{Title = "上" ,Value = 0x26},
            new EKey{Title = "下" ,Value = 0x28},
            new EKey{Title = "左" ,Value = 0x25},
            new EKey{Title = "右" ,Value = 0x27},
            new EKey{Title = "A" ,Value = 0x41},
            new EKey{Title = "B" ,Value = 0x42},
            new EKey{Title = "C" ,Value = 0x43},
            new EKey{Title = "D" ,Value = 0x44},
            new EKey{Title = "E" ,Value = 0x45},
            new EKey{Title = "F" ,Value = 0x46},
            new EKey{Title = "G" ,Value = 0x47},
            new EKey{Title = "H" ,Value = 0x48},
            new EKey{Title = "I" ,Value = 0x49},
            new EKey{Title = "J" ,Value = 0x4A},
            new EKey{Title = "K" ,Value = 0x4B},
            new EKey{Title = "L" ,Value = 0x4C},
            new EKey{Title = "M" ,Value = 0x4D},
            new EKey{Title = "N" ,Value = 0x4E},
            new EKey{Title = "O" ,Value = 0x4F},
            new EKey{Title = "P" ,Value = 0x50},
            new EKey{Title = "Q" ,Value = 0x51},
            new EKey{Title = "R" ,Value = 0x52},
            new EKey{Title = "S" ,Value = 0x53},
            new EKey{Title = "T" ,Value = 0x54},
            new EKey{Title = "U" ,Value = 0x55},
            new EKey{Title = "V" ,Value = 0x56},
            new EKey{Title = "W" ,Value = 0x57},
            new EKey{Title = "X" ,Value = 0x58},
            new EKey{Title = "Y" ,Value = 0x59},
            new EKey{Title = "Z" ,Value = 0x5A},
            new EKey{Title = "0" ,Value = 0x30},
            new EKey{Title = "1" ,Value = 0x31},
            new EKey{Title = "2" ,Value = 0x32},
            new EKey{Title = "3" ,Value = 0x33},
            new EKey{Title = "4" ,Value = 0x34},
            new EKey{Title = "5" ,Value = 0x35},
            new EKey{Title = "6" ,Value = 0x36},
            new EKey{Title = "7" ,Value = 0x37},
            new EKey{Title = "8" ,Value = 0x38},
            new EKey{Title = "9" ,Value = 0x39},
            new EKey{Title = "F1" ,Value = 0x70},
            new EKey{Title = "F2" ,Value = 0x71},
            new EKey{Title = "F3" ,Value = 0x72},
            new EKey{Title = "F4" ,Value = 0x73},
            new EKey{Title = "F5" ,Value = 0x74},
            new EKey{Title = "F6" ,Value = 0x75},
            new EKey{Title = "F7" ,Value = 0x76},
            new EKey{Title = "F8" ,Value = 0x77},
            new EKey{Title = "F9" ,Value = 0x78},
            new EKey{Title = "F10" ,Value = 0x79},
            new EKey{Title = "F11" ,Value = 0x7A},
            new EKey{Title = "F12" ,Value = 0x7B}
        };



        /// <summary>
        /// 注册所有自定义热键
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="hotKeySetting"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RegisterNewHotKey(IntPtr hWnd, HotKeySetting hotKeySetting)
        {
            // 唤出
            if (hotKeySetting.ShowAll != null && hotKeySetting.ShowAll.IsUsable)
            {
                // Return values are ignored here, so a hotkey that fails to register does not stop
                // the ones after it from being tried.
                RegisterNewHotKey(hWnd, hotKeySetting.ShowAll);
            }
            // 隐藏
            if (hotKeySetting.HideAll != null && hotKeySetting.HideAll.IsUsable)
            {
                RegisterNewHotKey(hWnd, hotKeySetting.HideAll);
            }
            // 下一句
            if (hotKeySetting.NextSentence != null && hotKeySetting.NextSentence.IsUsable)
            {
                RegisterNewHotKey(hWnd, hotKeySetting.NextSentence);
            }
            // 上一句              
            if (hotKeySetting.PreSentence != null && hotKeySetting.PreSentence.IsUsable)
            {
                RegisterNewHotKey(hWnd, hotKeySetting.PreSentence);
            }
            // 退出
            if (hotKeySetting.Exit != null && hotKeySetting.Exit.IsUsable)
            {
                RegisterNewHotKey(hWnd, hotKeySetting.Exit);
            }
        }

        /// <summary>
        /// Because the id comes from the model's string, two models with different strings get
        /// different ids, and the window procedure can tell them apart by the id it receives.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool RegisterNewHotKey(IntPtr hWnd, HotKeyModel hotKeyModel)
        {
            // 获取HotkeyModel 的 字符串表示
            // 并获取该字符串的 原子 
            // 为什么不直接获取？ 因为直接获取的话 无法区分(switch之类的) 比如hwnd的原子 是5 ，hide 的原子 是10 ，show的原子 也是10 那么在WndProc的时候没有知道是哪个
            // 因为在win32中 原子是一个唯一ID 采用哈希表
            string atomValue = hotKeyModel.ToString();
            // If this string was registered before, its old hotkey is unregistered and its atom
            // deleted, so re-registering the same model does not leave a stale registration.
            short atom = GlobalFindAtom(atomValue);

            // 原子不可为空的时候 
            if (atom != 0)
            {
                // 取消注册热键
                UnregisterHotKey(hWnd, atom);
                // 释放该原子
                GlobalDeleteAtom(atom);
            }
            // 设置为全局原子
            hotKeyModel.HotKeyID = GlobalAddAtom(atomValue);
            // 然后注册热键
            return RegisterNewHotKey(hWnd, hotKeyModel.HotKeyID, hotKeyModel);
        }        

        /// <summary>
        /// The id passed here is the value WM_HOTKEY will report when this key combination is
        /// pressed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool RegisterNewHotKey(IntPtr hWnd, int id, HotKeyModel hotKeyModel)
        {
            // Flags are OR-ed together; for example, Ctrl and Shift with key A give Control|Shift
            // = 6 and virtual key 0x41.
            ModifierKeys fsModifiers = ModifierKeys.None;
            // 若选中 Alt
            if (hotKeyModel.IsSelectAlt)
            {
                fsModifiers |= ModifierKeys.Alt;
            }
            // 若选中 Ctrl
            if (hotKeyModel.IsSelectCtrl)
            {
                fsModifiers |= ModifierKeys.Control;
            }
            // 选中Shift
            if (hotKeyModel.IsSelectShift)
            {
                fsModifiers |= ModifierKeys.Shift;
            }
            // 选中Win
            if (hotKeyModel.IsSelectWin)
            {
                fsModifiers |= ModifierKeys.Windows;
            }
            // 注册热键
            return RegisterHotKey(hWnd, id, fsModifiers, hotKeyModel.SelectKey.Value);
        }       


    }

    /// <summary>
    /// Pairs a display title with a virtual-key code; ToString returns the title, so a list bound
    /// to these objects shows readable names.
    /// </summary>
    public class EKey
    {
        public string Title { get; set; }

        /// <summary>
        /// Passed as the vk argument of RegisterHotKey when this key is selected.
        /// </summary>
        public int Value { get; set; }

        public override string ToString()
        {
            return Title;
        }
    }
}
