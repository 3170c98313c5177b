/*
 * Supplies the bank statement reader with its layout object and nothing else. The three overridden
 * hooks, for building the FileHelpers engine, the record list and the statement conversion, each
 * throw an exception, so any base-class path that calls them stops there.
 */
namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.BeldeLor.ApiExtrato
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using FileHelpers;

    using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.BancoBtg.ApiExtrato;

    public class ApiExtratoBancoBtgLeitorDeArquivo : ExtratoBaseLeitorDeArquivos
    {
        /// <summary>
        /// LayoutBancario is assigned here, after the base constructor has run, so every instance
        /// carries this layout from construction on.
        /// </summary>
        public ApiExtratoBancoBtgLeitorDeArquivo()
        {
            // The layout comes from the BancoBtg namespace, although this class sits under
            // BeldeLor.
            this.LayoutBancario = new ApiExtratoBancoBtgLayout();

        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            throw new Exception("Retorno de arquivo não implementado para esse layout");
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            throw new Exception("Retorno de arquivo não implementado para esse layout");
        }

        protected override ExtratoArquivo ConvertaListaDeRegistrosEmExtratoArquivo(object[] listaDeRegistrosDoArquivoDeExtrato)
        {
            throw new Exception("Retorno de arquivo não implementado para esse layout");
        }
    }
}
