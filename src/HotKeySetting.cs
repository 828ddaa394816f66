/*
 * Groups one HotKeyModel per reader action; the shortcut window fills it while validating.
 */
using QuietRead.Util;

namespace QuietRead
{
    public class HotKeySetting
    {
        public HotKeyModel NextSentence;
        public HotKeyModel PreSentence;
        public HotKeyModel HideAll;
        public HotKeyModel ShowAll;
        public HotKeyModel Exit;
    }
}
