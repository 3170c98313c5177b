/*
 * Remessa generator for the Justa payment-link layout that only sets its layout. Both the engine
 * factory and the record list throw, so any attempt to build a remessa file for this layout ends
 * in an exception.
 */
using System;
using System.Collections;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.Justa.ApiLinkPagamento
{
    public class RemessaJustaCobLinkPagamentoApi : BaseGerarArquivoRemessaCobranca
    {
        public RemessaJustaCobLinkPagamentoApi()
        {
            LayoutBancario = new JustaCobLinkPagamentoApiLayout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            throw new Exception("Remessa não implementada para esse Layout");
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            throw new Exception("Remessa não implementada para esse Layout");
        }
    }
}
