/*
 * Shows enum values as text by their Description attribute. ConvertTo looks up the enum field
 * named by the value and returns its description, falling back to the member name when the
 * description is missing or empty.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace TA2 {
    public class EnumBeschreibungTypKonverter : EnumConverter {
        public EnumBeschreibungTypKonverter(Type type)
            : base(type) {
        }
        public override object ConvertTo(ITypeDescriptorContext kontext, CultureInfo kultur, object value, Type zielTyp) {
            if (zielTyp == typeof(string)) {
                // A null value, or a value with no field of that name such as a combined flags
                // value, gives an empty string.
                FieldInfo fi = value?.GetType().GetField(value.ToString());
                if (fi != null) {
                    var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
                    return attributes.Length <= 0 || string.IsNullOrEmpty(attributes[0].Description) ? value.ToString() : attributes[0].Description;
                }
                return string.Empty;
            }
            return base.ConvertTo(kontext, kultur, value, zielTyp);
        }
    }
}
