/*
 * Holds the defaults that a new project converts from this profile's unit system into internal SI
 * units. The tests show an English AllowableSettlement of 1 in becoming 0.0254 m. Enum-typed
 * settings start at each enum's zero value.
 */
namespace SoilOfficeLibrary.BL
{
    // The user's defaults for a new project, in its own UnitSystem (read by SoilProject(Profile)).
    public class Profile
    {
        public UnitSystem UnitSystem { get; set; }
        /// <summary>
        /// Given in the profile's acceleration unit; the default 9.81 fits SI and Metric.
        /// </summary>
        public double Gravity { get; set; } = 9.81;
        public FootingType FootingType { get; set; }
        /// <summary>
        /// Given in the profile's length unit, so the defaults are 1, 2 and 3 m in SI.
        /// </summary>
        public double[] FoundationBreadthList { get; set; } = { 1, 2, 3 };
        public double[] LBList { get; set; } = { 1 };
        public ShearFailureMethod ShearFailureMethod { get; set; }
        public FailureType FailureType { get; set; }
        public double FactorOfSafty { get; set; } = 4;
        public double StrengthReductionFactorPhi { get; set; } = 1;
        public double StrengthReductionFactorC { get; set; } = 1;
        public WaterEffect WaterEffect { get; set; }
        public bool LargeFootingEffect { get; set; }
        // in cm (SI, Metric) or in (English)
        public double AllowableSettlement { get; set; } = 2.54;
        public EffectiveStratumDepthCriteria EffectiveStratumDepthCriteria { get; set; }
        public ObtainingStressMethods EffectiveStratumDepth { get; set; }
        public double I { get; set; } = 0.1;
        public double MultipleB { get; set; } = 1;
        public Es Es { get; set; }
        public ExcavationEffect ExcavationEffect { get; set; }
        public double UW { get; set; }
        public double ErEs { get; set; } = 1;
        public InfluenceFactor InfluenceFactor { get; set; }
        public Rigidity Rigidity { get; set; }
        public EffectLocation EffectLocation { get; set; }
        public Pc Pc { get; set; }
        public ObtainingStressMethods LoadingEffectInConsolidation { get; set; }
        public I_CalculationMethod I_CalculationMethod { get; set; }
    }
}
