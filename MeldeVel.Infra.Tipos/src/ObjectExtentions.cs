namespace MeldeVel.Infra.Tipos.Extensoes
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using MeldeVel.Infra.Tipos.LogsCadastro;
    using Newtonsoft.Json;

    public static class ObjectExtentions
    {
        private static readonly JsonSerializerSettings Configuracao = new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            TypeNameHandling = TypeNameHandling.Auto,
            ContractResolver = new SemStreams()
        };

        /// <summary>
        /// Leaves out the members that are streams: they show the bytes the object holds elsewhere
        /// (a contract's layouts, its invoice report), and a stream cannot be written as JSON.
        /// </summary>
        private class SemStreams : Newtonsoft.Json.Serialization.DefaultContractResolver
        {
            protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var propriedade = base.CreateProperty(member, memberSerialization);
                if (typeof(Stream).IsAssignableFrom(propriedade.PropertyType)) propriedade.Ignored = true;
                return propriedade;
            }
        }

        /// <summary>
        /// A deep copy, made by writing the object to JSON and reading it back: lists and objects
        /// inside are copies too, so the copy can change without touching the original. Null gives
        /// null.
        /// </summary>
        public static T Copy2<T>(this T objeto) =>
            objeto == null ? default(T) : JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(objeto, typeof(T), Configuracao), Configuracao);

        /// <summary>
        /// The same deep copy as Copy2, under the name most callers use.
        /// </summary>
        public static T Copy<T>(this T objeto) => objeto.Copy2();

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

        /// <summary>
        /// True when every public property of a plain value type (number, text, date, enum, and
        /// their nullable forms) holds equal values on both, leaving out the names given; lists and
        /// other objects inside are not compared.
        /// </summary>
        public static bool PublicInstancePropertiesEqual<T>(this T objeto, T outro, params string[] ignorar) where T : class
        {
            if (objeto == null || outro == null)
                return objeto == outro;

            return PropriedadesComparaveis(objeto.GetType(), ignorar).All(p => Equals(p.GetValue(objeto), p.GetValue(outro)));
        }

        /// <summary>
        /// One log row for each such property whose value differs: Classe is the type name, Campo
        /// the property, ValorAntigo the value of the other (a null other counts as all nulls) and
        /// ValorNovo this one's. Two nulls differ in nothing.
        /// </summary>
        public static List<LogCadastro> PropriedadePublicaDiferente<T>(this T objeto, T outro, params string[] ignorar) where T : class
        {
            if (objeto == null && outro == null) return new List<LogCadastro>();
            return PropriedadesComparaveis(objeto.GetType(), ignorar)
                .Select(p => new { p.Name, Novo = p.GetValue(objeto), Antigo = outro == null ? null : p.GetValue(outro) })
                .Where(x => !Equals(x.Novo, x.Antigo))
                .Select(x => new LogCadastro
                {
                    Classe = objeto.GetType().Name,
                    Campo = x.Name,
                    ValorAntigo = x.Antigo?.ToString(),
                    ValorNovo = x.Novo?.ToString()
                })
                .ToList();
        }

        private static IEnumerable<PropertyInfo> PropriedadesComparaveis(Type tipo, string[] ignorar) =>
            tipo.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && !ignorar.Contains(p.Name) && EhValorSimples(p.PropertyType));

        private static bool EhValorSimples(Type tipo)
        {
            tipo = Nullable.GetUnderlyingType(tipo) ?? tipo;
            return tipo.IsPrimitive || tipo.IsEnum || tipo == typeof(string) || tipo == typeof(decimal) || tipo == typeof(DateTime)
                || tipo == typeof(DateTimeOffset) || tipo == typeof(TimeSpan) || tipo == typeof(Guid);
        }
    }
}
