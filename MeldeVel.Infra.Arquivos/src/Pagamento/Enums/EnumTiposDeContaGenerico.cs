/*
 * Account kinds: 0 to 2 individual, 3 to 5 joint in the same order, so joint equals individual
 * plus 3.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Enums
{
    public enum EnumTiposDeContaGenerico
    {
        ContaCorrenteIndividual = 0,
        ContaPoupancaIndividual = 1,
        ContaDepositoJudicialDepositoEmConsignacaoIndividual = 2,
        ContaCorrenteConjunta = 3,
        ContaPoupancaConjunta = 4,
        ContaDepositoJudicialDepositoEmConsignacaoConjunta = 5
    }
}
