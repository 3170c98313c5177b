/*
 * Provides test data for approval records as dictionaries keyed by AdministracaoAprovacao property
 * names and as typed instances of that type. Dates come from DateTime.Today at the moment of the
 * call, so they follow the local date when the test runs and always have a midnight time. The
 * single-record dictionary and the typed instance share the same defaults and the same fallback
 * for a missing date.
 */
using MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.AdministracoesAprovacao;

public static class DadosDeAdministracaoAprovacaoParaTeste
{
    /// <summary>
    /// Returns two rows. The first has 1 in both signature counts and today as DataVigencia. The
    /// second has 2 in both counts and the day before today, so the two rows differ in every field
    /// and can be told apart or ordered by DataVigencia.
    /// </summary>
    public static List<Dictionary<string, object>> ObterAdministracoesAprovacaoParaTeste()
    {
        return
        [
            new Dictionary<string, object>
            {
                {
                    "QuantidadeAssinaturaPrevisao",
                    1
                },
                {
                    "QuantidadeAssinaturaOrdem",
                    1
                },
                {
                    "DataVigencia",
                    DateTime.Today
                },
                {
                    "Descricao",
                    "Administracao Aprovacao Teste 1"
                }
            },

            new Dictionary<string, object>
            {
                {
                    "QuantidadeAssinaturaPrevisao",
                    2
                },
                {
                    "QuantidadeAssinaturaOrdem",
                    2
                },
                {
                    "DataVigencia",
                    DateTime.Today.AddDays(-1)
                },
                {
                    "Descricao",
                    "Administracao Aprovacao Teste 2"
                }
            }
        ];
    }

    /// <summary>
    /// Every argument is optional. A null dataVigencia falls back to DateTime.Today, because an
    /// optional parameter's default must be a compile-time constant and DateTime.Today cannot be
    /// one.
    /// </summary>
    public static Dictionary<string, object> ObterAdministracaoAprovacaoParaTeste(int quantidadeAssinaturaPrevisao = 1, int quantidadeAssinaturaOrdem = 1, DateTime? dataVigencia = null, string descricao = "Administracao Aprovacao Para Teste")
    {
        return new Dictionary<string, object>
        {
            {
                "QuantidadeAssinaturaPrevisao", quantidadeAssinaturaPrevisao
            },
            {
                "QuantidadeAssinaturaOrdem", quantidadeAssinaturaOrdem
            },
            {
                "DataVigencia", dataVigencia ?? DateTime.Today
            },
            {
                "Descricao", descricao
            }
        };
    }

    /// <summary>
    /// Typed counterpart of the method above, with the same defaults and the same fallback to today
    /// for a null date, so calls with the same arguments describe the same record in both forms.
    /// </summary>
    public static AdministracaoAprovacao ObterAdministracaoAprovacao(int quantidadeAssinaturaPrevisao = 1, int quantidadeAssinaturaOrdem = 1, DateTime? dataVigencia = null, string descricao = "Administracao Aprovacao Para Teste")
    {
        return new AdministracaoAprovacao
        {
            QuantidadeAssinaturaPrevisao = quantidadeAssinaturaPrevisao,
            QuantidadeAssinaturaOrdem = quantidadeAssinaturaOrdem,
            DataVigencia = dataVigencia ?? DateTime.Today,
            Descricao = descricao
        };
    }
}
