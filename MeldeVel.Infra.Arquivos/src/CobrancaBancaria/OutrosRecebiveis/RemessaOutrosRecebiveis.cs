/*
 * Remessa generator for the Outros Recebíveis layout that never produces a file. Both overrides
 * throw the same exception, and its message is kept in one constant so the two cannot drift apart.
 */
using System;
using System.Collections;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.OutrosRecebiveis
{
    public class RemessaOutrosRecebiveis : BaseGerarArquivoRemessaCobranca
    {
        private const string MensagemRemessaNaoPermitida =
            "Remessa não permitida para o layout Outros Recebíveis";

        public RemessaOutrosRecebiveis()
        {
            LayoutBancario = new OutrosRecebiveisLayout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            throw new Exception(MensagemRemessaNaoPermitida);
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            throw new Exception(MensagemRemessaNaoPermitida);
        }
    }
}
