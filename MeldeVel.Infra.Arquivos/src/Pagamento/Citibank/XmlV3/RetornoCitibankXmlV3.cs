/*
 * Registers the Citibank XML V3 layout as a return-file reader, but every reading step throws, so
 * return files in this layout cannot be processed.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Arquivos.Manipuladores;
using MeldeVel.Infra.Arquivos.Pagamento.Citibank.XmlV3.Registros;
using System.Collections;

namespace MeldeVel.Infra.Arquivos.Pagamento.Citibank.XmlV3
{
    /// <summary>
    /// Implementa a leitura do Arquivo de Retorno do CITIBANK
    /// </summary>
    public class RetornoCitibankXmlV3 : BaseLeitorDeArquivosDeRetorno
    {
        public RetornoCitibankXmlV3()
        {
            LayoutBancario = new CitiBankXmlV3Layout();
        }

        /// <summary>
        /// All three overrides throw the same plain Exception, so callers get that message instead
        /// of a result.
        /// </summary>
        protected override ContaCorrente ConvertaListaDeRegistrosEmContaCorrente(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            throw new Exception("Retorno não implementado para esse Layout");
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            throw new Exception("Retorno não implementado para esse Layout");
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            throw new Exception("Retorno não implementado para esse Layout");
        }
    }
}
