/*
 * xUnit tests of SoilProject covering default and English-unit construction, encrypted save and
 * load, cloning with tolerance-based equality, the averaged-parameter table and its derived
 * sub-layers, Es lookup from a manual table or a depth graph, the SPT correlation lookup and unit
 * conversion. Each test builds its own project, and the save test deletes its temp file in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using SoilOfficeLibrary.BL;
using Xunit;

namespace SoilOfficeLibrary.Tests
{
    public class SoilProjectTests
    {
        // Foundation at 1.5 m, water at 3 m; layer 1 from 0 to 2 m, layer 2 from 2 to 10 m in two sub-layers.
        private static SoilProject TwoLayerProject()
        {
            SoilProject project = new SoilProject(new Profile());
            project.FoundationDepth = 1.5;
            project.WaterTableDepth = 3;
            project.UnitWeight = 0.5;
            project.GraphicLayers.Add(new LayerInfo { LayerNo = 1, LayerNumberTitle = "1", Depth = 2, Thickness = 2, Gamma = 18, c_U = 10, Phi_U = 28 });
            project.GraphicLayers.Add(new LayerInfo { LayerNo = 2, LayerNumberTitle = "2", Depth = 10, Thickness = 8, SublayerCount = 2, Gamma = 20, Phi_U = 34 });
            project.EsSetting.EsType = Es.Manual;
            // One Es row per default breadth of 1, 2 and 3 m, each with one value for the single
            // default L/B.
            project.EsSetting.ManualES.AddRange(new[] { new List<double> { 1000 }, new List<double> { 2000 }, new List<double> { 3000 } });
            project.EsSetting.InputGraphES.AddRange(new[] { new double[] { 0, 1000 }, new double[] { 10, 2000 } });
            return project;
        }

        [Fact]
        public void NewProjectTakesTheProfileInInternalUnits()
        {
            SoilProject si = new SoilProject(new Profile());
            Assert.Equal(9.81, si.Gravity);
            Assert.Equal(new List<double> { 1, 2, 3 }, si.FoundationBreadth_List);
            Assert.Equal(new List<double> { 1 }, si.LB_List);
            Assert.Equal(4, si.FactorOfSafty);
            // The profile's 2.54 cm becomes 0.0254 m internally.
            Assert.Equal(0.0254, si.AllowableSettlement, 12);
            Assert.True(si.ExcavationEffectInConsolidation);
            // A null profile yields the same project as a default one.
            Assert.True(new SoilProject((Profile)null).IsEqual(si, 1e-12));

            Profile englishProfile = new Profile { UnitSystem = UnitSystem.English, Gravity = 32.2, FoundationBreadthList = new double[] { 5, 10 }, AllowableSettlement = 1 };
            SoilProject english = new SoilProject(englishProfile);
            // 32.2 ft/s² × 0.3048 gives 9.81456 m/s², and breadths of 5 and 10 ft give 1.524 and
            // 3.048 m.
            Assert.Equal(9.81456, english.Gravity, 9);
            Assert.Equal(new[] { 1.524, 3.048 }, english.FoundationBreadth_List.Select(b => Math.Round(b, 9)));
            Assert.Equal(0.0254, english.AllowableSettlement, 12);
            // Thickness and FoundationDepth both start at 1 ft, stored as 0.3048 m.
            Assert.Equal(0.3048, english.Thickness, 12);
            Assert.Equal(0.3048, english.FoundationDepth, 12);
            // FoundationBreadth_ListUnit converts the stored metres back to the profile's feet.
            Assert.Equal(new[] { 5.0, 10.0 }, english.FoundationBreadth_ListUnit().Select(b => Math.Round(b, 9)));
        }

        [Fact]
        public void SavedProjectLoadsBackEqualFromAnEncryptedFile()
        {
            SoilProject project = TwoLayerProject();
            project.Pc = Pc.OCR;
            // A null setting is saved and comes back as false.
            project.ExcavationEffectInConsolidation = null;
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sof");
            try
            {
                project.Save(path);
                // The file contains no plain-text root element name, so its XML is not stored
                // readably.
                Assert.DoesNotContain("SoilProject", Encoding.UTF8.GetString(File.ReadAllBytes(path)));

                SoilProject loaded = SoilProject.Load(path);
                Assert.True(loaded.IsEqual(project, 1e-12));
                // Load records the path, relinks each layer to its project and points EsSetting's
                // unsaved lists at the project's own lists.
                Assert.Equal(path, loaded.FilePath);
                Assert.All(loaded.GraphicLayers, layer => Assert.Same(loaded, layer.SoilProject));
                Assert.Same(loaded.FoundationBreadth_List, loaded.EsSetting.FoudationBreadthList);
                Assert.Same(loaded.LB_List, loaded.EsSetting.LBList);
                Assert.False(loaded.ExcavationEffectInConsolidation);
            }
            finally
            {
                File.Delete(path);
            }

            // Once the file is gone, Load returns null instead of throwing.
            Assert.Null(SoilProject.Load(path));
            // Unencrypted XML fails decryption.
            Assert.ThrowsAny<CryptographicException>(() => SoilProject.Load(Encoding.UTF8.GetBytes("<SoilProject />")));
        }

        [Fact]
        public void CloneIsEqualAndIndependentWithinTolerance()
        {
            SoilProject project = TwoLayerProject();
            SoilProject clone = (SoilProject)project.Clone();
            Assert.True(clone.IsEqual(project, 1e-12));
            Assert.Same(clone, clone.GraphicLayers[0].SoilProject);

            // A 0.0005 m shift passes within 0.001 and fails within 0.0001.
            clone.FoundationDepth += 0.0005;
            Assert.True(clone.IsEqual(project, 0.001));
            Assert.False(clone.IsEqual(project, 0.0001));
            clone.FoundationDepth = project.FoundationDepth;

            // Layers are copied, not shared: editing the clone's Gamma leaves the original at 18.
            clone.GraphicLayers[0].Gamma = 21;
            Assert.Equal(18, project.GraphicLayers[0].Gamma);
            Assert.False(clone.IsEqual(project, 1e-12));
            clone.GraphicLayers[0].Gamma = 18;

            // The graph point arrays are copied too.
            clone.EsSetting.InputGraphES[1][1] = 2500;
            Assert.Equal(2000, project.EsSetting.InputGraphES[1][1]);
            Assert.False(clone.IsEqual(project, 1e-12));
        }

        [Fact]
        public void AverageOfOneUniformLayerBelowTheFoundationIsTheLayersOwn()
        {
            SoilProject project = new SoilProject(new Profile());
            project.GraphicLayers.Add(new LayerInfo { LayerNo = 1, LayerNumberTitle = "1", Depth = 1, Thickness = 1, Gamma = 16 });
            project.GraphicLayers.Add(new LayerInfo { LayerNo = 2, LayerNumberTitle = "2", Depth = 20, Thickness = 19, Gamma = 18, c_U = 5, Phi_U = 30 });

            // The averages match layer 2's Gamma 18, φ 30 and C 5, while GammaUF takes layer 1's
            // 16.
            DataTable table = project.AverageOfParameterTable;
            // One label column plus one column for each default breadth of 1, 2 and 3 m.
            Assert.Equal(4, table.Columns.Count);
            Assert.Equal(new object[] { "B", "Gamma", "φ", "C", "Thickness" }, table.Rows.Cast<DataRow>().Select(r => r[0]));
            for (int i = 1; i <= 3; i++)
            {
                Assert.Equal(i, Convert.ToDouble(table.Rows[0][i]));
                Assert.Equal(18, Convert.ToDouble(table.Rows[1][i]), 9);
                Assert.Equal(30, Convert.ToDouble(table.Rows[2][i]), 9);
                Assert.Equal(5, Convert.ToDouble(table.Rows[3][i]), 9);
                // The thickness row grows in proportion to B: 0.866, 1.732 and 2.598 m.
                Assert.Equal(i * 0.8660254038, Convert.ToDouble(table.Rows[4][i]), 9);
            }
            Assert.Equal(16, project.GammaUF);
        }

        [Fact]
        public void LayersAreCutAtTheFoundationAndTheWaterTable()
        {
            SoilProject project = TwoLayerProject();
            DataTable table = project.AverageOfParameterTable;

            List<LayerInfo> layers = project.CalculatedLayers;
            // With the foundation at 1.5 m and water at 3 m, layer 1 keeps only 1.5–2 m. Layer 2
            // splits into two equal 4 m sub-layers, 2–6 and 6–10 m, and the water table cuts the
            // first into 2–3 and 3–6 m. A third layer fills 10 to 1000 m. Depths are sub-layer
            // bottoms, and titles number them within each layer.
            Assert.Equal(new[] { "1-1", "2-1", "2-2", "2-3", "3-1" }, layers.Select(l => l.LayerNumberTitle));
            Assert.Equal(new[] { 0.5, 1.5, 4.5, 8.5, 998.5 }, layers.Select(l => Math.Round(l.Depth, 9)));
            Assert.Equal(new[] { 0.5, 1.0, 3.0, 4.0, 990.0 }, layers.Select(l => Math.Round(l.Thickness, 9)));
            // Only sub-layers below 3 m are underwater.
            Assert.Equal(new[] { false, false, true, true, true }, layers.Select(l => l.Underwater));
            // The source layers keep their ground-based depths.
            Assert.Equal(10, project.GraphicLayers[1].Depth);
            Assert.Equal(18, project.GammaUF, 9);
            Assert.Equal(13.5, project.SurchargeStress, 9);

            project.GraphicLayers[0].Gamma = 30;
            // The table is cached: editing a layer changes neither it nor GammaUF until
            // ClearAverageOfParameterTable forces a rebuild, so clear it after editing layers.
            Assert.Same(table, project.AverageOfParameterTable);
            Assert.Equal(18, project.GammaUF, 9);
            project.ClearAverageOfParameterTable();
            Assert.NotSame(table, project.AverageOfParameterTable);
            Assert.Equal(30, project.GammaUF, 9);
        }

        [Fact]
        public void EsComesFromTheManualTableOrTheGraph()
        {
            SoilProject project = new SoilProject(new Profile());
            project.LB_List = new List<double> { 1, 2 };
            project.EsSetting.ManualES.AddRange(new[] { new List<double> { 10, 11 }, new List<double> { 20, 21 }, new List<double> { 30, 31 } });
            project.EsSetting.EsType = Es.Manual;
            // Manual indices count from 1: breadth 2 and L/B 2 pick ManualES[1][1], which is 21.
            Assert.Equal(21, project.GetEsValue(2, 2, 5));

            project.FoundationDepth = 2;
            project.EsSetting.InputGraphES.AddRange(new[] { new double[] { 0, 1000 }, new double[] { 10, 2000 }, new double[] { 20, 2000 } });
            project.EsSetting.EsType = Es.Graph;
            // Graph mode averages Es from the foundation down by the third argument. From 2 to 6
            // m, Es runs linearly from 1200 to 1600, mean 1400. From 2 to 14 m, 8 m averaging 1600
            // plus 4 m at 2000 gives 20800 / 12.
            Assert.Equal(1400, project.GetEsValue(1, 1, 4), 9);
            Assert.Equal(20800.0 / 12, project.GetEsValue(1, 1, 12), 9);
            // Past the last point Es stays at 2000: 12800 + 20000 + 4000 over 20 m gives 1840.
            Assert.Equal(1840, project.GetEsValue(1, 1, 20), 9);
            project.FoundationDepth = 25;
            Assert.Equal(2000, project.GetEsValue(1, 1, 4), 9);
            project.FoundationDepth = 2;
            // Above the first point Es holds at 1000: 2 m at 1000 plus 2 m averaging 1166.67 gives
            // 13000 / 12 over 4 m.
            project.EsSetting.InputGraphES[0] = new double[] { 4, 1000 };
            Assert.Equal(13000.0 / 12, project.GetEsValue(1, 1, 4), 9);

            project.EsSetting.EsType = Es.WeightedAverage;
            // Weighted-average mode returns 0 for this project, which has no layers.
            Assert.Equal(0, project.GetEsValue(1, 1, 4));

            // Choosing Terzaghi replaces the L/B list with 1 and 10.
            project.ShearFailureMethod = ShearFailureMethod.Terzaghi;
            Assert.Equal(new List<double> { 1, 10 }, project.LB_List);
        }

        [Fact]
        public void CorrelationGranularReturnsTheLineOfTheSptClass()
        {
            // The line for class 2 gives φ per gradation and unit weight per density, as strings
            // keyed by column title.
            NameValueCollection values = SoilProject.CorrelationGranular(2);
            Assert.Equal("40", values["Cen. Coarse"]);
            Assert.Equal("36.5", values["Coarse"]);
            Assert.Equal("34", values["Med."]);
            Assert.Equal("32", values["Fine"]);
            Assert.Equal("17", values["Loose"]);
            Assert.Equal("18.5", values["Med. Dense"]);
            Assert.Equal("20", values["Dense"]);
        }

        [Fact]
        public void UnitsConvertBothWaysWithTheirTitles()
        {
            SoilProject project = new SoilProject(new Profile());
            foreach (Unit unit in Enum.GetValues<Unit>())
            {
                foreach (UnitSystem system in Enum.GetValues<UnitSystem>())
                {
                    // Every unit and system round-trips, since UnitConvertFrom multiplies by the
                    // factor that UnitConvertTo divides by.
                    Assert.Equal(12.3, project.UnitConvertFrom(project.UnitConvertTo(12.3, unit, system), unit, system), 9);
                }
            }

            Assert.Equal(3.2808, project.UnitConvertTo(1, Unit.LengthM, UnitSystem.English), 4);
            Assert.Equal(1, project.UnitConvertTo(0.0254, Unit.LengthCmM, UnitSystem.English), 9);
            Assert.Equal(2.54, project.UnitConvertTo(0.0254, Unit.LengthCmM, UnitSystem.SI), 9);
            // 10 / 0.157087 = 63.659 pcf.
            Assert.Equal(63.659, project.UnitConvertTo(10, Unit.Density, UnitSystem.English), 3);
            Assert.Equal(1, project.UnitConvertTo(9.81, Unit.Density, UnitSystem.Metric), 9);
            // Metric Ks and pressure scale by 1000 and by 10 times gravity, so 9810 and 98.1 both
            // give 1.
            Assert.Equal(1, project.UnitConvertTo(9810, Unit.Ks, UnitSystem.Metric), 9);
            Assert.Equal(1, project.UnitConvertTo(98.1, Unit.Pressure, UnitSystem.Metric), 9);
            Assert.Equal(98.1, project.UnitConvertTo(98.1, Unit.Pressure, UnitSystem.SI), 9);

            Assert.Equal("ft", project.UnitTitle(Unit.LengthM, UnitSystem.English));
            Assert.Equal("pcf", project.UnitTitle(Unit.Density, UnitSystem.English));
            Assert.Equal("kg/cm²", project.UnitTitle(Unit.Pressure, UnitSystem.Metric));
            Assert.Equal("kN/m³", project.UnitTitle(Unit.Ks, UnitSystem.SI));
        }
    }
}
