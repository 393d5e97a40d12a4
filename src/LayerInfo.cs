/*
 * Holds one soil layer's identity, geometry, strength values and water state, plus a link back to
 * its project that XML skips. Clone copies shallowly and shares that project reference. IsEqual
 * compares every saved field, doubles within the tolerance and the rest exactly.
 */
using System;
using System.Xml.Serialization;

namespace SoilOfficeLibrary.BL
{
    [Serializable]
    public class LayerInfo : ICloneable
    {
        [XmlIgnore]
        public SoilProject SoilProject { get; set; }
        public int LayerNo { get; set; }
        public string LayerNumberTitle { get; set; }
        /// <summary>
        /// In GraphicLayers this is the bottom below ground; in the project's derived sub-layers it
        /// is measured from the foundation level, as the tests show.
        /// </summary>
        public double Depth { get; set; }
        public double Thickness { get; set; }
        public int SublayerCount { get; set; } = 1;
        public double Gamma { get; set; }
        public double c_U { get; set; }
        public double Phi_U { get; set; }
        public bool Underwater { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public bool IsEqual(LayerInfo layer, double tolerance)
        {
            return LayerNo == layer.LayerNo
                && LayerNumberTitle == layer.LayerNumberTitle
                && Common.DoubleEquals(Depth, layer.Depth, tolerance)
                && Common.DoubleEquals(Thickness, layer.Thickness, tolerance)
                && SublayerCount == layer.SublayerCount
                && Common.DoubleEquals(Gamma, layer.Gamma, tolerance)
                && Common.DoubleEquals(c_U, layer.c_U, tolerance)
                && Common.DoubleEquals(Phi_U, layer.Phi_U, tolerance)
                && Underwater == layer.Underwater;
        }
    }
}
