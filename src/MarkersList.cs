using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The named sections of the match music: "&lt;Tempo&gt; &lt;section&gt;" at a timeline position in
/// ms, read from Data/Markers.txt ("name,time" lines) and kept sorted by time.
/// </summary>
public class MarkersList : MonoBehaviour
{
    [System.Serializable]
    public class Marker
    {
        public string name;
        public int time;
    }

    public List<Marker> markers = new List<Marker>();

    public void LoadMarkers()
    {
        markers = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Data", "Markers.txt"))
            .Where(line => line.Contains(','))
            .Select(line => new Marker { name = line.Split(',')[0], time = int.Parse(line.Split(',')[1]) })
            .OrderBy(marker => marker.time)
            .ToList();
    }
}
