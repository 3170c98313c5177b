/*
 * Only the constructor does any work, setting the same layout that RemessaSantanderXmlV3 uses;
 * each overridden reading step throws a base Exception carrying the same message.
 */
using FileHelpers;
using System;
using System.Collections;
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;

namespace MeldeVel.Infra.Arquivos.Pagamento.Santander.Colombia.XmlV3
{
    /// <summary>
    /// Reading return files is not supported for this layout. Every entry point throws.
    /// </summary>
    public class RetornoSantanderXmlV3 : BaseLeitorDeArquivosDeRetorno
    {
        public RetornoSantanderXmlV3()
        {
            // The constructor itself does not throw, so the object can be created and its layout
            // read.
            LayoutBancario = new SantanderXmlV3Layout();
        }

        protected override ContaCorrente ConvertaListaDeRegistrosEmContaCorrente(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            throw new Exception("Retorno não implementado para esse Layout");
        }

        /// <summary>
        /// No FileHelpers engine is built, so parsing stops at this step.
        /// </summary>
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
