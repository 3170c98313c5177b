/*
 * Remittance generator bound to the Santander Pix layout without remittance. Both the engine
 * override and the record-list override throw an Exception, so building a file with it always
 * stops there.
 */
using System;
using System.Collections;
using FileHelpers;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Pix.SemRem;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Pix.SemRemessa
{
    public class RemessaBancoSantanderCobPixSemRemessa : BaseGerarArquivoRemessaCobranca
    {
        public RemessaBancoSantanderCobPixSemRemessa()
        {
            LayoutBancario = new BancoSantanderCobPixSemRemessaLayout();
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
