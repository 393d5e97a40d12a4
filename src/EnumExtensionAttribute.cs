/*
 * Attribute carrying a display title and an optional description, which stays null when the
 * constructor omits it.
 */
using System;

namespace SoilOfficeLibrary.BL
{
    public class EnumExtensionAttribute : Attribute
    {
        public string Title { get; }
        public string Description { get; }

        public EnumExtensionAttribute(string title, string description = null)
        {
            Title = title;
            Description = description;
        }
    }
}
