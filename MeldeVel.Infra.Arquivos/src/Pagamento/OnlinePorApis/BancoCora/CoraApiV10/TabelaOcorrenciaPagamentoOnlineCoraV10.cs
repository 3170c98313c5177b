/*
 * Turns Cora V1.0 status codes into Portuguese descriptions. There are two tables, one for
 * payments and one for transfers. Each lookup rebuilds its dictionary and then searches for an
 * exact key, so matching is case-sensitive ordinal string equality. An unknown status gives a
 * default KeyValuePair whose Key and Value are both null, not an exception. For example,
 * "COMPLETED" maps to a different text in each table, while "ERROR" exists only in the payment
 * table.
 */
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoCora.CoraApiV10
{
    public class TabelaOcorrenciaPagamentoOnlineCoraV10
    {
        /// <summary>
        /// For example, "CANCELED" gives ("CANCELED", "Transferência foi cancelada "). "canceled"
        /// or null gives the default pair with null Key and Value.
        /// </summary>
        public KeyValuePair<string, string> ObterOcrrenciaTransfereciaPor(string status)
        {
            var lista = ObterTodasOcorrenciaTransferencia();
            // A linear FirstOrDefault over the dictionary is used instead of TryGetValue. Since
            // keys are unique, the result is the same, and a miss returns the default pair.
            return lista.FirstOrDefault(c => c.Key == status);
        }

        public KeyValuePair<string, string> ObterOcrrenciaPagamentoPor(string status)
        {
            var lista = ObterTodasOcorrenciasPagamento();
            return lista.FirstOrDefault(c => c.Key == status);
        }
        /// <summary>
        /// Builds a new dictionary on every call. Assigning through the indexer means a repeated
        /// key would overwrite the earlier text instead of throwing.
        /// </summary>
        public Dictionary<string, string> ObterTodasOcorrenciasPagamento()
        {
            var lista = new Dictionary<string, string>();

            lista["INITIATED"] = "O pagamento foi iniciado";
            lista["CREATED"] = "O pagamento foi criado";
            lista["COMPLETED"] = "O pagamento foi realizado com sucesso."; 
            lista["ERROR"] = "Houve um erro ao tentar executar o pagamento.";
            lista["REPROVED"] = "O pagamento iniciado pela API foi reprovado pelo cliente.";
            lista["APPROVED"] = "O pagamento iniciado pela API foi aprovado pelo cliente. ";
            lista["EXPIRED"] = "Prazo para aprovação ou rejeição do pagamento expirou.";
            lista["DENIED"] = "Pagamento foi rejeitado no aplicativo pelo cliente";

            return lista;
        }

        /// <summary>
        /// Only four transfer statuses exist. Codes such as ERROR or CREATED fall through to the
        /// default pair here.
        /// </summary>
        public Dictionary<string, string> ObterTodasOcorrenciaTransferencia()
        {
            var lista = new Dictionary<string, string>();

            lista["INITIATED"] = "Transferência foi iniciada";
            lista["REFUNDED"] = "Transferência foi estornada ";  
            lista["CANCELED"] = "Transferência foi cancelada ";
            lista["COMPLETED"] = "Transferência foi concluída";
         
            return lista;
        }
    }
}
