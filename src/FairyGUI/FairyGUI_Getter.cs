namespace FairyGUI
{
    public static class FairyGUI_Getter
    {
        /// <summary>
        /// True when the top window of the root is the area map.
        /// </summary>
        public static bool IsAreaMapAtTop(GRoot root)
        {
            return root.GetTopWindow() is AreaMapWindow;
        }
    }
}
