namespace MeldeVel.Infra.Tipos.Extensoes
{
    using System.IO;
    using System.Linq;
    using Newtonsoft.Json;

    public static class ObjectExtentions
    {
        private static readonly JsonSerializerSettings Configuracao = new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            TypeNameHandling = TypeNameHandling.Auto
        };

        /// <summary>
        /// A deep copy, made by writing the object to JSON and reading it back: lists and objects
        /// inside are copies too, so the copy can change without touching the original. Null gives
        /// null.
        /// </summary>
        public static T Copy2<T>(this T objeto) =>
            objeto == null ? default(T) : JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(objeto, typeof(T), Configuracao), Configuracao);

        /// <summary>
        /// Copies into the target every public property of the source that the target has under the
        /// same name, can write and can hold; returns the target.
        /// </summary>
        public static T CopyPropertiesFrom<T>(this T destino, object origem)
        {
            if (destino == null || origem == null)
                return destino;

            var propriedadesDoDestino = destino.GetType().GetProperties().Where(p => p.CanWrite && p.GetIndexParameters().Length == 0);
            foreach (var propriedade in propriedadesDoDestino)
            {
                var daOrigem = origem.GetType().GetProperty(propriedade.Name);
                if (daOrigem != null && daOrigem.CanRead && daOrigem.GetIndexParameters().Length == 0 && propriedade.PropertyType.IsAssignableFrom(daOrigem.PropertyType))
                    propriedade.SetValue(destino, daOrigem.GetValue(origem));
            }
            return destino;
        }

        /// <summary>
        /// The bytes of a Base64 text (a certificate, a file) in a stream at position zero.
        /// </summary>
        public static MemoryStream Base64ToMemory(this string base64) => new MemoryStream(System.Convert.FromBase64String(base64 ?? string.Empty));
    }
}
