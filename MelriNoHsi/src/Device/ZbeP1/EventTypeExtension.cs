using System;
using System.ComponentModel;
using System.Text;

namespace MelriNo.Hsi.Device.ZbeP1 {
    public static class EventTypeExtension {
        public static string Description (this Enum type) {
            Type genericEnumType = type.GetType ();
            // Dir mit der Enum und nach dem Namen suchen
            System.Reflection.FieldInfo memInfo = genericEnumType.GetField (type.ToString ());
            // Auf Beschreibungsattribut passen
            object[] attribs = memInfo.GetCustomAttributes (typeof (DescriptionAttribute), false);
            // Beschreibung in der Übersedatei suchen, mit normalem Name als Fallback 
            return attribs.Length == 0 ? type.ToString () : Texts.ResourceManager.GetString (((DescriptionAttribute)attribs[0]).Description);
        }
    }
}
