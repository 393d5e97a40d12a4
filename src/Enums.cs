/*
 * Declares enumerations for the library's options: units and unit systems, footing shape and
 * rigidity, shear failure methods, water-effect approaches, user roles, USCS soil classes and
 * stress methods. Some members carry an EnumExtension text that differs from the member name.
 */
namespace SoilOfficeLibrary.BL
{
    public enum Pc
    {
        Auto,
        OCR,
        /// <summary>
        /// C# identifiers cannot hold an apostrophe, so the P'c text is carried by the attribute
        /// instead.
        /// </summary>
        [EnumExtension("P'c")]
        Pc
    }

    public enum Unit
    {
        LengthM,
        LengthCmM,
        Density,
        Ks,
        Angle,
        Pressure,
        Acceleration
    }

    public enum UnitSystem
    {
        SI,
        Metric,
        English
    }
    public enum Shape
    {
        Rectangular,
        Square,
        Strip,
        Circle
    }

    public enum Rigidity
    {
        Flexible,
        Rigid
    }

    public enum ShearFailureMethod
    {
        /// <summary>
        /// These values are set explicitly, so reordering keeps each number, while the other enums
        /// number their members from 0 in declaration order.
        /// </summary>
        Eurocode = 0,
        Hansen = 1,
        Meyerhof = 2,
        Terzaghi = 3,
        Vesic = 4
    }
    
    public enum WaterEffect
    {
        [EnumExtension("Das")]
        B_M_Das,
        [EnumExtension("Bowles")]
        J_E_Bowles    
    }
    
    public enum UserRole
    {
        Administrator,
        Dongle,
        Perpetual,
        /// <summary>
        /// Carries the same text as Perpetual above but keeps its own underlying value.
        /// </summary>
        [EnumExtension("Perpetual")]
        Perpetual2,
        [EnumExtension("Time-Based")]
        TimeBased,
        Demo
    }
    
    public enum USCS
    {
        GW,
        GP,
        /// <summary>
        /// Hyphens cannot appear in identifiers, so dual symbols use underscores and the attribute
        /// holds the hyphenated form.
        /// </summary>
        [EnumExtension("GW-GC")]
        GW_GC,
        [EnumExtension("GW-GM")]
        GW_GM,
        [EnumExtension("GP-GC")]
        GP_GC,
        [EnumExtension("GP-GM")]
        GP_GM,
        GC,
        [EnumExtension("GC-GM")]
        GC_GM,
        GM,
        SW,
        SP,
        [EnumExtension("SW-SC")]
        SW_SC,
        [EnumExtension("SW-SM")]
        SW_SM,
        [EnumExtension("SP-SC")]
        SP_SC,
        [EnumExtension("SP-SM")]
        SP_SM,
        SC,
        [EnumExtension("SC-SM")]
        SC_SM,
        SM,
        CL,
        [EnumExtension("CL-ML")]
        CL_ML,
        ML,
        CH,
        MH,
        OL,
        OH,
        FL,
        Others,
        Rigid
    }
    
    public enum ObtainingStressMethods
    {
        [EnumExtension("Approximate 2V:1H")]
        Approximate,
        [EnumExtension("Boussinesq")]
        Boussinesq,
        [EnumExtension("Westergaard")]
        Westergaard
    }
}
