/*
 * Supplies the PagSeguro V3.00 lookup tables: card brand, product, capture type, adjustment
 * reason, adjustment type, reason-to-type relation, transaction type and credit status. Every
 * entry carries operator code "010", which is the one key returned by ObterOperadoras. Each method
 * builds a new list or dictionary from literals on every call, and there is no shared state, so
 * callers can change what they receive without affecting later calls. Codes are strings compared
 * as text, and the relation table links the reason codes of ObterMotivosDeAjuste to the "1"/"2"
 * codes of ObterTipoDeAjuste.
 */
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.PagSeguro.V300.Registros
{

    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class TabelasDaPagSeguroV30 : TabelasOperadoraCartao
    {
        /// <summary>
        /// The table holds a single placeholder brand, code "0", marked as not applicable; a lookup
        /// with any other code finds nothing here.
        /// </summary>
        public override List<BandeiraCartao> ObterBandeiras()
        {
            // Target-typed new() infers List<BandeiraCartao> from the return type; every method
            // below uses the same form.
            return new()
            {
                new BandeiraCartao{ Codigo = "0", Operadora = "010",  Descricao = "Não se aplica"}
            };
        }

        /// <summary>
        /// Product codes are two-digit strings, and 05 and 06 are absent, so a value of "05" finds
        /// no description in this list; there are sixteen entries in all.
        /// </summary>
        public override List<ProdutoDoCartao> ObterProdutos()
        {
            // Each product is tied to operator "010", so filtering by any other operator code
            // returns none of these entries.
            return new()
            {
                new ProdutoDoCartao{ Codigo = "00", Operadora = "010",  Descricao = "Operação Conta adquirência PagBank"}, 
                new ProdutoDoCartao{ Codigo = "01", Operadora = "010",  Descricao = "Débito Online"}, 
                new ProdutoDoCartao{ Codigo = "02", Operadora = "010",  Descricao = "Boleto"}, 
                new ProdutoDoCartao{ Codigo = "03", Operadora = "010",  Descricao = "Cartão de Crédito"}, 
                new ProdutoDoCartao{ Codigo = "04", Operadora = "010",  Descricao = "Saldo"}, 
                new ProdutoDoCartao{ Codigo = "07", Operadora = "010",  Descricao = "Depósito em Conta"}, 
                new ProdutoDoCartao{ Codigo = "08", Operadora = "010",  Descricao = "Cartão de Débito"}, 
                new ProdutoDoCartao{ Codigo = "09", Operadora = "010",  Descricao = "Débito Automático em Conta"}, 
                new ProdutoDoCartao{ Codigo = "10", Operadora = "010",  Descricao = "Voucher"}, 
                new ProdutoDoCartao{ Codigo = "11", Operadora = "010",  Descricao = "Pix"}, 
                new ProdutoDoCartao{ Codigo = "12", Operadora = "010",  Descricao = "Carnê Crédito"}, 
                new ProdutoDoCartao{ Codigo = "13", Operadora = "010",  Descricao = "Carnê Débito"}, 
                new ProdutoDoCartao{ Codigo = "14", Operadora = "010",  Descricao = "Cartão de Crédito Pré-Pago"}, 
                new ProdutoDoCartao{ Codigo = "15", Operadora = "010",  Descricao = "Cartão de Débito Pré-Pago"}, 
                new ProdutoDoCartao{ Codigo = "16", Operadora = "010",  Descricao = "Carnê Crédito Pré-Pago"}, 
                new ProdutoDoCartao{ Codigo = "17", Operadora = "010",  Descricao = "Carnê Débito Pré-Pago"}
            };
        }

        /// <summary>
        /// Capture types run from 01 to 05 with no gaps; as in the other tables, codes match only
        /// with their leading zero.
        /// </summary>
        public override List<TipoCapturaCartao> ObterTipoDeCaptura()
        {
            // Built anew on each call, so appending to the returned list leaves the five entries
            // of the next call intact.
            return new()
            {
                new TipoCapturaCartao { Codigo = "01", Operadora = "010", Descricao = "Chip" },
                new TipoCapturaCartao { Codigo = "02", Operadora = "010", Descricao = "Tarja" },
                new TipoCapturaCartao { Codigo = "03", Operadora = "010", Descricao = "Não presencial" },
                new TipoCapturaCartao { Codigo = "04", Operadora = "010", Descricao = "TEF" },
                new TipoCapturaCartao { Codigo = "05", Operadora = "010", Descricao = "QR Code" }
            };
        }

        /// <summary>
        /// Adjustment reasons reuse the two-digit event codes, so 01 to 12 and 16 share their codes
        /// with the constants in TipoDeEventoPagSeguro. Codes 13, 14, 15 and 17 have no entry here,
        /// and a lookup for them finds no description. There are 31 reasons in all.
        /// </summary>
        public override List<MotivoAjusteCartao> ObterMotivosDeAjuste()
        {
            return new()
            {
                new MotivoAjusteCartao{ Codigo = "01", Operadora = "010",  Descricao = "Venda ou Pagamento"}, 
                new MotivoAjusteCartao{ Codigo = "02", Operadora = "010",  Descricao = "Ajuste a Crédito"}, 
                new MotivoAjusteCartao{ Codigo = "03", Operadora = "010",  Descricao = "Ajuste a Débito"}, 
                new MotivoAjusteCartao{ Codigo = "04", Operadora = "010",  Descricao = "Transferência para outros Bancos"}, 
                new MotivoAjusteCartao{ Codigo = "05", Operadora = "010",  Descricao = "Chargeback"}, 
                new MotivoAjusteCartao{ Codigo = "06", Operadora = "010",  Descricao = "Cancelamento"}, 
                new MotivoAjusteCartao{ Codigo = "07", Operadora = "010",  Descricao = "Saldo Inicial"}, 
                new MotivoAjusteCartao{ Codigo = "08", Operadora = "010",  Descricao = "Saldo Final"}, 
                new MotivoAjusteCartao{ Codigo = "09", Operadora = "010",  Descricao = "Abertura Disputa"}, 
                new MotivoAjusteCartao{ Codigo = "10", Operadora = "010",  Descricao = "Encerramento Disputa"}, 
                new MotivoAjusteCartao{ Codigo = "11", Operadora = "010",  Descricao = "Abertura Pré-Chargeback"}, 
                new MotivoAjusteCartao{ Codigo = "12", Operadora = "010",  Descricao = "Encerramento PréChargeback"}, 
                new MotivoAjusteCartao{ Codigo = "16", Operadora = "010",  Descricao = "Rendimento da Conta"}, 
                new MotivoAjusteCartao{ Codigo = "18", Operadora = "010",  Descricao = "Saque Cancelado"}, 
                new MotivoAjusteCartao{ Codigo = "19", Operadora = "010",  Descricao = "Débito Divisão de Pagamento"}, 
                new MotivoAjusteCartao{ Codigo = "20", Operadora = "010",  Descricao = "Crédito Divisão de Pgamento"}, 
                new MotivoAjusteCartao{ Codigo = "21", Operadora = "010",  Descricao = "Aquisição do Envio Fácil"}, 
                new MotivoAjusteCartao{ Codigo = "22", Operadora = "010",  Descricao = "Aporte para Aquisição do Envio Fácil"}, 
                new MotivoAjusteCartao{ Codigo = "23", Operadora = "010",  Descricao = "Recuperação de Empréstimo"}, 
                new MotivoAjusteCartao{ Codigo = "24", Operadora = "010",  Descricao = "Arrecadação de Empréstimo"}, 
                new MotivoAjusteCartao{ Codigo = "25", Operadora = "010",  Descricao = "Saque Estornado"}, 
                new MotivoAjusteCartao{ Codigo = "26", Operadora = "010",  Descricao = "Desconto de Taxa por Cancelamento"}, 
                new MotivoAjusteCartao{ Codigo = "27", Operadora = "010",  Descricao = "Desconto de Taxa por Chargeback"}, 
                new MotivoAjusteCartao{ Codigo = "28", Operadora = "010",  Descricao = "Devolução de Taxa por Reversão de Chargeback"}, 
                new MotivoAjusteCartao{ Codigo = "29", Operadora = "010",  Descricao = "Bloqueio por Custódia"}, 
                new MotivoAjusteCartao{ Codigo = "30", Operadora = "010",  Descricao = "Desbloqueio por Custódia"}, 
                new MotivoAjusteCartao{ Codigo = "31", Operadora = "010",  Descricao = "Prazo de Recebimento Adiado para Análise"}, 
                new MotivoAjusteCartao{ Codigo = "32", Operadora = "010",  Descricao = "Prazo de Recebimento Liberado"}, 
                new MotivoAjusteCartao{ Codigo = "33", Operadora = "010",  Descricao = "Pagamento de Antecipação de Outras Adquirentes"}, 
                new MotivoAjusteCartao{ Codigo = "34", Operadora = "010",  Descricao = "Recuperação de Débito de Outras Adquirentes"}, 
                new MotivoAjusteCartao{ Codigo = "35", Operadora = "010",  Descricao = "Reversão de Chargeback"},
            };
        }
        
        /// <summary>
        /// Only two adjustment types exist, "1" for credit and "2" for debit. They are
        /// single-digit, unlike the other tables, and are the values used as TipoAjuste in the
        /// relation below.
        /// </summary>
        public override List<TipoAjusteCartao> ObterTipoDeAjuste()
        {
            // A value read as "01" matches neither entry, because these codes are one character
            // long.
            return new()
            {
                new TipoAjusteCartao{ Codigo = "1", Operadora = "010", Descricao = "Crédito"},
                new TipoAjusteCartao{ Codigo = "2", Operadora = "010", Descricao = "Débito"}
            };
        }

        /// <summary>
        /// Pairs each adjustment reason with its direction, one entry for each of the same 31 codes
        /// as ObterMotivosDeAjuste: match MotivoAjuste, then read TipoAjuste. For example, "05"
        /// (Chargeback) maps to "2", debit, while "09" (dispute opening) maps to "2" and "10"
        /// (dispute closing) back to "1", credit. Both balance reasons, 07 and 08, are marked as
        /// credit.
        /// </summary>
        public override List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste()
        {
            // This list stays aligned with ObterMotivosDeAjuste: a reason added there needs an
            // entry here with the same code text, or it has no type in this table.
            return new()
            {
                new TipoMotivoAjusteCartao{ MotivoAjuste = "01", Operadora = "010",  TipoAjuste = "1" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "02", Operadora = "010",  TipoAjuste = "1" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "03", Operadora = "010",  TipoAjuste = "2" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "04", Operadora = "010",  TipoAjuste = "2" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "05", Operadora = "010",  TipoAjuste = "2" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "06", Operadora = "010",  TipoAjuste = "2" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "07", Operadora = "010",  TipoAjuste = "1" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "08", Operadora = "010",  TipoAjuste = "1" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "09", Operadora = "010",  TipoAjuste = "2" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "10", Operadora = "010",  TipoAjuste = "1" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "11", Operadora = "010",  TipoAjuste = "2" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "12", Operadora = "010",  TipoAjuste = "1" },
                new TipoMotivoAjusteCartao{ MotivoAjuste = "16", Operadora = "010",  TipoAjuste = "1" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "18", Operadora = "010",  TipoAjuste = "2" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "19", Operadora = "010",  TipoAjuste = "2" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "20", Operadora = "010",  TipoAjuste = "1" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "21", Operadora = "010",  TipoAjuste = "2" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "22", Operadora = "010",  TipoAjuste = "2" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "23", Operadora = "010",  TipoAjuste = "1" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "24", Operadora = "010",  TipoAjuste = "2" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "25", Operadora = "010",  TipoAjuste = "2" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "26", Operadora = "010",  TipoAjuste = "2" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "27", Operadora = "010",  TipoAjuste = "2" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "28", Operadora = "010",  TipoAjuste = "1" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "29", Operadora = "010",  TipoAjuste = "2" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "30", Operadora = "010",  TipoAjuste = "1" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "31", Operadora = "010",  TipoAjuste = "2" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "32", Operadora = "010",  TipoAjuste = "1" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "33", Operadora = "010",  TipoAjuste = "2" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "34", Operadora = "010",  TipoAjuste = "1" }, 
                new TipoMotivoAjusteCartao{ MotivoAjuste = "35", Operadora = "010",  TipoAjuste = "1" }
            };
        }

        /// <summary>
        /// Transaction types run from 01 to 15 with no gaps. The descriptions of 12 and 13 end in
        /// one and two spaces and are returned unchanged, so text comparisons against them must
        /// allow for the trailing blanks or trim first.
        /// </summary>
        public override List<TipoTransacaoCartao> ObterTipoDeTransacao()
        {
            // Code "04" shares its description with adjustment reason "04", but the two tables are
            // separate and no code here links them.
            return new()
            {
                new TipoTransacaoCartao{ Codigo = "01", Operadora = "010",  Descricao = "Pagamento"}, 
                new TipoTransacaoCartao{ Codigo = "02", Operadora = "010",  Descricao = "Transferência"}, 
                new TipoTransacaoCartao{ Codigo = "03", Operadora = "010",  Descricao = "Adição de Fundos"}, 
                new TipoTransacaoCartao{ Codigo = "04", Operadora = "010",  Descricao = "Transferência para outros Bancos"}, 
                new TipoTransacaoCartao{ Codigo = "05", Operadora = "010",  Descricao = "Cobrança"}, 
                new TipoTransacaoCartao{ Codigo = "06", Operadora = "010",  Descricao = "Doação"}, 
                new TipoTransacaoCartao{ Codigo = "07", Operadora = "010",  Descricao = "Bônus"}, 
                new TipoTransacaoCartao{ Codigo = "08", Operadora = "010",  Descricao = "Repasse de Bônus"}, 
                new TipoTransacaoCartao{ Codigo = "09", Operadora = "010",  Descricao = "Operacional"}, 
                new TipoTransacaoCartao{ Codigo = "10", Operadora = "010",  Descricao = "Doação Política"}, 
                new TipoTransacaoCartao{ Codigo = "11", Operadora = "010",  Descricao = "Assinatura"}, 
                new TipoTransacaoCartao{ Codigo = "12", Operadora = "010",  Descricao = "Campanhas Bonificadas "}, 
                new TipoTransacaoCartao{ Codigo = "13", Operadora = "010",  Descricao = "Pagamento secundário  "}, 
                new TipoTransacaoCartao{ Codigo = "14", Operadora = "010",  Descricao = "Validadora"}, 
                new TipoTransacaoCartao{ Codigo = "15", Operadora = "010",  Descricao = "Wallet"}, 
            };
        }

        /// <summary>
        /// Credit statuses run from 01 to 05, and the description of "04" keeps its trailing space
        /// as written.
        /// </summary>
        public override List<StatusDoCreditoCartao> ObterStatusDoCredito()
        {
            // Status text is the only payload here; unlike the adjustment reasons, no status is
            // tied to credit or debit.
            return new()
            {
                new StatusDoCreditoCartao{ Codigo = "01", Operadora = "010",  Descricao = "Agendado"}, 
                new StatusDoCreditoCartao{ Codigo = "02", Operadora = "010",  Descricao = "Pago"}, 
                new StatusDoCreditoCartao{ Codigo = "03", Operadora = "010",  Descricao = "Disponível"}, 
                new StatusDoCreditoCartao{ Codigo = "04", Operadora = "010",  Descricao = "Disponível por Antecipação "}, 
                new StatusDoCreditoCartao{ Codigo = "05", Operadora = "010",  Descricao = "Solicitado"}, 
            };
        }

        /// <summary>
        /// Returns a one-entry dictionary from operator code "010" to its name; this is the same
        /// code stamped on every list entry above and returned by the layout's OperadoraCodigo.
        /// </summary>
        public override Dictionary<string, string> ObterOperadoras()
        {
            // The dictionary initializer calls Add for each pair, so a second operator would be
            // another pair, and a duplicate key would throw when the dictionary is built.
            return new() { { "010", "PagSeguro" } };
        }

    }
}
