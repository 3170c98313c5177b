namespace MeldeVel.Infra.Tipos.Extensoes
{
    using System;
    using System.ComponentModel;
    using System.Linq;

    public static class EnumExtention
    {
        /// <summary>
        /// The text of the member's Description attribute, or the member's name when it has none
        /// (as for a value that names no member).
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            if (value == null)
                return string.Empty;

            var descricao = value.GetType().GetField(value.ToString())?
                .GetCustomAttributes(typeof(DescriptionAttribute), false)
                .OfType<DescriptionAttribute>()
                .FirstOrDefault();
            return descricao?.Description ?? value.ToString();
        }
    }
}
