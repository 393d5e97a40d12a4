/*
 * Enumerations that SoilProject stores as its calculation options, plus numeric codes for
 * applications and licensing. Members with an EnumExtension attribute carry a display label as its
 * first argument.
 */
using System.Xml.Serialization;

namespace SoilOfficeLibrary.BL
{
    public enum FootingType
    {
        [EnumExtension("Spread", null)]
        Spread,
        [EnumExtension("Continuous", null)]
        Continuous,
        [EnumExtension("Mat", null)]
        Mat
    }

    public enum FailureType
    {
        General,
        Local
    }

    public enum EffectiveStratumDepthCriteria
    {
        [EnumExtension("Pressure isobars", null)]
        PressureIsobars,
        [EnumExtension("Multiple of footing width - xB", null)]
        MultipleOfFoundationWidth,
    }

    /// <summary>
    /// SoilProject.GetEsValue switches on this value: Manual reads a breadth-by-LB table entry and
    /// Graph averages the input depth graph.
    /// </summary>
    public enum Es
    {
        [EnumExtension("Weighted average", null)]
        WeightedAverage,
        [EnumExtension("Graph", null)]
        Graph,
        [EnumExtension("Manual", null)]
        Manual
    }

    public enum ExcavationEffect
    {
        [EnumExtension("U.W. (%)", null)]
        UW,
        [EnumExtension("Er/Es", null)]
        ErEs
    }

    public enum InfluenceFactor
    {
        Steinbrenner,
        Das
    }

    public enum EffectLocation
    {
        Center,
        Corner
    }

    /// <summary>
    /// The labels differ from the member names. XmlSerializer writes the member names, so renaming
    /// Normal or Average breaks existing files while the labels can change freely.
    /// </summary>
    public enum I_CalculationMethod
    {
        [EnumExtension("Middle", null)]
        Normal,
        [EnumExtension("(T+4M+B)/6", null)]
        Average
    }

    public enum APPROXIMATE_SlopeType
    {
        [EnumExtension("APPROXIMATE 2/1", null)]
        APPROXIMATE_2_1,
        [EnumExtension("APPROXIMATE 30", null)]
        APPROXIMATE_30,
        [EnumExtension("APPROXIMATE 45", null)]
        APPROXIMATE_45,
        [EnumExtension("Custom", null)]
        Custom
    }

    /// <summary>
    /// SoilProject.Save and Load use SOShear's name string as the encryption key text, so renaming
    /// that member makes earlier project files unreadable.
    /// </summary>
    public enum ApplicationCode
    {
        SOFoundation = 1,
        SOLog = 2,
        SOShear = 3
    }

    /// <summary>
    /// Explicit values keep each code fixed even if members are reordered.
    /// </summary>
    public enum LicenseCommandType
    {
        Run = 1,
        ActivationCode = 2,
        ActivationKey = 3,
        AvailableSession = 4,
        Status = 5,
        LicenseChanged = 6,
        CheckManuallyInternetRequest = 7,
        Deactivate = 8,
        Reactivate = 9
    }

    public enum LicenseStatus
    {
        Deactivated = 0,
        NotInstalled = 1,
        Valid = 2,
        Corrupted = 3,
        CountExceed = 4,
        VendorDeactivated = 5
    }
}
