using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// A saved layout: its name and the plugins it had open, in order.
    /// </summary>
    public class LayoutInfo
    {
        public string Name { get; set; }

        public List<string> PluginIds { get; set; } = new List<string>();
    }

    /// <summary>
    /// The plugin layer's layouts: the shell keeps OpenPluginIds up to date; SaveLayouts stores them
    /// under a name in LayoutFile and OpenLayouts opens a stored set again through PluginOpened.
    /// </summary>
    public class PluginOperate
    {
        public string LayoutFile { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "user", "Layouts.xml");

        public List<string> OpenPluginIds { get; } = new List<string>();

        /// <summary>
        /// Raised for each plugin a layout opens, with the arguments the caller gives for it.
        /// </summary>
        public event Action<string, object[]> PluginOpened;

        public List<LayoutInfo> GetLayoutInfos()
        {
            if (!File.Exists(LayoutFile))
                return new List<LayoutInfo>();
            return XDocument.Load(LayoutFile).Root.Elements("Layout").Select(e => new LayoutInfo
            {
                Name = (string)e.Attribute("Name"),
                PluginIds = ((string)e.Attribute("Plugins") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList()
            }).ToList();
        }

        /// <summary>
        /// Saves the open plugins under the name, replacing a layout of that name.
        /// </summary>
        public void SaveLayouts(string name)
        {
            XDocument doc = File.Exists(LayoutFile) ? XDocument.Load(LayoutFile) : new XDocument(new XElement("Layouts"));
            doc.Root.Elements("Layout").Where(e => (string)e.Attribute("Name") == name).Remove();
            doc.Root.Add(new XElement("Layout", new XAttribute("Name", name), new XAttribute("Plugins", string.Join(",", OpenPluginIds))));
            Directory.CreateDirectory(Path.GetDirectoryName(LayoutFile));
            doc.Save(LayoutFile);
        }

        public void OpenLayouts(string name, Func<string, object[]> getArgs)
        {
            LayoutInfo layout = GetLayoutInfos().First(l => l.Name == name);
            OpenPluginIds.Clear();
            OpenPluginIds.AddRange(layout.PluginIds);
            foreach (string pluginId in layout.PluginIds)
                PluginOpened?.Invoke(pluginId, getArgs(pluginId));
        }
    }
}
