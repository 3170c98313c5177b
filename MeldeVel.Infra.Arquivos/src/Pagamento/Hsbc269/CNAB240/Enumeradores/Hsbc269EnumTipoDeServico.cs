/*
 * Service type codes for the 269 variant, sparse from 3 to 98, with no zero member.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Enumeradores
{
    public enum Hsbc269EnumTipoDeServico
    {
        BloquetoEletronico = 3,
        Dividendos = 10,
        Fornecedores = 20,
        Tributos = 22,
        SinistrosDeSeguros = 50,
        DespesasViajanteEmTransito = 60,
        Autorizado = 70,
        Credenciados = 75,
        RepresentantesAutorizados = 80,
        Diversos = 98
    }
}
