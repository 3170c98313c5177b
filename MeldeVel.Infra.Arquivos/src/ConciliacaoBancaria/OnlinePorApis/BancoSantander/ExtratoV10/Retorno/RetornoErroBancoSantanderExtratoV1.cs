/*
 * Two plain data classes with no logic: an error reply with numeric code, message, details,
 * timestamp and trace id, plus a list of Erro entries, each giving a code, field and message.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoSantander.ExtratoV10.Retorno
{
    public class RetornoErroBancoSantanderExtratoV1
    {
        public int _errorCode { get; set; }
        public string _message { get; set; }
        public string _details { get; set; }
        public string _timestamp { get; set; }
        public string _traceId { get; set; }
        /// <summary>
        /// No initializer, so this stays null unless something sets it; check before iterating.
        /// </summary>
        public List<Erro> _errors { get; set; }
    }

    public class Erro
    {
        public string _code { get; set; }
        public string _field { get; set; }
        public string _message { get; set; }
    }
}
