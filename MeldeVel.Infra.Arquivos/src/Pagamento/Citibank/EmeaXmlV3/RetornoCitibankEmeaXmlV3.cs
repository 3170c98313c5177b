/*
 * Serves as the return-file reader for the same Citibank EMEA XML layout, but only its constructor
 * completes, setting LayoutBancario. Record conversion, engine creation and record-list creation
 * each throw System.Exception saying that return is not implemented for this layout. Any read that
 * reaches one of these overrides therefore fails.
 */
using System;
using System.Collections;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Arquivos.Pagamento.Citibank.EmeaXmlV3.Registros;

namespace MeldeVel.Infra.Arquivos.Pagamento.Citibank.EmeaXmlV3
{
    public class RetornoCitibankEmeaXmlV3 : BaseLeitorDeArquivosDeRetorno
    {
        public RetornoCitibankEmeaXmlV3() : base()
        {
            LayoutBancario = new CitiBankEmeaXmlV3Layout();
        }

        protected override ContaCorrente ConvertaListaDeRegistrosEmContaCorrente(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            throw new System.Exception("Retorno não implementado para esse Layout");
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            throw new System.Exception("Retorno não implementado para esse Layout");
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            throw new System.Exception("Retorno não implementado para esse Layout");
        }
    }
}
