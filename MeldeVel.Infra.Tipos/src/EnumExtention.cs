namespace MeldeVel.Infra.Tipos.Extensoes
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;

    public static class EnumExtention
    {
        /// <summary>
        /// The text of the member's Description attribute; for a value that several names share, of
        /// the name that carries one; else the member's name (as for a value that names no member).
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            if (value == null)
                return string.Empty;

            var tipo = value.GetType();
            return Descricao(tipo.GetField(value.ToString()))
                ?? tipo.GetFields(BindingFlags.Public | BindingFlags.Static)
                    .Where(campo => Equals(campo.GetValue(null), value))
                    .Select(Descricao)
                    .FirstOrDefault(descricao => descricao != null)
                ?? value.ToString();
        }

        private static string Descricao(FieldInfo campo) =>
            campo?.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault()?.Description;
    }
}
