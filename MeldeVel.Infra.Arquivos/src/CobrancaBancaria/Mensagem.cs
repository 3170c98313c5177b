using System;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    /// <summary>
    /// A message or instruction of a slip (interest, fine, discount, protest or free text) and
    /// where it goes: the printed slip, the remittance or both.
    /// </summary>
    public class Mensagem : IMensagem
    {
        public int Ordem { get; set; }
        public TipoMensagemEnum TipoEnum { get; set; }
        public int Codigo { get; set; }
        public string CodigoInstrucao { get; set; }
        public DateTime Data { get; set; }
        public DestinoMensagenEnum DestinoEnum { get; set; }
        public int DiasAplicar { get; set; }
        public decimal Valor { get; set; }
        public string Descricao { get; set; }
        public decimal Percentual { get; set; }
        public bool GerarMensagem { get; set; }
    }
}
