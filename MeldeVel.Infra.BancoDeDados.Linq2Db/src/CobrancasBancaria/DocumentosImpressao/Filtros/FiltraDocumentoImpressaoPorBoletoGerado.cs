/*
 * Builds a filter on QuantidadeDeBoleto in which two flags select one of four predicates.
 */
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using System;
using llinq = System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros
{
    public class FiltraDocumentoImpressaoPorBoletoGerado :
        IFiltraDocumentoImpressaoPorBoletoGerado
    {
        public Expression<Func<DocumentoImpressao, bool>> ObterExpressaoParaFiltro()
        {
            // With EhLancamento false, the count is compared with Parcelas, so 2 boletos for 3
            // parcelas counts as not generated. With EhLancamento true, the only question is
            // whether the count is above zero.
            return !BoletosGerado ?
                !EhLancamento ? s => s.QuantidadeDeBoleto < s.Parcelas : d => d.QuantidadeDeBoleto <= (decimal)0
                : !EhLancamento ? s => s.QuantidadeDeBoleto >= s.Parcelas : d => d.QuantidadeDeBoleto > (decimal)0;
        }

        public bool BoletosGerado { get; set; }

        public bool EhLancamento { get; set; }
    }
}
