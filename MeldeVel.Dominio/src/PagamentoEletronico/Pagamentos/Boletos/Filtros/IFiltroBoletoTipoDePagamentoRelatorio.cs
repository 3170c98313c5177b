/*
 * Extends the boleto filter with ten boolean flags for a report, one per payment type, such as
 * boleto, transfer, PIX or unconfigured, so several types can be selected together.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;

namespace MeldeVel.Dominio.PagamentoEletronico.Pagamentos.Boletos.Filtros
{
    public interface IFiltroBoletoTipoDePagamentoRelatorio : IFiltroBoleto
    {
        bool NaoConfigurado { get; set; }

        bool Boleto { get; set; }

        bool Trasferencia { get; set; }

        bool BoletoArrecadacao { get; set; }

        bool TributosSemCodigoDeBarras { get; set; }

        bool TrasferenciaEntreContas { get; set; }

        bool OrdemDePagamentoADisposicao { get; set; }

        bool TrasferenciaParaCliente { get; set; }

        bool PixTrasferenciao { get; set; }

        bool PixQRCode { get; set; }
    }
}
