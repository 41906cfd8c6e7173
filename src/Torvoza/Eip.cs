using System.Configuration;
using Torvoza.Controls;

namespace Torvoza.Eip
{
    public static class AccessRightManager
    {
        // Grants the comma list in appSettings[functionCode]; no entry grants none.
        public static void SetAccessRight(ToolbarManager manager, string functionCode)
        {
            manager.GrantedItems = (ConfigurationManager.AppSettings[functionCode] ?? "").Split(',');
        }
    }
}
