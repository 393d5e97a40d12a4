/*
 * Builds a two-layer project from default profile settings and prints its averaged-parameter table
 * and the sub-layers derived below the foundation. It then saves the project to an encrypted file
 * in the temp folder, loads it back and prints whether the two match within 1e-9.
 */
using System;
using System.Data;
using System.IO;
using SoilOfficeLibrary.BL;

namespace SoilOfficeLibrary.Example
{
    public static class Program
    {
        public static void Main()
        {
            SoilProject project = new SoilProject(new Profile());
            project.ProjectName = "Example";
            project.FoundationDepth = 1.5;
            project.WaterTableDepth = 3;
            // Depth is the layer's bottom below ground, so layer 2 spans 2 to 10 m and Thickness
            // is the difference.
            project.GraphicLayers.Add(new LayerInfo { LayerNo = 1, LayerNumberTitle = "1", Depth = 2, Thickness = 2, Gamma = 18, c_U = 10, Phi_U = 28 });
            project.GraphicLayers.Add(new LayerInfo { LayerNo = 2, LayerNumberTitle = "2", Depth = 10, Thickness = 8, Gamma = 20, c_U = 0, Phi_U = 34 });

            Console.WriteLine("Average of parameters over the failure depth (one column per breadth, m):");
            // The default profile gives breadths of 1, 2 and 3 m, so each row holds a label
            // followed by three values.
            foreach (DataRow row in project.AverageOfParameterTable.Rows)
            {
                Console.WriteLine(string.Join("\t", row.ItemArray));
            }

            Console.WriteLine("Sub-layers (depth and thickness from the foundation level, m):");
            foreach (LayerInfo layer in project.CalculatedLayers)
            {
                Console.WriteLine("{0}\tdepth {1}\tthickness {2}\tunderwater {3}", layer.LayerNumberTitle, layer.Depth, layer.Thickness, layer.Underwater);
            }

            string path = Path.Combine(Path.GetTempPath(), "example.sof");
            project.Save(path);
            SoilProject loaded = SoilProject.Load(path);
            Console.WriteLine("Saved to {0}; the loaded project equals the saved one: {1}", path, loaded.IsEqual(project, 1e-9));
        }
    }
}
