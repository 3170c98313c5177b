/*
 * Gathers everything for a batch forecast: one parameter object for each of five batch kinds, the
 * installments and a Boleto forecast. The constructor creates only Parcelas, so every parameter
 * object and Previsao stay null until set.
 */
using System.Collections.Generic;

using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.OrdensDePagamentoADisposicao;
using MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes;
using MeldeVel.Dominio.Pagamentos.Parcelas;

namespace TortaRia.Web.API.ViewModels.AdministracoesPagamento
{
    public class AdministracaoPagamentoPrevisaoLoteDto
    {
        public AdministracaoPagamentoPrevisaoLoteDto()
        {
            Parcelas = new List<Parcela>();
        }
        public ParametroDaTransferenciaEmLoteDto ParametroDaTransferenciaEmLote { get; set; }
        public ParametroTributoEmLoteDto ParametroDeTributoSemCodigodeBarraEmLote { get; set; }

        public ParametroParaBoletoEmLoteDto ParametroParaBoletoEmLote { get; set; }

        public ParametroDaOrdemDePagamentoADisposicao ParametroDaOrdemDePagamentoADisposicao { get; set; }

        public ParametroParaPixQrCodeEmLote ParametroParaPixQrCodeEmLote { get; set; }


        public List<Parcela> Parcelas { get; set; }

        /// <summary>
        /// Previsao here is a domain Boleto, whereas AdministracaoPagamentoBoletosEmLoteDto uses
        /// AdministracaoPagamentoBoletoDto under the same name.
        /// </summary>
        public Boleto Previsao { get; set; }


    }
}
