using System.Collections.Generic;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.BoletosSap;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap
{
    /// <summary>
    /// Receivable slips for the programs that reach SAP through the Service Layer: reads go to the
    /// logged company's database as in TodosOsBoletoReceberDoSap, status moves are posted to the
    /// Service Layer "BillOfExchangeTransactions" entity (the DI API's slip transactions).
    /// </summary>
    public class TodosOsBoletoReceberDoSapSl : TodosOsBoletoReceberDoSap
    {
        private const string StatusGerado = "G";
        private const string StatusDepositado = "D";
        private const string Gerado = "btfs_Generated";
        private const string Depositado = "btfs_Deposit";
        private readonly IServiceLayerApi _serviceLayerApi;

        public TodosOsBoletoReceberDoSapSl(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
            IServiceLayerApi serviceLayerApi, MapeamentoCache mapeamentoCache)
            : base(controleDeTransacao, empresaLogada, null, null, mapeamentoCache)
        {
            _serviceLayerApi = serviceLayerApi;
        }

        /// <summary>
        /// Pays the slip: a generated one is deposited first (in the bank account on the slip), then
        /// paid. Returns the key of the last transaction added.
        /// </summary>
        public override int Baixar(BoletoDoSap boletoDoSap)
        {
            if (boletoDoSap.StatusId == StatusGerado)
            {
                AdicionarTransacao(boletoDoSap, Gerado, "btts_Deposit");
                boletoDoSap.StatusId = StatusDepositado;
            }

            return boletoDoSap.StatusId == StatusDepositado
                ? AdicionarTransacao(boletoDoSap, Depositado, "btts_Paid")
                : AdicionarTransacao(boletoDoSap, Gerado, "btts_Deposit");
        }

        /// <summary>
        /// Cancels the slip; a deposited one is first moved back to generated.
        /// </summary>
        public override void Cancelar(BoletoDoSap boletoDoSap)
        {
            if (boletoDoSap.StatusId == StatusDepositado)
            {
                AdicionarTransacao(boletoDoSap, Depositado, "btts_Generated");
                boletoDoSap.StatusId = StatusGerado;
            }

            AdicionarTransacao(boletoDoSap, Gerado, "btts_Canceled");
        }

        private int AdicionarTransacao(BoletoDoSap boleto, string de, string para)
        {
            var transacao = new Dictionary<string, object>
            {
                ["StatusFrom"] = de,
                ["StatusTo"] = para,
                ["BillOfExchangeTransactionLines"] = new List<object> { new { BillOfExchangeNo = boleto.BoletoId } }
            };

            if (para == "btts_Deposit")
            {
                transacao["IsBoeReconciled"] = "tYES";
                transacao["BillOfExchangeTransDeposits"] = new
                {
                    BankBranch = boleto.Agencia,
                    BankAccount = boleto.Banco,
                    BankDepositAccount = boleto.ContaCorrente,
                    BankCountry = boleto.Pais
                };
            }

            var resultado = _serviceLayerApi.ObterServiceLayer().Request("BillOfExchangeTransactions").PostAsync<TransacaoDeBoletoSl>(transacao);
            resultado.Wait();
            return resultado.Result?.BankTransactionInternalID ?? 0;
        }

        private sealed class TransacaoDeBoletoSl
        {
            public int BankTransactionInternalID { get; set; }
        }
    }
}
