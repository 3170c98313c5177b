/*
 * Remittance generator bound to the Boleto API layout. That layout produces no file, so both
 * overrides throw, and any attempt to generate a remittance for it fails with an exception.
 */
using System;
using System.Collections;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicredi.BoletoApi
{
    internal class RemessaBancoSicredCobBoletoApi : BaseGerarArquivoRemessaCobranca
    {
        public RemessaBancoSicredCobBoletoApi()
        {
            LayoutBancario = new BancoSicrediCobLayoutBoletoApi();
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
