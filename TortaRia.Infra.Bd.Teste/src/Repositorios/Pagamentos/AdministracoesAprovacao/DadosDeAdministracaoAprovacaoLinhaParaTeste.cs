/*
 * Supplies test data for approval lines, each tied to an approval record through the
 * administracaoAprovacaoCodigo passed in. The data comes as dictionaries keyed by the property
 * names of AdministracaoAprovacaoLinha and as typed instances. The single-row dictionary and the
 * single typed item hold the same values, so either form describes the same line. Every row
 * carries the code given by the caller, and every call returns newly built objects.
 */
using MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.AdministracoesAprovacao;

public static class DadosDeAdministracaoAprovacaoLinhaParaTeste
{
    /// <summary>
    /// Returns two rows, for users usuario.teste1 and usuario.teste2, with TipoAprovacao 1 and 2.
    /// The second row's amounts are double the first's, and in each row the limits are ten times
    /// the minimums. The parent code key comes last here, which does not matter because dictionary
    /// lookup is by key, not position.
    /// </summary>
    public static List<Dictionary<string, object>> ObterAdministracoesAprovacaoLinhaParaTeste(int administracaoAprovacaoCodigo)
    {
        return
        [
            new Dictionary<string, object>
            {
                {
                    "Usuario",
                    "usuario.teste1"
                },
                {
                    "TipoAprovacao",
                    1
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
                },
                {
                    "AdministracaoAprovacaoCodigo",
                    administracaoAprovacaoCodigo
                }
            },
            new Dictionary<string, object>
            {
                {
                    "Usuario",
                    "usuario.teste2"
                },
                {
                    "TipoAprovacao",
                    2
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
                },
                {
                    "AdministracaoAprovacaoCodigo",
                    administracaoAprovacaoCodigo
                }
            }
        ];
    }

    /// <summary>
    /// Returns a single row with the same TipoAprovacao and amounts as the first row above. Only
    /// the user changes: it defaults to usuario.teste, and overriding it lets a test build several
    /// lines with distinct users.
    /// </summary>
    public static Dictionary<string, object> ObterAdministracaoAprovacaoLinhaParaTeste(int administracaoAprovacaoCodigo, string usuario = "usuario.teste")
    {
        return
            new Dictionary<string, object>
            {
                {
                    "Usuario",
                    usuario
                },
                {
                    "TipoAprovacao",
                    1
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
                },
                {
                    "AdministracaoAprovacaoCodigo",
                    administracaoAprovacaoCodigo
                }
            };
    }

    /// <summary>
    /// Typed counterpart of ObterAdministracaoAprovacaoLinhaParaTeste. It returns a list holding
    /// one AdministracaoAprovacaoLinha with the same default user, type and amounts, so for the
    /// same arguments the values built by either method match field for field.
    /// </summary>
    public static List<AdministracaoAprovacaoLinha> ObterAdministracaoAprovacaoLinhas(int administracaoAprovacaoCodigo, string usuario = "usuario.teste")
    {
        return
            new List<AdministracaoAprovacaoLinha>
            {
                new AdministracaoAprovacaoLinha
                {
                    Usuario = usuario,
                    TipoAprovacao = 1,
                    ValorLimitePrevisao = 1000m,
                    ValorLimiteOrdem = 1000m,
                    ValorMinimoPrevisao = 100m,
                    ValorMinimoOrdem = 100m,
                    AdministracaoAprovacaoCodigo = administracaoAprovacaoCodigo
                }
            };
    }
}
