using System;
using System.IO;
using System.Xml.Linq;

public partial class ProgressTracker {

    /// <summary>
    /// Reads one map file, e.g. &lt;map name="level1" theme="circus" collectables="10" powerUps="1"
    /// timeTarget="60" /&gt;, into a new LevelData. Attributes left out keep LevelData's defaults.
    /// </summary>
    private static void CheckMap(MemoryStream stream, out LevelData data) {
        data = new LevelData();
        XElement map = XDocument.Load(stream).Root;
        foreach (XAttribute attribute in map.Attributes()) {
            switch (attribute.Name.LocalName) {
                case "name":
                    data.Name = attribute.Value;
                    break;
                case "theme":
                    data.Theme = attribute.Value;
                    break;
                case "collectables":
                    data.CollectableCount = Convert.ToUInt32(attribute.Value);
                    break;
                case "powerUps":
                    data.PowerUpCollectableCount = Convert.ToUInt32(attribute.Value);
                    break;
                case "timeTarget":
                    data.TimeTarget = Convert.ToInt32(attribute.Value);
                    break;
            }
        }
    }
}
