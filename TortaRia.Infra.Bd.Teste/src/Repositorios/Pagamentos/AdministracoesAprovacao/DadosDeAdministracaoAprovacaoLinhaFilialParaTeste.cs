/*
 * Builds fixed test data for the branch rows of an approval line in two forms: dictionaries whose
 * keys match the property names of AdministracaoAprovacaoLinhaFilial, and ready-made instances of
 * that type. Both methods take the approval line code and put it on every row, so a test can
 * attach the fixtures to whichever line it created. Each call builds new objects, so a caller may
 * change them without touching the data from later calls.
 */
using MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.AdministracoesAprovacao;

public static class DadosDeAdministracaoAprovacaoLinhaFilialParaTeste
{
    /// <summary>
    /// Returns two rows, with branch codes 1 and 2. Every amount in row 2 is double the one in row
    /// 1 (limits 2000 against 1000, minimums 200 against 100), and in each row the limit is ten
    /// times the minimum. The amounts are written with the m suffix, so they are stored as boxed
    /// decimal values, not int or double.
    /// </summary>
    public static List<Dictionary<string, object>> ObterAdministracoesAprovacaoLinhaFilialParaTeste(int aprovacaoLinhaCodigo)
    {
        return
        [
            new Dictionary<string, object>
            {
                {
                    "AprovacaoLinhaCodigo",
                    aprovacaoLinhaCodigo
                },
                {
                    "FilialCodigo",
                    1
                },
                {
                    "FilialNome",
                    "Filial Teste 1"
                },
                {
                    "ValorLimitePrevisao",
                    1000m
                },
                {
                    "ValorLimiteOrdem",
                    1000m
                },
                {
                    "ValorMinimoPrevisao",
                    100m
                },
                {
                    "ValorMinimoOrdem",
                    100m
                }
            },
            new Dictionary<string, object>
            {
                {
                    "AprovacaoLinhaCodigo",
                    aprovacaoLinhaCodigo
                },
                {
                    "FilialCodigo",
                    2
                },
                {
                    "FilialNome",
                    "Filial Teste 2"
                },
                {
                    "ValorLimitePrevisao",
                    2000m
                },
                {
                    "ValorLimiteOrdem",
                    2000m
                },
                {
                    "ValorMinimoPrevisao",
                    200m
                },
                {
                    "ValorMinimoOrdem",
                    200m
                }
            }
        ];
    }

    /// <summary>
    /// Returns a list with one item that has the same branch code and amounts as branch 1 in the
    /// dictionary rows above. By default only the name differs, and filialNome lets a test choose
    /// that name.
    /// </summary>
    public static List<AdministracaoAprovacaoLinhaFilial> ObterAdministracaoAprovacaoLinhaFiliais(
        int aprovacaoLinhaCodigo, string filialNome = "Filial Incluida No Teste")
    {
        return
        [
            new AdministracaoAprovacaoLinhaFilial
            {
                AprovacaoLinhaCodigo = aprovacaoLinhaCodigo,
                FilialCodigo = 1,
                FilialNome = filialNome,
                ValorLimitePrevisao = 1000m,
                ValorLimiteOrdem = 1000m,
                ValorMinimoPrevisao = 100m,
                ValorMinimoOrdem = 100m
            }
        ];
    }
}
