/*
 * Holds one history entry of a renegotiation: the occurrence text, who processed it and when, the
 * renegotiation it belongs to, and its origin, which is kept as an integer and also exposed as an
 * enum.
 */
using System;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Ocorrencias
{
    public class RenegociacaoHistorico
    {
        public int Codigo { get; set; }
        public string Ocorrencia { get; set; }
        public string UsuarioProcesso { get; set; }
        public DateTime DataProcesso { get; set; }
        public int OrigemOcorrenciaId { get; set; }
        public int RenegociacaoId { get; set; }

        /// <summary>
        /// Casts both ways with no range check, so an id outside the enum's defined values reads
        /// back as an undefined enum value.
        /// </summary>
        public RenegociacaoOrigemOcorrenciaEnum OrigemOcorrenciaEnum
        {
            get => (RenegociacaoOrigemOcorrenciaEnum) OrigemOcorrenciaId;
            set => OrigemOcorrenciaId = (int) value;
        }

        public string OrigemCombo { get; set; }
    }
}
