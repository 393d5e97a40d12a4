/*
 * Static helpers for XML serialization to and from byte arrays, password-based AES encryption,
 * conversion between internal SI values and SI, Metric or English display units, and tolerant
 * comparison of doubles. Take bytes from XmlSerializeObject, encrypt them, then decrypt them with
 * the same password: xmlDeserializeObject of the matching type rebuilds the object.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace SoilOfficeLibrary.BL
{
    public static class Common
    {
        /// <summary>
        /// The salt is fixed, so changing it stops files encrypted before the change from
        /// decrypting to their content.
        /// </summary>
        private static readonly byte[] KeySalt = Encoding.UTF8.GetBytes("SoilOfficeLibrary.BL");

        public static byte[] XmlSerializeObject(object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // The output is UTF-8 without a byte-order mark. The writer is disposed before
                // ToArray, so its buffered output reaches the stream.
                using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                {
                    new XmlSerializer(obj.GetType()).Serialize(writer, obj);
                }
                return stream.ToArray();
            }
        }

        public static T xmlDeserializeObject<T>(byte[] content)
        {
            using (MemoryStream stream = new MemoryStream(content))
            {
                // T must be the serialized type; a different root element makes XmlSerializer
                // throw InvalidOperationException.
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        public static byte[] EncryptByteArray(byte[] content, string password)
        {
            using (Aes aes = CreateAes(password))
            {
                return aes.EncryptCbc(content, aes.IV);
            }
        }

        public static byte[] DecryptByteArray(byte[] content, string password)
        {
            using (Aes aes = CreateAes(password))
            {
                // Input not encrypted with this password usually fails the padding check and
                // throws CryptographicException, which the tests expect for plain XML.
                return aes.DecryptCbc(content, aes.IV);
            }
        }

        // AES-256 with its key and IV derived from the password
        private static Aes CreateAes(string password)
        {
            // The first 32 of the 48 derived bytes become the key and the last 16 the IV, so
            // encryption and decryption with one password rebuild the same pair.
            byte[] keyAndIV = Rfc2898DeriveBytes.Pbkdf2(password, KeySalt, 10000, HashAlgorithmName.SHA256, 48);
            Aes aes = Aes.Create();
            aes.Key = keyAndIV[..32];
            aes.IV = keyAndIV[32..];
            return aes;
        }

        public static double DegreeToRadian(double degree)
        {
            return degree * Math.PI / 180;
        }

        // internal units are SI: m, kN/m³, kPa, degrees, m/s²
        public static double UnitConvertTo(double value, Unit unit, UnitSystem unitSystem, double gravity)
        {
            // Divides by the size of one display unit: 1 m in English gives 1 / 0.3048 = 3.2808
            // ft.
            return value / UnitFactor(unit, unitSystem, gravity);
        }

        public static double UnitConvertFrom(double value, Unit unit, UnitSystem unitSystem, double gravity)
        {
            return value * UnitFactor(unit, unitSystem, gravity);
        }

        public static string UnitTitle(Unit unit, UnitSystem unitSystem)
        {
            // Rows are indexed by the integer value of Unit and columns by UnitSystem, so both
            // enums must keep their declared orders.
            return UnitTitles[(int)unit, (int)unitSystem];
        }

        private static readonly string[,] UnitTitles =
        {
            { "m", "m", "ft" },
            { "cm", "cm", "in" },
            { "kN/m³", "t/m³", "pcf" },
            { "kN/m³", "kg/cm³", "pci" },
            { "°", "°", "°" },
            { "kPa", "kg/cm²", "psf" },
            { "m/s²", "m/s²", "ft/s²" }
        };

        // internal units in one unit shown in unitSystem, by SI, Metric, English
        private static double UnitFactor(Unit unit, UnitSystem unitSystem, double gravity)
        {
            double[] factors;
            switch (unit)
            {
                case Unit.LengthM:
                case Unit.Acceleration:
                    factors = new double[] { 1, 1, 0.3048 };
                    break;
                case Unit.LengthCmM:
                    factors = new double[] { 0.01, 0.01, 0.0254 };
                    break;
                case Unit.Density:
                    // Metric density divides by gravity: 9.81 kN/m³ with gravity 9.81 gives 1
                    // t/m³.
                    factors = new double[] { 1, gravity, 0.157087 };
                    break;
                case Unit.Ks:
                    factors = new double[] { 1, 1000 * gravity, 271.447 };
                    break;
                case Unit.Pressure:
                    factors = new double[] { 1, 10 * gravity, 0.0478803 };
                    break;
                // Units without a case, such as the degree row, pass through unchanged.
                default:
                    factors = new double[] { 1, 1, 1 };
                    break;
            }
            return factors[(int)unitSystem];
        }

        public static bool DoubleEquals(double a, double b, double tolerance)
        {
            // The bound is inclusive. A tolerance of 0 asks for exact equality, and NaN never
            // matches.
            return Math.Abs(a - b) <= tolerance;
        }
    }
}
