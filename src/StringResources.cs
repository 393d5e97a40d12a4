using System.IO;

namespace SoilOfficeLibrary.BL
{
    public static class StringResources
    {
        // One line per SPT blow-count class: N range, then the friction angle φ in degrees for
        // Cen. Coarse, Coarse, Med. and Fine gradation (Meyerhof's ranges, midpoints; Cen. Coarse the top
        // of the coarse range), then the moist unit weight in kN/m³ at the class's Loose, Med. and Dense end.
        public static string CorrelationGranularTable()
        {
            // Must match the embedded resource's manifest name; otherwise the stream is null and
            // the StreamReader constructor throws.
            using (Stream stream = typeof(StringResources).Assembly.GetManifestResourceStream("CorrelationGranularTable.csv"))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
