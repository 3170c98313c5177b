/*
 * Placeholder reader for the Santander Chile XML layout. Each override throws, so any use of this
 * class to read a return file raises an exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Santander.Chile.XmlV3
{
    public class RetornoSantanderChileXmlV3 : BaseLeitorDeArquivosDeRetorno
    {
        public RetornoSantanderChileXmlV3()
        {
            LayoutBancario = new SantanderChileXmlV3Layout();
        }

        protected override ContaCorrente ConvertaListaDeRegistrosEmContaCorrente(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // Every override raises the same message, so no part of the base reading flow can run
            // with this layout.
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
