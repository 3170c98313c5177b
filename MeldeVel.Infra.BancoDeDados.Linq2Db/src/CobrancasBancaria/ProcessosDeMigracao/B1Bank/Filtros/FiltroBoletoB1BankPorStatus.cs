/*
 * Turns the status ids in StatusIds into one LINQ expression over the "Y"/"N" flag columns of
 * BoletoB1Bank. Each status is defined by a fixed combination of flags. The first handled status
 * starts the expression, and each later one is joined to it with CombinarComAClausulaOr, so a
 * boleto passes if it fits any requested status. Ids that match none of the switch cases add
 * nothing. If StatusIds is empty or holds only such ids, the result is null.
 */
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank.Filtros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using System.Linq.Expressions;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ProcessosDeMigracao.B1Bank.Filtros
{
    public class FiltroBoletoB1BankPorStatus : IFiltroBoletoB1BankPorStatus
    {
        public Expression<Func<BoletoB1Bank, bool>> ObterExpressaoParaFiltro()
        {
            // Null means no clause yet; in each case the ternary either starts the expression with
            // this status or ORs it onto what exists.
            Expression<Func<BoletoB1Bank, bool>> expressao = null;
            foreach (var statusId in StatusIds)
            {
                // The int is cast without a check, and the switch has no default, so unknown
                // values are silently skipped.
                switch ((StatusDeBoletoEnum)statusId)
                {
                    case StatusDeBoletoEnum.Gerado:
                        // Gerado: generated, with every later flag still "N".
                        expressao = expressao == null ? (s) => s.Gerado == "Y" && s.Enviado == "N" && s.Confirmado == "N" && s.Cancelado == "N" && s.Rejeitado == "N" && s.Liquidado == "N" && s.LiquidacaoCartorio == "N" && s.BaixaManual == "N" :
                                                        expressao.CombinarComAClausulaOr(s =>  s.Gerado == "Y" && s.Enviado == "N" && s.Confirmado == "N" && s.Cancelado == "N" && s.Rejeitado == "N" && s.Liquidado == "N" && s.LiquidacaoCartorio == "N" && s.BaixaManual == "N");
                        break;
                    case StatusDeBoletoEnum.Remessa:
                        // Remessa: generated and sent, with no bank response or settlement flags
                        // yet.
                        expressao = expressao == null ? (s) => s.Gerado == "Y" && s.Enviado == "Y" && s.Confirmado == "N" && s.Cancelado == "N" && s.Rejeitado == "N" && s.Liquidado == "N" && s.LiquidacaoCartorio == "N" && s.BaixaManual == "N" :
                                                        expressao.CombinarComAClausulaOr(s =>  s.Gerado == "Y" && s.Enviado == "Y" && s.Confirmado == "N" && s.Cancelado == "N" && s.Rejeitado == "N" && s.Liquidado == "N" && s.LiquidacaoCartorio == "N" && s.BaixaManual == "N");
                        break;
                    case StatusDeBoletoEnum.Rejeitado:
                        // Rejeitado: sent and rejected; Confirmado is not tested, so its value
                        // does not matter here.
                        expressao = expressao == null ? (s) => s.Gerado == "Y" && s.Enviado == "Y" && s.Rejeitado == "Y" && s.Cancelado == "N" && s.Liquidado == "N" && s.LiquidacaoCartorio == "N" && s.BaixaManual == "N":
                                                        expressao.CombinarComAClausulaOr(s => s.Gerado == "Y" && s.Enviado == "Y" && s.Rejeitado == "Y" && s.Cancelado == "N" && s.Liquidado == "N" && s.LiquidacaoCartorio == "N" && s.BaixaManual == "N");
                        break;
                    case StatusDeBoletoEnum.Confirmado:
                        // Confirmado: Enviado is not tested, and Descontado must be "N", so
                        // discounted boletos fall under Descontado instead.
                        expressao = expressao == null ? (s) => s.Gerado == "Y" && s.Confirmado == "Y" && s.Liquidado == "N" && s.LiquidacaoCartorio == "N" && s.Descontado == "N" && s.Liquidado == "N" && s.LiquidacaoCartorio == "N" && s.BaixaManual == "N" :
                                                        expressao.CombinarComAClausulaOr(s => s.Gerado == "Y" && s.Confirmado == "Y" && s.Liquidado == "N" && s.LiquidacaoCartorio == "N" && s.Descontado == "N" && s.Liquidado == "N" && s.LiquidacaoCartorio == "N" && s.BaixaManual == "N");
                        break;
                    case StatusDeBoletoEnum.Liquidado:
                        // Liquidado: BaixaManual "Y" alone is enough, even when Gerado is "N", so
                        // manually written-off boletos count as settled.
                        expressao = expressao == null ? (s) => (s.Gerado == "Y" && s.Liquidado == "Y") || s.BaixaManual == "Y":
                                                        expressao.CombinarComAClausulaOr((s) => (s.Gerado == "Y" && s.Liquidado == "Y") || s.BaixaManual == "Y");
                        break;
                    case StatusDeBoletoEnum.Cancelado:
                        // Cancelado tests only its own flag, so a boleto can also match other
                        // statuses; one with BaixaManual "Y" matches both this and Liquidado.
                        expressao = expressao == null ? s => s.Cancelado == "Y":
                                                        expressao.CombinarComAClausulaOr(s => s.Cancelado == "Y");
                        break;
                    case StatusDeBoletoEnum.Descontado:
                        // Descontado: generated, sent, confirmed and discounted, with no
                        // settlement flags.
                        expressao = expressao == null ? (s) => s.Gerado == "Y" && s.Enviado == "Y" && s.Confirmado == "Y" && s.Descontado == "Y" && s.Liquidado == "N" && s.LiquidacaoCartorio == "N" && s.BaixaManual == "N" :
                                                        expressao.CombinarComAClausulaOr(s => s.Gerado == "Y" && s.Enviado == "Y" && s.Confirmado == "Y" && s.Descontado == "Y" && s.Liquidado == "N" && s.LiquidacaoCartorio == "N" && s.BaixaManual == "N");
                        break;
                    case StatusDeBoletoEnum.Cedido:
                        // Cedido is recognized by LiquidacaoCartorio "Y" while Liquidado and
                        // BaixaManual are still "N".
                        expressao = expressao == null ? (s) => s.Gerado == "Y" && s.Enviado == "Y" && s.Confirmado == "Y" && s.LiquidacaoCartorio == "Y" && s.Liquidado == "N" && s.BaixaManual == "N" :
                                                        expressao.CombinarComAClausulaOr(s =>  s.Gerado == "Y" && s.Enviado == "Y" && s.Confirmado == "Y" && s.LiquidacaoCartorio == "Y" && s.Liquidado == "N" && s.BaixaManual == "N");
                        break;
                }
            }
            // Example: StatusIds holds the ids of Gerado and Cancelado; the result is (Gerado
            // clause) OR (Cancelado clause). A repeated id adds the same clause again without
            // changing which rows match.
            return expressao;
        }
        
        /// <summary>
        /// Must be set before ObterExpressaoParaFiltro runs; a null list makes the foreach throw
        /// NullReferenceException.
        /// </summary>
        public List<int> StatusIds { get; set; }
    }
}
