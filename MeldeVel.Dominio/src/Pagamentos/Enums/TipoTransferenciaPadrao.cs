using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.Pagamentos.Enums
{
    //TRANSFERÊNCIA 1 - crédito em conta-corrente / poupança
    //TRANSFERÊNCIA 2 – doc
    //TRANSFERÊNCIA 3 – telex-transferência (transferência entre agências da própria instituição).
    //TRANSFERÊNCIA 4 – First Class
    //TRANSFERÊNCIA 5 – Empresarial
    //TRANSFERÊNCIA 6 – Transferência para Cta/Salário
    //TRANSFERÊNCIA 7 – Veículos DETRAN
    //TRANSFERÊNCIA 8 – Cobrança de Tributos Estaduais
    //TRANSFERÊNCIA 9 – Ordem de Pagamento
    public class TipoTransferenciaPadrao : BaseParaEnumerador<TipoTransferenciaPadraoEnum>
    {
    }
}
