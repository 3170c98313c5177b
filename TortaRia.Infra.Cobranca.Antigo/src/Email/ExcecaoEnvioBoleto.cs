/*
 * Plain property bag with no logic. It pairs a boleto's identifying data (NumeroDeControle,
 * NossoNumero, partner code and name, due date, amount, document id and type) with an Excecao
 * message text.
 */
using System;

namespace TortaRia.Infra.Cobranca.Antigo.Email
{
    public class ExcecaoEnvioBoleto
    {
        public long NumeroDeControle { get; set; }
        public string NossoNumero { get; set; }
        public string ParceiroCodigo { get; set; }
        public string ParceiroNome { get; set; }
        public DateTime Vencimento { get; set; }
        public decimal ValorDocumento { get; set; }
        public int DocumentoId { get; set; }
        public int TipoDeDocumento { get; set; }
        public string Excecao { get; set; }
    }
}
