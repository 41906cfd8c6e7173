/*
 * Turns values into display text: GetLanguage hands back the default text, GridViewSetCaption sets
 * each listed column's header from it, and ConvertToString formats objects.
 */
using System;
using DevExpress.XtraGrid.Views.Base;

namespace Torvoza.Core
{
    public static class LanguageManager
    {
        // Only the default language ships.
        public static string GetLanguage(string formName, string key, string defaultText)
        {
            return defaultText;
        }

        public static void GridViewSetCaption(BaseView view, string formName, string[] fieldNames, string[] captions)
        {
            // Pairs fieldNames and captions by index, so captions needs at least as many entries;
            // columns are found by name.
            for (int i = 0; i < fieldNames.Length; i++)
                view.GridControl.Columns[fieldNames[i]].HeaderText = GetLanguage(formName, fieldNames[i], captions[i]);
        }
    }

    public static class ConvertService
    {
        // null and DBNull give "".
        public static string ConvertToString(object value)
        {
            return Convert.ToString(value);
        }
    }
}
