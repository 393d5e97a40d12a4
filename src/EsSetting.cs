/*
 * Holds how a project obtains Es: the chosen method, a manual table and depth–value graph points,
 * all saved to XML. The breadth and L/B lists are not saved; the tests show them rejoined to the
 * project's own lists on load.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SoilOfficeLibrary.BL
{
    public class EsSetting
    {
        public Es EsType { get; set; }
        [XmlIgnore]
        public List<double> FoudationBreadthList { get; set; }
        [XmlIgnore]
        public List<double> LBList { get; set; }
        // ManualES[b][l]: Es of the b-th foundation breadth and the l-th L/B
        public List<List<double>> ManualES { get; set; } = new List<List<double>>();
        // points { depth below ground, Es } by increasing depth
        public List<double[]> InputGraphES { get; set; } = new List<double[]>();

        public bool IsEqual(EsSetting esSetting, double tolerance)
        {
            return EsType == esSetting.EsType
                && ValuesEqual(ManualES, esSetting.ManualES, tolerance)
                && ValuesEqual(InputGraphES, esSetting.InputGraphES, tolerance);
        }

        /// <summary>
        /// Compares element by element in order, so equal values in another order or count are
        /// different. The covariant IReadOnlyList parameters accept both
        /// List&lt;List&lt;double&gt;&gt; and List&lt;double[]&gt;.
        /// </summary>
        private static bool ValuesEqual(IReadOnlyList<IReadOnlyList<double>> a, IReadOnlyList<IReadOnlyList<double>> b, double tolerance)
        {
            if (a.Count != b.Count)
                return false;
            for (int i = 0; i < a.Count; i++)
            {
                if (a[i].Count != b[i].Count)
                    return false;
                for (int j = 0; j < a[i].Count; j++)
                {
                    if (!Common.DoubleEquals(a[i][j], b[i][j], tolerance))
                        return false;
                }
            }
            return true;
        }
    }
}
