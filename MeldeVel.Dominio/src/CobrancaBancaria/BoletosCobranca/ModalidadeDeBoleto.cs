/*
 * Boleto modality type. All of its behaviour comes from BaseParaEnumerador over
 * ModalidadeDeBoletoEnum.
 */
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public class ModalidadeDeBoleto : BaseParaEnumerador<ModalidadeDeBoletoEnum>
    {

        public ModalidadeDeBoleto()
        {
        }
    }
}
