/*
 * Holds one soil project's inputs: footing geometry, water table, strength and settlement options,
 * and the layer profile in GraphicLayers. It also derives averaged layer parameters from them.
 * Projects persist as XML encrypted with the SOShear application code. Load and Clone rebuild what
 * serialization drops: they re-link each layer to its owner and fill the EsSetting breadth and LB
 * lists. CalcAverageOfParameter first runs CalcStrataProperties, which slices the layers below the
 * foundation depth into CalculatedLayers and sets GammaUF and SurchargeStress. It then averages
 * Gamma, φ, C and thickness per breadth into a table that stays cached until
 * ClearAverageOfParameterTable.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using System.Xml.Serialization;
using System.Data;

namespace SoilOfficeLibrary.BL
{
    [Serializable]
    public class SoilProject : ICloneable
    {
        public string ProjectName { get; set; }
        public string Client { get; set; }
        public string Location { get; set; }
        public string ProjectCode { get; set; }
        public DateTime DateTime { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// Not saved. Load(string) sets it from the path it read, while Load(byte[]) and Clone
        /// leave it null.
        /// </summary>
        [XmlIgnore]
        public string FilePath { get; set; }
        /// <summary>
        /// Not written to the XML, so a loaded or cloned project starts with false.
        /// </summary>
        [XmlIgnore]
        public bool Unmodifiable;

        public object Clone()
        {
            // Deep copy by an XML round trip. Members marked XmlIgnore are lost in it, which is
            // why the assignments below restore layer links, the EsSetting lists and UnitSystem.
            SoilProject result = Common.xmlDeserializeObject<SoilProject>(Common.XmlSerializeObject(this));
            // Each deserialized layer is pointed at the new copy rather than left unlinked.
            foreach (LayerInfo layer in result.GraphicLayers)
            {
                layer.SoilProject = result;
            }
            // Taken from this instance, not from the deserialized copy.
            result.EsSetting.FoudationBreadthList = this.EsSetting.FoudationBreadthList;
            result.EsSetting.LBList = this.EsSetting.LBList;
			// UnitSystem is XmlIgnore, so it would otherwise fall back to its default in the copy.
			result.UnitSystem = this.UnitSystem;
            return result;
        }

        public void Save(string path)
        {
            // Serializes, encrypts with the SOShear code name as key text, and overwrites any
            // existing file at path.
            File.WriteAllBytes(path, Common.EncryptByteArray(Common.XmlSerializeObject(this), ApplicationCode.SOShear.ToString()));
        }

        /// <summary>
        /// Returns null for a missing file instead of throwing. On success the path is remembered
        /// in FilePath.
        /// </summary>
        public static SoilProject Load(string path)
        {
            if (!File.Exists(path))
                return null;
            SoilProject result = Load(File.ReadAllBytes(path));
            if (result.ExcavationEffectInConsolidation == null)
                result.ExcavationEffectInConsolidation = (result.Pc == BL.Pc.OCR) ? false : true;
            result.FilePath = path;
            return result;
        }

        /// <summary>
        /// Reverses Save: decrypts with the same key text, then deserializes. A file without
        /// ExcavationEffectInConsolidation gets false when Pc is OCR and true otherwise.
        /// </summary>
        public static SoilProject Load(byte[] sofFileContent)
        {
            SoilProject result = Common.xmlDeserializeObject<SoilProject>(Common.DecryptByteArray(sofFileContent, BL.ApplicationCode.SOShear.ToString()));
            if (result.ExcavationEffectInConsolidation == null)
                result.ExcavationEffectInConsolidation = (result.Pc == BL.Pc.OCR) ? false : true;
            foreach (LayerInfo layer in result.GraphicLayers)
            {
                layer.SoilProject = result;
            }
            // LB_List is read through its getter, so with Terzaghi EsSetting receives a fresh {1,
            // 10} list rather than _LB_List.
            result.EsSetting.FoudationBreadthList = result.FoundationBreadth_List;
            result.EsSetting.LBList = result.LB_List;
            return result;
        }

        public double Gravity { get; set; }
        private double _T = 1;
        /// <summary>
        /// Serialized under the short element names T, D, Dw and UW. Changing these names stops
        /// existing files from loading these values.
        /// </summary>
        [XmlElement("T")]
        public double Thickness { get { return _T; } set { _T = value; } }
        private double _D = 1;
        [XmlElement("D")]
        public double FoundationDepth { get { return _D; } set { _D = value; } }
        /// <summary>
        /// The default puts the water table at double.MaxValue. No layer in CalcStrataProperties is
        /// then split at it or marked underwater unless a depth is set.
        /// </summary>
        private double _Dw = double.MaxValue;
        [XmlElement("Dw")]
        public double WaterTableDepth { get { return _Dw; } set { _Dw = value; } }
        public FootingType FootingType { get; set; }
        public List<double> FoundationBreadth_List = new List<double>();

        /// <summary>
        /// Returns breadths converted with UnitConvertTo and Unit.LengthM when the project is
        /// English. Otherwise it returns the stored list itself, so changes to the result change
        /// the project.
        /// </summary>
        public List<double> FoundationBreadth_ListUnit()
        {
            if (UnitSystem == BL.UnitSystem.English)
                return FoundationBreadth_List.Select(c => UnitConvertTo(c, Unit.LengthM, BL.UnitSystem.English)).ToList();
            return FoundationBreadth_List;
        }
		
        /// <summary>
        /// This public field is what XML stores and IsEqual compares. LB_List is XmlIgnore, so the
        /// stored list is kept even while Terzaghi hides it.
        /// </summary>
        public List<double> _LB_List = new List<double>();
        [XmlIgnore]
        public List<double> LB_List
        {
            get 
            {
                // For Terzaghi each read builds a new {1, 10} list, so edits to the returned list
                // are lost. The setter still writes _LB_List.
                if (ShearFailureMethod == BL.ShearFailureMethod.Terzaghi) 
                    return new List<double>() { 1, 10 };
                return _LB_List; 
            }
            set { _LB_List = value; }
        }
        public ShearFailureMethod ShearFailureMethod { get; set; }
        public FailureType FailureType { get; set; }

        private double _FactorOfSafty = 4;
        public double FactorOfSafty { get { return _FactorOfSafty; } set { _FactorOfSafty = value; } }
        public double StrengthReductionFactorC = 1;
        public double StrengthReductionFactorPhi = 1;
        public WaterEffect WaterEffect { get; set; }
        public bool LargeFootingEffect { get; set; }

        [XmlIgnore]
        public double SettlementPrecision = 0.005;
        public double AllowableSettlement = 0.0254;
        public EffectiveStratumDepthCriteria EffectiveStratumDepthCriteria { get; set; }
        public double MultipleB = 1;
        public ObtainingStressMethods EffectiveStratumDepth { get; set; }

        private double _I = 0.1;
        public double I { get { return _I; } set { _I = value; } }
        public double ErEs = 1;
        public EsSetting EsSetting { get; set; }
        public ExcavationEffect ExcavationEffect { get; set; }
        private double _UW;
        [XmlElement("UW")]
        public double UnitWeight { get { return _UW; } set { _UW = value; } }
        /// <summary>
        /// No constructor sets it, so it keeps double.MaxValue unless assigned. IsEqual compares
        /// it.
        /// </summary>
        public double RigidZ = double.MaxValue;
        public InfluenceFactor InfluenceFactor { get; set; }
        public Rigidity Rigidity { get; set; }
        public EffectLocation EffectLocation { get; set; }
        public Pc Pc { get; set; }
        public ObtainingStressMethods LoadingEffectInConsolidation { get; set; }
        public I_CalculationMethod I_CalculationMethod { get; set; }
        public bool? ExcavationEffectInConsolidation { get; set; }
        public double AlphaConsolidation { get; set; }
        public APPROXIMATE_Options Approximate_Options { get; set; }

        [XmlIgnore]
        public BL.UnitSystem UnitSystem { get; set; }

        /// <summary>
        /// Parameterless constructor, as XmlSerializer requires. It leaves
        /// ExcavationEffectInConsolidation null so Load can tell the value was absent from the file
        /// and derive it from Pc.
        /// </summary>
        public SoilProject()
        {
            AlphaConsolidation = 1;
            GraphicLayers = new List<LayerInfo>();
            EsSetting = new EsSetting();
            DateTime = DateTime.Now;
        }
        /// <summary>
        /// Seeds a new project from profile defaults, using a new Profile when none is given.
        /// Gravity is assigned before the other conversions because UnitConvertFrom passes the
        /// current Gravity on to Common.
        /// </summary>
        public SoilProject(BL.Profile profile)
        {
            AlphaConsolidation = 1;
            ExcavationEffectInConsolidation = true;
            GraphicLayers = new List<LayerInfo>();
            EsSetting = new EsSetting();
            DateTime = DateTime.Now;

            if (profile == null)
                profile = new BL.Profile();
            UnitSystem = profile.UnitSystem;
            Gravity = UnitConvertFrom(profile.Gravity, BL.Unit.Acceleration, profile.UnitSystem);
            FootingType = profile.FootingType;

            double[] FoundationBreadthList = profile.FoundationBreadthList;
            // In English, the breadths and the default Thickness and FoundationDepth (1 each) are
            // converted with Unit.LengthM. Other unit systems keep the values unchanged.
            if (profile.UnitSystem == BL.UnitSystem.English)
            {
                FoundationBreadthList = profile.FoundationBreadthList.Select(c => UnitConvertFrom(c, BL.Unit.LengthM, BL.UnitSystem.English)).ToArray();
                Thickness = UnitConvertFrom(Thickness, BL.Unit.LengthM, BL.UnitSystem.English);
                FoundationDepth = UnitConvertFrom(FoundationDepth, BL.Unit.LengthM, BL.UnitSystem.English);
            }

            FoundationBreadth_List = new List<double>(FoundationBreadthList);
            // The setter stores a new list copied from the profile array into _LB_List.
            LB_List = new List<double>(profile.LBList);
            ShearFailureMethod = profile.ShearFailureMethod;
            FailureType = profile.FailureType;
            FactorOfSafty = profile.FactorOfSafty;
            StrengthReductionFactorPhi = profile.StrengthReductionFactorPhi;
            StrengthReductionFactorC = profile.StrengthReductionFactorC;
            WaterEffect = profile.WaterEffect;
            LargeFootingEffect = profile.LargeFootingEffect;
            AllowableSettlement = UnitConvertFrom(profile.AllowableSettlement, BL.Unit.LengthCmM, profile.UnitSystem);
            EffectiveStratumDepthCriteria = profile.EffectiveStratumDepthCriteria;
            EffectiveStratumDepth = profile.EffectiveStratumDepth;
            I = profile.I;
            MultipleB = profile.MultipleB;
            // The Es choice lives on EsSetting, not on the project.
            EsSetting.EsType = profile.Es;
            ExcavationEffect = profile.ExcavationEffect;
            UnitWeight = profile.UW;
            ErEs = profile.ErEs;
            InfluenceFactor = profile.InfluenceFactor;
            Rigidity = profile.Rigidity;
            EffectLocation = profile.EffectLocation;
            Pc = profile.Pc;
            LoadingEffectInConsolidation = profile.LoadingEffectInConsolidation;
            I_CalculationMethod = profile.I_CalculationMethod;
        }
        
        /// <summary>
        /// Stores the given lists themselves, not copies. Gravity, UnitSystem and the other options
        /// stay at their defaults.
        /// </summary>
        public SoilProject(List<double> lbList, List<double> foundationBreadthList)
        {
            AlphaConsolidation = 1;
            ExcavationEffectInConsolidation = true;
            GraphicLayers = new List<LayerInfo>();
            EsSetting = new EsSetting();
            DateTime = DateTime.Now;
		
            LB_List = lbList;
            FoundationBreadth_List = foundationBreadthList;
        }

        /// <summary>
        /// The persisted input profile. CalcStrataProperties reads it in order, expecting layers
        /// listed from the surface down.
        /// </summary>
        public List<LayerInfo> GraphicLayers { get; set; }
        /// <summary>
        /// Rebuilt on every CalcStrataProperties call and never saved.
        /// </summary>
        [XmlIgnore]
        public List<LayerInfo> CalculatedLayers { get; set; }
        [XmlIgnore]
        public double GammaUF { get; set; }
        [XmlIgnore]
        public double SurchargeStress { get; set; }
        /// <summary>
        /// Equals the overburden sum J from CalcStrataProperties when FoundationDepth &gt; 0. For
        /// example, 1 m at Gamma 18 and 0.5 m at 19 above D = 1.5 give J = 27.5, GammaUF ≈ 18.33
        /// and UltimateSurcharge = 27.5.
        /// </summary>
        [XmlIgnore]
        public double UltimateSurcharge { get { return GammaUF * FoundationDepth; } }
        public double GammaW { get { return Gravity * 1.0; } }
        public double StripFactor { get; set; }

        /// <summary>
        /// Lazily computed and cached. After changing layers, breadths or depths, call
        /// ClearAverageOfParameterTable, or the old table is returned. If no layer reaches below
        /// the foundation, nothing is cached, so every read recomputes and returns null.
        /// </summary>
        public DataTable AverageOfParameterTable
        {
            get
            {
                if (_AverageOfParameterTable == null)
                    CalcAverageOfParameter();
                return _AverageOfParameterTable;
            }
        }

        private DataTable _AverageOfParameterTable;

        public void ClearAverageOfParameterTable()
        {
            _AverageOfParameterTable = null;
        }

        //مقادیر میانگین این بالا
        public void CalcAverageOfParameter()
        {
            // Rebuilding the strata first makes each call reflect the current GraphicLayers and
            // FoundationDepth.
            CalcStrataProperties();
            if (CalculatedLayers.Count == 0) return;

            DataTable dt = new DataTable();
            // The unnamed first column holds the row labels, followed by one column per breadth
            // named by its ToString(). A duplicated breadth makes DataTable throw
            // DuplicateNameException.
            dt.Columns.Add("");
            for (int i = 0; i < FoundationBreadth_List.Count; i++)
            {
                dt.Columns.Add(FoundationBreadth_List[i].ToString());
            }

            //محاسبات مربوط به اثر ضخامت
            int n = FoundationBreadth_List.Count;
            double[] TiArray = new double[n];
            double[] FiArray = new double[n];
            double[] gamaiArray = new double[n];
            double[] CiArray = new double[n];

            for (int i = 0; i < n; i++)
            {
                double TiOrg = 0.0;
                double Ti = 0.0;
                double FiOrg = CalculatedLayers[0].Phi_U;
                double B = FoundationBreadth_List[i];

                // Fixed-point iteration run exactly 10 times with no convergence test. Depth Ti =
                // 0.5·B·tan(45° + φ/2), then φ becomes the atan of the thickness-weighted mean of
                // tan(Phi_U) down to Ti. Example: B = 2, with 1 m at φ 30 over φ 20, gives Ti ≈
                // 1.732 and φ ≈ 25.98, so the next Ti ≈ 1.60. If Ti passes all layers, φ stays
                // unchanged.
                for (int t = 0; t < 10; t++)
                {
                    TiOrg = Ti = 0.5 * B * Math.Tan(Common.DegreeToRadian(45 + FiOrg / 2));
                    double JofTanFi = 0.0;
                    foreach (LayerInfo info in CalculatedLayers)
                    {
                        if (TiOrg > info.Thickness)
                        {
                            JofTanFi += info.Thickness * Math.Tan(info.Phi_U * Math.PI / 180);
                            TiOrg -= info.Thickness;
                        }
                        else
                        {
                            JofTanFi += TiOrg * Math.Tan(info.Phi_U * Math.PI / 180);
                            FiOrg = Math.Atan(JofTanFi / Ti) * 180 / Math.PI;
                            break;
                        }
                    }
                }
                TiArray[i] = Ti;
                FiArray[i] = FiOrg;
                //محاسبه مقدار گاماب و سی و 
                double Jofgamaihi = 0.0;
                double JofCihi = 0.0;
                // The same walk down to Ti produces thickness-weighted means of Gamma and c_U. If
                // Ti exceeds the total layer thickness, both entries stay 0.
                TiOrg = Ti;
                foreach (LayerInfo info in CalculatedLayers)
                {
                    if (TiOrg > info.Thickness)
                    {
                        Jofgamaihi += info.Thickness * info.Gamma;
                        JofCihi += info.Thickness * info.c_U;
                        TiOrg -= info.Thickness;

                    }
                    else
                    {
                        Jofgamaihi += TiOrg * info.Gamma;
                        gamaiArray[i] = Jofgamaihi / Ti;
                        JofCihi += TiOrg * info.c_U;
                        CiArray[i] = JofCihi / Ti;
                        break;
                    }
                }
            }

            // Rows are added in the fixed order B, Gamma, φ, C, Thickness. Readers can locate them
            // by position or by the first-column label.
            DataRow r1 = dt.NewRow();
            DataRow r2 = dt.NewRow();
            DataRow r3 = dt.NewRow();
            DataRow r4 = dt.NewRow();
            DataRow r5 = dt.NewRow();
            r1[0] = "B";
            r2[0] = "Gamma";
            r3[0] = "φ";
            r4[0] = "C";
            r5[0] = "Thickness";

            for (int i = 0; i < FoundationBreadth_List.Count; i++)
            {

                r1[i + 1] = FoundationBreadth_List[i];
                r2[i + 1] = gamaiArray[i];
                r3[i + 1] = FiArray[i];
                r4[i + 1] = CiArray[i];
                r5[i + 1] = TiArray[i];
            }
            dt.Rows.Add(r1);
            dt.Rows.Add(r2);
            dt.Rows.Add(r3);
            dt.Rows.Add(r4);
            dt.Rows.Add(r5);
            _AverageOfParameterTable = dt;
        }

        /// <summary>
        /// Treats each layer's Depth as its bottom and Depth − Thickness as its top. Layers must be
        /// listed from the surface down and be contiguous from 0, because depZ assumes hOfDepD
        /// equals the current slice top. A SublayerCount of 0 makes the decimal cast of the slice
        /// thickness throw OverflowException.
        /// </summary>
        private void CalcStrataProperties()
        {
            CalculatedLayers = new List<LayerInfo>();
            double J = 0.0;
            // Depths use decimal so sums of slice thicknesses compare against baseD without binary
            // rounding drift.
            decimal baseD = (decimal)FoundationDepth;
            decimal lastDepth;

            int k = 1;
            int k2 = 1;
            bool underwater = false;
            decimal hOfDepD;
            hOfDepD = 0;
            decimal depZ;
            LayerInfo lastInfo;
            foreach (LayerInfo info in GraphicLayers)
            {
                // A layer whose bottom is above the foundation base only adds overburden weight to
                // J.
                if ((decimal)info.Depth < baseD)
                {
                    J += info.Thickness * info.Gamma;
                    hOfDepD += (decimal)info.Thickness;
                }
                else
                {
                    decimal sublayerThickness = (decimal)(info.Thickness / info.SublayerCount);
                    decimal firstDepth = (decimal)(info.Depth - info.Thickness);
                    decimal secondDepth = firstDepth + sublayerThickness;

                    //برای زیر آب

                    if ((double)firstDepth >= WaterTableDepth)
                        underwater = true;

                    k2 = 1;
                    for (int i = 0; i < info.SublayerCount; i++)
                    {
                        if (secondDepth <= baseD)
                        {
                            J += (double)sublayerThickness * info.Gamma;
                            hOfDepD += sublayerThickness;
                        }
                        else if (baseD < secondDepth && baseD > firstDepth)
                        {
                            // Slice straddling the base: the part above is added to J and the
                            // slice restarts at baseD. Example: baseD = 1.5 with layer 1 spanning
                            // 0–2 m in two slices. Slice 0–1 adds 1·Gamma, then slice 1–2 adds
                            // 0.5·Gamma and yields sublayer "1-1" from 1.5 to 2.
                            depZ = baseD - hOfDepD;
                            J += (double)depZ * info.Gamma;
                            hOfDepD += depZ;

                            firstDepth = baseD;
                            if ((double)firstDepth >= WaterTableDepth)
                                underwater = true;

                            // A water table strictly inside the slice splits it in two. The upper
                            // piece keeps the current underwater flag, the lower piece is marked
                            // underwater, and each piece takes the next LayerNo and title suffix.
                            if (WaterTableDepth > (double)firstDepth && WaterTableDepth < (double)secondDepth)
                            {
                                LayerInfo temp = (LayerInfo)info.Clone();
                                temp.Thickness = WaterTableDepth - Convert.ToDouble(firstDepth);
                                temp.Depth = WaterTableDepth;
                                temp.LayerNo = k++;
                                temp.LayerNumberTitle = String.Format("{0}-{1}", info.LayerNo, k2++);
                                temp.Underwater = underwater;
                                hOfDepD += (decimal)temp.Thickness;
                                underwater = true;
                                firstDepth = (decimal)WaterTableDepth;
                                CalculatedLayers.Add(temp);

                                temp = (LayerInfo)info.Clone();
                                temp.Thickness = (double)secondDepth - CalculatedLayers.Last().Depth;
                                temp.Depth = CalculatedLayers.Last().Depth + temp.Thickness;
                                temp.LayerNo = k++;
                                temp.LayerNumberTitle = String.Format("{0}-{1}", info.LayerNo, k2++);
                                temp.Underwater = underwater;
                                hOfDepD += (decimal)temp.Thickness;
                                CalculatedLayers.Add(temp);
                            }
                            else
                            {
                                LayerInfo temp = (LayerInfo)info.Clone();
                                temp.Thickness = (double)(secondDepth - firstDepth);
                                temp.Depth = (double)secondDepth;
                                temp.LayerNo = k++;
                                temp.LayerNumberTitle = String.Format("{0}-{1}", info.LayerNo, k2++);
                                temp.Underwater = underwater;
                                hOfDepD += (decimal)temp.Thickness;
                                CalculatedLayers.Add(temp);
                            }
                        }
                        else if (secondDepth > baseD)
                        {
                            // Slice wholly below the base, split at the water table the same way.
                            if (WaterTableDepth > (double)firstDepth && WaterTableDepth < (double)secondDepth)
                            {
                                LayerInfo temp = (LayerInfo)info.Clone();
                                temp.Thickness = WaterTableDepth - Convert.ToDouble(firstDepth);
                                temp.Depth = WaterTableDepth;
                                temp.LayerNo = k++;
                                temp.LayerNumberTitle = String.Format("{0}-{1}", info.LayerNo, k2++);
                                temp.Underwater = underwater;
                                hOfDepD += (decimal)temp.Thickness;
                                underwater = true;
                                firstDepth = (decimal)WaterTableDepth;
                                CalculatedLayers.Add(temp);

                                temp = (LayerInfo)info.Clone();
                                temp.Thickness = (double)secondDepth - CalculatedLayers.Last().Depth;
                                temp.Depth = CalculatedLayers.Last().Depth + temp.Thickness;
                                temp.LayerNo = k++;
                                temp.LayerNumberTitle = String.Format("{0}-{1}", info.LayerNo, k2++);
                                temp.Underwater = underwater;
                                hOfDepD += (decimal)temp.Thickness;
                                CalculatedLayers.Add(temp);
                            }
                            else
                            {
                                LayerInfo temp = (LayerInfo)info.Clone();
                                temp.Thickness = (double)(secondDepth - firstDepth);
                                temp.Depth = (double)secondDepth;
                                temp.LayerNo = k++;
                                temp.LayerNumberTitle = String.Format("{0}-{1}", info.LayerNo, k2++);
                                temp.Underwater = underwater;
                                hOfDepD += (decimal)temp.Thickness;
                                CalculatedLayers.Add(temp);
                            }
                        }

                        // برای زیر آب
                        firstDepth = secondDepth;
                        // The flag only ever turns on, so once a slice top reaches the water table
                        // every later sublayer is underwater.
                        if ((double)firstDepth >= WaterTableDepth)
                            underwater = true;

                        secondDepth = firstDepth + sublayerThickness;

                        // The last slice ends exactly at the layer bottom, so division rounding
                        // leaves no gap. With SublayerCount 1 this never fires and the single
                        // slice spans the whole layer.
                        if (i == info.SublayerCount - 2)
                            secondDepth = (decimal)info.Depth;
                    }
                }
            }
            // Depths become relative to the foundation base, while lastDepth keeps the last
            // absolute bottom.
            lastDepth = 0;
            lastInfo = null;
            foreach (LayerInfo info in CalculatedLayers)
            {
                lastDepth = (decimal)info.Depth;
                info.Depth -= FoundationDepth;
                lastInfo = info;
            }
            // Extends the profile with a copy of the last sublayer down to absolute depth 1000.
            // Example: last "3-2" ending at 12 m with D = 2 gives depth 998, thickness 988 and
            // title "4-1". The title must start with an integer or int.Parse throws.
            if (lastDepth < 1000 && lastInfo != null)
            {
                LayerInfo temp = (LayerInfo)lastInfo.Clone();
                temp.Depth = 1000 - FoundationDepth;
                temp.Thickness = temp.Depth - lastInfo.Depth;
                temp.LayerNo++;
                temp.LayerNumberTitle = String.Format("{0}-1", int.Parse(temp.LayerNumberTitle.Split(new char[] { '-' })[0]) + 1);
                CalculatedLayers.Add(temp);
            }
            // J is the sum of Thickness·Gamma above the base. GammaUF is its mean over
            // FoundationDepth, and a depth of zero or less sets both results to 0 instead of
            // dividing.
            if (FoundationDepth > 0)
            {
                SurchargeStress = J * UnitWeight;
                GammaUF = J / FoundationDepth;
            }
            else
            {
                SurchargeStress = 0;
                GammaUF = 0;
            }
        }

        /// <summary>
        /// z is measured from the foundation base. Manual looks up breadth and ltoB by exact double
        /// equality, so a value not in the lists gives index -1. Graph returns the mean of the
        /// piecewise-linear graph between FoundationDepth and the absolute depth of z. The graph
        /// points are [depth, value] in ascending depth. Example: points (0,10) and (4,30) with D =
        /// 2 and z = 2 integrate to 50 and return 25. A z of 0 divides by zero.
        /// </summary>
        public double GetEsValue(double breadth, double ltoB, double z)
        {
            switch (EsSetting.EsType)
            {
                case Es.Manual:
                    {
                        int b = FoundationBreadth_List.IndexOf(breadth);
                        int l = LB_List.IndexOf(ltoB);
                        return EsSetting.ManualES[b][l];
                    }
                case Es.Graph:
                    {
                        z = z + FoundationDepth;
                        double depD = FoundationDepth;
                        double startPoint = double.NaN;
                        double startPointValue = double.NaN;

                        double endPoint = double.NaN;
                        double endPointValue = double.NaN;

                        double[] previousPoint = null;

                        double J = 0.0;
                        bool endByZ = false;
                        foreach (double[] point in EsSetting.InputGraphES)
                        {
                            if (depD >= point[0])
                            {
                                previousPoint = point;
                                continue;
                            }

                            if (double.IsNaN(startPoint))
                            {
                                // When the first point below the base has no predecessor, a flat
                                // segment at that point's value is assumed from the base.
                                previousPoint = previousPoint ?? new double[] { depD, point[1] };
                                startPoint = Math.Max(depD, previousPoint[0]);
                                //مقدار معادل نقطه شروع روی خطی که بین دو نقطه تشکیل شده
                                startPointValue = (point[1] - previousPoint[1]) / (point[0] - previousPoint[0]) * (startPoint - previousPoint[0]) + previousPoint[1];
                            }
                            else
                            {
                                startPoint = previousPoint[0];
                                startPointValue = previousPoint[1];
                            }

                            if (z > point[0])
                            {
                                endPoint = point[0];
                                endPointValue = point[1];
                            }
                            else
                            {
                                endPoint = z;
                                //مقدار معادل نقطه پایان روی خطی که بین دو نقطه تشکیل شده
                                endPointValue = (point[1] - previousPoint[1]) / (point[0] - previousPoint[0]) * (endPoint - previousPoint[0]) + previousPoint[1];
                                endByZ = true;
                            }

                            J += ((endPointValue + startPointValue) / 2.0) * (endPoint - startPoint);

                            //آماده سازی برای تکرار بعدی
                            previousPoint = point;

                            if (endByZ)
                                break;
                        }
                        // Past the last graph point the last value is held constant down to z.
                        // Math.Max starts that stretch at the base when the whole graph lies above
                        // it. An empty graph leaves previousPoint null here.
                        if (z > previousPoint[0])
                            J += (z - Math.Max(depD, previousPoint[0])) * previousPoint[1];

                        return J / (z - FoundationDepth);
                    }

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Reads row sptIndex of the resource table, split on '\n' with any trailing '\r' removed.
        /// Columns 1 to 7 are parsed and returned by name, and column 0 is skipped. Parsing and
        /// ToString use the current culture, and an out-of-range index throws.
        /// </summary>
        public static NameValueCollection CorrelationGranular(int sptIndex)
        {
            string[] lines = StringResources.CorrelationGranularTable().Split(new char[] { '\n' });
            NameValueCollection res = new NameValueCollection();
            string line = lines[sptIndex].Trim(new char[] { '\r' });

            res.Add("Cen. Coarse", double.Parse(line.Split(new char[] { ',' })[1]).ToString());
            res.Add("Coarse", double.Parse(line.Split(new char[] { ',' })[2]).ToString());
            res.Add("Med.", double.Parse(line.Split(new char[] { ',' })[3]).ToString());
            res.Add("Fine", double.Parse(line.Split(new char[] { ',' })[4]).ToString());
            res.Add("Loose", double.Parse(line.Split(new char[] { ',' })[5]).ToString());
            res.Add("Med. Dense", double.Parse(line.Split(new char[] { ',' })[6]).ToString());
            res.Add("Dense", double.Parse(line.Split(new char[] { ',' })[7]).ToString());
            return res;
        }

        /// <summary>
        /// Delegates to Common with this project's Gravity, so results can depend on Gravity being
        /// set first.
        /// </summary>
        public double UnitConvertTo(double inputValue, Unit unit, UnitSystem unitSystem)
        {
            return Common.UnitConvertTo(inputValue, unit, unitSystem, Gravity);
        }
        public double UnitConvertFrom(double inputValue, Unit unit, UnitSystem unitSystem)
        {
            return Common.UnitConvertFrom(inputValue, unit, unitSystem, Gravity);
        }
        public string UnitTitle(Unit unit, UnitSystem unitSystem)
        {
            return Common.UnitTitle(unit, unitSystem);
        }

        /// <summary>
        /// Compares strings and enums exactly and doubles within tolerance. Dates count only by
        /// calendar day, and layers are compared pairwise in order. Members not checked here, such
        /// as AllowableSettlement, AlphaConsolidation and ExcavationEffectInConsolidation, never
        /// affect the result.
        /// </summary>
        public bool IsEqual(SoilProject soilProject, Double tolerance)
        {

            if (Client != soilProject.Client)
                return false;

            if (Comment != soilProject.Comment)
                return false;

            if (!Common.DoubleEquals(FoundationDepth, soilProject.FoundationDepth, tolerance))
                return false;

            if (DateTime.Date != soilProject.DateTime.Date)
                return false;

            if (!Common.DoubleEquals(WaterTableDepth, soilProject.WaterTableDepth, tolerance))
                return false;

            if (EffectiveStratumDepth != soilProject.EffectiveStratumDepth)
                return false;

            if (EffectiveStratumDepthCriteria != soilProject.EffectiveStratumDepthCriteria)
                return false;

            if (EffectLocation != soilProject.EffectLocation)
                return false;

            if (ExcavationEffect != soilProject.ExcavationEffect)
                return false;

            if (!Common.DoubleEquals(FactorOfSafty, soilProject.FactorOfSafty, tolerance))
                return false;

            if (FailureType != soilProject.FailureType)
                return false;

            if (FootingType != soilProject.FootingType)
                return false;

            if (!Common.DoubleEquals(Gravity, soilProject.Gravity, tolerance))
                return false;

            if (!Common.DoubleEquals(I, soilProject.I, tolerance))
                return false;

            if (I_CalculationMethod != soilProject.I_CalculationMethod)
                return false;

            if (InfluenceFactor != soilProject.InfluenceFactor)
                return false;

            if (LargeFootingEffect != soilProject.LargeFootingEffect)
                return false;

            if (LoadingEffectInConsolidation != soilProject.LoadingEffectInConsolidation)
                return false;

            if (Location != soilProject.Location)
                return false;

            if (!Common.DoubleEquals(MultipleB, soilProject.MultipleB, tolerance))
                return false;

            if (Pc != soilProject.Pc)
                return false;

            if (ProjectCode != soilProject.ProjectCode)
                return false;

            if (ProjectName != soilProject.ProjectName)
                return false;

            if (Rigidity != soilProject.Rigidity)
                return false;

            if (!Common.DoubleEquals(RigidZ, soilProject.RigidZ, tolerance))
                return false;

            if (ShearFailureMethod != soilProject.ShearFailureMethod)
                return false;

            if (!Common.DoubleEquals(StrengthReductionFactorC, soilProject.StrengthReductionFactorC, tolerance))
                return false;

            if (!Common.DoubleEquals(StrengthReductionFactorPhi, soilProject.StrengthReductionFactorPhi, tolerance))
                return false;

            if (!Common.DoubleEquals(Thickness, soilProject.Thickness, tolerance))
                return false;

            if (!Common.DoubleEquals(UnitWeight, soilProject.UnitWeight, tolerance))
                return false;

            if (!Common.DoubleEquals(ErEs, soilProject.ErEs, tolerance))
                return false;

            if (WaterEffect != soilProject.WaterEffect)
                return false;

            if (GraphicLayers.Count != soilProject.GraphicLayers.Count)
                return false;

            int index = 0;
            foreach (LayerInfo layer in GraphicLayers)
            {
                if (!layer.IsEqual(soilProject.GraphicLayers[index], tolerance))
                    return false;
                index++;
            }

            // Lists are compared as '|'-joined text, so they must match exactly with no tolerance.
            // _LB_List is used, so the fixed Terzaghi list plays no part.
            if (string.Join("|", FoundationBreadth_List) != string.Join("|", soilProject.FoundationBreadth_List))
                return false;

            if (string.Join("|", _LB_List) != string.Join("|", soilProject._LB_List))
                return false;

            if (!EsSetting.IsEqual(soilProject.EsSetting, tolerance))
                return false;

            return true;
        }
    }
}
