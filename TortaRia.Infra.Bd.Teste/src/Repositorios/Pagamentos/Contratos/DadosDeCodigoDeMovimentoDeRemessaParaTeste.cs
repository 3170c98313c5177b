/*
 * Supplies the fixed list of remittance movement codes, each a code with its description, that
 * repository tests compare against; one entry uses -1 and the rest run from 0 to 3.
 */
using MeldeVel.Dominio.Pagamentos.Contratos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Contratos;

public static class DadosDeCodigoDeMovimentoDeRemessaParaTeste
{
    public static List<CodigoDeMovimentoDeRemessa> ObterCodigosDeMovimentoDeRemessaEsperados()
    {
        // The collection expression builds a new list on each call, so a test may change it
        // without affecting other tests.
        return [
            new CodigoDeMovimentoDeRemessa { Codigo = -1, Descricao = "Inclusão de Pagamento" },
            new CodigoDeMovimentoDeRemessa { Codigo = 00, Descricao = "Autoriza Agendamento" },
            new CodigoDeMovimentoDeRemessa { Codigo = 01, Descricao = "Desautoriza Agendamento" },
            new CodigoDeMovimentoDeRemessa { Codigo = 02, Descricao = "Efetuar Alegação" },
            new CodigoDeMovimentoDeRemessa { Codigo = 03, Descricao = "Inclusão de Pagamento Pendente" },
        ];
    }
}
