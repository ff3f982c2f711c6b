/*
 * Pairs a plugin id with a panel id in a mutable holder. Both are kept in explicit backing fields
 * and stay 0 until set.
 */
namespace COM.Model
{
    public class FallBack
    {
        private int pluginId;
      
        public int PluginId
        {
            get { return pluginId; }
            set { pluginId = value; }
        }
        private int panelId;

        public int PanelId
        {
            get { return panelId; }
            set { panelId = value; }
        }
    }
}
