/*
 * Declares an empty public options class with no members or behaviour.
 */
namespace SoilOfficeLibrary.BL
{
    public class APPROXIMATE_Options
    {
    }
}
