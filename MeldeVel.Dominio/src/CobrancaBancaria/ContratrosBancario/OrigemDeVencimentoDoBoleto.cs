/*
 * Lists where a boleto due date comes from, with one predicate for each member.
 * OrigemDeVencimentoDoBoleto is an empty BaseParaEnumerador wrapper.
 */
using System.ComponentModel;
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public enum OrigemDeVencimentoDoBoletoEnum
    {
        /// <summary>
        /// DataDaGeracaoDoBoleto is 0, so an unset or default value selects the generation date;
        /// there is no separate not-defined member.
        /// </summary>
        [Description("Data da geração do boleto")] DataDaGeracaoDoBoleto = 0,
        [Description("Campo de usuário da parcela")] CampoDeUsuarioDaParcela = 1,
        [Description("Decidir na geração do boleto (atrasado)")] DecidirNaGeracaoDoBoletoAtrasado = 2
    }
    public class OrigemDeVencimentoDoBoleto : BaseParaEnumerador<OrigemDeVencimentoDoBoletoEnum>
    {
    }
    public static class OrigemDeVencimentoDoBoletoExtensoes
    {
        public static bool EhDataDaGeradaoDoBoleto(this OrigemDeVencimentoDoBoletoEnum dueDateBoeMode)
        {
            return dueDateBoeMode == OrigemDeVencimentoDoBoletoEnum.DataDaGeracaoDoBoleto;
        }

        public static bool EhCampoDeUsuarioDaParcela(this OrigemDeVencimentoDoBoletoEnum dueDateBoeMode)
        {
            return dueDateBoeMode == OrigemDeVencimentoDoBoletoEnum.CampoDeUsuarioDaParcela;
        }

        /// <summary>
        /// True only for DecidirNaGeracaoDoBoletoAtrasado (2); the method name leaves out the
        /// Atrasado part of the member name.
        /// </summary>
        public static bool DecidirNaGeracaoDoBoleto(this OrigemDeVencimentoDoBoletoEnum dueDateBoeMode)
        {
            return dueDateBoeMode == OrigemDeVencimentoDoBoletoEnum.DecidirNaGeracaoDoBoletoAtrasado;
        }
    }
}
