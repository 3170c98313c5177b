namespace MeldeVel.Infra.Tipos.Extensoes
{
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
    }
}
