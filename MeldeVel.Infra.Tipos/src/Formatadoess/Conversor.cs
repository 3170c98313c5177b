namespace MeldeVel.Infra.Tipos.Formatadoess
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Xml.Serialization;

    public class Conversor : IConversor
    {
        private static readonly string[] FormatosSemSeparadores = { "yyyyMMddHHmmss", "yyyyMMddHHmm", "yyyyMMdd" };

        /// <summary>
        /// Blank text gives DateTime.MinValue. Without separators the text is read as
        /// yyyyMMdd[HHmm[ss]], e.g. "20240315093000"; otherwise as an ISO or local date.
        /// </summary>
        public DateTime ConverteParaDateTime(string data, bool semSeparadores)
        {
            if (string.IsNullOrWhiteSpace(data))
                return DateTime.MinValue;

            return semSeparadores
                ? DateTime.ParseExact(data.Trim(), FormatosSemSeparadores, CultureInfo.InvariantCulture, DateTimeStyles.None)
                : DateTime.Parse(data.Trim(), CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Reads the XML with XmlSerializer, so the root element must match T's name or its
        /// XmlRoot; blank text gives default(T).
        /// </summary>
        public T ConverteXmlParaObjeto<T>(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
                return default(T);

            using (var leitor = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(leitor);
            }
        }
    }
}
