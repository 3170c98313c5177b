/*
 * Exposes CustodiaDeChequeStatusEnum through BaseParaEnumerador and adds no members.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques
{
    public class CustodiaDeChequeStatus : BaseParaEnumerador<CustodiaDeChequeStatusEnum> { }
}
