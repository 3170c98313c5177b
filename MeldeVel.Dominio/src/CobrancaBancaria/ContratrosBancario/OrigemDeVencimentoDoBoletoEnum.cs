/*
 * Sources for the boleto due date; values start at 1, so default(OrigemDeVencimentoDoBoletoEnum)
 * is 0 and matches none of the three members.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public enum OrigemDeVencimentoDoBoletoEnum
    {
        [Description("Considerar a data de geração do boleto")]
        DataDaGeracaoDoBoleto = 1,
        [Description("Considerar um campo de usuário na parcela")]
        CampoDeUsuarioDaParcela = 2,
        [Description("Decidir na geração do boleto atrasado")]
        DecidirNaGeracaoDoBoletoAtrasado = 3,
    }
}
