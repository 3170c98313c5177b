/*
 * Wires a Santander Pix charge layout into the shared remessa generator base class: it supplies
 * the layout object, but both generation hooks throw a plain Exception instead of building an
 * engine or records.
 */
using FileHelpers;
using System;
using System.Collections;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Pix.SemRem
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

        /// <summary>
        /// Like the engine hook, this throws instead of returning records, so no record list ever
        /// comes from this class.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            throw new Exception("Remessa não implementada para esse Layout");
        }
    }
}
