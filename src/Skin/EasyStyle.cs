/*
 * A plain set of fields serialized to and from JSON by EasySkinWindow. Colors are strings for
 * ColorUtil, opacities are clamped to at least 0.01 when applied, and IsBold and IsItalic may be
 * null.
 */
using System;

namespace QuietRead.Skin
{
    public class EasyStyle
    {
        public Int32 ReadTextBlockFontSize;
        public String ReadTextBlockForegroudColor;
        public Int32 SkinWindowWidth;
        public Int32 SkinWindowHeight;
        public String SkinWindowBackgroudColor;
        public Double SkinWindowOpaCity;
        public Double ReadTextBlockOpaCity;
        public Int32 LineGapHeight;
        public String FontName;
        public Boolean? IsBold;
        public Boolean? IsItalic;
    }


}
